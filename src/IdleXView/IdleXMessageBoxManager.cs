/*
 * Shows short floating tip messages and the game loading view through the window manager. A tip
 * reuses a tips view found among the direct children of the given parent, falling back to the
 * play-foreground window when no parent is given. A new tips view is created from a prefab only
 * when none is found.
 */
using UnityEngine;

namespace IdleXView
{
    public static class IdleXMessageBoxManager
    {
        public static void ShowLabelTips(string message,Transform parent,float stayTime = 1f)
        {
            if (parent == null)
            {
                parent = IdleXWindowManager.GetWindow(WrapLayer.PlayForeground).transform;
            }
            var view = parent.GetInChildren<IdleXLabelTipsView>();
            if (view == null)
            {
                var viewObj = AssetUtils.GetPrefabView("MessageView/IdleXLabelTipsView", true);
                view = Object.Instantiate(viewObj, parent).GetComponent<IdleXLabelTipsView>();
            }
            else
            {
                // A tip that is already showing the same text is not restarted.
                if (view.gameObject.activeSelf && view.Tips.Equals(message)) return;
            }
            view.Show(message, stayTime);
        }

        public static void ShowLoadingView()
        {
            // Only one loading view is opened at a time.
            if (IdleXWindowManager.GetView("MessageView/IdleXGameLoadingView"))
                return;
            IdleXWindowManager.ShowLoadingView("MessageView/IdleXGameLoadingView");
        }

        public static void CloseLoadingView()
        {
            IdleXWindowManager.CloseView("MessageView/IdleXGameLoadingView");
        }

        private static T GetInChildren<T>(this Transform trans) where T : Component
        {
            // Searches direct children only, in order, and returns the first match or null.
            for (var i = 0; i < trans.childCount; i++)
            {
                var component = trans.GetChild(i).GetComponent<T>();
                if (component != null)
                {
                    return component;
                }
            }
            return null;
        }
    }
}
