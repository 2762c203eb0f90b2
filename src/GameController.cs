/*
 * Runs one round. On Start it initialises the mosquito, the role and the UI, then counts down
 * _gameTime seconds on a fill image and calls GameOver when the count runs out. Feeding pauses the
 * count: VampireBegin stops the timer coroutine and raises OnVampireBegin. The mini game's
 * OnMiniGameEnd calls VampireEnd, which resumes the count and raises OnVampireEnd. Victory gives
 * up to two stars, one for a fast finish and one for a high combo, and both endings fade out the
 * music and queue another track.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using VRStandardAssets.Utils;

public class GameController : Singleton<GameController>
{
    [Header ("用户输入")]
    [SerializeField] private VRInput _input;

    [Header ("VR头部")]
    [SerializeField] private Transform _vrHead;

    MusicPlayerControls _musicPlayer;
    
    [Header ("蚊子")]
    [SerializeField] private GameObject _mos;
    /// <summary>
    /// InitMos fills these from components on _mos. They stay null when _mos is unset or lacks
    /// those components.
    /// </summary>
    [HideInInspector] public MosMovement _mosMovement;
    [HideInInspector] public MosVampireControls _mosVampireControls;

    [Header ("人物")]
    [SerializeField] private GameObject _role;

    [Header ("游戏总时长")]
    [SerializeField] private float _gameTime = 360;
    
    [Header ("亡命飞行生命值界面")]
    [SerializeField] private FlyLife _flyLife;

    [Header ("吸血过程中的小游戏界面")]
    [SerializeField] private MiniGame _miniGame;

    [Header ("游戏胜利界面")]
    [SerializeField] private GameObject _victoryObj;

    [Header ("游戏失败界面")]
    [SerializeField] private GameObject _defeatObj;

    [Header ("游戏时间剩余 UI")]
    [SerializeField] private Image _timeFill;

    /// <summary>
    /// Seconds of counted time so far. It only ever grows, and it keeps its value across feeding
    /// pauses.
    /// </summary>
    private float _gameTimer;

    /// <summary>
    /// A victory with _gameTimer below this earns a star; with the defaults, that means winning
    /// within the first 120 of the 360 counted seconds.
    /// </summary>
    [Header ("游戏胜利时游戏时间在多久内即可获得星星")]
    [SerializeField] private float _startTime = 120;

    [Header ("游戏中连击达到多少即可获得星星")]
    [SerializeField] private int _startCombo = 60;

    /// <summary>
    /// GetSoundFromBehaviourName reads fixed slots 0 to 14, so this list needs at least 15 clips in
    /// that order.
    /// </summary>
    public List<AudioClip> _audioClips;

    public event System.Action OnVampireBegin, OnVampireEnd;
    /// <summary>
    /// The running RunTimer coroutine. StopTimer stops it but keeps the reference, and StartTimer
    /// overwrites it.
    /// </summary>
    private Coroutine _curCoroutine;

    public VRInput input
    {
        get
        {
            return _input;
        }
    }

    public Transform vrHead
    {
        get
        {
            return _vrHead;
        }
    }

    public Transform _mosTrans
    {
        get 
        {
            return _mos.transform;
        }
    }

    public FlyLife flyLife
    {
        get
        {
            return _flyLife;
        }
    }

    void Start()
    {
        InitGame();
    }

    /// <summary>
    /// Unhooks the VampireEnd handler that InitOther added to the mini game.
    /// </summary>
    protected override void OnDestroy() 
    {
        base.OnDestroy();
        if (_miniGame != null)
        {
            _miniGame.OnMiniGameEnd -= VampireEnd;
        }
    }

    public void Victory()
    {
        // Stars and ending music are handled only when a victory screen is set; without one, the
        // call does nothing.
        if (_victoryObj != null)
        {
            // _gameTimer only grows while RunTimer runs, and VampireBegin stops it, so feeding
            // time never counts towards this star.
            if (_gameTimer < _startTime)
            {
                _victoryObj.GetComponent<Victory>()._stars += 1;
            }
            // For example, with _startCombo at 60, a best mini game combo of 60 or more adds the
            // second star.
            if (_miniGame._maxCombo >= _startCombo)
            {
                _victoryObj.GetComponent<Victory>()._stars += 1;
            }
            _victoryObj.SetActive(true);
            // The arguments 8, 4 and 1 are passed as time, duration and index; GameOver passes 10
            // instead of 8.
            EndOfGame(8, 4, 1);
        }
    }

    public void GameOver()
    {
        if (_defeatObj != null)
        {
            _defeatObj.SetActive(true);
        }
        // Sends the mosquito far away along z and freezes it. This relies on InitMos having found
        // a MosMovement.
        _mos.transform.position = new Vector3(0, 0, 2000);
        _mosMovement.canMove = false;
        EndOfGame(10, 4, 1);
    }

    /// <summary>
    /// Returns a new list: four clips for Call, three each for Fall, Sit and Yoga, two for Pose,
    /// and an empty list for any other behaviour.
    /// </summary>
    public List<AudioClip> GetSoundFromBehaviourName(RoleBehaviour name)
    {
        List<AudioClip> clips = new List<AudioClip>();
        switch (name) 
        {
            case RoleBehaviour.Call:
                clips.Add(_audioClips[0]);
                clips.Add(_audioClips[1]);
                clips.Add(_audioClips[2]);
                clips.Add(_audioClips[3]);
                break;
            case RoleBehaviour.Fall:
                clips.Add(_audioClips[4]);
                clips.Add(_audioClips[5]);
                clips.Add(_audioClips[6]);
                break;
            case RoleBehaviour.Pose:
                clips.Add(_audioClips[7]);
                clips.Add(_audioClips[8]);
                break;
            case RoleBehaviour.Sit:
                clips.Add(_audioClips[9]);
                clips.Add(_audioClips[10]);
                clips.Add(_audioClips[11]);
                break;
            case RoleBehaviour.Yoga:
                clips.Add(_audioClips[12]);
                clips.Add(_audioClips[13]);
                clips.Add(_audioClips[14]);
                break;
        }

        return clips;
    }

    /// <summary>
    /// Pauses the countdown and hides its fill while the mosquito feeds, then notifies the
    /// OnVampireBegin subscribers.
    /// </summary>
    public void VampireBegin()
    {
        StopTimer();
        if (_timeFill != null)
        {
            _timeFill.enabled = false;
        }
        if (OnVampireBegin != null)
        {
            OnVampireBegin();
        }
    }

    public void VampireEnd()
    {
        // Starts a new coroutine that resumes from the current _gameTimer and fill rather than
        // from zero. As in InitOther, there is no countdown without _timeFill.
        if (_timeFill != null)
        {
            StartTimer();
            _timeFill.enabled = true;
        }
        if (OnVampireEnd != null)
        {
            OnVampireEnd();
        }
    }

    /// <summary>
    /// Fades the music out over 2 seconds and calls FlyLifeEnd, which needs _flyLife to be set.
    /// Three seconds later ResetMusic restarts track 2 with a fade in, after the fade out has
    /// finished.
    /// </summary>
    public void RoleRelax()
    {
        if (_musicPlayer != null)
        {
            _musicPlayer.FadeOut(2);
        }
        _flyLife.FlyLifeEnd();
        Invoke("ResetMusic", 3);
    }

    private void EndOfGame(float time, float duration, int index)
    {
        if (_musicPlayer != null)
        {
            _musicPlayer.FadeOut(1);
            _musicPlayer.DelayPlayMusicByIndex(time, duration, index);
        }
    }

    private void ResetMusic()
    {
        if (_musicPlayer != null)
        {
            _musicPlayer.PlayMusicByIndex(2);
            _musicPlayer.FadeIn(2);
        }
    }

    /// <summary>
    /// The mosquito comes first because RunTimer, started in InitOther, reads
    /// _mosVampireControls.reticle on every frame.
    /// </summary>
    private void InitGame()
    {
        InitMos();
        InitRole();
        InitOther();
    }

    private void InitMos()
    {
        if (_mos != null)
        {
            _mosMovement = _mos.GetComponent<MosMovement>();
            if (_mosMovement != null)
            {
                _mosMovement.Init(this);
            }

            _mosVampireControls = _mos.GetComponent<MosVampireControls>();
            if (_mosVampireControls != null)
            {
                _mosVampireControls.Init(this);
            }
        }
    }

    private void InitRole()
    {
        if (_role != null)
        {
            _role.GetComponent<GameRole>().InitRole();
            _role.GetComponent<GameRoleBehaviour>().Init();
            _role.GetComponent<GameRoleSpray>().Init();
        }
    }

    private void InitOther()
    {
        // The player may be null, and each music call in this class checks for that.
        _musicPlayer = Singleton<MusicPlayerControls>.s_Instance;
        if (_musicPlayer != null)
        {
            _musicPlayer.PlayMusicByIndex(2);
            _musicPlayer.FadeIn(2);
        }

        if (_flyLife != null)
        {
            _flyLife.Init(this);
        }

        if (_miniGame != null)
        {
            _miniGame.Init(this);
            // Each Init adds this handler once; OnDestroy removes it.
            _miniGame.OnMiniGameEnd += VampireEnd;
        }

        if (_timeFill != null)
        {
            // The fill starts full. RunTimer drains it by deltaTime/_gameTime per frame, so it
            // reaches zero as _gameTimer reaches _gameTime.
            _timeFill.fillAmount = 1;  
            StartTimer();
        }
    }

    private void StartTimer()
    {
        _curCoroutine = StartCoroutine(RunTimer());
    }

    /// <summary>
    /// A stopped coroutine cannot be resumed. VampireEnd starts a new one, which continues from the
    /// stored _gameTimer.
    /// </summary>
    private void StopTimer()
    {
        if (_curCoroutine != null)
        {
            StopCoroutine(_curCoroutine);
        }
    }

    IEnumerator RunTimer()
    {
        // Both colours are half transparent. A fill of 1 gives the full colour and 0 gives red;
        // for example, a fill of 0.5 gives (0.5, 0.125, 0.125, 0.5).
        Color emptyColor = new Color(1, 0, 0, 0.5f);
        Color fullColor = new Color(0, 0.25f, 0.25f, 0.5f);

        // Adds each frame's Time.deltaTime, so a _gameTime of 360 lasts 360 seconds at any frame
        // rate.
        while (_gameTimer < _gameTime)
        {
            // The loop ends on the first frame where the sum reaches _gameTime, for example 360.
            _gameTimer += Time.deltaTime;

            // 线性计量
            _timeFill.fillAmount -= Time.deltaTime / _gameTime;
            // The fill is used as the blend factor between the empty and the full colour. The
            // reticle outline copies this colour.
            _timeFill.color = Color.Lerp(emptyColor, fullColor, _timeFill.fillAmount);
            _mosVampireControls.reticle.GetComponent<Outline>().effectColor = _timeFill.color;

            yield return null;
        }
        // Sets the fill to exactly zero, because the summed per-frame steps can leave a small
        // remainder, before GameOver ends the round.
        if (_timeFill != null)
        {
            _timeFill.fillAmount = 0;
        }
        GameOver();
    }
}
