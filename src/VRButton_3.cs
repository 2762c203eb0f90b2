/*
 * Menu button with image and fill feedback that, when confirmed, fades the camera out and then
 * loads the loading scene, handing the target scene to the music player singleton. The
 * fade-complete handler is attached on hover and detached on leaving, so only the button under the
 * reticle reacts when a fade finishes. Confirming also switches off the controller's raycaster and
 * pushes the reticle animation into its final state.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using VRStandardAssets.Utils;

/// <summary>
/// 菜单场景的VR交互按钮
/// </summary>
public class VRButton_3 : VRButton_C {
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
        // A finished fade-in is ignored; only the end of a fade-out triggers the scene change.
        if (isFadeIn == false) {
            MusicPlayerControls musicPlayer = MusicPlayerControls.s_Instance;
            // Without a music player instance, no scene is loaded, but the handler is still
            // removed below.
            if (musicPlayer != null) {
                musicPlayer._sceneName = _sceneName;

                SceneManager.LoadScene(GameSceneName.LOADING.ToString(), LoadSceneMode.Single);
            }

            if (_fade != null) {
                _fade.OnFadeComplete -= OnFadeComplete;
            }
        }
    }
}
