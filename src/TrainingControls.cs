/*
 * Runs the training level as a numbered script in which _step selects what Training does: typing a
 * tip, hiding the tips, or unlocking a game action. Steps advance in two ways. A button press goes
 * through OnDown and is allowed only after a tip finishes typing. Alternatively, a scene object
 * calls Training directly, and then the case body advances _step itself. Start wires up the input,
 * mosquito, character, star, mini game and tip events, then plays step 0. RoleRelax jumps to step
 * 88, and step 91 shows the victory screen and hands the music over to MusicPlayerControls.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;
using VRStandardAssets.Utils;

public class TrainingControls : Singleton<TrainingControls>
{
    public event Action OnVampireBegin;
    public event Action OnVampireEnd;

    [Header("用户输入")]
    [SerializeField]
    private VRInput _input;
    [Header("VR头部")]
    [SerializeField]
    private Transform _vrHead;

    private MusicPlayerControls _musicPlayer;

    [Header("蚊子")]
    [SerializeField]
    private GameObject _mos;
    [HideInInspector]
    public MosMovement_Training _mosMovement;
    [HideInInspector]
    public MosVampireControls_Training _mosVampireControls;

    [Header("人物")]
    [SerializeField]
    private GameObject _role;
    private TrainRole _trainRole;
    private TrainRoleSpray _trainRoleSpray;

    [Header("星星")]
    [SerializeField]
    private GameObject _starObj;
    private Star_Train _star;

    [Header("亡命飞行时受到攻击后摄像机的特效")]
    [SerializeField]
    private NoiseAndScratches[] _noiseEffect;

    [Header("吸血过程中的小游戏界面")]
    [SerializeField]
    private GameObject _miniGameObj;
    [HideInInspector]
    public MiniGame_Training _miniGame;

    [Header("游戏胜利界面")]
    [SerializeField]
    private GameObject _victoryObj;

    [Header("游戏时间剩余 UI")]
    [SerializeField]
    private Image _timeFill;

    [Header("文字提示 UI")]
    [SerializeField]
    private TipsText _tipsText;

    /// <summary>
    /// Starts true so the OnDown at the end of InitOther can run step 0 without a press. Each
    /// Training case sets it to false, and only OnFillEnd sets it back.
    /// </summary>
    private bool _canInput = true;

    /// <summary>
    /// Training acts only on values that have a case: 0 to 64 and 88 to 91.
    /// </summary>
    public int _step;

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

    void Start()
    {
        InitGame();
    }

    protected override void OnDestroy()
    {
        _input.OnDown -= OnDown;
        _tipsText.OnFillEnd -= OnFillEnd;
    }

    public void Training()
    {
        switch (_step)
        {
            // Ordinary steps type a tip and then wait. For example, at step 0 the tip starts
            // typing and OnDown moves _step to 1. The next press is accepted only after OnFillEnd.
            case 0:
                _tipsText.ShowTips("欢迎来到训练关卡!");
                _canInput = false;
                break;
            case 1:
                _tipsText.ShowTips("首先，我们进行飞行训练。");
                _canInput = false;
                break;
            case 2:
                _tipsText.ShowTips("第一步，请察看四周，找到“星");
                _canInput = false;
                break;
            case 3:
                _tipsText.ShowTips("星”的位置。");
                _canInput = false;
                break;
            // Hiding the tips raises no OnFillEnd, so input stays locked here. Only the star's
            // gaze check, which waits for step 5, moves the script on.
            case 4:
                _tipsText.HideTips(string.Empty);
                _canInput = false;
                break;
            // This step is reached from Star_Train rather than OnDown, so the case increments
            // _step itself. Step 5 becomes 6 before the tip finishes, and the next press runs step
            // 6.
            case 5:
                _tipsText.ShowTips("很好！第二步，请向前移动到“");
                _canInput = false;
                _step++;
                break;
            case 6:
                _tipsText.ShowTips("星星”的位置。");
                _canInput = false;
                break;
            // Mosquito movement is unlocked so it can fly into the star, whose trigger then calls
            // Training at step 8.
            case 7:
                _tipsText.HideTips(string.Empty);
                _canInput = false;
                _mosMovement.canMove = true;
                break;

            case 8:
                _tipsText.ShowTips("漂亮！现在，这颗闪亮的星星");
                _canInput = false;
                _mosMovement.canMove = false;
                _step++;
                break;
            case 9:
                _tipsText.ShowTips("属于你了。");
                _canInput = false;
                break;
            case 10:
                _tipsText.ShowTips("游戏中，获得的星星可以用来");
                _canInput = false;
                break;
            case 11:
                _tipsText.ShowTips("解锁漂亮的服饰哦。");
                _canInput = false;
                break;
            case 12:
                _tipsText.ShowTips("接下来，开始吸血训练。");
                _canInput = false;
                break;
            case 13:
                _tipsText.ShowTips("请先找到我们要吸血的目标吧！");
                _canInput = false;
                break;
            // The character has been inactive since InitRole; gazing at it during step 15
            // continues the script.
            case 14:
                _tipsText.HideTips(string.Empty);
                _canInput = false;
                _role.SetActive(true);
                break;
            case 15:
                _tipsText.ShowTips("发现目标，让我们靠近一些...");
                _canInput = false;
                _step++;
                break;
            // Turning on TrainRole's distance check lets it call Training at step 17 once the
            // mosquito is within 1.8 units, which also shows the vampire points.
            case 16:
                _tipsText.HideTips(string.Empty);
                _canInput = false;
                _mosMovement.canMove = true;
                _trainRole.isCheckDis = true;
                break;

            case 17:
                _tipsText.ShowTips("看，她的身上出现了好几处发");
                _canInput = false;
                _mosMovement.canMove = false;
                _step++;
                break;
            case 18:
                _tipsText.ShowTips("光点。");
                _canInput = false;
                break;
            case 19:
                _tipsText.ShowTips("此时，只需要靠近任意一处发");
                _canInput = false;
                break;
            case 20:
                _tipsText.ShowTips("光点，就可以开始吸血啦！");
                _canInput = false;
                break;
            // The script now waits for the mosquito to land on a glowing point, which opens the
            // mini game through VampireBegin.
            case 21:
                _tipsText.HideTips(string.Empty);
                _canInput = false;
                _mosMovement.canMove = true;
                break;
            case 22:
                _tipsText.ShowTips("吸血小游戏即将开始。");
                _canInput = false;
                _step++;
                break;
            case 23:
                _tipsText.ShowTips("下方闪烁的是显示玩家在吸血");
                _canInput = false;
                _miniGame._bottleAnim.enabled = true;
                break;
            case 24:
                _tipsText.ShowTips("小游戏中吸到的血量，当血量");
                _canInput = false;
                break;
            case 25:
                _tipsText.ShowTips("充满血量槽的时候，游戏就可");
                _canInput = false;
                break;
            case 26:
                _tipsText.ShowTips("以过关啦！");
                _canInput = false;
                break;
            // IsClear is set on the bottle animator that was enabled at step 23, while the life
            // animator is turned on.
            case 27:
                _tipsText.ShowTips("现在左侧闪烁的是玩家的吸血");
                _canInput = false;
                _miniGame._bottleAnim.SetBool("IsClear", true);
                _miniGame._lifeAnim.enabled = true;
                break;
            case 28:
                _tipsText.ShowTips("能量槽，即将为它充能...");
                _canInput = false;
                break;
            case 29:
                _tipsText.HideTips(string.Empty);
                _canInput = false;
                _miniGame.StartFillLife();
                break;

            case 30:
                _tipsText.ShowTips("玩家只有在确保吸血能量不为");
                _canInput = false;
                _miniGame._lifeAnim.SetBool("IsClear", true);
                _step++;
                break;
            case 31:
                _tipsText.ShowTips("空的时候才能维持吸血游戏！");
                _canInput = false;
                break;
            case 32:
                _tipsText.ShowTips("任何的失误操作都会导致吸血");
                _canInput = false;
                break;
            case 33:
                _tipsText.ShowTips("能量的减少！");
                _canInput = false;
                break;
            case 34:
                _tipsText.ShowTips("吸血能量槽充能结束后，我们");
                _canInput = false;
                break;
            case 35:
                _tipsText.ShowTips("将迎来一大波血球的到来。");
                _canInput = false;
                break;
            case 36:
                _tipsText.ShowTips("血样采集工作，正式开始！");
                _canInput = false;
                break;
            // After each hide, input stays locked, so steps 38, 41 and 50 must be called by other
            // code. That is why those cases increment _step themselves.
            case 37:
                _tipsText.HideTips(string.Empty);
                _canInput = false;
                _miniGame.StartGenerateBloodBall();
                break;

            case 38:
                _tipsText.ShowTips("血球来到这里的时候，按下确");
                _canInput = false;
                _step++;
                break;
            case 39:
                _tipsText.ShowTips("定键，这样就能成功采集了。");
                _canInput = false;
                break;
            // Calls the mini game's OnDown in place of the player's press.
            case 40:
                _tipsText.HideTips(string.Empty);
                _canInput = false;
                _miniGame.OnDown();
                break;

            case 41:
                _tipsText.ShowTips("采集成功，血槽中有血液了。");
                _canInput = false;
                _step++;
                break;
            case 42:
                _tipsText.ShowTips("对后面的血球重复这样的操作");
                _canInput = false;
                break;
            case 43:
                _tipsText.ShowTips("，用不了多久，就可以在目标");
                _canInput = false;
                break;
            case 44:
                _tipsText.ShowTips("毫无察觉的情况下完成任务了");
                _canInput = false;
                break;
            case 45:
                _tipsText.ShowTips("特别要注意的是：如果错过了");
                _canInput = false;
                break;
            case 46:
                _tipsText.ShowTips("血球，你的吸血能量会减少，");
                _canInput = false;
                break;
            case 47:
                _tipsText.ShowTips("当没有吸血能量的时候，目标");
                _canInput = false;
                break;
            case 48:
                _tipsText.ShowTips("会察觉到你，并开始针对你。");
                _canInput = false;
                break;
            case 49:
                _tipsText.HideTips(string.Empty);
                _canInput = false;
                _miniGame.StartGenerateBloodBall();
                break;

            case 50:
                _tipsText.ShowTips("当警告出现后的极短时间里，");
                _canInput = false;
                _step++;
                break;
            case 51:
                _tipsText.ShowTips("如果没有采取移动操作，会被");
                _canInput = false;
                break;
            case 52:
                _tipsText.ShowTips("目标一巴掌拍下  游戏失败！");
                _canInput = false;
                break;
            case 53:
                _tipsText.ShowTips("只有从目标身上飞走，才能应");
                _canInput = false;
                break;
            case 54:
                _tipsText.ShowTips("对目标紧随其后的追击！");
                _canInput = false;
                break;
            // VampireEnd raises OnVampireEnd. TrainRole then reacts, and three seconds later
            // TrainRoleSpray calls Training while _step is 56.
            case 55:
                _tipsText.HideTips(string.Empty);
                _canInput = false;
                VampireEnd();
                break;

            case 56:
                _tipsText.ShowTips("目标开始对你喷洒杀虫剂了！");
                _canInput = false;
                _step++;
                break;
            case 57:
                _tipsText.ShowTips("在训练模式下，杀虫剂无法对");
                _canInput = false;
                break;
            case 58:
                _tipsText.ShowTips("我们造成伤害，但是如果在真");
                _canInput = false;
                break;
            case 59:
                _tipsText.ShowTips("实关卡下，我们可抗不住这样");
                _canInput = false;
                break;
            case 60:
                _tipsText.ShowTips("的攻击......");
                _canInput = false;
                break;
            case 61:
                _tipsText.ShowTips("仔细观察之下，注意到了吗？");
                _canInput = false;
                break;
            case 62:
                _tipsText.ShowTips("在她胸前有一个发亮点，现在");
                _canInput = false;
                break;
            case 63:
                _tipsText.ShowTips("勇敢的去撞击那个发光点吧！");
                _canInput = false;
                break;
            // Calls OpenCol on the relax point through TrainRoleSpray. The relax point's OnRelax
            // event then leads to RoleRelax.
            case 64:
                _tipsText.HideTips(string.Empty);
                _canInput = false;
                _trainRoleSpray.OpenCol();
                break;

            // This step is entered from RoleRelax, not OnDown, so the case increments _step to 89
            // and also freezes the mosquito.
            case 88:
                _tipsText.ShowTips("不错，看来你已经了解如何让");
                _canInput = false;
                _step++;
                _mosMovement.canMove = false;
                break;
            case 89:
                _tipsText.ShowTips("目标放弃追击！");
                _canInput = false;
                break;
            case 90:
                _tipsText.ShowTips("恭喜你，完成了所有训练！");
                _canInput = false;
                break;
            case 91:
                _tipsText.HideTips(string.Empty);
                _canInput = false;
                Victory();
                break;
        }
    }

    /// <summary>
    /// The music only changes when a victory screen is assigned. EndOfGame calls FadeOut(1f) and
    /// then passes 8, 4 and 1 straight to DelayPlayMusicByIndex.
    /// </summary>
    public void Victory()
    {
        if (_victoryObj != null)
        {
            EndOfGame(8, 4, 1);
            _victoryObj.SetActive(true);
        }
    }

    /// <summary>
    /// Sets _step to 88 and runs it at once, whatever step the script was on.
    /// </summary>
    public void RoleRelax()
    {
        _step = 88;
        Training();
    }

    public void VampireBegin()
    {
        _miniGameObj.SetActive(true);
        _timeFill.enabled = false;
        if (OnVampireBegin != null)
        {
            OnVampireBegin();
        }
    }

    public void VampireEnd()
    {
        _timeFill.enabled = true;
        if (OnVampireEnd != null)
        {
            OnVampireEnd();
        }
    }

    private void OnFillEnd()
    {
        _canInput = true;
    }

    /// <summary>
    /// Training reads _step before the increment, so a press runs the current step and then points
    /// at the next one. For example, pressing at 9 types step 9's tip and leaves _step at 10.
    /// </summary>
    private void OnDown()
    {
        if (_canInput)
        {
            Training();
            _step++;
        }
    }

    private void InitGame()
    {
        _input.OnDown += OnDown;
        InitMos();
        InitRole();
        // InitOther runs last. Its final OnDown plays step 0 only after the tip's OnFillEnd
        // handler is attached, so the first typed tip can unlock input.
        InitOther();
    }

    private void InitMos()
    {
        if (_mos != null)
        {
            _mosMovement = _mos.GetComponent<MosMovement_Training>();
            if (_mosMovement != null)
            {
                _mosMovement.Init(this);
            }

            _mosVampireControls = _mos.GetComponent<MosVampireControls_Training>();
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
            _trainRole = _role.GetComponent<TrainRole>();
            _trainRole.Init(this);
            _trainRoleSpray = _role.GetComponent<TrainRoleSpray>();
            _trainRoleSpray.Init(this);

            // The character is kept inactive until step 14 reveals it. Its Init calls run first,
            // so their event hooks already exist while it is hidden.
            _role.SetActive(false);
        }
    }

    private void InitOther()
    {
        _musicPlayer = Singleton<MusicPlayerControls>.s_Instance;

        if (_starObj != null)
        {
            _star = _starObj.GetComponent<Star_Train>();
            _star.Init(this);
        }

        if (_miniGameObj != null)
        {
            _miniGame = _miniGameObj.GetComponent<MiniGame_Training>();
            _miniGame.Init(this);
        }

        if (_tipsText != null)
        {
            _tipsText.OnFillEnd += OnFillEnd;
        }

        _step = 0;
        OnDown();
    }

    private void EndOfGame(float time, float duration, int index)
    {
        if (_musicPlayer != null)
        {
            _musicPlayer.FadeOut(1f);
            _musicPlayer.DelayPlayMusicByIndex(time, duration, index);
        }
    }
}
