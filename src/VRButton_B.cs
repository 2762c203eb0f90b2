using UnityEngine;

/// <summary>
/// 按钮带方向判断类的抽象基类
/// </summary>
public abstract class VRButton_B : VRButton {
    [Header("按钮类型")]
    public ButtonType _buttonType;

    /// <summary>
    /// 无论是上下左右哪个都表示确认选择
    /// </summary>
    public enum ButtonType {
        UP,
        DOWN,
        LEFT,
        RIGHT
    }
}
