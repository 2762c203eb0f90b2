/*
 * Drives the character model in the role-selection menu. Changing role or outfit runs a coroutine
 * that switches off animation and sound, swaps body-part models through SwapBodyPart, then replays
 * the walk or the outfit-change effect. ChangeRole and ChangeCloth each stop any swap still held
 * in _curCoroutine before starting a new one, so only the latest request finishes. InitRole resets
 * the transform and starts a timed walk: Update moves the model while _isMoving is true, and a
 * delayed StopAction ends the walk after _animDuration seconds.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// 角色选择菜单界面
/// </summary>
public class MenuRole : Role {
    [HideInInspector]
    public MenuControls _menuController;
    [HideInInspector]
    public RoleName[] _roles;               // 所有角色的名字
    [HideInInspector]
    public ClothName[] _clothes;            // 所有衣服的名字

    [Header("换装特效")]
    [SerializeField]
    private GameObject _changeClothEffect;
    [Header("人物行走动画的持续时间")]
    [SerializeField]
    private float _animDuration = 2;
    [Header("播放行走动画时人物的移动速度")]
    [SerializeField]
    private float _moveSpeed = 0.6F;

    private bool _isMoving;

    private void Update() {
        if (_isMoving) {
            // Moves opposite the model's forward axis in world space; with the default speed 0.6
            // and duration 2, the model travels about 1.2 units before StopAction halts it.
            transform.Translate(-transform.forward * _moveSpeed * Time.deltaTime, Space.World);
        }
    }

    /// <summary>
    /// 使停止行走动画播放
    /// </summary>
    private void StopAction() {
        _isMoving = false;
        _anim.SetBool("IsMoving", _isMoving);

        _audioSource.Stop();
    }

    /// <summary>
    /// 播放人物动画
    /// </summary>
    public override void InitRole() {
        transform.position = _defaultPosition;
        transform.rotation = Quaternion.Euler(_defaultRotation);
        transform.localScale = _defaultScale;

        if (_anim != null) {
            _isMoving = true;
            _anim.enabled = true;
            _anim.SetBool("IsMoving", _isMoving);

            // Cancelling first makes a repeated InitRole restart the full timer, so an older
            // pending StopAction cannot end the new walk early.
            CancelInvoke("StopAction");
            Invoke("StopAction", _animDuration);

            // The effect is spawned at ground height 0 directly below the model, not at the
            // model's own height.
            Instantiate(_changeClothEffect, new Vector3(transform.position.x, 0, transform.position.z), Quaternion.identity);
        }

        // 播放行走音效
        if (_audioSource != null) {
            _audioSource.Stop();
            _audioSource.Play();
        }
    }

    /// <summary>
    /// 向前向后切换角色
    /// </summary>
    /// <param name="index"></param>
    public void ChangeRole(int index) {
        // The role swap only starts when the hair part exists.
        if (_hair != null) {
            if (_curCoroutine != null) {
                StopCoroutine(_curCoroutine);
            }
            _curCoroutine = StartCoroutine(ChangeAndInitRole(index));
        }
    }

    /// <summary>
    /// 上下切换衣服
    /// </summary>
    /// <param name="index"></param>
    public void ChangeCloth(int index) {
        if (_body != null) {
            if (_curCoroutine != null) {
                StopCoroutine(_curCoroutine);
            }
            _curCoroutine = StartCoroutine(ChangeAndInitCloth(index));
        }
    }

    /// <summary>
    /// _roles and _clothes are read with the same index, so both arrays need at least index + 1
    /// entries.
    /// </summary>
    private IEnumerator ChangeAndInitRole(int index) {
        transform.position = _defaultPosition;

        if (_anim != null) {
            _anim.enabled = false;
        }
        if (_audioSource != null) {
            _audioSource.Stop();
        }

        // Hair is swapped before the body, and each yield waits for that swap coroutine to finish
        // before the next one starts.
        yield return StartCoroutine(SwapBodyPart(Utils.GetHairModelByRoleName(_roles[index]), BodyPartName.HAIR));
        yield return StartCoroutine(SwapBodyPart(Utils.GetClothModelByClothName(_clothes[index]), BodyPartName.BODY));

        // Re-enables the animator and restarts the walk only after both parts are in place.
        InitRole();
    }

    /// <summary>
    /// Unlike the role swap, the position is not reset, so the outfit changes wherever the model
    /// currently stands.
    /// </summary>
    private IEnumerator ChangeAndInitCloth(int index) {
        if (_anim != null) {
            _anim.enabled = false;
        }
        if (_audioSource != null) {
            _audioSource.Stop();
        }

        yield return StartCoroutine(SwapBodyPart(Utils.GetClothModelByClothName(_clothes[index]), BodyPartName.BODY));

        if (_anim != null) {
            _anim.enabled = true;
        }
        Instantiate(_changeClothEffect, new Vector3(transform.position.x, 0, transform.position.z), Quaternion.identity);
    }
}
