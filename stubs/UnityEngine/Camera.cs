// Stand-in for the Unity engine's Camera: plain perspective or orthographic projection along the
// camera's heading, the sum of the euler angles' y up its parents (0 looks along +z).
using System;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public bool orthographic;
        public float orthographicSize = 1f;
        public float fieldOfView = 60f;

        public Rect pixelRect
        {
            // This is always the full screen here; Unity's pixelRect follows the camera's viewport
            // rect.
            get { return new Rect(0, 0, Screen.width, Screen.height); }
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 viewport = WorldToViewportPoint(position);
            return new Vector3(viewport.x * Screen.width, viewport.y * Screen.height, viewport.z);
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 local = Turn(position - transform.position, WorldHeading());
            float halfHeight = orthographic ? orthographicSize : (float)Math.Tan(fieldOfView * Math.PI / 360) * local.z;
            return new Vector3(0.5f + local.x / (halfHeight * Aspect()) / 2, 0.5f + local.y / halfHeight / 2, local.z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 viewport)
        {
            float halfHeight = orthographic ? orthographicSize : (float)Math.Tan(fieldOfView * Math.PI / 360) * viewport.z;
            Vector3 local = new Vector3((viewport.x - 0.5f) * 2 * halfHeight * Aspect(), (viewport.y - 0.5f) * 2 * halfHeight, viewport.z);
            return transform.position + Turn(local, -WorldHeading());
        }

        /// <summary>
        /// Unity's aspect can be set on the camera; here it is always the screen's width over its
        /// height.
        /// </summary>
        float Aspect()
        {
            return (float)Screen.width / Screen.height;
        }

        float WorldHeading()
        {
            float heading = 0;
            for (Transform t = transform; t != null; t = t.parent)
            {
                heading += t.localEulerAngles.y;
            }
            return heading;
        }

        static Vector3 Turn(Vector3 v, float degrees)
        {
            double angle = degrees * Math.PI / 180;
            float cos = (float)Math.Cos(angle), sin = (float)Math.Sin(angle);
            return new Vector3(v.x * cos - v.z * sin, v.y, v.x * sin + v.z * cos);
        }
    }
}
