/*
 * An active Tools buff whose factor is the numeric value of its TypeOfProp, so a prop type with
 * value 3 multiplies by 3, the same number the props popups show.
 */
using System;
using UnityEngine;

namespace IdleXModel
{
    [Serializable]
    public class IdleXToolBuffData: IdleXBuffBaseData
    {

        [SerializeField]
        public TypeOfProp ToolsType;

        public IdleXToolBuffData()
        {
            Type = IdleXBuffBaseData.BuffType.Tools;
            Status = IdleXBuffBaseData.BuffStatus.Active;
        }

        public override float GetFactor()
        {
            return (int)ToolsType;
        }
    }
}
