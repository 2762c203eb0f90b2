/*
 * Drives a three-panel VR selection menu for role, cloth and scene, and reads each item's lock
 * state from PlayerPrefs under the item's enum name. MenuPlayer fills the item and price arrays
 * and calls InitMenu, which hooks swipe and double-click input and the animation-event callbacks;
 * ClearMenu unhooks them on destroy. Swipes reach ConfirmChoice, which moves the panel or item
 * index, fires animator triggers and then blocks input. The animation callbacks later redraw the
 * panel through RefreshInfoPanel and reopen input. Double-clicking a locked item opens MenuUnlock,
 * and CloseUnlock spends stars through MenuPlayer.Unlock and restores the menu.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using VRStandardAssets.Utils;

/// <summary>   
/// 管理menu界面的ui动画
/// </summary>
public class MenuControls : MonoBehaviour
{
    #region Public Fields
    /// <summary>
    /// 用户输入
    /// </summary>
    [Header("用户输入")]
    [SerializeField]
    private VRInput _input;
    
    /// <summary>
    /// 按钮 --- 上
    /// </summary>
    [Header("按钮 --- 上")]
    [SerializeField]
    private GameObject _buttonUp;

    /// <summary>
    /// 按钮 --- 下
    /// </summary>
    [Header("按钮 --- 下")]
    [SerializeField]
    private GameObject _buttonDown;

    /// <summary>
    /// 按钮 --- 左
    /// </summary>
    [Header("按钮 --- 左")]
    [SerializeField]
    private GameObject _buttonLeft;

    /// <summary>
    /// 按钮 --- 右
    /// </summary>
    [Header("按钮 --- 右")]
    [SerializeField]
    private GameObject _buttonRight;

    /// <summary>
    /// 全部人物
    /// </summary>
    [HideInInspector]
    public RoleName[] _roles;

    /// <summary>
    /// 全部人物解锁价格
    /// </summary>
    [HideInInspector]
    public int[] _rolesPrice; 

    /// <summary>
    /// 全部服装
    /// </summary>
    [HideInInspector]
    public ClothName[] _clothes;

    /// <summary>
    /// 全部服装解锁价格
    /// </summary>
    [HideInInspector]
    public int[] _clothesPrice; 

    /// <summary>
    /// 全部场景
    /// </summary>
    [HideInInspector]
    public GameSceneName[] _scenes;

    /// <summary>
    /// 全部场景解锁价格
    /// </summary>
    [HideInInspector]
    public int[] _scenesPrice; 

    /// <summary>
    /// 信息面板主UI
    /// </summary>
    [Header("信息面板主UI")]
    [SerializeField]
    private Image[] _displayImages;

    /// <summary>
    /// 锁定UI
    /// </summary>
    [Header("锁定UI")]
    [SerializeField]
    private Image[] _lockImages;

    /// <summary>
    /// 尚未开放UI
    /// </summary>
    [Header("尚未开放UI")]
    [SerializeField]
    private Image[] _unfinishedImages;

    /// <summary>
    /// 解锁价格UI
    /// </summary>
    [Header("解锁价格UI")]
    [SerializeField]
    private Text[] _unlockTexts;

    /// <summary>
    /// 解锁成功UI
    /// </summary>
    [Header("解锁成功UI")]
    [SerializeField]
    private GameObject[] _unlockImages;

    /// <summary>
    /// 解锁失败UI
    /// </summary>
    [Header("解锁失败UI")]
    [SerializeField]
    private GameObject[] _unlockFailImages;

    /// <summary>
    /// 玩家当前星星数量
    /// </summary>
    [Header("玩家当前星星数量")]
    [SerializeField]
    private Text _curStars;

    /// <summary>
    /// 菜单界面人物
    /// </summary>
    [Header("菜单界面人物")]
    [SerializeField]
    private GameObject _role;

    /// <summary>
    /// 开始按钮的动画
    /// </summary>
    [Header("开始按钮的动画")]
    [SerializeField]
    private Animator _buttonStartAnim;

    /// <summary>
    /// 信息面板的动画
    /// </summary>
    [Header("信息面板的动画")]
    [SerializeField]
    private Animator _infoPanelAnim;

    /// <summary>
    /// 当信息面板菜单切换的音效
    /// </summary>
    [Header("当信息面板菜单切换的音效")]
    [SerializeField]
    private AudioClip _onMenuChange;

    /// <summary>
    /// 当菜单内容切换的音效
    /// </summary>
    [Header("当菜单内容切换的音效")]
    [SerializeField]
    private AudioClip _onImageChange;
    #endregion

    #region Private Fields
    /// <summary>
    /// 玩家人物当前的选择index
    /// </summary>
    private int _curRoleIndex;

    /// <summary>
    /// 玩家服装当前的选择index
    /// </summary>
    private int _curClothIndex;

    /// <summary>
    /// 玩家场景当前的选择index
    /// </summary>
    private int _curSceneIndex;

    /// <summary>
    /// 正在显示的详情信息index
    /// </summary>
    private int _curDisplayImageIndex;

    /// <summary>
    /// 主信息面板的动画引用
    /// </summary>
    private Animator[] _displayImagesAnims;

    /// <summary>
    /// 主信息面板动画事件中间参数
    /// </summary>
    private MenuAnimEvent[] _displayImagesAnimEvents;

    /// <summary>
    /// 信息面板动画事件中间参数
    /// </summary>
    private MenuAnimEvent _infoPanelAnimEvent;

    /// <summary>
    /// 解锁人物或者服装的控制器
    /// </summary>
    private MenuUnlock _unlock;

    /// <summary>
    /// 人物控制器
    /// </summary>
    private MenuRole _roleController;

    /// <summary>
    /// 是否可以上下移动
    /// </summary>
    private bool _canUpAndDown = true; 

    /// <summary>
    /// 是否能输入
    /// </summary>
    private bool _canInput;

    /// <summary>
    /// 玩家数据
    /// </summary>
    [HideInInspector]
    public MenuPlayer _player;

    /// <summary>
    /// 音频组件
    /// </summary>
    private AudioSource _audioSource; 
    #endregion

    #region Public Properties
    /// <summary>
    /// set _canInput
    /// </summary>
    public bool canInput
    {
        // Write-only. It lets other components open or block menu input, which ConfirmChoice,
        // OnSwipe and OnDoubleClick check before acting.
        set
        {
            _canInput = value;
        }
    }
    #endregion

    #region Unity Callback Function
    private void Awake()
    {
        // The audio source is optional: every sound step in this class checks it for null and
        // skips the sound when it is missing.
        _audioSource = GetComponent<AudioSource>();
    }

    private void Start()
    {
        // Start follows every Awake, so MenuPlayer.Awake has already handed over the item arrays
        // and, on a first run, seeded PlayerPrefs. All indices are still 0 here, so this draws the
        // role panel with the first role.
        RefreshInfoPanel();
        // _canInput starts false, so swipes and double-clicks are ignored during these two seconds
        // until SceneStart opens input.
        Invoke("SceneStart", 2.0f); // 场景开始2s后执行界面动画

        // 初始化人物
        if (_roleController != null)
        {
            // _roleController is assigned only inside InitMenu, so the model is initialised here
            // only when InitMenu has already run during MenuPlayer's Awake.
            _roleController.InitRole();
        }
    }

    private void OnDestroy()
    {
        // Removes the handlers this object added to VRInput and to the MenuAnimEvent components,
        // so those publishers hold no handlers of a destroyed menu.
        ClearMenu();
    }
    #endregion

    #region Public API
    /// <summary>
    /// 确认选择
    /// </summary>
    public void ConfirmChoice(VRButton_B.ButtonType type)
    {
        // Every button type goes through this flag, so it also guards direct calls and not only
        // swipes routed through OnSwipe.
        if (_canInput) // 如果输入被允许
        {
            switch (type)
            {
                case VRButton_B.ButtonType.UP:

                    // UP steps the panel index backwards through 0 (role), 1 (cloth) and 2 (scene)
                    // with wrap-around: from 0 it becomes -1 and is reset to 2.
                    _curDisplayImageIndex -= 1;
                    if (_curDisplayImageIndex < 0)
                    {
                        _curDisplayImageIndex = 2; // 切换为场景
                    }
                    // 开始按钮的动画切换
                    if (_buttonStartAnim != null)
                    {
                        // The animator's Icon integer mirrors the panel index, 0 to 2.
                        _buttonStartAnim.SetInteger("Icon", _curDisplayImageIndex);
                    }
                    // 信息面板的动画切换
                    if (_infoPanelAnim != null)
                    {
                        // The panel is not redrawn here. RefreshInfoPanel runs for the new index
                        // when the info panel's MenuAnimEvent raises its end event.
                        _infoPanelAnim.SetTrigger("IsEnd");
                    }
                    // 音效切换
                    if (_audioSource != null && _onMenuChange != null)
                    {
                        // Stop comes before the clip swap, so a sound that is still playing is cut
                        // off before the new one starts.
                        _audioSource.Stop();
                        _audioSource.clip = _onMenuChange;
                        _audioSource.Play();
                    }
                    break;

                case VRButton_B.ButtonType.DOWN:

                    // DOWN mirrors UP: from 2, adding 1 gives 3, which is above 2 and wraps to 0.
                    _curDisplayImageIndex += 1;
                    if (_curDisplayImageIndex > 2)
                    {
                        _curDisplayImageIndex = 0; // 切换为人物
                    }
                    // 开始按钮的动画切换
                    if (_buttonStartAnim != null)
                    {
                        _buttonStartAnim.SetInteger("Icon", _curDisplayImageIndex);
                    }
                    // 信息面板的动画切换
                    if (_infoPanelAnim != null)
                    {
                        _infoPanelAnim.SetTrigger("IsEnd");
                    }
                    // 音效切换
                    if (_audioSource != null && _onMenuChange != null)
                    {
                        _audioSource.Stop();
                        _audioSource.clip = _onMenuChange;
                        _audioSource.Play();
                    }
                    break;

                case VRButton_B.ButtonType.LEFT:
                    // LEFT changes the item inside the panel currently shown, not the panel
                    // itself.
                    switch (_curDisplayImageIndex)
                    {
                        case 0: // 人物信息

                            // Example with four roles: index 0 minus 1 is -1, which wraps to
                            // Length - 1 = 3.
                            _curRoleIndex -= 1;
                            if (_curRoleIndex < 0)
                            {
                                _curRoleIndex = _roles.Length - 1;
                            }
                            // Copying the role index into the cloth index requires _clothes to
                            // have at least as many entries as _roles, because
                            // _clothes[_curClothIndex] is read at the end of ConfirmChoice.
                            _curClothIndex = _curRoleIndex; // 服装和人物进行绑定                          
                            break;

                        case 1: // 服装信息

                            // Changing the cloth leaves the role index alone, so a cloth stays
                            // paired with another role until the role is changed again.
                            _curClothIndex -= 1;
                            if (_curClothIndex < 0)
                            {
                                _curClothIndex = _clothes.Length - 1;
                            }
                            break;

                        case 2: // 场景信息

                            _curSceneIndex -= 1;
                            if (_curSceneIndex < 0)
                            {
                                _curSceneIndex = _scenes.Length - 1;
                            }
                            break;
                    }
                    // This must run after the index update, because it reads the new item's lock
                    // state, updates the model and decides whether UP and DOWN are allowed.
                    ChangeLeftOrRight(); // 左右切换时的菜单处理
                    // 左右切换时的动画处理
                    _displayImagesAnims[_curDisplayImageIndex].SetTrigger("OnChange");
                    // 音效切换
                    if (_audioSource != null && _onImageChange != null)
                    {
                        _audioSource.Stop();
                        _audioSource.clip = _onImageChange;
                        _audioSource.Play();
                    }
                    break;

                case VRButton_B.ButtonType.RIGHT:
                    switch (_curDisplayImageIndex)
                    {
                        case 0: // 人物信息

                            // Example with four roles: index 3 plus 1 is 4, which is above Length
                            // - 1 = 3, so it wraps to 0.
                            _curRoleIndex += 1;
                            if (_curRoleIndex > _roles.Length - 1)
                            {
                                _curRoleIndex = 0; // 初值
                            }
                            _curClothIndex = _curRoleIndex; // 服装和人物进行绑定                          
                            break;

                        case 1: // 服装信息

                            _curClothIndex += 1;
                            if (_curClothIndex > _clothes.Length - 1)
                            {
                                _curClothIndex = 0;
                            }
                            break;

                        case 2: // 场景信息

                            _curSceneIndex += 1;
                            if (_curSceneIndex > _scenes.Length - 1)
                            {
                                _curSceneIndex = 0;
                            }
                            break;
                    }
                    ChangeLeftOrRight(); // 左右切换时的菜单处理
                    // 左右切换时的动画处理
                    _displayImagesAnims[_curDisplayImageIndex].SetTrigger("OnChange");
                    // 音效切换
                    if (_audioSource != null && _onImageChange != null)
                    {
                        _audioSource.Stop();
                        _audioSource.clip = _onImageChange;
                        _audioSource.Play();
                    }
                    break;
            }
            // Runs for every button type, including UP and DOWN, and bases the vertical adjustment
            // on the current cloth's enum name.
            Utils.RepositionY(_role.transform, _clothes[_curClothIndex].ToString()); // 调整人物在地面上的位置

            // Input stays blocked until OnEndChangeSprite or OnEndChangeInfoSprite runs when the
            // triggered animation ends.
            _canInput = false; // 关闭菜单输入
        }
    }

    /// <summary>
    /// 开始游戏时判断是否可以开始游戏
    /// </summary>
    public bool CanStartGame(out RoleName role, out ClothName cloth, out GameSceneName scene)
    {
        // Starting needs all three current selections marked UNLOCKED. A LOCKED or UNFINISHED item
        // in any panel returns false.
        bool canStart = false;
        if (PlayerPrefs.GetInt(_roles[_curRoleIndex].ToString()) == (int)LockState.UNLOCKED
            && PlayerPrefs.GetInt(_clothes[_curClothIndex].ToString()) == (int)LockState.UNLOCKED
            && PlayerPrefs.GetInt(_scenes[_curSceneIndex].ToString()) == (int)LockState.UNLOCKED) // 这三个类型的值均为1时
        {
            canStart = true; // 可以开始游戏
        }

        // The out values are filled whatever the result, so the caller always gets the current
        // selection, even when the game cannot start.
        role = _roles[_curRoleIndex];
        cloth = _clothes[_curClothIndex];
        scene = _scenes[_curSceneIndex]; // 初始化三个out变量

        return canStart;
    }

    /// <summary>
    /// 执行选择时的初始化
    /// </summary>
    public void InitMenu()
    {
        // Each call adds one subscription per handler and ClearMenu removes one, so calling this
        // once per object keeps them balanced.
        if (_input != null)
        {
            _input.OnSwipe += OnSwipe; // 执行滑动事件
            _input.OnDoubleClick += OnDoubleClick; // 执行双击事件
        }   

        // MenuUnlock is optional. Without it, double-clicks never open the unlock panel and
        // CloseUnlock skips its restore block.
        _unlock = GetComponent<MenuUnlock>(); // 获取解锁脚本

        // 将解锁成功ui和解锁失败ui进行初始化
        if (_unlockImages != null && _unlockFailImages != null)
        {
            // Both arrays are indexed with the same i, so _unlockFailImages must be at least as
            // long as _unlockImages. CloseUnlock later indexes both by panel, 0 to 2.
            for (int i = 0; i < _unlockImages.Length; i++)
            {
                _unlockImages[i].SetActive(false);       
                _unlockFailImages[i].SetActive(false);
            }
        }      

        // 对人物进行初始化
        if (_role != null)
        {
            _roleController = _role.GetComponent<MenuRole>();
            if (_roleController != null)
            {
                // Shares this menu and the same array references with the role controller, so the
                // indices passed to ChangeRole and ChangeCloth refer to identical lists.
                _roleController._menuController = this; // 引用controller
                if (_roles != null)
                {
                    _roleController._roles = _roles;
                }
                if (_clothes != null)
                {
                    _roleController._clothes = _clothes;
                }
            }
        }

        // 对信息面板动画进行初始化
        if (_displayImages != null)
        {
            // 主信息面板的动画
            _displayImagesAnims = new Animator[_displayImages.Length];
            if (_displayImagesAnims != null)
            {
                for (int i = 0; i < _displayImagesAnims.Length; i++)
                {
                    // Each display image's Animator is looked up once here. ConfirmChoice fires
                    // OnChange on the Animator at the current panel index.
                    _displayImagesAnims[i] = _displayImages[i].GetComponent<Animator>(); // 获取每个图片的动画
                }
            }
            // 主信息面板的动画事件
            _displayImagesAnimEvents = new MenuAnimEvent[_displayImages.Length];
            if (_displayImagesAnimEvents != null)
            {
                for (int i = 0; i < _displayImagesAnimEvents.Length; i++)
                {
                    // 获取每个图片的动画事件
                    _displayImagesAnimEvents[i] = _displayImages[i].GetComponent<MenuAnimEvent>();
                    // Images without a MenuAnimEvent leave a null slot, and ClearMenu skips those
                    // same slots.
                    if (_displayImagesAnimEvents[i] != null)
                    {
                        // The begin event blocks input, the middle event redraws the panel with
                        // the new item, and the end event reopens input.
                        _displayImagesAnimEvents[i].OnChangeSpriteBegin += OnBeginChangeSprite;
                        _displayImagesAnimEvents[i].OnChangeSprite += OnChangeSprite;
                        _displayImagesAnimEvents[i].OnChangeSpriteEnd += OnEndChangeSprite;
                    }
                }
            }
        }
        if (_infoPanelAnim != null)
        {
            // 信息面板的动画事件
            _infoPanelAnimEvent = _infoPanelAnim.GetComponent<MenuAnimEvent>();
            if (_infoPanelAnimEvent != null)
            {
                // The info panel raises no middle event. It blocks input at the start, then
                // redraws and reopens input at the end.
                _infoPanelAnimEvent.OnChangeSpriteBegin += OnBeginChangeInfoSprite;
                _infoPanelAnimEvent.OnChangeSpriteEnd += OnEndChangeInfoSprite;
            }
        }
    }
    #endregion

    #region Private API
    /// <summary>
    /// 清除运行中的event和delegate
    /// </summary>
    private void ClearMenu()
    {
        if (_input != null)
        {
            _input.OnSwipe -= OnSwipe; // 取消滑动事件
            _input.OnDoubleClick -= OnDoubleClick; // 取消双击事件
        }     

        if (_displayImagesAnimEvents != null)
        {
            for (int i = 0; i < _displayImagesAnimEvents.Length; i++)
            {
                // ReferenceEquals tests for an actual null slot, not Unity's overloaded equality
                // for destroyed objects.
                if (ReferenceEquals(_displayImagesAnimEvents[i], null))
                {
                    continue;
                }
                _displayImagesAnimEvents[i].OnChangeSpriteBegin -= OnBeginChangeSprite;
                _displayImagesAnimEvents[i].OnChangeSprite -= OnChangeSprite;
                _displayImagesAnimEvents[i].OnChangeSpriteEnd -= OnEndChangeSprite;
            }
        }

        if (_infoPanelAnimEvent != null)
        {
            _infoPanelAnimEvent.OnChangeSpriteBegin -= OnBeginChangeInfoSprite;
            _infoPanelAnimEvent.OnChangeSpriteEnd -= OnEndChangeInfoSprite;
        }
    }

    /// <summary>
    /// 执行滑动事件
    /// </summary>
    private void OnSwipe(VRInput.SwipeDirection direction)
    {
        // Swipes are turned into the same button types as the on-screen buttons, so both paths
        // share ConfirmChoice.
        if (_canInput) // 如果可以输入
        {
            switch (direction)
            {
                case VRInput.SwipeDirection.UP:
                    // Vertical swipes are dropped while the shown item is UNFINISHED, which
                    // matches the up and down buttons that ChangeLeftOrRight hides.
                    if (_canUpAndDown)
                    {
                        ConfirmChoice(VRButton_B.ButtonType.UP);
                    }
                    break;

                case VRInput.SwipeDirection.DOWN:
                    if (_canUpAndDown)
                    {
                        ConfirmChoice(VRButton_B.ButtonType.DOWN);
                    }
                    break;

                case VRInput.SwipeDirection.LEFT:
                    ConfirmChoice(VRButton_B.ButtonType.LEFT);
                    break;

                case VRInput.SwipeDirection.RIGHT:
                    ConfirmChoice(VRButton_B.ButtonType.RIGHT);
                    break;
            }
        }
    }

    /// <summary>
    /// 执行双击事件
    /// </summary>
    private void OnDoubleClick()
    {
        if (_canInput) // 如果可以输入
        {
            // Only a LOCKED item opens the unlock panel. A double-click on an UNLOCKED or
            // UNFINISHED item does nothing.
            int state = 0;
            switch (_curDisplayImageIndex)
            {
                case 0: // 双击切换人物信息                 
                    state = PlayerPrefs.GetInt(_roles[_curRoleIndex].ToString());
                    if (state == (int)LockState.LOCKED)  // 当未解锁时打开解锁界面                  
                    {
                        if (_unlock != null && _rolesPrice != null)
                        {
                            // The price comes from the array parallel to _roles by index, so
                            // _rolesPrice needs the same length.
                            OpenUnlock(_rolesPrice[_curRoleIndex]);
                        }                      
                    }     
                    break;

                case 1: // 双击切换服装信息                  
                    state = PlayerPrefs.GetInt(_clothes[_curClothIndex].ToString());
                    if (state == (int)LockState.LOCKED) // 当未解锁时打开解锁界面                 
                    {
                        if (_unlock != null && _clothesPrice != null)
                        {
                            OpenUnlock(_clothesPrice[_curClothIndex]);
                        }                      
                    }
                    break;

                case 2: // 双击切换场景信息                
                    state = PlayerPrefs.GetInt(_scenes[_curSceneIndex].ToString());
                    if (state == (int)LockState.LOCKED) // 当未解锁时打开解锁界面
                    {
                        if (_unlock != null && _scenesPrice != null)
                        {
                            OpenUnlock(_scenesPrice[_curSceneIndex]);
                        }
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// 打开解锁界面
    /// </summary>
    private void OpenUnlock(int number)
    {
        if (_unlock != null)
        {
            // Shows the price, enables MenuUnlock, hides all four arrows and blocks input so the
            // selection cannot change while the unlock panel is open. CloseUnlock reverses each of
            // these steps.
            _unlock._numberOfStars.text = number.ToString();
            _unlock.enabled = true;
            _buttonUp.SetActive(false);
            _buttonDown.SetActive(false);
            _buttonLeft.SetActive(false);
            _buttonRight.SetActive(false);
            _canInput = false;
        }
    }

    /// <summary>
    /// 关闭解锁界面
    /// </summary>
    public void CloseUnlock(bool isCancel)
    {    
        // When isCancel is true, the purchase is skipped and the method only restores the menu.
        if (!isCancel)
        {
            bool canEquip = false; 
            switch (_curDisplayImageIndex)
            {
                case 0:
                    // The PlayerPrefs key is the item's enum name, the same key RefreshInfoPanel
                    // and CanStartGame read, so a purchase shows up there at once.
                    canEquip = _player.Unlock(_roles[_curRoleIndex].ToString(), _rolesPrice[_curRoleIndex]);
                    break;

                case 1:
                    canEquip = _player.Unlock(_clothes[_curClothIndex].ToString(), _clothesPrice[_curClothIndex]);
                    break;

                case 2:
                    canEquip = _player.Unlock(_scenes[_curSceneIndex].ToString(), _scenesPrice[_curSceneIndex]);
                    break;
            }
            // Example: 50 stars and a price of 30 leave 20 and mark the item UNLOCKED, so the
            // success UI appears and the redraw drops the lock overlay. With 20 stars nothing is
            // spent and the fail UI appears.
            if (canEquip) // 如果能装备就刷新ui
            {
                _unlockImages[_curDisplayImageIndex].SetActive(true);
                RefreshInfoPanel();
            }
            else // 否则闪烁提示失败
            {
                _unlockFailImages[_curDisplayImageIndex].SetActive(true);
            }
        }      
        if (_unlock != null) // 不论能否解锁都会关闭取消
        {
            // Undoes everything OpenUnlock did, after either a purchase attempt or a cancel.
            _unlock._numberOfStars.text = string.Empty;
            _unlock.enabled = false;
            _buttonUp.SetActive(true);
            _buttonDown.SetActive(true); // 再次打开上下开关
            _buttonLeft.SetActive(true);
            _buttonRight.SetActive(true);
            _canInput = true; // 打开菜单输入
        }
    }

    /// <summary>
    /// 向左或向右时需要执行的
    /// </summary>
    private void ChangeLeftOrRight()
    {
        // Sets _canUpAndDown from the newly selected item's state. UNFINISHED freezes vertical
        // movement and leaves the model unchanged; any other state allows vertical movement and
        // updates the model.
        switch (_curDisplayImageIndex)
        {
            case 0:
                if (PlayerPrefs.GetInt(_roles[_curRoleIndex].ToString()) == (int)LockState.UNFINISHED) // 如果是尚未开启的状态
                {
                    _canUpAndDown = false; // 上下切换关闭
                }
                else // 如果是锁定或者解锁后
                {
                    _canUpAndDown = true;
                    if (_roleController != null) // 调整人物
                    {
                        _roleController.ChangeRole(_curRoleIndex);
                    }
                }
                break;

            case 1:
                if (PlayerPrefs.GetInt(_clothes[_curClothIndex].ToString()) == (int)LockState.UNFINISHED) // 如果是尚未开启的状态
                {
                    _canUpAndDown = false; // 上下切换关闭
                }
                else // 如果是锁定或者解锁后
                {
                    _canUpAndDown = true;
                    if (_roleController != null) // 调整人物
                    {
                        _roleController.ChangeCloth(_curClothIndex);
                    }
                }
                break;

            case 2:
                if (PlayerPrefs.GetInt(_scenes[_curSceneIndex].ToString()) == (int)LockState.UNFINISHED) // 如果是尚未开启的状态
                {
                    _canUpAndDown = false; // 上下切换关闭
                }
                else // 如果是锁定或者解锁后
                {
                    _canUpAndDown = true;
                    // Scenes have no model to change, so the selection is only logged.
                    Debug.Log("将使用 " + _scenes[_curSceneIndex] + " 进入游戏!");
                }
                break;
        }
        // The arrows follow the same flag that OnSwipe checks, so the visible up and down buttons
        // match which swipes are accepted.
        if (_canUpAndDown)
        {
            _buttonUp.SetActive(true);
            _buttonDown.SetActive(true);
        }
        else
        {         
            _buttonUp.SetActive(false);
            _buttonDown.SetActive(false);
        }
    }

    /// <summary>
    /// 刷新信息面板
    /// </summary>
    private void RefreshInfoPanel()
    {
        // PlayerPrefs.GetInt returns 0 for a missing key, so the count shows 0 if Stars was never
        // written.
        _curStars.text = PlayerPrefs.GetInt("Stars").ToString(); // 刷新当前星星数量

        // 先关闭UI
        for (int i = 0; i < _displayImages.Length; i++)
        {
            // Hides every panel and both overlays first, so only the current panel's state is
            // visible afterwards. This loop requires _lockImages and _unfinishedImages to be at
            // least as long as _displayImages.
            _displayImages[i].enabled = false; // 正在显示的UI先关闭
            _lockImages[i].gameObject.SetActive(false);
            _unfinishedImages[i].gameObject.SetActive(false);
        }

        _displayImages[_curDisplayImageIndex].enabled = true; // 只打开当前正在显示的UI
        switch (_curDisplayImageIndex)
        {
            case 0: // 正在显示的UI是人物
                // The chained assignment below gives the display, lock and unfinished images one
                // sprite, so each overlay shows the item's own picture.
                Image roleImage = _displayImages[_curDisplayImageIndex];
                // 设置相应的图片
                _unfinishedImages[_curDisplayImageIndex].sprite = 
                    _lockImages[_curDisplayImageIndex].sprite = 
                        roleImage.sprite = Utils.GetRoleSpriteByRoleName(_roles[_curRoleIndex]);
                // 将index值和类型进行判断
                if (PlayerPrefs.GetInt(_roles[_curRoleIndex].ToString()) == (int)LockState.UNFINISHED) // 如果人物尚未开启
                {
                    // UNFINISHED shows only the unfinished overlay. An UNLOCKED item falls through
                    // both branches and shows no overlay.
                    _unfinishedImages[_curDisplayImageIndex].gameObject.SetActive(true);
                }
                else if (PlayerPrefs.GetInt(_roles[_curRoleIndex].ToString()) == (int)LockState.LOCKED) // 如果人物锁定
                {
                    // Example: a price of 30 is shown as "X 30".
                    _unlockTexts[_curDisplayImageIndex].text = "X " + _rolesPrice[_curRoleIndex].ToString();
                    _lockImages[_curDisplayImageIndex].gameObject.SetActive(true); // 先打开锁定状态ui            
                }
                break;

            case 1: // 正在显示的UI是服装
                Image clothImage = _displayImages[_curDisplayImageIndex];            
                _unfinishedImages[_curDisplayImageIndex].sprite = 
                    _lockImages[_curDisplayImageIndex].sprite = 
                        clothImage.sprite = Utils.GetClothSpriteByClothName(_clothes[_curClothIndex]);
                // 将index值和类型进行判断
                if (PlayerPrefs.GetInt(_clothes[_curClothIndex].ToString()) == (int)LockState.UNFINISHED) // 如果服装尚未开启
                {
                    _unfinishedImages[_curDisplayImageIndex].gameObject.SetActive(true);
                }
                else if (PlayerPrefs.GetInt(_clothes[_curClothIndex].ToString()) == (int)LockState.LOCKED) // 如果服装锁定
                {
                    _unlockTexts[_curDisplayImageIndex].text = "X " + _clothesPrice[_curClothIndex].ToString();
                    _lockImages[_curDisplayImageIndex].gameObject.SetActive(true); // 先打开锁定状态ui
                    
                }      
                break;

            case 2: // 正在显示的UI是场景
                Image sceneImage = _displayImages[_curDisplayImageIndex];             
                _unfinishedImages[_curDisplayImageIndex].sprite = 
                    _lockImages[_curDisplayImageIndex].sprite = 
                        sceneImage.sprite = Utils.GetSceneSpriteByGameSceneName(_scenes[_curSceneIndex]);
                // 将index值和类型进行判断
                if (PlayerPrefs.GetInt(_scenes[_curSceneIndex].ToString()) == (int)LockState.UNFINISHED) // 如果场景尚未开启
                {
                    _unfinishedImages[_curDisplayImageIndex].gameObject.SetActive(true);
                }
                else if (PlayerPrefs.GetInt(_scenes[_curSceneIndex].ToString()) == (int)LockState.LOCKED) // 如果场景锁定
                {
                    _unlockTexts[_curDisplayImageIndex].text = "X " + _scenesPrice[_curSceneIndex].ToString();
                    _lockImages[_curDisplayImageIndex].gameObject.SetActive(true); // 先打开锁定状态ui
                    
                }
                break;
        }
    }
    #endregion

    #region Animation Delegate Call Back
    /// <summary>
    /// 在改变界面图片前做的事
    /// </summary>
    private void OnBeginChangeSprite()
    {
        // Raised when a display image's change animation starts. Blocks input so the index cannot
        // move mid-animation.
        _canInput = false;      
    }

    /// <summary>
    /// 改变界面图片中做的事
    /// </summary>
    private void OnChangeSprite()
    {
        // Redraws at the middle event, so the new item appears while the change animation is still
        // running.
        RefreshInfoPanel();
    }

    /// <summary>
    /// 改变界面图片结束后做的事
    /// </summary>
    private void OnEndChangeSprite()
    {      
        // Reopens input after the change animation, undoing the block set at the end of
        // ConfirmChoice.
        _canInput = true;
    }

    /// <summary>
    /// 改变界面图片前做的事
    /// </summary>
    private void OnBeginChangeInfoSprite()
    {
        _canInput = false;
    }

    /// <summary>
    /// 改变界面图片结束后做的事
    /// </summary>
    private void OnEndChangeInfoSprite()
    {      
        // The panel index set by UP or DOWN is drawn only here, because the info panel has no
        // middle event.
        RefreshInfoPanel();
        _canInput = true;
    }
    #endregion

    #region Cooperation Function
    /// <summary>
    /// 场景开始2s后执行界面动画
    /// </summary>
    private void SceneStart()
    {
        // 开始按钮动画执行
        if (_buttonStartAnim != null)
        {
            // IsBegin is a trigger on the start button but a bool on the info panel, so the two
            // animators use different parameter types under the same name.
            _buttonStartAnim.SetTrigger("IsBegin");
        }
        // 信息面板动画执行
        if (_infoPanelAnim != null)
        {
            _infoPanelAnim.SetBool("IsBegin", true);
        }
        // 音效切换
        if (_audioSource != null && _onMenuChange != null)
        {
            _audioSource.Stop();
            _audioSource.clip = _onMenuChange;
            _audioSource.Play();
        }
        // Input opens here for the first time, so anything before this call is ignored.
        _canInput = true; // 允许输入
    }
    #endregion
}
