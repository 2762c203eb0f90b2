using System;
using UnityEngine;

namespace VRStandardAssets.Utils
{
    // This class goes on any object with a collider that the gaze can select. VREyeRaycaster calls
    // Over, Out and Click; buttons and other scripts listen to the events.
    public class VRInteractiveItem : MonoBehaviour
    {
        public event Action OnOver;             // The gaze moves over this object.
        public event Action OnOut;              // The gaze leaves this object.
        public event Action OnClick;            // A click while the gaze is over this object.


        public void Over()
        {
            if (OnOver != null)
                OnOver();
        }


        public void Out()
        {
            if (OnOut != null)
                OnOut();
        }


        public void Click()
        {
            if (OnClick != null)
                OnClick();
        }
    }
}
