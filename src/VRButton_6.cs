/*
 * Start-game button. On confirm it asks the menu controller whether the current selection can
 * start. If it can, the button saves the role, cloth and scene names in PlayerPrefs and runs the
 * fade-and-load sequence toward that scene. Otherwise it plays a failure sound and shows the
 * failure prompt.
 */
using UnityEngine;

/// <summary>
/// 角色菜单场景选择确认开始游戏按钮
/// </summary>
public class VRButton_6 : VRButton_A {
    [Header("菜单控制器")]
    [SerializeField]
    private MenuControls _menuController;
    [Header("游戏开启失败的提示")]
    [SerializeField]
    private GameObject _startFail;
    [Header("游戏开启失败的音效")]
    [SerializeField]
    private AudioClip _failSound;

    public override void ConfirmChoice() {
        if (_menuController) {
            RoleName roleName;
            ClothName clothName;
            GameSceneName sceneName;
            if (_menuController.CanStartGame(out roleName, out clothName, out sceneName)) {
                PlayerPrefs.SetString("ConfirmRole", roleName.ToString());
                PlayerPrefs.SetString("ConfirmCloth", clothName.ToString());
                PlayerPrefs.SetString("ConfirmScene", sceneName.ToString());
                // The scene is set before base.ConfirmChoice, so the later fade-complete handler
                // loads the scene returned by the controller instead of the one set in the
                // inspector.
                this.sceneName = sceneName;
                base.ConfirmChoice();
            }
            else {
                // 播放失败音效
                if (_audioSource != null && _failSound) {
                    _audioSource.Stop();
                    _audioSource.clip = _failSound;
                    _audioSource.Play();
                }

                // 显示错误提示
                _startFail.SetActive(true);
            }
        }
    }
}
