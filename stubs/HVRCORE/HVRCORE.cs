// Stand-in for the headset maker's SDK (not the device): a camera rig whose head rotation the host
// sets, and one controller whose touchpad, swipes and buttons the host feeds one frame at a time.
using System.Linq;
using UnityEngine;

namespace HVRCORE
{
    public enum ButtonType { HOME, CLICK, BACK }

    public interface IController
    {
        bool IsAvailable();
        bool IsTouchpadTouchDown();
        bool IsTouchpadTouching();
        bool IsTouchpadTouchUp();
        void GetTouchpadTouchPos(ref Vector2 position);
        bool IsTouchpadSwipeUp();
        bool IsTouchpadSwipeDown();
        bool IsTouchpadSwipeLeft();
        bool IsTouchpadSwipeRight();
        bool IsButtonDown(ButtonType button);
        bool IsButtonUp(ButtonType button);
    }

    public interface IControllerHandle
    {
        int[] GetValidIndices();
        IController GetControllerByIndex(int index);
    }

    public static class HvrApi
    {
        private sealed class Handle : IControllerHandle
        {
            public int[] GetValidIndices() { return Enumerable.Range(0, connected).ToArray(); }
            public IController GetControllerByIndex(int index) { return controller; }
        }

        private static readonly Handle _handle = new Handle();

        /// <summary>How many controllers report as connected, each under its own valid index.</summary>
        public static int connected = 2;

        /// <summary>The controller that every valid index reports; the host feeds it.</summary>
        public static readonly StandInController controller = new StandInController();

        public static IControllerHandle GetControllerHandle() { return _handle; }
    }

    /// <summary>What the host sets holds for the next frame only, except a touch, which lasts from its down to its up.</summary>
    public sealed class StandInController : IController
    {
        private int _downFrame = -1, _upFrame = -1, _swipeFrame = -1, _buttonFrame = -1;
        private bool _touching;
        private Vector2 _position;
        private string _swipe;
        private ButtonType _button;
        private bool _buttonUp;

        private static int Next { get { return Time.frameCount + 1; } }

        public void TouchDown(Vector2 position) { _downFrame = Next; _touching = true; _position = position; }
        public void TouchMove(Vector2 position) { _position = position; }
        public void TouchUp() { _upFrame = Next; _touching = false; }
        public void Swipe(string direction) { _swipeFrame = Next; _swipe = direction; }
        public void ButtonDown(ButtonType button) { _buttonFrame = Next; _button = button; _buttonUp = false; }
        public void ButtonUp(ButtonType button) { _buttonFrame = Next; _button = button; _buttonUp = true; }

        public bool IsAvailable() { return true; }
        public bool IsTouchpadTouchDown() { return _downFrame == Time.frameCount; }
        public bool IsTouchpadTouching() { return _touching && Time.frameCount >= _downFrame; }
        public bool IsTouchpadTouchUp() { return _upFrame == Time.frameCount; }
        public void GetTouchpadTouchPos(ref Vector2 position) { position = _position; }
        public bool IsTouchpadSwipeUp() { return Swiped("up"); }
        public bool IsTouchpadSwipeDown() { return Swiped("down"); }
        public bool IsTouchpadSwipeLeft() { return Swiped("left"); }
        public bool IsTouchpadSwipeRight() { return Swiped("right"); }
        public bool IsButtonDown(ButtonType button) { return _buttonFrame == Time.frameCount && _button == button && !_buttonUp; }
        public bool IsButtonUp(ButtonType button) { return _buttonFrame == Time.frameCount && _button == button && _buttonUp; }

        private bool Swiped(string direction) { return _swipeFrame == Time.frameCount && _swipe == direction; }
    }

    /// <summary>The camera rig: a controller transform carrying a left and a right eye, made when the rig wakes.</summary>
    public class HVRLayoutCore : MonoBehaviour
    {
        public static Transform m_CamCtrObj;
        public static Transform m_LeftCamObj;
        public static Transform m_RightCamObj;

        private void Awake()
        {
            m_CamCtrObj = new GameObject("CamCtrObj").transform;
            m_CamCtrObj.SetParent(transform, false);
            m_LeftCamObj = new GameObject("LeftCamObj").transform;
            m_LeftCamObj.SetParent(m_CamCtrObj, false);
            m_RightCamObj = new GameObject("RightCamObj").transform;
            m_RightCamObj.SetParent(m_CamCtrObj, false);
        }
    }
}
