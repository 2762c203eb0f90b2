/*
 * Drives the life bar shown during escape flight, starting when the controller raises its
 * vampire-end event. Each fog hit lowers the main fill, and a follow fill eases down behind it.
 * Every frame the main fill regenerates slightly, and camera noise tracks the missing life. Near
 * zero it calls game over, then fades out and disables the noise. A cooldown reset through Invoke
 * limits how often hits land.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;

/// <summary>
/// 人物亡命飞行时生命条(蚊香液填充)
/// 附属在ui_FlyLife 物体上
/// </summary>
public class FlyLife : MonoBehaviour
{
    bool _needUpdate;

    [Header("前景 image 组件")]
    [SerializeField]
    Image _imageMain;
    [Header("跟随 image 组件")]
    [SerializeField]
    Image _imageFollow;

    CanvasGroup _canvasGroup;
    GameController _gameController;

    [Header("亡命飞行时受到攻击后摄像机的特效")]
    [SerializeField]
    NoiseAndScratches[] _noiseEffect;

    [Header("被攻击一次失去多少生命值")]
    [SerializeField]
    float _lostLifeVal = 0.3f;

    [Header("跟随速度")]
    [SerializeField]
    float _lifeFollowSpeed = 2.0f;

    [Header("再次受到攻击冷却时间")]
    [SerializeField]
    float _canAttckCDTime = 3.0f;

    [Header("未受到攻击时生命值每帧恢复的值")]
    [SerializeField]
    float _lifeAddVal = 0.0005f;

    bool _canAttack = true;

    public NoiseAndScratches[] noiseEffect { set { _noiseEffect = value; } }

    private void OnDestroy()
    {
        if (_gameController != null)
        {
            _gameController.OnVampireEnd -= FlyLifeStart;
        }
    }

    private void Update()
    {
        if (_needUpdate)
        {
            // The follow bar only eases downward and snaps to match otherwise. With speed 2 and
            // 0.02 s frames, it closes 4% of the gap per frame.
            if (_imageMain.fillAmount - _imageFollow.fillAmount < 0)
            {
                _imageFollow.fillAmount = Mathf.Lerp(_imageFollow.fillAmount, _imageMain.fillAmount, _lifeFollowSpeed * Time.deltaTime);
            }
            else 
            {
                _imageFollow.fillAmount = _imageMain.fillAmount;
            }

            // Regeneration is added per frame, not per second, so at 60 fps the default 0.0005
            // restores 0.03 per second. Noise strength equals the missing fraction, so a fill of
            // 0.7 gives 0.3.
            if (_imageMain.fillAmount > 0.01f)
            {
                //恢复生命值，使得屏幕特效越来越清晰
                _imageMain.fillAmount += _lifeAddVal;

                //设置屏幕特效
                SetNoise(1 - _imageMain.fillAmount);
            }
            else
            {
                // The bar is clamped to empty, game over is raised and FlyLifeEnd stops further
                // updates.
                _imageMain.fillAmount = 0;

                if(_gameController != null){
                    _gameController.GameOver();
                }

                FlyLifeEnd();
            }
        }
    }

    /// <summary>
    /// 初始化
    /// </summary>
    /// <param name="con"></param>
    public void Init(GameController con)
    {
        _canvasGroup = GetComponent<CanvasGroup>();
        if (_canvasGroup != null) _canvasGroup.alpha = 0;

        _gameController = con;
        if (_gameController != null) {
            _gameController.OnVampireEnd += FlyLifeStart;
        }
    }

    public void ReduceLife()
    {
        // Only one hit counts per cooldown. From a full bar, three default hits leave about 0.1
        // plus regeneration, and a fourth empties it.
        if (_canAttack)
        {
            _imageMain.fillAmount -= _lostLifeVal;
            _canAttack = false;
            // Invoke finds ResetCanAttack by its string name, so renaming that method would leave
            // _canAttack false for good.
            Invoke("ResetCanAttack", _canAttckCDTime);
        }
    }

    /// <summary>
    /// 亡命飞行结束
    /// </summary>
    public void FlyLifeEnd()
    {
        _needUpdate = false;

        if (_canvasGroup != null) _canvasGroup.alpha = 0;

        ResetNoise();
    }

    /// <summary>
    /// 亡命飞行开始
    /// </summary>
    void FlyLifeStart()
    {
        _imageFollow.fillAmount = 1.0f;
        _imageMain.fillAmount = 1.0f;

        _needUpdate = true;
        if (_canvasGroup != null) _canvasGroup.alpha = 1;

        OpenNoise();
    }

    void ResetCanAttack()
    {
        _canAttack = true;
    }

    void OpenNoise()
    {
        // The effects are switched on at zero intensity, so the screen starts clear and SetNoise
        // raises the noise as life is lost.
        for (int i = 0; i < _noiseEffect.Length; i++)
        {
            _noiseEffect[i].enabled = true;
            _noiseEffect[i].grainIntensityMin = 0.0f;
            _noiseEffect[i].grainIntensityMax = 0.0f;
            _noiseEffect[i].scratchIntensityMin = 0.0f;
            _noiseEffect[i].scratchIntensityMax = 0.0f;
        }
    }

    void ResetNoise()
    {
        StartCoroutine(HideNoise());
    }

    void SetNoise(float val)
    {
        for (int i = 0; i < _noiseEffect.Length; i++)
        {
            _noiseEffect[i].grainIntensityMin = val;
            _noiseEffect[i].grainIntensityMax = val;
            _noiseEffect[i].scratchIntensityMin = val;
            _noiseEffect[i].scratchIntensityMax = val;
        }
    }

    IEnumerator HideNoise()
    {
        // The fade starts from the current missing fraction and drops 0.004 per frame. From an
        // empty bar that takes 250 frames before the effects are disabled.
        float val = 1 - _imageMain.fillAmount;
        while (val > 0)
        {
            val -= 0.004f;
            SetNoise(val);
            yield return null;
        }
        SetNoise(0.0f);

        for (int i = 0; i < _noiseEffect.Length; i++)
        {
            _noiseEffect[i].enabled = false;
        }
    }

}
