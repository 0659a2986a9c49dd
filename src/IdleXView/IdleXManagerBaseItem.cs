/*
 * Fills one manager card from an IdleXManagerData: name, level, avatar, and the skill's icon,
 * value, name and duration. Refresh must be called before anything else, since every other method
 * reads the data it stores. The manager level, cast to int, picks the avatar sprite and also
 * indexes the shared text colour table used for the level, value and time labels.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using GameUtil;
using IdleXModel;
using IdleXGameData;

namespace IdleXView
{
    public class IdleXManagerBaseItem : MonoBehaviour
    {
        [SerializeField]
        private Image m_ImgAvator;

        [SerializeField]
        private Image m_ImgSkill;

        [SerializeField]
        private TextMeshProUGUI m_TxtName;

        [SerializeField]
        private TextMeshProUGUI m_TxtLevel;

        [SerializeField]
        private TextMeshProUGUI m_TxtSkillTime;

        [SerializeField]
        private TextMeshProUGUI m_TxtSkillValue;

        [SerializeField]
        private TextMeshProUGUI m_TxtSkillName;

        private IdleXManagerData mCurrentManagerData;

        private int mWorkerLayer = 1;

        public void Refresh(IdleXManagerData CurrentManagerData)
        {
            mCurrentManagerData = CurrentManagerData;
            RefreshUI();
        }

        private void RefreshUI()
        {
            m_TxtName.text = mCurrentManagerData.Name;
            m_TxtLevel.text = mCurrentManagerData.Level.ToString();

            m_ImgAvator.sprite = SpriteLoadHelper.LoadSprite("ManagerView", "ix_manager_avator_" + (int)mCurrentManagerData.Level);

            m_TxtLevel.color = ColorUtil.HexToColor(IdleXManagerTextColor.ManagerTextColor[(int)mCurrentManagerData.Level]);
            RefreshSkillStatus();
        }

        private void RefreshSkillTimeText(int seconds)
        {
            // Splits seconds into minutes and remainder, dropping zero parts. For example, 90
            // gives "1m30s", 60 gives "1m", 45 gives "45s", and 0 gives an empty label.
            m_TxtSkillTime.text = (seconds / 60 > 0 ? seconds / 60 + "m" : string.Empty) +
            (seconds % 60 > 0 ? seconds % 60 + "s" : string.Empty);
        }

        private void RefreshSkillStatus()
        {
            // Always loads the "_disable" icon variant for the effect id.
            m_ImgSkill.sprite = SpriteLoadHelper.LoadSprite("ManagerView", "ix_manager_effect_" + mCurrentManagerData.SkillEffectId + "_disable");
            m_TxtSkillValue.color = ColorUtil.HexToColor(IdleXManagerTextColor.ManagerTextColor[(int)mCurrentManagerData.Level]);
            // Values above 1 read as a multiplier, so 2 gives "2x". Values of 1 or less read as a
            // reduction, so 0.75 gives "-25%".
            m_TxtSkillValue.text = mCurrentManagerData.SkillValueX > 1f ? mCurrentManagerData.SkillValueX + "x" : "-" + (1f - mCurrentManagerData.SkillValueX) * 100f + "%";
            // Effect ids are 1-based, so id 1 reads the list's first entry.
            m_TxtSkillName.text = MonoSingleton<IdleXGameDataController>.Instance.GetGameData().ManagerEffectDataList[mCurrentManagerData.SkillEffectId - 1].Name;
            m_TxtSkillTime.color = ColorUtil.HexToColor(IdleXManagerTextColor.ManagerTextColor[(int)mCurrentManagerData.Level]);
            RefreshSkillTimeText(mCurrentManagerData.SkillActiveTime);
        }
    }
}
