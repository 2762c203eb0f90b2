/*
 * Drives reticle feedback, button confirmation and cancel for VR menus. Callers set _curButton and
 * call ReticleOnOver and ReticleOnOut. In gaze mode, over starts a fill that confirms the button
 * when full and out drains it, each call first stopping the running fill. Awake hooks OnCancel,
 * which quits or stores _sceneName on the music player and loads the loading scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using VRStandardAssets.Utils;
using UnityEngine.SceneManagement;

/// <summary>
/// 操作控制
/// </summary>
public class OperationControls : MonoBehaviour 
{
    #region PUBLIC_VARIABLE
    [HideInInspector]
    public VREyeRaycaster _raycaster;           // 用到VR扩展的脚本
    [HideInInspector]
    public VRButton _curButton;
    [Header("准星动画")]
    public Animator _reticleAnim;
    [Header("填充效果的图片")]
    public Image _fill;
    [Header("是否使用凝视选择模式")]
    public bool _useGaze;
    [Header("当取消按下时应跳转的场景")]
    [SerializeField]
    private GameSceneName _sceneName;
    #endregion

    #region PRIVATE_VARIABLE
    private VRInput _input;                     // 用到VR扩展的脚本
    /// <summary>
    /// Only one fill or drain runs at a time. This handle lets the next hover or exit stop the
    /// previous one.
    /// </summary>
    private Coroutine _curCoroutine;            // 当前协程
    #endregion

    #region UNITY_API
    private void Awake()
    {
        _raycaster = GetComponent<VREyeRaycaster>();
        _input = GetComponent<VRInput>();
        if (_input != null)
        {
            _input.OnCancel += OnCancel;
        }
    }

    private void OnDestroy()
    {
        if (_input != null)
        {
            _input.OnCancel -= OnCancel;
        }
    }
    #endregion

    #region PUBLIC_FUNCTION
    // 确认选择
    public void ConfirmChoice()
    {
        if (_curButton != null)
        {
            _curButton.ConfirmChoice();
        }
    }

    // 准星放上
    public void ReticleOnOver()
    {
        // 放大
        if (_reticleAnim != null)
        {
            _reticleAnim.SetBool("OnOver", true);
        }

        if (_useGaze)
        {
            if (_curCoroutine != null)
            {
                StopCoroutine(_curCoroutine);
            }
            _curCoroutine = StartCoroutine("StartFilling");
        }
    }

    // 准星离开
    public void ReticleOnOut()
    {
        // 缩小
        if (_reticleAnim != null)
        {
            _reticleAnim.SetBool("OnOver", false);
        }

        if (_useGaze)
        {
            if (_curCoroutine != null)
            {
                StopCoroutine(_curCoroutine);
            }
            _curCoroutine = StartCoroutine("ResetFilling");
        }
    }
    #endregion

    #region PRIVATE_FUNCTION
    /// <summary>
    /// The raycaster is turned off so no new button is picked during the transition.
    /// </summary>
    private void OnCancel()
    {
        if (_raycaster != null)
        {
            _raycaster.enabled = false;
        }

        if (_reticleAnim != null)
        {
            _reticleAnim.SetBool("IsFinalState", true);
            _reticleAnim.SetTrigger("ConfirmChoice");
        }

        if (_sceneName == GameSceneName.QUIT)
        {
            // 取消按下则退出游戏
            Application.Quit();
        }
        else
        {
            MusicPlayerControls musicPlayer = Singleton<MusicPlayerControls>.s_Instance;
            if (musicPlayer != null)
            {
                // 只在游戏中使用
                if (SceneManager.GetActiveScene().name == GameSceneName.GAMESCENE01_BEDROOM.ToString()
                    || SceneManager.GetActiveScene().name == GameSceneName.GAMESCENE02_BATHROOM.ToString())
                {
                    // Only in the two game scenes: the current music fades out and a delayed track
                    // change is scheduled before the scene switch.
                    musicPlayer.FadeOut(1.0f);
                    musicPlayer.DelayPlayMusicByIndex(4.0f, 4.0f, 1);
                }

                // 切换场景
                musicPlayer._sceneName = _sceneName;

                SceneManager.LoadScene(GameSceneName.LOADING.ToString());
            }
        }
    }

    /// <summary>
    /// The step is fixed from the first frame's deltaTime, so the fill lasts gazeTime seconds only
    /// at a steady frame rate. For example, gazeTime 2 at 0.02 s per frame adds 0.01, about 100
    /// frames. With no fill image, it confirms at once.
    /// </summary>
    IEnumerator StartFilling()
    {
        float amount = Time.deltaTime / _curButton.gazeTime;
        if (_fill != null)
        {
            _fill.fillAmount = 0.0f;
            while (_fill.fillAmount < 1.0f)
            {
                _fill.fillAmount += amount;
                yield return null;
            }
            _fill.fillAmount = 0.0f;
        }

        ConfirmChoice();
    }

    /// <summary>
    /// Drains 0.04 per frame from wherever the fill stopped, so a full bar empties in about 25
    /// frames.
    /// </summary>
    IEnumerator ResetFilling()
    {
        float amount = 0.04f;
        if (_fill != null)
        {
            while (_fill.fillAmount > 0.0f)
            {
                _fill.fillAmount -= amount;
                yield return null;
            }
            _fill.fillAmount = 0.0f;
        }
    }
    #endregion
}
