// Stand-in for the Unity engine: Camera; draws nothing and maps points as a plain orthographic view of the screen.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Camera : Behaviour
    {
        static readonly List<Camera> all = new List<Camera>();

        public Camera() { all.Add(this); }

        public float orthographicSize { get; set; } = 5f;
        public bool orthographic { get; set; } = true;
        public int cullingMask { get; set; } = -1;

        // Unity's main camera carries the MainCamera tag, which its default object "Main Camera" has;
        // without tags here that name stands for the tag (a UI camera is never the main one).
        public static Camera main
        {
            get
            {
                all.RemoveAll(c => !c);
                return all.Find(c => c.enabled && c.gameObject.activeInHierarchy && c.name == "Main Camera");
            }
        }

        float PixelsPerUnit => Screen.height / (2f * orthographicSize);

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 d = p - transform.position;
            return new Vector3(Screen.width * 0.5f + d.x * PixelsPerUnit, Screen.height * 0.5f + d.y * PixelsPerUnit, d.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3(c.x + (p.x - Screen.width * 0.5f) / PixelsPerUnit, c.y + (p.y - Screen.height * 0.5f) / PixelsPerUnit, c.z + p.z);
        }

        public Vector3 ViewportToScreenPoint(Vector3 p) => new Vector3(p.x * Screen.width, p.y * Screen.height, p.z);
        public Vector3 ScreenToViewportPoint(Vector3 p) => new Vector3(p.x / Screen.width, p.y / Screen.height, p.z);
        public Vector3 WorldToViewportPoint(Vector3 p) => ScreenToViewportPoint(WorldToScreenPoint(p));
        public Vector3 ViewportToWorldPoint(Vector3 p) => ScreenToWorldPoint(ViewportToScreenPoint(p));
    }
}
