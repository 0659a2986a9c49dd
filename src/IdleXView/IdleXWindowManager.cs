/*
 * Wraps WindowManager with a fixed set of window layers. Layer 20 holds game popups, kViewLayer
 * holds the game UI, PlayForeground holds overlay popups and 99 holds loading views. Init sets
 * each layer's canvas sorting order to its layer value and its plane distance to 60. Closing a
 * view first plays the close tweens of every UIDOTween under it and calls WindowManager.CloseView
 * only after the last one completes.
 */
using System;
using GameUtil;
using UnityEngine;

namespace IdleXView
{
    public class IdleXWindowManager : MonoBehaviour
    {
        public IdleXWindowManager()
        {
        }

        public static void Init()
        {
            // Because sortingOrder equals the layer value, higher layers draw on top; for example,
            // loading views on 99 cover game popups on 20.
            SetWindowCanvas(20);
            SetWindowCanvas(EWindowLayers.kViewLayer);
            SetWindowCanvas(WrapLayer.PlayForeground);
            SetWindowCanvas(99);
        }

        /// <summary>
        ///  清除所有Window里的View, 小心使用
        /// </summary>
        public static void ClearAllWindow()
        {
            ClearViewInWindow(20);
            ClearViewInWindow(EWindowLayers.kViewLayer);
            ClearViewInWindow(WrapLayer.PlayForeground);
            ClearViewInWindow(99);
        }

        public static GameObject ShowLoadingView(string viewName)
        {
            return WindowManager.ShowView(viewName, 99);
        }

        public static GameObject ShowGamePopupView(string viewName, bool clearAll = true)
        {
            // By default every view already on layer 20 is closed first, so only one game popup
            // stays open; pass false to stack them.
            if (clearAll)
            {
                ClearViewInWindow(20);
            }

            return WindowManager.ShowView(viewName, 20);
        }

        public static GameObject ShowGameUiView(string viewName)
        {
            return WindowManager.ShowView(viewName, EWindowLayers.kViewLayer);
        }

        public static GameObject ShowPopupView(string viewName)
        {
            return WindowManager.ShowView(viewName, WrapLayer.PlayForeground);
        }

        /// <summary>
        /// When the view has several close tweens, it is closed, and closeAction invoked, once,
        /// after the last of them ends.
        /// </summary>
        public static void CloseView(string viewName, Action closeAction = null)
        {
            GameObject viewObj = GetView(viewName);
            if (viewObj)
            {
                var tweens = viewObj.GetComponentsInChildren<UIDOTween>();
                if (tweens != null && tweens.Length > 0)
                {
                    // The lambdas share this counter. With three tweens the callbacks see 2, 1 and
                    // then 0, so only the third one closes the view and invokes closeAction.
                    int left = tweens.Length;
                    foreach (var t in tweens)
                    {
                        t.DoCloseTween(() =>
                        {
                            if (--left > 0)
                            {
                                return;
                            }
                            WindowManager.CloseView(viewName);
                            if (closeAction != null)
                            {
                                closeAction();
                            }
                        });
                    }
                }
                else
                {
                    WindowManager.CloseView(viewName);
                }
            }
            else
            {
                WindowManager.CloseView(viewName);
            }
        }

        /// <summary>
        /// This overload takes no callback but uses the same countdown, with the GameObject rather
        /// than a name passed to WindowManager.
        /// </summary>
        public static void CloseView(GameObject go)
        {
            if (!go)
            {
                return;
            }
            
            var tweens = go.GetComponentsInChildren<UIDOTween>();
            if (tweens != null && tweens.Length > 0)
            {
                int left = tweens.Length;
                foreach (var t in tweens)
                {
                    t.DoCloseTween(() =>
                    {
                        if (--left > 0)
                        {
                            return;
                        }
                        WindowManager.CloseView(go);
                    });
                }
            }
            else
            {
                WindowManager.CloseView(go);
            }
        }

        public static GameObject GetView(string viewName)
        {
            return WindowManager.GetView(viewName);
        }

        public static void ClearViewInWindow(int layer)
        {
            var window = WindowManager.GetWindow(layer).transform;
            for (int i = 0; i < window.childCount; i++)
            {
                // Each child goes through CloseView, so children with UIDOTween components animate
                // out before they are removed.
                CloseView(window.GetChild(i).gameObject);
             
            }
        }

        private static void SetWindowCanvas(int layer)
        {
            // The layer's window object must carry a Canvas for these settings to be applied.
            Canvas window = WindowManager.GetWindow(layer).GetComponent<Canvas>();
            window.sortingOrder = layer;
            window.planeDistance = 60f;
        }

        public static GameObject GetWindow(int layer)
        {
            return WindowManager.GetWindow(layer);
        }
    }
}
