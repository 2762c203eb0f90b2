using System;
using UnityEngine;

namespace VRStandardAssets.Utils
{
    // This class turns the controller's input, handed on by HuaweiInput, into events that the
    // game's scripts listen to.
    public class VRInput : MonoBehaviour
    {
        public enum SwipeDirection
        {
            NONE,
            UP,
            DOWN,
            LEFT,
            RIGHT
        };


        public event Action<SwipeDirection> OnSwipe;        // A swipe that the touchpad reports.
        public event Action<SwipeDirection> OnMoveSwipe;    // The way a held touch is being dragged; NONE on release.
        public event Action OnClick;                        // The click button is released.
        public event Action OnDown;                         // The touchpad is touched.
        public event Action OnUp;                           // The touch is released.
        public event Action OnDoubleClick;                  // Two clicks in quick succession, or the home button.
        public event Action OnCancel;                       // The back button.


        public void Down()
        {
            if (OnDown != null)
                OnDown();
        }


        public void Up()
        {
            if (OnUp != null)
                OnUp();
        }


        public void Click()
        {
            if (OnClick != null)
                OnClick();
        }


        public void DoubleClick()
        {
            if (OnDoubleClick != null)
                OnDoubleClick();
        }


        public void Cancel()
        {
            if (OnCancel != null)
                OnCancel();
        }


        public void Swipe(SwipeDirection direction)
        {
            if (OnSwipe != null)
                OnSwipe(direction);
        }


        public void MoveSwipe(SwipeDirection direction)
        {
            if (OnMoveSwipe != null)
                OnMoveSwipe(direction);
        }
    }
}
