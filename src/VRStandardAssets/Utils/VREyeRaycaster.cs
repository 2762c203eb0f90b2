using UnityEngine;

namespace VRStandardAssets.Utils
{
    // Each frame this casts a ray along the camera's forward. The VRInteractiveItem it meets is told
    // Over, the one it leaves Out, and a click of the VRInput on this object reaches the item under
    // the gaze. While disabled it neither casts nor clicks, and the item under the gaze keeps it.
    public class VREyeRaycaster : MonoBehaviour
    {
        [Header("射线不检测的 Layers")]
        [SerializeField] private LayerMask m_ExclusionLayers;
        [Header("射线长度")]
        [SerializeField] private float m_RayLength = 500f;

        private VRInput m_VrInput;
        private VRInteractiveItem m_CurrentInteractible;


        private void Awake()
        {
            m_VrInput = GetComponent<VRInput>();
        }


        private void OnEnable()
        {
            if (m_VrInput != null)
                m_VrInput.OnClick += HandleClick;
        }


        private void OnDisable()
        {
            if (m_VrInput != null)
                m_VrInput.OnClick -= HandleClick;
        }


        private void Update()
        {
            EyeRaycast();
        }


        private void EyeRaycast()
        {
            Ray ray = new Ray(transform.position, transform.forward);
            RaycastHit hit;
            VRInteractiveItem interactible = null;

            if (Physics.Raycast(ray, out hit, m_RayLength, ~m_ExclusionLayers))
            {
                interactible = hit.collider.GetComponent<VRInteractiveItem>();
            }

            if (interactible == m_CurrentInteractible)
                return;

            // The item left is told first, so a button's out never clears the button just entered.
            VRInteractiveItem last = m_CurrentInteractible;
            m_CurrentInteractible = interactible;
            if (last != null)
                last.Out();
            if (interactible != null)
                interactible.Over();
        }


        private void HandleClick()
        {
            if (m_CurrentInteractible != null)
                m_CurrentInteractible.Click();
        }
    }
}
