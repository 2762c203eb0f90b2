/*
 * Base for buttons that show hover feedback through images, with two modes chosen by the
 * controller's _useGaze flag. In gaze mode, hovering marks this as the current button and starts
 * StartFilling, which grows the fill image until it is full and then calls ConfirmChoice; leaving
 * runs ResetFilling to drain it. In click mode, hovering and leaving run the base handlers and
 * swap the button image between the over and out sprites. Each new fill or drain first stops the
 * coroutine held in _curCoroutine, so the two never run at once.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 按钮图片切换类的抽象基类
/// </summary>
public abstract class VRButton_C : VRButton {
    [Header("按钮图片")]
    [SerializeField]
    protected Image _image;
    // 如果需要通过视线选择改变按钮样式，那就需要使用这个图片来实现
    [Header("填充效果的图片")]
    [SerializeField]
    protected Image _fill;
    [Header("准星移入时的图片")]
    [SerializeField]
    protected Sprite _onOverSprite;
    [Header("准星移出时的的图片 --- 默认图片")]
    [SerializeField]
    protected Sprite _onOutSprite;

    protected Coroutine _curCoroutine;

    protected override void OnOver() {
        if (_operationController != null) {
            if (_operationController._useGaze) {
                // Gaze mode skips base.OnOver, so no hover sound plays and the controller's
                // ReticleOnOver is not called; only the reticle's OnOver bool is set.
                _operationController._curButton = this;
                // 瞄准器的动画是在OperationControls中调用的，因此为了代码独立可重用性，在这里需要判空
                if (_operationController._reticleAnim != null) {
                    _operationController._reticleAnim.SetBool("OnOver", true);
                }
                // 按钮动画
                if (_buttonAnim != null) {
                    _buttonAnim.SetBool("OnOver", true);
                }

                // 改变按钮外观(视线选择)
                if (_curCoroutine != null) {
                    StopCoroutine(_curCoroutine);
                }
                _curCoroutine = StartCoroutine("StartFilling");
            }
            else {
                base.OnOver();
                if (_image != null && _onOverSprite != null) {
                    // 切换按钮图片(鼠标点击)
                    _image.sprite = _onOverSprite;
                }
            }
        }
    }

    protected override void OnOut() {
        base.OnOut();

        if (_operationController != null) {
            if (_operationController._useGaze) {
                // 回复按钮外观
                if (_curCoroutine != null) {
                    StopCoroutine(_curCoroutine);
                }
                _curCoroutine = StartCoroutine("ResetFilling");
            }
            else {
                // 改变按钮外观(鼠标点击)
                if (_image != null && _onOutSprite != null) {
                    _image.sprite = _onOutSprite;
                }
            }
        }
    }

    protected IEnumerator StartFilling() {
        // The step is fixed from the frame time when filling starts. At 60 fps with a gaze time of
        // 3, each frame adds 1/180, so the bar fills in 180 frames.
        float amount = Time.deltaTime / _gazeTime;
        if (_fill != null) {
            while (_fill.fillAmount < 1f) {
                _fill.fillAmount += amount;
                yield return null;
            }
        }

        // With no fill image, ConfirmChoice runs immediately, on the same call that started the
        // coroutine.
        ConfirmChoice();
    }

    protected IEnumerator ResetFilling() {
        // Draining removes 0.04 per frame, so a full bar empties in 25 frames, and the value is
        // set to exactly 0 after the loop.
        float amount = 0.04F;
        if (_fill != null) {
            while (_fill.fillAmount > 0f) {
                _fill.fillAmount -= amount;
                yield return null;
            }

            _fill.fillAmount = 0;
        }
    }
}
