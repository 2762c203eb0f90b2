/*
 * Plays the defeat sound, waits _delayTmine seconds, then fades the camera out. When the fade-out
 * finishes, it stores the target scene on the music player singleton and loads the loading scene.
 * The handler unsubscribes itself after that first fade-out, so the scene change runs once.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using VRStandardAssets.Utils;

/// <summary>
/// 失败控制
/// </summary>
public class Defeat : MonoBehaviour 
{
    #region VARIABLE
    [Header("淡入淡出效果")]
    [SerializeField]
    private VRCameraFade _fade;
    [Header("确认选择时应跳转的场景")]
    [SerializeField]
    private GameSceneName _sceneName;
    [Header("淡出时间")]
    [SerializeField]
    private float _fadeOutDuration = 2.0f;
    [Header("等待时间")]
    [SerializeField]
    private float _delayTmine = 2.0f;
    #endregion

    #region UNITY_API
	private void Start()
	{
        _fade.OnFadeComplete += OnFadeComplete;

        // Calling Stop before Play restarts the clip from its beginning even if it was already
        // playing.
        GetComponent<AudioSource>().Stop();
        GetComponent<AudioSource>().Play();

        Invoke("ChangeScene", _delayTmine);
    }

    private void OnDestroy()
    {
        _fade.OnFadeComplete -= OnFadeComplete;
    }
    #endregion

    #region PRIVATE_FUNCTION
    private void ChangeScene()
    {
        if (_fade != null)
        {
            _fade.FadeOut(_fadeOutDuration);
        }
    }

    private void OnFadeComplete(bool isFadeIn)
    {
        if (!isFadeIn)
        {
            MusicPlayerControls musicPlayer = Singleton<MusicPlayerControls>.s_Instance;
            if (musicPlayer != null)
            {
                musicPlayer._sceneName = _sceneName;

                SceneManager.LoadScene(GameSceneName.LOADING.ToString());
            }

            if (_fade != null)
            {
                _fade.OnFadeComplete -= OnFadeComplete;
            }
        }
    }
    #endregion
}
