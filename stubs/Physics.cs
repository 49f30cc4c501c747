// Stand-in for the Unity engine's camera and physics queries: an orthographic camera looking
// along +z, box colliders, rays and the camera's view box. Written from the calls of src/ and example/.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;
        public float nearClipPlane = 0.3f;
        public float farClipPlane = 1000f;

        /// <summary>The first active camera of the scene.</summary>
        public static Camera main
        {
            get
            {
                // The first active camera under any root is returned, whether it is enabled or
                // not, while Unity returns the first enabled camera tagged MainCamera.
                foreach (Transform root in EngineLoop.s_roots)
                {
                    Camera c = root.gameObject.GetComponentInChildren<Camera>();
                    if (c != null) return c;
                }
                return null;
            }
        }

        float HalfWidth { get { return orthographicSize * Screen.width / Screen.height; } }

        /// <summary>
        /// The camera is always orthographic here, and its rotation is ignored; this method,
        /// WorldToScreenPoint and ScreenPointToRay all treat it as looking along +z, while Unity
        /// cameras may be rotated or use perspective.
        /// </summary>
        public Vector3 ViewportToWorldPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3(c.x + (p.x * 2 - 1) * HalfWidth, c.y + (p.y * 2 - 1) * orthographicSize, c.z + p.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            return ViewportToWorldPoint(new Vector3(p.x / Screen.width, p.y / Screen.height, p.z));
        }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3(((p.x - c.x) / HalfWidth + 1) / 2 * Screen.width, ((p.y - c.y) / orthographicSize + 1) / 2 * Screen.height, p.z - c.z);
        }

        public Ray ScreenPointToRay(Vector3 p)
        {
            return new Ray(ScreenToWorldPoint(new Vector3(p.x, p.y, nearClipPlane)), Vector3.forward);
        }
    }

    public abstract class Collider : Component
    {
        public abstract Bounds bounds { get; }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
        public override Bounds bounds { get { return new Bounds(transform.position + center, Vector3.Scale(size, transform.lossyScale)); } }
    }

    public abstract class Collider2D : Component
    {
        public abstract Bounds bounds { get; }
    }

    /// <summary>On a RectTransform its size is in screen pixels.</summary>
    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
        /// <summary>
        /// The offset and the transform's scale are ignored here, while Unity's bounds include
        /// both.
        /// </summary>
        public override Bounds bounds { get { return new Bounds(transform.position, new Vector3(size.x, size.y, 0)); } }
    }

    public struct RaycastHit
    {
        public Transform transform;
        public float distance;
    }

    public static class Physics
    {
        /// <summary>The nearest active BoxCollider on a layer in the mask whose bounds the ray meets.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance, int layerMask)
        {
            hit = new RaycastHit { distance = float.PositiveInfinity };
            foreach (BoxCollider c in AllActive<BoxCollider>())
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
                // A ray that starts inside a box hits it here at distance 0, while Unity's Raycast
                // misses colliders that hold the ray's origin; boxes here are also never rotated.
                float d = Enter(ray, c.bounds);
                if (d >= 0 && d <= maxDistance && d < hit.distance) hit = new RaycastHit { transform = c.transform, distance = d };
            }
            return hit.transform != null;
        }

        /// <summary>The distance at which the ray enters the box (slab test), or -1.</summary>
        static float Enter(Ray ray, Bounds b)
        {
            float near = 0, far = float.PositiveInfinity;
            float[] o = { ray.origin.x, ray.origin.y, ray.origin.z }, d = { ray.direction.x, ray.direction.y, ray.direction.z };
            float[] lo = { b.min.x, b.min.y, b.min.z }, hi = { b.max.x, b.max.y, b.max.z };
            for (int i = 0; i < 3; ++i)
            {
                if (System.Math.Abs(d[i]) < 1e-9f)
                {
                    if (o[i] < lo[i] || o[i] > hi[i]) return -1;
                    continue;
                }
                float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
                near = System.Math.Max(near, System.Math.Min(t1, t2));
                far = System.Math.Min(far, System.Math.Max(t1, t2));
            }
            return near <= far ? near : -1;
        }

        internal static List<T> AllActive<T>()
        {
            var list = new List<T>();
            foreach (Transform root in EngineLoop.s_roots.ToArray()) list.AddRange(root.gameObject.GetComponentsInChildren<T>());
            return list;
        }
    }

    public static class Physics2D
    {
        /// <summary>An active BoxCollider2D on a layer in the mask that holds the point.</summary>
        public static Collider2D OverlapPoint(Vector2 point, int layerMask)
        {
            foreach (BoxCollider2D c in Physics.AllActive<BoxCollider2D>())
            {
                if ((layerMask & (1 << c.gameObject.layer)) != 0 && c.bounds.Contains(point)) return c;
            }
            return null;
        }
    }

    public static class GeometryUtility
    {
        /// <summary>The six planes of the orthographic camera's view box, normals pointing in.</summary>
        public static Plane[] CalculateFrustumPlanes(Camera camera)
        {
            Vector3 lo = camera.ViewportToWorldPoint(new Vector3(0, 0, camera.nearClipPlane));
            Vector3 hi = camera.ViewportToWorldPoint(new Vector3(1, 1, camera.farClipPlane));
            return new[]
            {
                new Plane(new Vector3(1, 0, 0), -lo.x), new Plane(new Vector3(-1, 0, 0), hi.x),
                new Plane(new Vector3(0, 1, 0), -lo.y), new Plane(new Vector3(0, -1, 0), hi.y),
                new Plane(new Vector3(0, 0, 1), -lo.z), new Plane(new Vector3(0, 0, -1), hi.z),
            };
        }

        /// <summary>False when the box lies wholly behind one plane.</summary>
        public static bool TestPlanesAABB(Plane[] planes, Bounds bounds)
        {
            foreach (Plane p in planes)
            {
                Vector3 far = new Vector3(p.normal.x >= 0 ? bounds.max.x : bounds.min.x, p.normal.y >= 0 ? bounds.max.y : bounds.min.y, p.normal.z >= 0 ? bounds.max.z : bounds.min.z);
                if (Vector3.Dot(p.normal, far) + p.distance < 0) return false;
            }
            return true;
        }
    }
}
