/*
 * Popup that reports a completed purchase, item use or prestige. Callers set its title,
 * description, icon and optional particle, and the claim button closes it. Closing passes
 * OnCloseView to IdleXWindowManager.CloseView, which lets a caller such as the delivery coroutine
 * wait for the player before continuing. A spawned particle pops in when created and shrinks when
 * claimed.
 */
using System;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace IdleXView
{
    public class IdleXBoughtOrUseView : MonoBehaviour
    {
        [SerializeField]
        private Button m_ClaimBtn;
        [SerializeField]
        private TextMeshProUGUI m_DescriptionText;
        [SerializeField]
        private TextMeshProUGUI m_TitleText;
        [SerializeField]
        private Image m_IconImg;
        [Header("Particle")]

        [SerializeField]
        private Transform m_ParticleContainerTra;
        [SerializeField]
        private GameObject m_PropParticleObj;
        [SerializeField]
        private GameObject m_PrestigeObj;
        [SerializeField]
        private TextMeshProUGUI m_PrestigeIncomeText;
        [SerializeField]
        private TextMeshProUGUI m_PrestigeDiamondText;
        
        /// <summary>
        /// Particle spawned by SetParticle; it stays null when the type has no prefab, and then
        /// both scale tweens are skipped.
        /// </summary>
        private GameObject mCurParticleObj;

        public Transform ParticleContainerTra => m_ParticleContainerTra;
        public Transform PrestigeDiamondTrans => m_PrestigeDiamondText.transform;

        public Action OnCloseView;
        
        private void Start()
        {
            m_ClaimBtn.onClick.AddListener(Claim);
        }

        public void SetDescriptionText(string description)
        {
            m_DescriptionText.text = description;
        }

        public void SetImage(Sprite icon)
        {
            m_IconImg.sprite = icon;
            m_IconImg.SetNativeSize();
        }

        public void SetTitle(string title)
        {
            m_TitleText.text = title;
        }

        /// <summary>
        /// Only TypeOfParticle.Prop spawns an object; DOScale(...).From() tweens it from zero up to
        /// its prefab scale over 0.1 seconds.
        /// </summary>
        public void SetParticle(TypeOfParticle type)
        {
            switch (type)
            {
                case TypeOfParticle.Prop:
                {
                    mCurParticleObj = Instantiate(m_PropParticleObj, m_ParticleContainerTra);
                    break;
                }
                
            }

            if (mCurParticleObj != null)
            {
                mCurParticleObj.transform.DOScale(Vector3.zero, 0.1f).From();
            }
        }

        /// <summary>
        /// Shows the prestige panel: the income appears as a multiplier, so 3 becomes "3x", and the
        /// diamond count appears in minified form.
        /// </summary>
        public void PrestigeSuccessful(int income, int diamondNum)
        {
            m_PrestigeObj.SetActive(true);
            m_PrestigeIncomeText.text = income + "x";
            m_PrestigeDiamondText.text = GameUtil.NumberUnit.MinifyFormat(diamondNum);
        }
        
        private void Claim()
        {
            HQSound.PlaySound("IdleXButtonSound");
            IdleXWindowManager.CloseView("StoreView/IdleXBoughtOrUseView", OnCloseView);
            if (mCurParticleObj != null)
            {
                mCurParticleObj.transform.DOScale(Vector3.zero, 0.1f);
            }
        }
    }
}
