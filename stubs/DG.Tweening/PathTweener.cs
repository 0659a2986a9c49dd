// Part of the DOTween stand-in: DOPath's tweener, straight segments (PathType.Linear) at constant speed.
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>Moves a transform's world position along waypoints, from where it is at start.</summary>
    internal sealed class PathTweener : Tweener
    {
        private readonly Transform mTransform;
        private readonly Vector3[] mWaypoints;
        private Vector3[] mPoints;
        private float[] mLengths;
        private float mTotal;

        internal PathTweener(Transform transform, Vector3[] waypoints, float duration)
            : base(duration, transform)
        {
            mTransform = transform;
            mWaypoints = waypoints;
        }

        internal override void ReadStart()
        {
            mPoints = new Vector3[mWaypoints.Length + 1];
            mPoints[0] = mTransform.position;
            mWaypoints.CopyTo(mPoints, 1);
            mLengths = new float[mPoints.Length];
            mTotal = 0f;
            for (int i = 1; i < mPoints.Length; i++)
            {
                mTotal += Distance(mPoints[i - 1], mPoints[i]);
                mLengths[i] = mTotal;
            }
        }

        internal override void Apply(float e)
        {
            float d = e * mTotal;
            int last = mPoints.Length - 1;
            if (mTotal <= 0f || d >= mTotal)
            {
                mTransform.position = mPoints[last];
                return;
            }
            if (d <= 0f)
            {
                mTransform.position = mPoints[0];
                return;
            }
            int i = 1;
            while (i < last && mLengths[i] < d)
            {
                i++;
            }
            float segment = mLengths[i] - mLengths[i - 1];
            float f = segment > 0f ? (d - mLengths[i - 1]) / segment : 1f;
            Vector3 a = mPoints[i - 1];
            Vector3 b = mPoints[i];
            mTransform.position = new Vector3(a.x + (b.x - a.x) * f, a.y + (b.y - a.y) * f, a.z + (b.z - a.z) * f);
        }

        internal override void SetFrom()
        {
        }

        private static float Distance(Vector3 a, Vector3 b)
        {
            float x = b.x - a.x;
            float y = b.y - a.y;
            float z = b.z - a.z;
            return (float)System.Math.Sqrt(x * x + y * y + z * z);
        }
    }
}
