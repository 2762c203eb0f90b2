/*
 * A hover button whose sphere collider grows from _onOutRadius (default 1.4) to _onOverRadius
 * (default 2.4) while the reticle is over it, and shrinks back on leaving. The reticle therefore
 * has to move further away to leave than to enter.
 */
using UnityEngine;

/// <summary>
/// 尝试模式场景的VR交互按钮
/// </summary>
public class VRButton_1 : VRButton_A {
    [Header("准星移入时的碰撞半径")]
    [SerializeField]
    protected float _onOverRadius = 2.4F;
    [Header("准星移出时的碰撞半径 --- 默认半径")]
    [SerializeField]
    protected float _onOutRadius = 1.4F;

    protected override void Awake() {
        base.Awake();

        if (_collider != null) {
            (_collider as SphereCollider).radius = _onOutRadius;
        }
    }

    protected override void OnOver() {
        base.OnOver();

        if (_collider != null) {
            (_collider as SphereCollider).radius = _onOverRadius;
        }
    }

    protected override void OnOut() {
        base.OnOut();

        if (_collider != null) {
            (_collider as SphereCollider).radius = _onOutRadius;
        }
    }
}
