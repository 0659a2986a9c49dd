/*
 * Flies one coin along a curved path to a target and then destroys it. The start is jittered
 * within RandomPos local units, and the curve bends through a random control point, sampled at 16
 * points.
 */
using DG.Tweening;
using UnityEngine;

//金币爆炸动画
public class CashExplosionAnim : MonoBehaviour
{
    //曲线
    public AnimationCurve AnimCurve;
    //随机范围
    public float RandomPos = 25;

    //发射时间
    public float ExplosionTime = 1.5f;
    //移动速度
    public float MoveSpeed = 3.8f;
    //爆炸速度
    public float ExplosionSpeed = 2;

    public void Explosion(Vector3 target)
    {
        transform.localPosition = new Vector2(transform.localPosition.x, transform.localPosition.y) + Random.insideUnitCircle * RandomPos;
        //设置目标z与自己相同
        target.z = transform.position.z;
        Vector3 randomPos = Random.insideUnitCircle * ExplosionSpeed;
        // The vertical gap sets the bend: a gap of 5 or more world units gives the full offset,
        // and a gap of 1.25 gives sqrt(0.25)=0.5 of it.
        Vector3 bezierCtrl = transform.position + randomPos * ExplosionTime * Mathf.Sqrt(Mathf.Clamp01(Mathf.Abs(target.y - transform.position.y) / 5));

        Vector3[] path = GameUtil.BezierUtils.GetBeizerList(transform.position, bezierCtrl, target, 16);
        float distance = GameUtil.BezierUtils.GetBeizerPathDistance(path);
        // Duration is 5/MoveSpeed*sqrt(distance/5). At 3.8 a 5-unit path takes about 1.32 s, and a
        // 20-unit path takes about 2.63 s.
        float mutiple = Mathf.Sqrt(distance / 5);

        transform.DOPath(path, 5 / MoveSpeed * mutiple, PathType.Linear)
            .SetEase(AnimCurve)
            .OnComplete(() => { Destroy(gameObject); });
    }
}
