/*
 * Moves the player's body on swipes. Init hooks the controller's vampire events and the input's
 * move swipes, registers itself on the controller and caches the head and rigidbody. An up swipe
 * sets the velocity along the head's facing and a down swipe sets it opposite, only while movement
 * is allowed. Vampire-begin blocks movement and vampire-end restores it. Speed changes ramp
 * through a coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using VRStandardAssets.Utils;

/// <summary>
/// Mos 的移动
/// </summary>
public class MosMovement : MonoBehaviour 
{
    #region PRIVATE_EVENT
    private GameController _gameController;
    private VRInput _input;
    private Transform _vrHead;
    private Rigidbody _rig;
    private Coroutine _curMoveSpeedCoroutine;
    #endregion

    #region VARIABLE
    [Header("移动速度")]
    [SerializeField]
    private float _moveSpeed = 8.0f;
    [Header("移动速度加速度")]
    [SerializeField]
    private float _moveSpeedAcceleration = 1.0f;
    /// <summary>
    /// Cleared by vampire-begin and set again by vampire-end. Outside code can also write it
    /// through canMove.
    /// </summary>
    private bool _canMove = true;
    #endregion

    #region PUBLIC_PROPERTY
    /// <summary>
    /// Setting the speed does not apply at once. It ramps there at _moveSpeedAcceleration per
    /// second and replaces any ramp already running.
    /// </summary>
    public float moveSpeed
    {
        set
        {
            if (_curMoveSpeedCoroutine != null)
            {
                StopCoroutine(_curMoveSpeedCoroutine);
            }

            _curMoveSpeedCoroutine = StartCoroutine(ChangeMoveSpeed(value));
        }
        get
        {
            return _moveSpeed;
        }
    }

    public bool canMove
    {
        set
        {
            _canMove = value;
        }
    }
    #endregion

    #region UNITY_API
    /// <summary>
    /// Unsubscribes only what Init subscribed, so an object destroyed before Init leaves quietly.
    /// </summary>
    private void OnDestroy()
    {
        if (_gameController != null)
        {
            _gameController.OnVampireBegin -= OnVampireBegin;
            _gameController.OnVampireEnd -= OnVampireEnd;
        }

        if (_input != null)
        {
            _input.OnMoveSwipe -= OnMoveSwipe;
        }
    }

    private void Update()
    {
    }
    #endregion

    #region PUBLIC_FUNCTION
    public void Init(GameController con)
    {
        _gameController = con;
        if (_gameController != null)
        {
            _gameController.OnVampireBegin += OnVampireBegin;
            _gameController.OnVampireEnd += OnVampireEnd;

            _gameController._mosMovement = this;

            _input = _gameController.input;
            if (_input != null)
            {
                _input.OnMoveSwipe += OnMoveSwipe;
            }

            _vrHead = _gameController.vrHead;
        }

        _rig = GetComponent<Rigidbody>();
        if (_rig != null)
        {
            // A zero sleep threshold keeps the body from being put to sleep when nearly still.
            _rig.sleepThreshold = 0.0f;
        }
    }
    #endregion

    #region PRIVATE_FUNCTION
    private void OnMoveSwipe(VRInput.SwipeDirection dir)
    {
        switch (dir)
        {
            case VRInput.SwipeDirection.UP:
                MoveForward();
                break;
            case VRInput.SwipeDirection.DOWN:
                MoveBackward();
                break;
        }
    }

    // 前进
    private void MoveForward()
    {
        if (_canMove)
        {
            // Velocity is set once per swipe, not every frame, so the body keeps it until physics
            // or another swipe changes it.
            _rig.velocity = _vrHead.forward * _moveSpeed;
        }
    }

    // 后退
    private void MoveBackward()
    {
        if (_canMove)
        {
            _rig.velocity = -_vrHead.forward * _moveSpeed;
        }
    }

    // 改变速度
    IEnumerator ChangeMoveSpeed(float targetSpeed)
    {
        // Steps by acceleration × deltaTime each frame until the target is passed. Example: from 8
        // to 5 at acceleration 1 takes about 3 seconds.
        if (_moveSpeed > targetSpeed)
        {
            while (_moveSpeed > targetSpeed)
            {
                _moveSpeed -= _moveSpeedAcceleration * Time.deltaTime;
                yield return null;
            }
        }
        else
        {
            while (_moveSpeed < targetSpeed)
            {
                _moveSpeed += _moveSpeedAcceleration * Time.deltaTime;
                yield return null;
            }
        }

        // The loop can overshoot by up to one step, so this lands exactly on the target.
        _moveSpeed = targetSpeed;
    }

    private void OnVampireBegin()
    {
        _canMove = false;
    }

    private void OnVampireEnd()
    {
        _canMove = true;
    }
    #endregion
}
