/*
 * Translates a VR controller's touchpad and button states into calls on a VRInput every frame, and
 * in two named scenes makes the stereo camera rig follow this object's transform. Start calls
 * Init, which chooses between follow mode and parenting under the camera controller, attaches
 * disabled NoiseAndScratches effects to both eye cameras in the bedroom scene, and picks a
 * controller from HvrApi's valid indices. Update polls that controller only while it reports
 * itself available. LateUpdate runs after all Update calls and repositions the eye cameras and
 * head.
 */
using System.Collections;
using System.Collections.Generic;
using HVRCORE;
using UnityEngine;
using VRStandardAssets.Utils;
using UnityEngine.SceneManagement;
using UnityStandardAssets.ImageEffects;

public class HuaweiInput : MonoBehaviour
{
    public VRInput input;
    public Transform head;
    IControllerHandle controllerHandle;
    int[] indices;
    IController controller;
    /// <summary>
    /// Last availability result; it stays false when Init found no controller, so Update skips all
    /// input handling.
    /// </summary>
    bool status;
    /// <summary>
    /// Touchpad position at touch-down; swipe deltas while touching are measured from it, and
    /// touch-up resets it to zero.
    /// </summary>
    Vector2 m_MouseDownPosition;
    /// <summary>
    /// A CLICK release within this many seconds of the previous release counts as a double click.
    /// </summary>
    [SerializeField] private float m_DoubleClickTime = 0.3f;
    float m_LastMouseUpTime;
    /// <summary>
    /// True only in the training and bedroom scenes, where LateUpdate drives the cameras from this
    /// transform.
    /// </summary>
    bool needFollow;
    Vector3 orgPos;
    [HideInInspector] public NoiseAndScratches[] _effects;
    public Texture grainTexture;
    public Texture scratchTexture;
    public Shader shaderRGB;
    public Shader shaderYUV;

    void Start()
    {
        Init();
    }

    void Update()
    {
        if (controller != null)
        {
            status = controller.IsAvailable();
        }

        if (status && input != null)
        {
            if (controller.IsTouchpadTouchDown())
            {
                input.Down();
                controller.GetTouchpadTouchPos(ref m_MouseDownPosition);
            }

            if (controller.IsTouchpadTouching())
            {
                Vector2 outPosition = Vector2.zero;
                controller.GetTouchpadTouchPos(ref outPosition);
                // Example: down at (0, 0), now at (0.05, -0.2) gives y = -0.2, which is below -0.1
                // and outweighs x, so UP is sent. Deltas no larger than 0.1 on the dominant axis
                // send no MoveSwipe that frame.
                Vector2 swipeDirection = outPosition - m_MouseDownPosition;
                if (swipeDirection.y < -0.1f && Mathf.Abs(swipeDirection.y) > Mathf.Abs(swipeDirection.x))
                {
                    input.MoveSwipe(VRInput.SwipeDirection.UP);
                }
                else if (swipeDirection.y > 0.1f && Mathf.Abs(swipeDirection.y) > Mathf.Abs(swipeDirection.x))
                {
                    input.MoveSwipe(VRInput.SwipeDirection.DOWN);
                }
                else if (swipeDirection.x < -0.1f && Mathf.Abs(swipeDirection.x) > Mathf.Abs(swipeDirection.y))
                {
                    input.MoveSwipe(VRInput.SwipeDirection.LEFT);
                }
                else if (swipeDirection.x > 0.1f && Mathf.Abs(swipeDirection.x) > Mathf.Abs(swipeDirection.y))
                {
                    input.MoveSwipe(VRInput.SwipeDirection.RIGHT);
                }
            }

            if (controller.IsTouchpadTouchUp())
            {
                input.Up();
                m_MouseDownPosition = Vector2.zero;
                input.MoveSwipe(VRInput.SwipeDirection.NONE);
            }

            // A HOME press is reported to VRInput as a double click.
            if (controller.IsButtonDown(ButtonType.HOME))
            {
                input.DoubleClick();
            }

            if (controller.IsButtonUp(ButtonType.CLICK))
            {
                // Example: releases at 1.0 s and 1.2 s differ by 0.2 < 0.3, so the second gives
                // DoubleClick. The first release has already sent Click, and the time is updated
                // either way, so a third release at 1.4 s is another DoubleClick.
                if (Time.time - m_LastMouseUpTime < m_DoubleClickTime)
                {
                    input.DoubleClick();
                }
                else
                {
                    input.Click();
                }

                m_LastMouseUpTime = Time.time;
            }

            if (controller.IsButtonDown(ButtonType.BACK))
            {
                input.Cancel();
            }

            // Discrete swipe gestures, checked in this order; NONE is sent on every frame without
            // one.
            if (controller.IsTouchpadSwipeUp())
            {
                input.Swipe(VRInput.SwipeDirection.UP);
            }
            else if (controller.IsTouchpadSwipeDown())
            {
                input.Swipe(VRInput.SwipeDirection.DOWN);
            }
            else if (controller.IsTouchpadSwipeLeft())
            {
                input.Swipe(VRInput.SwipeDirection.LEFT);
            }
            else if (controller.IsTouchpadSwipeRight())
            {
                input.Swipe(VRInput.SwipeDirection.RIGHT);
            }
            else
            {
                input.Swipe(VRInput.SwipeDirection.NONE);
            }
        }
    }

    void LateUpdate()
    {
        if (needFollow)
        {
            // Copies the camera controller's rotation, then places the eyes 0.03 to either side
            // along this transform's right axis (0.06 apart) with the head centred.
            transform.rotation = HVRLayoutCore.m_CamCtrObj.rotation;
            HVRLayoutCore.m_LeftCamObj.position = transform.position - (transform.right * 0.03f);
            HVRLayoutCore.m_RightCamObj.position = transform.position + (transform.right * 0.03f);
            head.position = transform.position;
        }
    }

    public void Init()
    {
        if (SceneManager.GetActiveScene().name == GameSceneName.TRAINING.ToString()
            || SceneManager.GetActiveScene().name == GameSceneName.GAMESCENE01_BEDROOM.ToString())
        {
            needFollow = true;
            // Zeroes the camera controller's local offset so the follow logic alone sets the view
            // position.
            HVRLayoutCore.m_CamCtrObj.transform.localPosition = Vector3.zero;
            if (SceneManager.GetActiveScene().name == GameSceneName.GAMESCENE01_BEDROOM.ToString())
            {
                HVRLayoutCore.m_LeftCamObj.tag = Tags.MainCamera;
                NoiseAndScratches effectLeft = HVRLayoutCore.m_LeftCamObj.gameObject.AddComponent<NoiseAndScratches>();
                effectLeft.grainTexture = grainTexture;
                effectLeft.scratchTexture = scratchTexture;
                effectLeft.shaderRGB = shaderRGB;
                effectLeft.shaderYUV = shaderYUV;
                // The effects start disabled; Init only stores them in _effects for later use.
                effectLeft.enabled = false;
                HVRLayoutCore.m_RightCamObj.tag = Tags.MainCamera;
                NoiseAndScratches effectRight = HVRLayoutCore.m_RightCamObj.gameObject.AddComponent<NoiseAndScratches>();
                effectRight.grainTexture = grainTexture;
                effectRight.scratchTexture = scratchTexture;
                effectRight.shaderRGB = shaderRGB;
                effectRight.shaderYUV = shaderYUV;
                effectRight.enabled = false;
                _effects = new NoiseAndScratches[2];
                _effects[0] = effectLeft;
                _effects[1] = effectRight;
                StartCoroutine(InitEffect());
            }
        }
        else
        {
            needFollow = false;
            // Outside follow mode this object rides under the camera controller, with both local
            // positions zeroed.
            transform.parent = HVRLayoutCore.m_CamCtrObj; 
            transform.parent.localPosition = Vector3.zero;
            transform.localPosition = Vector3.zero;
        }

        controllerHandle = HvrApi.GetControllerHandle();
        if (controllerHandle != null)
        {
            indices = controllerHandle.GetValidIndices();
        }

        // indices stays null if no controller handle was returned, leaving controller null.
        if (indices != null && indices.Length > 0)
        {
            // This takes the last valid index: the second when two are connected.
            controller = controllerHandle.GetControllerByIndex(indices[indices.Length - 1]);
        }
    }


    IEnumerator InitEffect()
    {
        // Waits two seconds before handing the effects array to GameController's flyLife.
        yield return new WaitForSeconds(2f);
        Singleton<GameController>.s_Instance.flyLife.noiseEffect = _effects;
    }
}
