/*
 * Runs the training mini game. While generation is on, Update pulls blood balls from the pool at a
 * fixed interval, places them at the start point and activates them. The collimation zone catches
 * a ball and pauses generation. OnDown then bursts it, fills the bottle and reports back to the
 * training controller. Balls reaching the end zone drain the life bar until the mini game hides
 * and the warning appears. Init must run first to wire the controller, input, zones and warning to
 * this instance.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using VRStandardAssets.Utils;

/// <summary>
/// 训练场
/// 附带在 MiniGame_Training预置上
/// </summary>
public class MiniGame_Training : MonoBehaviour
{
    bool _isStartGenerate;

    [Header("小球生成时间")]
    [SerializeField]
    float _generateTime = 0.3f;
    float _generateTimer;

    [Header("小球移动速度")]
    [SerializeField]
    float _moveSpeed = 0.16f;

    [Header("成功一次瓶子填充的量")]
    [SerializeField]
    float _bottlefillVal;

    [Header("失败一次减少的生命值")]
    [SerializeField]
    float _lostLifeVal = 0.1f;

    [SerializeField]
    Transform _start;
    [SerializeField]
    BloodCollimation_Training _collimation;
    [SerializeField]
    BloodEnd_Training _end;

    public Animator _bottleAnim;

    [SerializeField]
    Image _bottleFill;

    public Animator _lifeAnim;

    [SerializeField]
    Image _lifeFill;

    [SerializeField]
    GameObject _warning;
    TrainingControls _gameController;
    VRInput _input;

    Animator _anim;

    AudioSource _audio;

    private void OnEnable()
    {
        if (_audio != null)
        {
            _audio.Stop();
            _audio.Play();
        }

        if (_anim != null)  {
            _anim.Rebind();
            _anim.enabled = true;
        }
    }

    private void OnDisable()
    {
        if (_input != null)
        {
            _input.OnDown -= OnDown;
        }

        // Disabling empties the life bar, and FillLife refills it from zero when started again.
        _lifeFill.fillAmount = 0;
    }

    void Update()
    {
        if (_isStartGenerate)
        {
            _generateTimer += Time.deltaTime;
            // The timer resets to zero instead of carrying the excess. With 0.3 s and 0.02 s
            // frames, a ball appears about every 16th frame, or 0.32 s.
            if (_generateTimer > _generateTime)
            {
                _generateTimer = 0;

                //生成小球
                GameObject bloodObject = BloodPool._Instance.GetBloodFromPool();
                bloodObject.transform.position = _start.position;

                bloodObject.GetComponent<BloodControls>()._moveSpeed = _moveSpeed;

                bloodObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// 初始化
    /// </summary>
    /// <param name="con"></param>
    public void Init(TrainingControls con)
    {
        _gameController = con;
        if (_gameController != null)
        {
            _input = _gameController.input;
        }

        if (_bottleAnim != null) _bottleAnim.enabled = false;
        // The bottle starts at 0.09. FillBottle later drops it to zero before it rises to
        // _bottlefillVal.
        if (_bottleFill != null) _bottleFill.fillAmount = 0.09f;

        if (_lifeAnim != null) _lifeAnim.enabled = false;

        if (_collimation != null) _collimation.Init(this);
        if (_end != null) _end.Init(this);

        if (_warning != null) _warning.GetComponent<Warning_Training>().Init(this);

        _anim = GetComponent<Animator>();
        _audio = GetComponent<AudioSource>();
    }

    /// <summary>
    /// 开始填充瓶子
    /// </summary>
    public void StartFillBottle()
    {
        StartCoroutine(FillBottle());
    }

    /// <summary>
    /// 开始填充模型血量
    /// </summary>
    public void StartFillLife()
    {
        StartCoroutine(FillLife());
    }

    /// <summary>
    /// 开始生成小球
    /// </summary>
    public void StartGenerateBloodBall()
    {
        _isStartGenerate = true;
        BloodPool._Instance.StartAllBloodMove();
    }

    /// <summary>
    /// 停止生成小球
    /// </summary>
    public void StopGenerateBloodBall()
    {
        _isStartGenerate = false;
        BloodPool._Instance.StopAllBloodMove();
    }

    public void WarningOver(bool isOver)
    {
        if (isOver)
        {
        }
        else
        {
            // A false argument hands control back to the training controller.
            if (_gameController != null)
            {
                _gameController.Training();
            }
        }
    }

    /// <summary>
    /// 减少生命值
    /// </summary>
    public void ReduceHP()
    {
        _lifeFill.fillAmount -= _lostLifeVal;
        // At zero or below, the whole mini game hides and shows the warning. With the default 0.1
        // loss, a full bar allows about ten misses.
        if (_lifeFill.fillAmount <= 0)
        {
            gameObject.SetActive(false);
            _lifeFill.fillAmount = 0;
            _warning.SetActive(true);
        }
    }

    public void OnDown()
    {
        // Only a ball held by the collimation zone counts. Clearing _curBlood afterwards stops a
        // second press from scoring the same ball.
        if (_collimation != null && _collimation._curBlood != null)
        {
            GameObject effect = BloodPool._Instance.GetEffectFromPool();
            effect.transform.position = _collimation._curBlood.transform.position;
            effect.SetActive(true);

            StartFillBottle();
            _collimation.PlayRightSound();

            _collimation._curBlood.SetActive(false);
            _collimation._curBlood = null;
        }
    }

    void TrunOffAnim()
    {
        if (_anim != null) _anim.enabled = false;

        if(_gameController != null){
            _gameController.Training();
        }
    }

    IEnumerator FillBottle()
    {
        if (_bottleFill != null)
        {
            _bottleFill.fillAmount = 0;

            // The fill rises 0.002 per frame, so reaching 0.2 takes 100 frames before the
            // controller advances. The final line removes any overshoot.
            while (_bottleFill.fillAmount < _bottlefillVal)
            {
                _bottleFill.fillAmount += 0.002f;
                yield return null;
            }
            _bottleFill.fillAmount = _bottlefillVal;
        }

        if (_gameController != null)
        {
            _gameController.Training();
        }
    }

    IEnumerator FillLife()
    {
        if (_lifeFill != null)
        {
            _lifeFill.fillAmount = 0;

            // The life bar refills by 0.01 per frame, about 100 frames from empty, then the
            // training sequence advances.
            while (_lifeFill.fillAmount < 1.0f)
            {
                _lifeFill.fillAmount += 0.01f;
                yield return null;
            }
            _lifeFill.fillAmount = 1.0f;
        }

        if (_gameController != null)
        {
            _gameController.Training();
        }
    }

}
