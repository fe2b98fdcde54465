// Stand-in for the engine's UnityEngine.Camera (not the engine's code): only what the game's scripts call. The view
// looks along +z from transform.position without rotation; screen points are pixels of Screen, viewport points
// run 0..1, and the z of a screen point is its distance in front of the camera.
using System;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        [SerializeField] bool m_Orthographic;
        [SerializeField] float m_OrthographicSize = 5f;
        [SerializeField] float m_FieldOfView = 60f;

        /// <summary>The first active, enabled camera of the scene.</summary>
        public static Camera main => FindObjectsOfType<Camera>().FirstOrDefault(c => c.isActiveAndEnabled);

        public bool orthographic { get => m_Orthographic; set => m_Orthographic = value; }
        /// <summary>Half the height of the view in world units, when orthographic.</summary>
        public float orthographicSize { get => m_OrthographicSize; set => m_OrthographicSize = value; }
        /// <summary>The vertical angle of the view in degrees, when not orthographic.</summary>
        public float fieldOfView { get => m_FieldOfView; set => m_FieldOfView = value; }

        static float Aspect => Screen.width / (float)Screen.height;

        // Half the view's height in world units at that distance in front of the camera.
        float HalfHeight(float distance) =>
            m_Orthographic ? m_OrthographicSize : distance * (float)Math.Tan(m_FieldOfView * Math.PI / 360.0);

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector3 eye = transform.position;
            float h = HalfHeight(position.z), w = h * Aspect;
            return new Vector3(
                eye.x + (position.x / Screen.width - 0.5f) * 2f * w,
                eye.y + (position.y / Screen.height - 0.5f) * 2f * h,
                eye.z + position.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 eye = transform.position;
            float depth = position.z - eye.z;
            float h = HalfHeight(depth), w = h * Aspect;
            return new Vector3(
                ((position.x - eye.x) / (2f * w) + 0.5f) * Screen.width,
                ((position.y - eye.y) / (2f * h) + 0.5f) * Screen.height,
                depth);
        }

        public Vector3 ViewportToScreenPoint(Vector3 position) =>
            new Vector3(position.x * Screen.width, position.y * Screen.height, position.z);

        public Vector3 ScreenToViewportPoint(Vector3 position) =>
            new Vector3(position.x / Screen.width, position.y / Screen.height, position.z);
    }
}
