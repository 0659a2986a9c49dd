// Stand-in for UnityEngine.UI.Selectable (base of Unity's interactive UI components).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    /// <summary>Base of Button, Toggle and Slider: an interactable flag and a target image.</summary>
    public class Selectable : UIBehaviour
    {
        [SerializeField] private bool m_Interactable = true;
        private Image mImage;

        /// <summary>Whether the control reacts to taps.</summary>
        public bool interactable
        {
            get { return m_Interactable; }
            set { m_Interactable = value; }
        }

        /// <summary>
        /// The image the control tints. Unless set, the Image on the same object (what the
        /// editor assigns when the control is added).
        /// </summary>
        public Image image
        {
            get { return mImage != null ? mImage : GetComponent<Image>(); }
            set { mImage = value; }
        }

        /// <summary>Whether the control takes input now.</summary>
        public virtual bool IsInteractable()
        {
            return m_Interactable;
        }
    }
}
