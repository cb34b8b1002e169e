// Stand-in for the ProCamera2D camera plug-in (a small working replacement): the camera follows
// the mean position of its targets, parallax layer cameras move by the camera's offset from the
// root position times their speed, and the pixel-perfect part sizes the camera at start.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Com.LuisPedroFonseca.ProCamera2D
{
    public class ProCamera2D : MonoBehaviour
    {
        readonly List<Transform> targets = new List<Transform>();

        public void RemoveAllCameraTargets(float duration) { targets.Clear(); }

        public void AddCameraTarget(Transform target, float influenceH, float influenceV, float duration, Vector2 targetOffset)
        {
            targets.Add(target);
        }

        void LateUpdate()
        {
            targets.RemoveAll(t => t == null);
            if (targets.Count > 0)
            {
                transform.position = new Vector3(targets.Average(t => t.position.x), targets.Average(t => t.position.y), transform.position.z);
            }
        }
    }

    public class ProCamera2DParallaxLayer
    {
        public Camera ParallaxCamera;
        public float Speed = 1f;
        public LayerMask LayerMask;
    }

    public class ProCamera2DParallax : MonoBehaviour
    {
        public Vector3 RootPosition;
        public bool ParallaxVertical = true;
        public List<ProCamera2DParallaxLayer> ParallaxLayers = new List<ProCamera2DParallaxLayer>();

        public void resetRootPosition() { RootPosition = transform.position; }

        void LateUpdate()
        {
            Vector3 offset = transform.position - RootPosition;
            foreach (ProCamera2DParallaxLayer layer in ParallaxLayers)
            {
                Vector3 p = layer.ParallaxCamera.transform.position;
                layer.ParallaxCamera.transform.position = new Vector3(RootPosition.x + offset.x * layer.Speed,
                    ParallaxVertical ? RootPosition.y + offset.y * layer.Speed : p.y, p.z);
            }
        }
    }

    public class ProCamera2DPixelPerfect : MonoBehaviour
    {
        public float PixelsPerUnit = 100f;
        public Vector2 TargetViewportSizeInPixels;

        void Start()
        {
            GetComponent<Camera>().orthographicSize = TargetViewportSizeInPixels.y / PixelsPerUnit / 2f;
        }
    }
}
