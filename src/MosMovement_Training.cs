/*
 * Moves the player's rigidbody forward or backward along the VR head's facing when the
 * controller's input reports swipes. It moves only while movement is allowed, and the vampire
 * begin and end events switch that off and on. Setting moveSpeed ramps the stored speed toward the
 * new value in a coroutine, replacing any ramp already running.
 */
using UnityEngine;
using VRStandardAssets.Utils;

/// <summary>
/// 训练场
/// 附加在 BodyCenterEyeCamera 物体上 -- 控制 RigAndCamera 物体的移动
/// 前后 上下  （训练场）
/// </summary>
public class MosMovement_Training : MonoBehaviour
{
    bool _canMove;

    TrainingControls _gameController;
    VRInput _input;

    Transform _vrHead;

    Rigidbody _rig;

    [Header("移动速度")]
    [SerializeField]
    float _moveSpeed = 8.0f;

    [Header("移动速度加速度")]
    [SerializeField]
    float _moveSpeedAcceleration = 1.0f;

    Coroutine _curMoveSpeedCoroutine;

    public float moveSpeed
    {
        get { return _moveSpeed; }
        set
        {
            // Stopping the previous ramp keeps two coroutines from pushing the speed in opposite
            // directions at once.
            if (_curMoveSpeedCoroutine != null)
            {
                StopCoroutine(_curMoveSpeedCoroutine);
            }

            _curMoveSpeedCoroutine = StartCoroutine(ChangeMoveSpeed(value));
        }
    }

    public bool canMove { set { _canMove = value; } }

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

    void Update()
    {

    }

    /// <summary>
    /// 初始化
    /// </summary>
    /// <param name="con"></param>
    public void Init(TrainingControls con)
    {
        _gameController = con;
        if (_gameController != null)
        {
            _gameController.OnVampireBegin += OnVampireBegin;
            _gameController.OnVampireEnd += OnVampireEnd;

            // Registers itself on the controller so other components, such as RelaxPoint, can
            // change its speed.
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
            // A zero sleep threshold keeps the physics engine from putting the rigidbody to sleep
            // as it slows.
            _rig.sleepThreshold = 0;
        }
    }

    private void OnMoveSwipe(VRInput.SwipeDirection dir)
    {
        switch (dir)
        {
            // Left, right and any other swipe directions are ignored.
            case VRInput.SwipeDirection.UP: MoveForward(); break;
            case VRInput.SwipeDirection.DOWN: MoveBackward(); break;
        }
    }

    void MoveForward()
    {
        if (_canMove)
        {
            // A swipe sets the velocity once instead of adding to it. Speed 8 gives 8 units per
            // second along the head's facing, including its vertical tilt.
            _rig.velocity = _vrHead.forward * _moveSpeed;
        }
    }

    void MoveBackward()
    {
        if (_canMove)
        {
            _rig.velocity = -(_vrHead.forward * _moveSpeed);
        }
    }

    System.Collections.IEnumerator ChangeMoveSpeed(float targetSpeed)
    {
        if (_moveSpeed > targetSpeed)
        {
            while (_moveSpeed > targetSpeed)
            {
                // The ramp steps by each frame's time, so it changes by _moveSpeedAcceleration per
                // second. It may overshoot, and the final line sets the exact target.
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

        _moveSpeed = targetSpeed;
    }

    /// <summary>
    /// _canMove starts false, so movement stays off until a vampire end or the canMove setter
    /// enables it.
    /// </summary>
    void OnVampireBegin() { _canMove = false; }
    void OnVampireEnd() { _canMove = true; }
}
