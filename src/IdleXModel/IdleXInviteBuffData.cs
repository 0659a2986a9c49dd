/*
 * A passive Invite buff worth 1 plus 0.05 per invite: 0 invites give 1 and 4 give 1.2, with no
 * upper limit in this code.
 */
using System;
using UnityEngine;

namespace IdleXModel
{
    [Serializable]
    public class IdleXInviteBuffData: IdleXBuffBaseData
    {
        public int InviteNum;

        public IdleXInviteBuffData()
        {
            Type = IdleXBuffBaseData.BuffType.Invite;
            Status = IdleXBuffBaseData.BuffStatus.Passiv;
            InviteNum = 0;
        }

        public override float GetFactor()
        {
            return InviteNum * 0.05f + 1;
        }
    }
}
