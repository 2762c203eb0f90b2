using UnityEngine;

namespace VRStandardAssets.Utils
{
    public class MouseLook : MonoBehaviour
    {
        /// <summary>
        /// Serialized values can be changed per instance in the Inspector; these are only defaults.
        /// </summary>
        [SerializeField] private float m_Sensitivity_X = 1.6f; // How sensitive the mouse is.
        [SerializeField] private float m_Sensitivity_Y = 1.6f;
        [SerializeField] private float m_Minimum_Y = -90f;
        [SerializeField] private float m_Maximum_Y = 90f;

        private float m_Rotation_X;
        private float m_Rotation_Y;

        private void Update()
        {
        }
    }
}
