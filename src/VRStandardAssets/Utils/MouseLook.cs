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
            // The mouse's movement turns the view: horizontal as yaw, vertical as pitch, which stops
            // at the clamp.
            m_Rotation_X += Input.GetAxis("Mouse X") * m_Sensitivity_X;
            m_Rotation_Y += Input.GetAxis("Mouse Y") * m_Sensitivity_Y;
            m_Rotation_Y = Mathf.Clamp(m_Rotation_Y, m_Minimum_Y, m_Maximum_Y);

            transform.localRotation = Quaternion.Euler(-m_Rotation_Y, m_Rotation_X, 0);
        }
    }
}
