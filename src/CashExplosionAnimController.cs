/*
 * Spawns bursts of coin objects that fly to a target transform. The prefabs are loaded on first
 * use and cached in static fields. Explosion runs a coroutine on the game data controller
 * singleton that spawns PerCount coins per step, Interval apart, until Count are made. Each coin
 * is parented under window 99 and handed the target's position. The settings are static and shared
 * by all calls.
 */
using DG.Tweening;
using IdleXGameData;
using IdleXView;
using UnityEngine;

//金币动画控制器
public class CashExplosionAnimController
{
    //每次生成金币的数量
    public static int Count = 15;
    //每帧生成金币的数量
    public static int PerCount = 3;

    //间隔
    public static float Interval = 0.025f;

    //金币Prefab
    private static GameObject m_ObjCashPrefab;
    //超级金币Prefab
    private static GameObject m_ObjSuperCashPrefab;

    //金币Prefab
    public static GameObject ObjCashPrefab
    {
        get
        {
            // Unity's object check also treats a destroyed cached prefab as missing, so it is
            // loaded again.
            if (!m_ObjCashPrefab)
            {
                m_ObjCashPrefab = AssetUtils.GetGame("CashImage", "GameView/Common");
            }
            return m_ObjCashPrefab;
        }
    }

    //超级金币Prefab
    public static GameObject ObjSuperCashPrefab
    {
        get
        {
            if (!m_ObjSuperCashPrefab)
            {
                m_ObjSuperCashPrefab = AssetUtils.GetGame("SuperCashImage", "GameView/Common");
            }
            return m_ObjSuperCashPrefab;
        }
    }

    //爆金币
    public static void ExplosionCash(Transform target, Vector2 worldPos)
    {
        Explosion(ObjCashPrefab, target, worldPos);
    }

    //爆超级金币
    public static void ExplosionSuperCash(Transform target, Vector2 worldPos)
    {
        Explosion(ObjSuperCashPrefab, target, worldPos);
    }

    //爆炸
    public static void Explosion(GameObject objPrefab, Transform target, Vector2 worldPos)
    {
        // If the prefab failed to load or the target is gone, no coins are spawned.
        if (!objPrefab || !target)
            return;

        int generateCount = 0;
        // The step count rounds up: 15/3 gives 5 steps, while a Count of 16 gives 6 steps, and the
        // cap inside spawns only 1 coin on the last step.
        MonoSingleton<IdleXGameDataController>.Instance.StartCoroutine(GameUtil.CoroutineUtil.LoopAction(Mathf.CeilToInt((float)Count / PerCount), Interval, () => 
        {
            for (int i = 0; i < PerCount; i++)
            {
                if (generateCount >= Count)
                    break;
                // The prefab must carry a CashExplosionAnim. Setting position from the Vector2
                // puts the coin at z 0.
                var cashTrans = GameObject.Instantiate(objPrefab, IdleXWindowManager.GetWindow(99).transform).transform;
                cashTrans.position = worldPos;
                // The target is read when each coin spawns, so later coins follow a moving target.
                cashTrans.GetComponent<CashExplosionAnim>().Explosion(target.position);
                generateCount++;
            }
        }, true));
    }
}
