/*
 * Runs a loading screen. It picks a random tip, and once the camera fade-in finishes it starts
 * loading the next scene in the background with activation held back. A progress counter then runs
 * to 100 %, the screen fades out, and the end of that fade-out lets the loaded scene activate. The
 * scene comes from MusicPlayerControls when that singleton exists; otherwise the welcome scene is
 * loaded.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using System.Collections.Generic;
using UnityEngine.UI;

public class LoadingControls : MonoBehaviour
{
    [Header("屏幕淡入/淡出效果")]
    [SerializeField]
    private VRStandardAssets.Utils.VRCameraFade _fade;

    //随机提示语句
    [Header("温馨提示")]
    [SerializeField]
    private string[] _tips;
    [Header("温馨提示文字组件")]
    [SerializeField]
    private Text _tipsText;

    [Header("进度条文字组件")]
    [SerializeField]
    private Text _progressText;

    //异步加载
    private AsyncOperation _loadOperation;

    [Header("进度条填充速度")]
    [SerializeField]
    private float _speed = 0.4f;
    //切换场景淡出过渡时间
    [Header("屏幕淡出持续时间")]
    public float _fadeOutDuration = 2f;

    //音乐淡出时间
    [Header("音乐淡出持续时间")]
    public float _musicFadeOutTime = 4f;

    void Start()
    {
        if (_tipsText != null)
        {
            // Random.Range with ints excludes its upper bound, so any tip index from 0 to
            // _tips.Length - 1 can come up.
            _tipsText.text = _tips[Random.Range(0, _tips.Length)];
        }

        if (_fade != null)
        {
            _fade.OnFadeComplete += OnFadeComplete;
        }
    }

    private void OnDestroy()
    {
        if (_fade != null)
        {
            _fade.OnFadeComplete -= OnFadeComplete;
        }
    }

    void OnFadeComplete(bool isFadeIn)
    {
        if (isFadeIn)
        {
            var musicPlayer = VRStandardAssets.Utils.Singleton<MusicPlayerControls>.s_Instance;
            if (musicPlayer != null)
            {
                StartCoroutine(BeginLoading(musicPlayer));

                // Music fades out only when the scene being loaded is the bedroom scene.
                if (musicPlayer._sceneName == GameSceneName.GAMESCENE01_BEDROOM)
                {
                    musicPlayer.FadeOut(_musicFadeOutTime);
                }
            }
            else
            {
                StartCoroutine(BeginLoading(GameSceneName.WELCOME.ToString()));
            }
        }
        else
        {
            // Assumes a load was already started by an earlier fade-in, otherwise _loadOperation is
            // null.
            _loadOperation.allowSceneActivation = true;
        }
    }

    IEnumerator BeginLoading(MusicPlayerControls musicPlayer)
    {
        _loadOperation = SceneManager.LoadSceneAsync(musicPlayer._sceneName.ToString());
        // Holding activation back keeps the new scene from replacing this one until the fade-out
        // completes.
        _loadOperation.allowSceneActivation = false;

        yield return StartCoroutine(Loading());
    }

    IEnumerator BeginLoading(string sceneName)
    {
        _loadOperation = SceneManager.LoadSceneAsync(sceneName);
        _loadOperation.allowSceneActivation = false;

        yield return StartCoroutine(Loading());
    }

    IEnumerator Loading()
    {
        float displayProgress = 0f;

        // The counter advances by _speed each frame, separately from the load's own progress. At
        // 0.4 per frame it needs about 250 frames to pass 100.
        while (displayProgress < 100f)
        {
            displayProgress += _speed;
            _progressText.text = displayProgress.ToString("F0") + " %";

            yield return null;
        }
        
        if (_fade != null)
        {
            _fade.FadeOut(_fadeOutDuration);
        }
    }
}
