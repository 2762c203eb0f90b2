/*
 * Passes this button's direction type to the menu controller on confirm, with no animation or
 * sound of its own.
 */
using UnityEngine;

/// <summary>
/// 角色菜单场景的VR交互按钮
/// </summary>
public class VRButton_4 : VRButton_B {
    [Header("菜单控制器")]
    [SerializeField]
    private MenuControls _menuController;

    public override void ConfirmChoice() {
        if (_menuController != null) {
            _menuController.ConfirmChoice(_buttonType);
        }
    }
}
