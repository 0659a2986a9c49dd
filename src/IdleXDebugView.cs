/*
 * Debug panel whose Awake wires three buttons. One plays the button sound and closes this panel
 * through the window manager. The other two add cash and super cash through the user data
 * controller.
 */
using IdleXGameData;
using IdleXView;
using UnityEngine;
using UnityEngine.UI;

public class IdleXDebugView : MonoBehaviour
{
    [SerializeField]
    private Button m_BtnClose;
    [SerializeField]
    private Button m_BtnAddCash;
    [SerializeField]
    private Button m_BtnAddSuperCash;

    private void Awake()
    {
        m_BtnClose.onClick.AddListener(() =>
        {
            HQSound.PlaySound("IdleXButtonSound");
            IdleXWindowManager.CloseView("DebugView/IdleXDebugView");

        });
        m_BtnAddCash.onClick.AddListener(() =>
        {
            Singleton<IdleXUserDataController>.Instance.ChangeCash(true , 1e+200);
        });
        m_BtnAddSuperCash.onClick.AddListener(() =>
        {
            Singleton<IdleXUserDataController>.Instance.ChangeSuperCash(true, 10000);
        });
    }
}
