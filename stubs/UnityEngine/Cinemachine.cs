// Headless stand-in for the Unity engine: the Cinemachine camera and its orbital follow. After LateUpdate each frame
// the orbit is applied to the camera's transform, so the camera trails its Follow target as the brain would.
using UnityEngine;

namespace Unity.Cinemachine
{
    public struct InputAxis
    {
        public float Value;
        public Vector2 Range;
        public RecenteringSettings Recentering;

        public struct RecenteringSettings
        {
            public bool Enabled;
        }
    }

    public sealed class CinemachineCamera : Behaviour
    {
        public Transform Follow { get; set; }

        internal static void PlaceMainCamera()
        {
            foreach (CinemachineCamera cm in Object.FindObjectsByType<CinemachineCamera>(FindObjectsSortMode.None))
            {
                if (!cm.enabled || cm.Follow == null) continue;
                Vector3 target = cm.Follow.position;
                var orbit = cm.GetComponent<CinemachineOrbitalFollow>();
                if (orbit != null)
                {
                    Quaternion q = Quaternion.Euler(orbit.VerticalAxis.Value, orbit.HorizontalAxis.Value, 0f);
                    cm.transform.position = target + q * new Vector3(0f, 0f, -orbit.Radius);
                }
                cm.transform.LookAt(target);
            }
        }
    }

    public sealed class CinemachineOrbitalFollow : Behaviour
    {
        public float Radius = 10f;
        public InputAxis HorizontalAxis = new InputAxis { Value = 0f, Range = new Vector2(-180f, 180f) };
        public InputAxis VerticalAxis = new InputAxis { Value = 17.5f, Range = new Vector2(-10f, 45f) };
    }
}
