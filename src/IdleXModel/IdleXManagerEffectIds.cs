/*
 * Holds three shared, mutable static lists of effect ids, one each for customer, elevator and
 * worker managers.
 */
using System.Collections.Generic;

namespace IdleXModel
{
    public class IdleXManagerEffectIds
    {
        public static List<int> CustomManagerEffectIds = new List<int>()
        {
            1,3,4,5
        };

        public static List<int> ElevatorManagerEffectIds = new List<int>()
        {
            11,12,13,16
        };

        public static List<int> WorkerManagerEffectIds = new List<int>()
        {
            8,9,10
        };
    }
}
