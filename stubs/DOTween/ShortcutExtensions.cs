// Stand-in for DOTween's shortcut extensions on Transform and SpriteRenderer (only those the game calls).
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public enum PathType
    {
        Linear,
        CatmullRom,
    }

    public enum PathMode
    {
        Ignore,
        Full3D,
        TopDown2D,
        Sidescroller2D,
    }

    public static class ShortcutExtensions
    {
        /// <summary>
        /// All shortcuts here move linearly; DOTween eases them with OutQuad by default.
        /// </summary>
        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                float from = target.localPosition.x;
                return t =>
                {
                    Vector3 p = target.localPosition;
                    target.localPosition = new Vector3(from + (endValue - from) * t, p.y, p.z);
                };
            });
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                float from = target.localPosition.y;
                return t =>
                {
                    Vector3 p = target.localPosition;
                    target.localPosition = new Vector3(p.x, from + (endValue - from) * t, p.z);
                };
            });
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                Vector3 from = target.localScale;
                return t => target.localScale = from + (endValue - from) * t;
            });
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return target.DOScale(new Vector3(endValue, endValue, endValue), duration);
        }

        // Moves at even speed along straight lines from the current position through the world-space waypoints.
        public static Tweener DOPath(this Transform target, Vector3[] path, float duration, PathType pathType = PathType.Linear, PathMode pathMode = PathMode.Full3D, int resolution = 10)
        {
            // pathType, pathMode and resolution are ignored: a CatmullRom path still runs as
            // straight segments, while DOTween curves it through the waypoints.
            return new Tweener(target, duration, () =>
            {
                var points = new List<Vector3> { target.position };
                points.AddRange(path);
                var lengths = new float[points.Count];
                for (int i = 1; i < points.Count; i++)
                {
                    lengths[i] = lengths[i - 1] + (points[i] - points[i - 1]).magnitude;
                }
                float total = lengths[points.Count - 1];
                return t =>
                {
                    float d = t * total;
                    int i = 1;
                    while (i < points.Count - 1 && lengths[i] < d)
                    {
                        i++;
                    }
                    float seg = lengths[i] - lengths[i - 1];
                    float f = seg <= 0 ? 1 : (d - lengths[i - 1]) / seg;
                    target.position = points[i - 1] + (points[i] - points[i - 1]) * f;
                };
            });
        }

        public static Tweener DOFade(this SpriteRenderer target, float endValue, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                float from = target.color.a;
                return t =>
                {
                    Color c = target.color;
                    target.color = new Color(c.r, c.g, c.b, from + (endValue - from) * t);
                };
            });
        }
    }
}
