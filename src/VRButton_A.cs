/*
 * Base for buttons whose confirmation leads to another scene. ConfirmChoice plays the base
 * animation and sound, starts a camera fade-out of _fadeOutDuration seconds, switches off the
 * controller's raycaster and moves the reticle animator into its final state. OnFadeComplete is
 * attached on hover and detached on leaving, so only the hovered button reacts. When a fade-out
 * finishes, it stores _sceneName in the music-player singleton, loads the loading scene in single
 * mode and unsubscribes itself.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using VRStandardAssets.Utils;

/// <summary>
/// 按钮点击类的抽象基类
/// </summary>
public abstract class VRButton_A : VRButton {
    [Header("淡入淡出效果")]
    [SerializeField]
    protected VRCameraFade _fade;
    [Header("确认选择时应跳转的场景")]
    [SerializeField]
    protected GameSceneName _sceneName;
    [Header("淡出时间")]
    [SerializeField]
    protected float _fadeOutDuration = 2;

    public GameSceneName sceneName {
        get { return _sceneName; } set { _sceneName = value; }
    }

    public override void ConfirmChoice() {
        base.ConfirmChoice();

        // 开启淡出效果，淡出结束后进入目标场景
        if (_fade != null) {
            _fade.FadeOut(_fadeOutDuration);
        }

        if (_operationController != null) {
            if (_operationController._raycaster != null) {
                _operationController._raycaster.enabled = false;
            }
            if (_operationController._reticleAnim != null) {
                _operationController._reticleAnim.SetBool("IsFinalState", true);
                _operationController._reticleAnim.SetTrigger("ConfirmChoice");
            }
        }
    }

    protected override void OnOver() {
        base.OnOver();
        if (_fade != null) {
            _fade.OnFadeComplete += OnFadeComplete;
        }
    }

    protected override void OnOut() {
        base.OnOut();
        if (_fade != null) {
            _fade.OnFadeComplete -= OnFadeComplete;
        }
    }

    private void OnFadeComplete(bool isFadeIn) {
        // Completions of a fade-in are ignored.
        if (isFadeIn == false) {
            MusicPlayerControls musicPlayer = MusicPlayerControls.s_Instance;
            if (musicPlayer != null) {
                musicPlayer._sceneName = _sceneName;

                // The target scene is not loaded directly; it is stored on the music player, and
                // the loading scene is opened by its enum name.
                SceneManager.LoadScene(GameSceneName.LOADING.ToString(), LoadSceneMode.Single);
            }

            if (_fade != null) {
                _fade.OnFadeComplete -= OnFadeComplete;
            }
        }
    }
}
