/*
 * Runs the blood-drinking mini game. Init wires the three ball zones, the fills and the warning,
 * and hooks MiniGameStart to the controller's vampire-begin event. MiniGameStart enables the zones
 * and pushes spawn tuning into the start zone. Taps are only handled after FillLife, started by
 * TrunOffAnim, refills life. A tap drinks the ball held by the collimation zone, filling the
 * bottle and the combo, or misses and costs life. A full bottle calls Victory, and an empty life
 * bar shows the warning, whose result returns through WarningOver.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using VRStandardAssets.Utils;

/// <summary>
/// 小游戏控制
/// </summary>
public class MiniGame : MonoBehaviour 
{
    #region PUBLIC_EVENT
    /// <summary>
    /// Raised only from WarningOver when the player survived the warning.
    /// </summary>
    public event Action OnMiniGameEnd;
    #endregion

    #region VARIABLE
    /// <summary>
    /// Added per successful drink. The bottle starts at 0.09 and wins at 0.9, so a value of 0.1
    /// needs 9 drinks, since 8 reach only 0.89.
    /// </summary>
    [Header("成功一次瓶子填充的量")]
    [SerializeField]
    private float _bottlefillVal;
    [SerializeField]
    private BloodStart _start;
    [SerializeField]
    private BloodCollimation _collimation;
    [SerializeField]
    private BloodEnd _end;
    [SerializeField]
    private Image _bottleFill;
    [SerializeField]
    private Image _lifeFill;
    [SerializeField]
    private GameObject _combo;
    /// <summary>
    /// Counts consecutive hits. It is reset to 0 on every miss and at every round start.
    /// </summary>
    private int _comboCount;
    [HideInInspector]
    public int _maxCombo;
    [SerializeField]
    private GameObject _warning;
    [SerializeField]
    private AudioClip _warningClip;
    [SerializeField]
    private AudioClip _vampireClip;

    #region PRIVATE_VARIABLE
    private Animator _anim;
    private AudioSource _audio;
    private CanvasGroup _canvasGroup;
    private GameController _gameController;
    private VRInput _input;
    private MusicPlayerControls _musicPlayer;
    #endregion

    #region PRIVATE_SHOW_IN_INSPECTOR
    /// <summary>
    /// These tuning values are copied into the start zone at each round start. The spawn interval
    /// begins at the maximum and the speed at the minimum.
    /// </summary>
    [Header("小球最小生成时间")]
    [SerializeField]
    private float _minGenerateTime = 0.3f;
    [Header("小球最大生成时间")]
    [SerializeField]
    private float _maxGenerateTime = 0.8f;
    [Header("小球生成时间下降指数")]
    [SerializeField]
    private float _generateFallTime = 0.01f;
    [Header("小球最小移动速度")]
    [SerializeField]
    private float _mixMoveSpeed = 0.16f;
    [Header("小球最大移动速度")]
    [SerializeField]
    private float _maxMoveSpeed = 0.4f;
    [Header("小球移动速度上升指数")]
    [SerializeField]
    private float _moveSpeedGrowTime = 0.005f;
    [Header("失败一次减少的生命值")]
    [SerializeField]
    private float _lostLifeVal = 0.1f;
    #endregion
    #endregion

    #region UNITY_API
    private void OnDestroy()
    {
        if (_gameController != null)
        {
            _gameController.OnVampireBegin -= MiniGameStart;
        }
    }
    #endregion

    #region PUBLIC_FUNCTION
    /// <summary>
    /// Must run before any round. It disables all zone colliders so nothing registers early, sets
    /// the bottle to 0.09, disables the animator and hides the panel with alpha 0. It subscribes
    /// the round start but not taps.
    /// </summary>
    public void Init(GameController con)
    {
        if (_start != null)
        {
            _start.GetComponent<SphereCollider>().enabled = false;
        }

        if (_collimation != null)
        {
            _collimation.GetComponent<SphereCollider>().enabled = false;

            _collimation.Init();
        }

        if (_end != null)
        {
            _end.GetComponent<SphereCollider>().enabled = false;

            _end.Init(this);
        }

        if (_bottleFill != null)
        {
            _bottleFill.fillAmount = 0.09f;
        }

        _anim = GetComponent<Animator>();
        if (_anim != null)
        {
            _anim.enabled = false;
        }

        _audio = GetComponent<AudioSource>();

        _canvasGroup = GetComponent<CanvasGroup>();
        if (_canvasGroup != null)
        {
            _canvasGroup.alpha = 0.0f;
        }

        _gameController = con;
        if (_gameController != null)
        {
            _input = _gameController.input;

            _gameController.OnVampireBegin += MiniGameStart;
        }

        _musicPlayer = Singleton<MusicPlayerControls>.s_Instance;

        if (_warning != null)
        {
            // This has to follow the controller block, because it passes the _input taken from the
            // controller.
            _warning.GetComponent<Warning>().Init(_input, this);
        }
    }

    /// <summary>
    /// isOver true means the warning ran out with no swipe, so the game ends. False means the
    /// player swiped in time: the end event fires and music track 4 fades in.
    /// </summary>
    public void WarningOver(bool isOver)
    {
        if (isOver)
        {
            if (_gameController != null)
            {
                _gameController.GameOver();
            }
        }
        else
        {
            // 游戏成功
            if (OnMiniGameEnd != null)
            {
                OnMiniGameEnd();
            }

            if (_musicPlayer != null)
            {
                _musicPlayer.PlayMusicByIndex(4);
                _musicPlayer.FadeIn(1.0f);
            }
        }
    }

    /// <summary>
    /// The life bar is clamped at zero. Then the warning shows, the warning clip replaces the
    /// current one and the round shuts down.
    /// </summary>
    public void ReduceHP()
    {
        _lifeFill.fillAmount -= _lostLifeVal;
        if (_lifeFill.fillAmount <= 0.0f)
        {
            _lifeFill.fillAmount = 0.0f;

            // 吸血鬼选项警告也结束了
            _warning.SetActive(true);
            if (_audio != null)
            {
                _audio.Stop();
                _audio.clip = _warningClip;
                _audio.Play();
            }
            // MiniGameEnd removes tap handling, so no further misses land once life is gone.
            MiniGameEnd();
        }
    }

    public void ResetCombo()
    {

        _comboCount = 0;
        if (_combo != null)
        {
            // Rebind resets the combo animator so the next combo display animates from its start.
            _combo.GetComponent<Animator>().Rebind();
            _combo.SetActive(false);
        }
    }


    #endregion

    #region PRIVATE_FUNCTION
    /// <summary>
    /// Runs on vampire-begin. Rebind restarts the panel animation from its first frame. The start
    /// zone gets the starting interval and speed, their limits and step sizes, and begins
    /// generating before its collider is enabled.
    /// </summary>
    private void MiniGameStart()
    {
        if (_anim != null)
        {
            _anim.Rebind();
            _anim.enabled = true;
        }

        if (_audio != null)
        {
            _audio.Stop();
            _audio.clip = _vampireClip;
            _audio.Play();
        }

        if (_canvasGroup != null)
        {
            _canvasGroup.alpha = 1.0f;
        }

        if (_musicPlayer != null)
        {
            _musicPlayer.FadeOut(1.0f);
        }

        if (_start != null)
        {
            _start._generateTime = _maxGenerateTime;
            _start._minGenerateTime = _minGenerateTime;
            _start._generateFallTime = _generateFallTime;
            _start._moveSpeed = _mixMoveSpeed;
            _start._maxMoveSpeed = _maxMoveSpeed;
            _start._moveSpeedGrowTime = _moveSpeedGrowTime;

            _start.BeginGenerate();
            _start.GetComponent<SphereCollider>().enabled = true;
        }

        if (_collimation != null)
        {
            _collimation.GetComponent<SphereCollider>().enabled = true;
        }

        if (_end != null)
        {
            _end.GetComponent<SphereCollider>().enabled = true;
        }

        ResetCombo();
    }

    /// <summary>
    /// Undoes MiniGameStart: it hides the panel, stops the music outright, drops taps, stops
    /// spawning, disables the colliders and resets the pool's balls.
    /// </summary>
    private void MiniGameEnd()
    {
        if (_canvasGroup != null)
        {
            _canvasGroup.alpha = 0.0f;
        }

        if (_musicPlayer != null)
        {
            _musicPlayer.audioSource.Stop();
        }

        if (_input != null)
        {
            _input.OnDown -= OnDown;
        }

        if (_start != null)
        {
            _start.StopGenerate();

            _start.GetComponent<SphereCollider>().enabled = false;
        }

        if (_collimation != null)
        {
            _collimation.GetComponent<SphereCollider>().enabled = false;
        }

        if (_end != null)
        {
            _end.GetComponent<SphereCollider>().enabled = false;
        }

        BloodPool._Instance.ResetAllBlood();

        // Left at zero. FillLife refills it when the next round's tap handling begins.
        _lifeFill.fillAmount = 0.0f;
    }

    /// <summary>
    /// The win threshold is 0.9, not 1, and the bar is snapped to full afterwards. Taps and new
    /// balls stop, and the panel is hidden before Victory is called.
    /// </summary>
    private void FillBottle()
    {
        _bottleFill.fillAmount += _bottlefillVal;
        if (_bottleFill.fillAmount >= 0.9f)
        {
            if (_input != null)
            {
                _input.OnDown -= OnDown;
            }
            if (_start != null)
            {
                _start.StopGenerate();
            }
            gameObject.SetActive(false);

            _bottleFill.fillAmount = 1.0f;

            // 游戏胜利
            if (_gameController != null)
            {
                _gameController.Victory();
            }
        }
    }

    /// <summary>
    /// A tap hits only if the collimation zone currently holds a ball. The ball is hidden and
    /// _curBlood cleared so the same ball can't be drunk twice, and a pooled effect appears where
    /// it was.
    /// </summary>
    private void OnDown()
    {
        if (_collimation != null)
        {
            // 吸血成功
            if (_collimation._curBlood != null)
            {
                // 生成特效
                GameObject effect = BloodPool._Instance.GetEffectFromPool();
                effect.transform.position = _collimation._curBlood.transform.position;
                effect.SetActive(true);

                // 播放对应音效
                _collimation.PlayRightSound();

                _collimation._curBlood.SetActive(false);
                _collimation._curBlood = null;


                FillBottle();

                // 连击
                _comboCount ++;
                // One hit is not a combo. For hits 1, 2, 3 the display shows nothing, then "2",
                // then "3", and the record is updated from 2 on.
                if (_comboCount > 1)
                {
                    if (_combo != null)
                    {
                        _combo.SetActive(true);
                        _combo.GetComponent<Text>().text = _comboCount.ToString();
                        _combo.GetComponent<Animator>().Rebind();
                    }

                    if (_comboCount > _maxCombo)
                    {
                        _maxCombo = _comboCount;
                    }
                }
            }
            // 吸血失败
            else
            {
                // 播放对应音效
                if (_end != null)
                {
                    _end.PlayMissSound();
                }

                // Life is taken before the combo is cleared. If this empties the bar, ReduceHP has
                // already ended the round.
                ReduceHP();

                // 失败清零
                ResetCombo();
            }
        }
    }

    /// <summary>
    /// Switches to music track 3, stops the panel animator and starts the life refill. Taps only
    /// work once that refill ends.
    /// </summary>
    private void TrunOffAnim()
    {
        if (_musicPlayer != null)
        {
            _musicPlayer.PlayMusicByIndex(3);
            _musicPlayer.FadeIn(1.0f);
        }

        if (_anim != null)
        {
            _anim.enabled = false;
        }

        StartCoroutine(FillLife());
    }

    /// <summary>
    /// Rises 0.02 per frame, so a full refill takes about 50 frames and its time depends on frame
    /// rate. It snaps to 1, then subscribes OnDown.
    /// </summary>
    IEnumerator FillLife()
    {
        if (_lifeFill != null)
        {
            _lifeFill.fillAmount = 0.0f;
            while (_lifeFill.fillAmount < 1.0f)
            {
                _lifeFill.fillAmount += 0.02f;
                yield return null;
            }
            _lifeFill.fillAmount = 1.0f;
        }

        if (_input != null)
        {
            _input.OnDown += OnDown;
        }
    }
    #endregion
}
