/*
 * A dialog button that, on confirm, tells the menu controller to close the unlock panel, passing
 * whether it is the cancel button, then plays the confirm sound.
 */
using UnityEngine;

/// <summary>
/// 角色菜单场景的VR交互按钮
/// </summary>
public class VRButton_5 : VRButton_C {
    [Header("菜单控制器")]
    [SerializeField]
    private MenuControls _menuController;
    [Header("是否为取消操作")]
    [SerializeField]
    private bool _isCancel;

    public override void ConfirmChoice() {
        if (_menuController != null) {
            _menuController.CloseUnlock(_isCancel);
        }

        // 播放确认音效
        if (_audioSource != null && _onConfirmClip) {
            _audioSource.Stop();
            _audioSource.clip = _onConfirmClip;
            _audioSource.Play();
        }
    }
}
