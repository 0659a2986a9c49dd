/*
 * A singleton with one public login flag that starts false; nothing in this class sets it.
 */
using Facebook.Unity;
using IdleXView;
using UnityEngine;
using GameUtil;

namespace IdleXRoot
{
    public class IdleXUserInfoController : Singleton<IdleXUserInfoController>
    {
        public bool IsLoggedIn = false; //是否已登录过，不代表现在是否在线
    }
}
