/*
 * Holds only an empty Init, so creating this helper and calling Init change nothing.
 */
using DG.Tweening;
using UnityEngine;
using IdleXModel;

namespace IdleXGameData
{
    /// <summary>
    /// IdleX服务器数据助手
    /// </summary>
    public class IdleXSwitchDataHelper
    {
        

        public void Init()
        {
        }
    }
}
