// Stand-in for Unity's Standard Assets: the image effects are plain behaviours that draw nothing;
// AutoMoveAndRotate turns its object while enabled.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
    public class DepthOfFieldDeprecated : MonoBehaviour { }
    public class BlurOptimized : MonoBehaviour { }
    public class Grayscale : MonoBehaviour { }
}

namespace UnityStandardAssets.Utility
{
    public class AutoMoveAndRotate : MonoBehaviour
    {
        public Vector3 rotateDegreesPerSecond = new Vector3(0f, 20f, 0f);

        private void Update()
        {
            transform.Rotate(rotateDegreesPerSecond * Time.deltaTime);
        }
    }
}
