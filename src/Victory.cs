/*
 * Runs the same sound, delay, fade-out and loading-scene flow as the defeat screen. Start also
 * adds _stars once to the saved star total.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using VRStandardAssets.Utils;

/// <summary>
/// 胜利控制
/// </summary>
public class Victory : MonoBehaviour 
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

    [HideInInspector]
    public int _stars = 1;
    #endregion

    #region UNITY_API
	private void Start()
	{
        _fade.OnFadeComplete += OnFadeComplete;

        GetComponent<AudioSource>().Stop();
        GetComponent<AudioSource>().Play();

        // A missing key reads as 0, so a first win worth 1 star saves 1.
        int stars = _stars + PlayerPrefs.GetInt("Stars");
        PlayerPrefs.SetInt("Stars", stars);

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

    /// <summary>
    /// Sets the animator speed to 0 when level exceeds the earned stars. With _stars 2, level 3
    /// freezes it and level 2 does not.
    /// </summary>
    private void LevelStar(int level)
    {
        if (_stars < level)
        {
            GetComponent<Animator>().speed = 0.0f;
        }
    }
    #endregion
}
