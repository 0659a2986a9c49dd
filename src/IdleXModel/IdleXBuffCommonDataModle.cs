using System.Collections.Generic;
using GameUtil;
using IdleXGameData;

namespace IdleXModel
{
    /// <summary>
    /// Account-wide buffs: purchase offers, invites, props in use, cards and skills. Every factor
    /// is 1 when nothing applies.
    /// </summary>
    public class IdleXBuffCommonDataModle : IdleXSaveableData
    {
        public IdleXIapBuffData IapBuffData;
        public IdleXInviteBuffData InviteBuffData;
        public List<IdleXCardBuffData> CardBuffDataList;
        public List<IdleXSkillBuffData> SkillBuffDataList;

        public IdleXBuffCommonDataModle()
        {
            IapBuffData = new IdleXIapBuffData();
            InviteBuffData = new IdleXInviteBuffData();
            CardBuffDataList = new List<IdleXCardBuffData>();
            SkillBuffDataList = new List<IdleXSkillBuffData>();
            Load();
        }

        protected override void Load()
        {
            InviteBuffData.InviteNum = Singleton<EasyDataHelper>.Instance.GetES3Helper().Load("IDLEX_USERDATA_KEY_INVITE_NUM", 0);
        }

        public override void Save()
        {
            Singleton<EasyDataHelper>.Instance.GetES3Helper().Save("IDLEX_USERDATA_KEY_INVITE_NUM", InviteBuffData.InviteNum);
        }

        /// <summary>
        /// The props multiplier, the ToolsIncomeRate kept up to date whenever a prop starts or runs
        /// out: the sum of the props in use, at least 1.
        /// </summary>
        public float GetToolsFactor()
        {
            return IdleXUserDataController.Instance.GetUserCommonData().ToolsIncomeRate;
        }

        /// <summary>
        /// Product of the factors of the cards of that type.
        /// </summary>
        public float GetCardFactor(EffectType type)
        {
            float factor = 1f;
            foreach (var card in CardBuffDataList)
            {
                if (card.CardBaseData.Type == type)
                {
                    factor *= card.GetFactor();
                }
            }
            return factor;
        }

        public float GetCardIncomeFactor(EffectType type)
        {
            float factor = 1f;
            foreach (var card in CardBuffDataList)
            {
                if (card.CardBaseData.Type == type)
                {
                    factor *= card.GetIncomeFactor();
                }
            }
            return factor;
        }

        /// <summary>
        /// Product of the factors of the skills of that type.
        /// </summary>
        public float GetSkillFactor(SkillType type)
        {
            float factor = 1f;
            foreach (var skill in SkillBuffDataList)
            {
                if (skill.SkillBaseData.Type == type)
                {
                    factor *= skill.GetFactor();
                }
            }
            return factor;
        }
    }
}
