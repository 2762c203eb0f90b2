/*
 * Base for buttons driven by gaze or mouse. Awake subscribes OnOver, OnOut and OnClick to a
 * VRInteractiveItem on the same object, and OnDestroy removes them. Hovering registers the button
 * as the OperationControls' current button and notifies the reticle; leaving clears it. A click
 * only forwards to the controller's ConfirmChoice when gaze mode is off. ConfirmChoice triggers
 * the button animation and confirm sound, and subclasses override it to act. An assigned collider
 * starts disabled and is switched on after _activateButtonDelayTime seconds.
 */
using UnityEngine;
using VRStandardAssets.Utils;

/// <summary>
/// 按钮类的抽象基类
/// </summary>
public abstract class VRButton : MonoBehaviour {
    [Header("玩家操作控制器")]
    [SerializeField]
    protected OperationControls _operationController;
    [Header("场景开始后,按钮在多久后激活")]
    [SerializeField]
    protected float _activateButtonDelayTime;
    /// 按钮的碰撞器(不需要射线碰撞的请置为空)
    [Header("按钮碰撞器")]
    [SerializeField]
    protected Collider _collider;
    [Header("按钮动画")]
    [SerializeField]
    protected Animator _buttonAnim;
    [Header("准星移入时的音效")]
    [SerializeField]
    protected AudioClip _onOverClip;
    [Header("确认选择时的音效")]
    [SerializeField]
    protected AudioClip _onConfirmClip;

    protected AudioSource _audioSource;
    protected VRInteractiveItem _item;

    [Header("如果使用凝视选择模式,凝视多久确定选择")]
    [SerializeField]
    protected float _gazeTime = 3;
    /// <summary>
    /// Read-only view of the gaze duration for other classes.
    /// </summary>
    public float gazeTime { get { return _gazeTime; } }

    protected virtual void Awake() {
        if (_collider != null) {
            _collider.enabled = false;
            // ActivateButton dereferences _collider without a check; it is only scheduled inside
            // this branch, where the collider is known to exist.
            Invoke("ActivateButton", _activateButtonDelayTime);
        }

        _audioSource = GetComponent<AudioSource>();

        _item = GetComponent<VRInteractiveItem>();
        if (_item != null) {
            // 添加事件监听
            _item.OnOver += OnOver;
            _item.OnOut += OnOut;
            _item.OnClick += OnClick;
        }
    }

    /// <summary>
    /// Removes the same three handlers added in Awake, so the item stops calling into this
    /// component once it is destroyed.
    /// </summary>
    protected virtual void OnDestroy() {
        if (_item != null) {
            // 去除事件监听
            _item.OnOver -= OnOver;
            _item.OnOut -= OnOut;
            _item.OnClick -= OnClick;
        }
    }

    /// <summary>
    /// 点击事件(同时可以用于粗粒度的确认选择方法)
    /// </summary>
    public virtual void ConfirmChoice() {
        if (_buttonAnim != null) {
            _buttonAnim.SetTrigger("ConfirmChoice");
        }

        // 播放确认音效
        if (_audioSource != null && _onConfirmClip) {
            _audioSource.Stop();
            _audioSource.clip = _onConfirmClip;
            _audioSource.Play();
        }
    }

    /// <summary>
    /// 鼠标移入或者视线移入按钮区域
    /// </summary>
    protected virtual void OnOver() {
        if (_operationController != null) {
            // Recording this button lets the controller act on whatever is under the reticle;
            // OnOut sets it back to null.
            _operationController._curButton = this;
            _operationController.ReticleOnOver();
        }

        if (_buttonAnim != null) {
            _buttonAnim.SetBool("OnOver", true);
        }

        // 播放音效
        if (_audioSource != null && _onOverClip) {
            // Stopping before swapping the clip restarts the single shared source with the hover
            // sound and cuts off anything it was playing.
            _audioSource.Stop();
            _audioSource.clip = _onOverClip;
            _audioSource.Play();
        }
    }

    /// <summary>
    /// 鼠标移出或者视线移出按钮区域
    /// </summary>
    protected virtual void OnOut() {
        if (_operationController != null) {
            _operationController._curButton = null;
            _operationController.ReticleOnOut();
        }

        if (_buttonAnim != null) {
            _buttonAnim.SetBool("OnOver", false);
        }
    }

    /// <summary>
    /// 鼠标点击按钮区域 -- 以视线选择模式为例,当视线移入准星即处于移入状态时,当鼠标点击操作即为视线选择按钮而非点击
    /// </summary>
    protected virtual void OnClick() {
        // In gaze mode clicks are ignored here, because selection happens by gazing instead.
        if (_operationController != null && !_operationController._useGaze) {
            _operationController.ConfirmChoice();
        }
    }

    /// <summary>
    /// 激活按钮
    /// </summary>
    protected void ActivateButton() {
        _collider.enabled = true;
    }
}
