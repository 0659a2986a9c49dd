/*
 * Base popup view: SetUIName stores the prefab name and hooks the back button to CloseView, which
 * plays a click sound, runs the CloseAction hook, then closes the view by that name.
 */
using UnityEngine;
using UnityEngine.UI;

namespace IdleXView
{
    public abstract class IdleXBasePopupUIView : MonoBehaviour
    {
        [SerializeField]
        protected Button m_BackBtn;

        protected string mUIPrefabName;

        protected virtual void SetUIName(string uiName)
        {
            mUIPrefabName = uiName;
            m_BackBtn.onClick.AddListener(CloseView);
        }

        protected virtual void CloseAction()
        {

        }

        protected void CloseView()
        {
            HQSound.PlaySound("IdleXButtonSound");
            CloseAction();
            IdleXWindowManager.CloseView(mUIPrefabName);
        }
    }
}
