// Stand-in for UnityEngine.Camera (Unity engine): nothing is rendered; Camera.main and allCameras
// find the live cameras, and the point conversions do the real math of a perspective camera
// (fieldOfView, at the transform's position and rotation) on a Screen.width x Screen.height screen.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Camera : Behaviour
    {
        static readonly List<Camera> cameras = new List<Camera>();
        public float fieldOfView = 60f;
        public float nearClipPlane = 0.3f;
        public float farClipPlane = 1000f;
        public float orthographicSize = 5f;
        public Color backgroundColor = new Color(0.19f, 0.3f, 0.47f, 0f);
        public Rect rect = new Rect(0f, 0f, 1f, 1f);

        public Camera() { cameras.Add(this); }

        public float fov { get { return fieldOfView; } set { fieldOfView = value; } }

        // the active, enabled cameras, in the order they were made
        public static Camera[] allCameras
        {
            get
            {
                cameras.RemoveAll(c => c.destroyed);
                return cameras.FindAll(c => c.isActiveAndEnabled).ToArray();
            }
        }
        // the first camera tagged MainCamera, else the first camera
        public static Camera main
        {
            get
            {
                Camera[] live = allCameras;
                foreach (Camera c in live) if (c.CompareTag("MainCamera")) return c;
                return live.Length > 0 ? live[0] : null;
            }
        }

        float TanHalf { get { return (float)Math.Tan(fieldOfView * 0.5f * Math.PI / 180.0); } }
        static float Aspect { get { return (float)Screen.width / Screen.height; } }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 v = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float t = TanHalf;
            return new Vector3(0.5f + v.x / (v.z * t * Aspect) * 0.5f, 0.5f + v.y / (v.z * t) * 0.5f, v.z);
        }
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 p = WorldToViewportPoint(position);
            return new Vector3(p.x * Screen.width, p.y * Screen.height, p.z);
        }
        // the direction, in the camera's own space, through a screen point at depth 1
        Vector3 LocalDirection(Vector3 screen)
        {
            float t = TanHalf;
            return new Vector3((screen.x / Screen.width * 2f - 1f) * t * Aspect, (screen.y / Screen.height * 2f - 1f) * t, 1f);
        }
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return transform.position + transform.rotation * (LocalDirection(position) * position.z);
        }
        public Ray ScreenPointToRay(Vector3 position)
        {
            Vector3 d = LocalDirection(position);
            return new Ray(transform.position + transform.rotation * (d * nearClipPlane), transform.rotation * d);
        }
    }
}
