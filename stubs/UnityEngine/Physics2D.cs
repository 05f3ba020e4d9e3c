// Stand-in for the Unity engine's 2D physics: box colliders and the area query.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public abstract class Collider2D : Behaviour
    {
        public abstract Bounds bounds { get; }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);

        // World position from the parents' local positions, size times scale, turned by quarter turns.
        public override Bounds bounds
        {
            get
            {
                Vector3 scale = transform.lossyScale;
                float w = Math.Abs(size.x * scale.x), h = Math.Abs(size.y * scale.y);
                // Unity bounds a box turned at any angle exactly; this stub just swaps width and
                // height when the angle's sine exceeds one half.
                if (Math.Abs(Math.Sin(transform.angle * Math.PI / 180)) > 0.5)
                {
                    (w, h) = (h, w);
                }
                return new Bounds { center = transform.position, size = new Vector3(w, h, 0) };
            }
        }
    }

    public static class Physics2D
    {
        public static Collider2D[] OverlapAreaAll(Vector2 pointA, Vector2 pointB)
        {
            float left = Math.Min(pointA.x, pointB.x), right = Math.Max(pointA.x, pointB.x);
            float bottom = Math.Min(pointA.y, pointB.y), top = Math.Max(pointA.y, pointB.y);
            List<Collider2D> hits = new List<Collider2D>();
            foreach (GameObject go in Engine.objects)
            {
                // Only box colliders count here, unlike Unity.
                BoxCollider2D box = go.GetComponent<BoxCollider2D>();
                if (box != null && go.activeInHierarchy)
                {
                    Bounds b = box.bounds;
                    if (b.min.x <= right && b.max.x >= left && b.min.y <= top && b.max.y >= bottom)
                    {
                        hits.Add(box);
                    }
                }
            }
            return hits.ToArray();
        }
    }
}
