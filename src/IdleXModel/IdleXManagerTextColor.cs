/*
 * Holds one static list of three hex colour strings.
 */
using System.Collections.Generic;

namespace IdleXModel
{
    public class IdleXManagerTextColor
    {
        public static List<string> ManagerTextColor = new List<string>()
        {
            "#3ebfff","#ef6aff","#ffa637"
        };
    }
}
