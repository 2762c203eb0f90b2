/*
 * Drives the character's routine. Init sets the height for the saved cloth, shuffles the action
 * list and starts the first action. Each action walks the character to one of its positions chosen
 * at random, adds a feeding-controls component that matches its behaviour, sets the animation,
 * turns to the stored rotation, then passes the feeding counts and durations on and calls
 * OnAnimBegin. When that component calls OnActionEnd, it is destroyed, and either the spray starts
 * or the next action follows after a delay, wrapping to the first action after the last.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using VRStandardAssets.Utils;
using UnityEngine.AI;
using UnityEngine.SceneManagement;

// 人物行为
public class GameRoleBehaviour : MonoBehaviour
{
    [Header ("全部动作列表")]
    [SerializeField] private RoleAction[] _allActions;

    /// <summary>
    /// Index of the next action to run. PlayAnim reads the current action at _curActionIndex - 1
    /// because PerformActions has already advanced it.
    /// </summary>
    private int _curActionIndex = 0;
    /// <summary>
    /// Shared index into the current action's positions and rotations, so rotations must be at
    /// least as long as positions.
    /// </summary>
    private int _randomIndex;
    private GameRole _role;
    private GameRoleVampireControls _vampireControls;
    private GameRoleSpray _sprayControls;
    private Vector3 _targetPosition;
    private Vector3 _targetDirection;
    private Quaternion _targetRotation;

    [Header ("播放行走动画时人物的移动速度")]
    [SerializeField] private float _moveSpeed = 0.86f;
    [Header ("播放行走动画时人物的转向速度")]
    [SerializeField] private float _rotateSpeed = 6.0f;

    public void Init()
    {
        _role = GetComponent<GameRole>();
        _sprayControls = GetComponent<GameRoleSpray>();

        // 按照不同服装的高度差重新定位人物高度
        Utils.RepositionY(transform, PlayerPrefs.GetString("ConfirmCloth"));
        // 喷洒装置不起用
        if (_sprayControls != null)
        {
            // The spray stays off until an action ends with isSpray set.
            _sprayControls.enabled = false;
        }

        // 随机打乱动作列表
        RandomActions();
        // 开始播放动画
        PerformActions();
    }

    // 打乱动作列表
    private void RandomActions()
    {
        // Lists of zero or one action are left unchanged. Otherwise each slot swaps with another
        // slot, drawn again and again until it differs from i.
        if (_allActions != null && _allActions.Length > 1)
        {
            int randomIndex = 0;
            for (int i = 0; i < _allActions.Length; i++)
            {
                RoleAction info = _allActions[i];
                while (true)
                {
                    randomIndex = Random.Range(0, _allActions.Length);
                    if (randomIndex != i)
                    {
                        break;
                    }
                }
                _allActions[i] = _allActions[randomIndex];
                _allActions[randomIndex] = info;
            }
        }
    }

    // 按照打乱后的动作顺序依次执行，目标位置随机选取
    private void PerformActions()
    {
        // Wraps around after the last action; for example, with 5 actions, index 5 becomes 0.
        if (_allActions != null && _curActionIndex > _allActions.Length - 1)
        {
            _curActionIndex = 0;
        }

        // When an action has no positions, nothing is started and the index is not advanced.
        if (_allActions[_curActionIndex].positions.Length > 0)
        {
            _randomIndex = Random.Range(0, _allActions[_curActionIndex].positions.Length);
            // Keeps the character's current height, so only x and z come from the chosen position.
            _targetPosition = new Vector3(_allActions[_curActionIndex].positions[_randomIndex].x, transform.position.y, _allActions[_curActionIndex].positions[_randomIndex].z);
            // The walking direction is fixed when the action starts; MoveToTarget blends the
            // facing towards it.
            _targetDirection = (_targetPosition - transform.position).normalized;
            _targetRotation = Quaternion.Euler(_allActions[_curActionIndex].rotations[_randomIndex]);
            StartCoroutine(PlayAnim());
            _curActionIndex++;
        }
    }

    // 人物播放动画
    IEnumerator PlayAnim()
    {
        // 先移动到指定位置
        yield return StartCoroutine(MoveToTarget());

        // 按照行为播放新动画
        bool needRotate = true;
        bool isNormalPlayAnim = true;
        // Each case adds a new controls component. Fall keeps the current facing, while IsSleep
        // and Pose start their own animations instead of the generic SetAnimState call below.
        switch (_allActions[_curActionIndex - 1].behaviour)
        {
            case RoleBehaviour.Fall:
                needRotate = false;
                _vampireControls = gameObject.AddComponent<VampireControls_Fall>();
                break;
            case RoleBehaviour.Sit:
                _vampireControls = gameObject.AddComponent<VampireControls_Sit>();
                break;
            case RoleBehaviour.IsSleep:
                isNormalPlayAnim = false;
                _role.PlaySleepAnim(true, 1);   // 播放睡眠过场动画
                _role.SetAnimState(RoleBehaviour.Sit, true, 1);    // 播放睡眠循环动画
                _vampireControls = gameObject.AddComponent<VampireControls_IsSleep>();
                break;
            case RoleBehaviour.Find:
                _vampireControls = gameObject.AddComponent<VampireControls_Find>();
                break;
            case RoleBehaviour.Call:
                _vampireControls = gameObject.AddComponent<VampireControls_Call>();
                break;
            case RoleBehaviour.Yoga:
                _vampireControls = gameObject.AddComponent<VampireControls_Yoga>();
                break;
            case RoleBehaviour.Pose:
                isNormalPlayAnim = false;
                _role.PlayPoseAnim();    // 播放弯腰过场动画
                _vampireControls = gameObject.AddComponent<VampireControls_Pose>();
                break;
        }
        
        if (isNormalPlayAnim)
        {
            _role.SetAnimState(_allActions[_curActionIndex - 1].behaviour, true, 1);
        }

        // 转身
        if (needRotate)
        {
            // Only yaw is compared, across the wrap at 360. Lerp keeps moving closer until the gap
            // drops under 0.0006 degrees.
            while (Mathf.Abs(Mathf.DeltaAngle(transform.rotation.eulerAngles.y, _targetRotation.eulerAngles.y)) > 0.0006f)
            {
                // Each frame covers the fraction _rotateSpeed * deltaTime of the remaining turn;
                // for example, 6 × 0.016 ≈ 0.1, so the turn slows as it nears the target.
                transform.rotation = Quaternion.Lerp(transform.rotation, _targetRotation, _rotateSpeed * Time.deltaTime);

                yield return null;
            }
        }

        // 设置吸血次数、吸血持续时间
        _vampireControls._vampireTimes = _allActions[_curActionIndex - 1].vampireTimes;
        _vampireControls._vampireDurationTimes = _allActions[_curActionIndex - 1].vampireDurationTimes;
        // The counts are set before OnAnimBegin, which hands the action to the added component
        // until it calls OnActionEnd.
        _vampireControls.OnAnimBegin();
    }

    // 动作结束
    public void OnActionEnd(float delayTime, bool isSpray)
    {
        // 删除控制脚本
        if (_vampireControls != null)
        {
            // Removes the component of the finished action; the next PlayAnim adds a new one.
            Destroy(_vampireControls);
            _vampireControls = null;
        }

        if (isSpray)
        {
            // 喷洒装置起用
            _sprayControls.enabled = true;
            // Control passes to GameRoleSpray after delayTime; no next action is scheduled on this
            // branch.
            _sprayControls.DelaySetSprayState(delayTime, GameRoleSpray.RoleSprayState.SPRAY);
        }
        else
        {
            // Invoke by method name runs PerformActions, and so the next action, after delayTime
            // seconds.
            Invoke("PerformActions", delayTime);
        }
    }

    IEnumerator MoveToTarget()
    {
        _role.SetMovementState(true);
        // Arrival means being within 0.0006 units. MoveTowards does not overshoot; at 0.86 units/s
        // and 60 fps each step is about 0.014 units.
        while (Vector3.Distance(_targetPosition, transform.position) > 0.0006f)
        {
            transform.position = Vector3.MoveTowards(transform.position, _targetPosition, _moveSpeed * Time.deltaTime);
            transform.forward = Vector3.Lerp(transform.forward, _targetDirection, _rotateSpeed * Time.deltaTime);

            yield return null;
        }
    }
}
