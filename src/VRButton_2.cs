/*
 * Sends a confirmed choice, tagged with this button's direction type, to the guide controller and
 * plays the confirm sound. It does not call the base ConfirmChoice, so no button animation trigger
 * fires.
 */
using UnityEngine;

/// <summary>
/// 攻略模式场景的VR交互按钮
/// </summary>
public class VRButton_2 : VRButton_B {
    [Header("攻略指引控制器")]
    [SerializeField]
    private GuideControls _guideController;

    public override void ConfirmChoice() {
        if (_guideController != null) {
            _guideController.ConfirmChoice(_buttonType);
        }

        // 播放确认音效
        if (_audioSource != null && _onConfirmClip) {
            _audioSource.Stop();
            _audioSource.clip = _onConfirmClip;
            _audioSource.Play();
        }
    }
}
