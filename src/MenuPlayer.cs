/*
 * Holds the item catalogue and prices as Inspector fields, hands them to MenuControls on the same
 * GameObject, and keeps the star count and per-item lock states in PlayerPrefs. Awake first passes
 * the data to the menu and starts its initialisation, then seeds PlayerPrefs when the IsFirstPlay
 * key is absent. Both steps happen before any Start, so the menu's first redraw reads seeded
 * values. Unlock spends stars and marks one item unlocked.
 */
using UnityEngine;

/// <summary>
/// 记录玩家的解锁数据
/// </summary>
public class MenuPlayer : MonoBehaviour
{
    #region Private Fields
    /// <summary>
    /// 全部人物
    /// </summary>
    [Header("全部人物")]
    [SerializeField]
    private RoleName[] _roles;

    /// <summary>
    /// 全部人物解锁价格
    /// </summary>
    [Header("全部人物解锁价格")]
    [SerializeField]
    private int[] _rolesPrice;

    /// <summary>
    /// 全部服装
    /// </summary>
    [Header("全部服装")]
    [SerializeField]
    private ClothName[] _clothes;

    /// <summary>
    /// 全部服装解锁价格
    /// </summary>
    [Header("全部服装解锁价格")]
    [SerializeField]
    private int[] _clothesPrice;

    /// <summary>
    /// 全部场景
    /// </summary>
    [Header("全部场景")]
    [SerializeField]
    private GameSceneName[] _scenes;

    /// <summary>
    /// 全部场景解锁价格
    /// </summary>
    [Header("全部场景解锁价格")]
    [SerializeField]
    private int[] _scenesPrice;

    /// <summary>
    /// 游戏尚未开放的人物
    /// </summary>
    [Header("游戏尚未开放的人物")]
    [SerializeField]
    private RoleName[] _unfinishedRoles;

    /// <summary>
    /// 游戏尚未开放的服装
    /// </summary>
    [Header("游戏尚未开放的服装")]
    [SerializeField]
    private ClothName[] _unfinishedClothse;

    /// <summary>
    /// 游戏尚未开放的场景
    /// </summary>
    [Header("游戏尚未开放的场景")]
    [SerializeField]
    private GameSceneName[] _unfinishedScenes;

    /// <summary>
    /// 玩家默认的星星数量
    /// </summary>
    [Header("玩家默认的星星数量")]
    [SerializeField]
    private int _defaultStars;

    /// <summary>
    /// 玩家默认可使用的人物
    /// </summary>
    [Header("玩家默认可使用的人物")]
    [SerializeField]
    private RoleName[] _defaultRoles;

    /// <summary>
    /// 玩家默认可使用的服装
    /// </summary>
    [Header("玩家默认可使用的服装")]
    [SerializeField]
    private ClothName[] _defaultClothse;

    /// <summary>
    /// 玩家默认可使用的场景
    /// </summary>
    [Header("玩家默认可使用的场景")]
    [SerializeField]
    private GameSceneName[] _defaultScenes;

    /// <summary>
    /// 菜单控制器
    /// </summary>
    private MenuControls _menuController;
    #endregion

    #region Public Properties
    /// <summary>
    /// 获取defaultRole
    /// </summary>
    public RoleName[] defaultRoles
    {
        get
        {
            return _defaultRoles;
        }
    }

    /// <summary>
    /// 获取defaultClothse
    /// </summary>
    public ClothName[] defaultClothse
    {
        get
        {
            return _defaultClothse;
        }
    }
    #endregion

    #region Unity Callback Function
    private void Awake()
    {
        // MenuControls must be on the same GameObject. Without it, the menu is never given data
        // and InitMenu is never called.
        _menuController = GetComponent<MenuControls>();
        if (_menuController != null)
        {
            InitControllerData();
        }
        // Only the key's presence is checked, not its value. Once InitPlayerData writes it, later
        // runs keep the saved progress.
        if (!PlayerPrefs.HasKey("IsFirstPlay"))
        {
            InitPlayerData();
        }
    }

    private void Update()
    {

    }
    #endregion

    #region Public API
    /// <summary>
    /// 解锁
    /// </summary>
    public bool Unlock(string name, int stars)
    {
        // Without a Stars key nothing can be bought, and the method returns false.
        if (PlayerPrefs.HasKey("Stars"))
        {
            int currentStars= PlayerPrefs.GetInt("Stars");
            // Example: 50 stars and a price of 30 store 20 and set the item to UNLOCKED. A price
            // of 60 returns false and changes nothing. An equal amount succeeds and leaves 0.
            if (currentStars >= stars)
            {
                PlayerPrefs.SetInt("Stars", currentStars - stars);
                PlayerPrefs.SetInt(name, (int)LockState.UNLOCKED); // 用1代表解锁
                return true;
            }
        }
        return false;
    }
    #endregion

    #region Private API
    /// <summary>
    /// 初始化菜单数据
    /// </summary>
    private void InitControllerData()
    {
        // Arrays are reference types, so the menu and this component share the same lists rather
        // than copies.
        _menuController._player = this;
        _menuController._roles = _roles;
        _menuController._rolesPrice = _rolesPrice;
        _menuController._clothes = _clothes;
        _menuController._clothesPrice = _clothesPrice;
        _menuController._scenes = _scenes;
        _menuController._scenesPrice = _scenesPrice;

        // Called after the arrays are set, because InitMenu passes _roles and _clothes on to the
        // role controller.
        _menuController.InitMenu();
    }

    /// <summary>
    /// 初始化玩家数据
    /// </summary>
    private void InitPlayerData()
    {
        // Wipes every saved key before seeding, then writes IsFirstPlay so this branch runs only
        // once.
        PlayerPrefs.DeleteAll();
        PlayerPrefs.SetInt("IsFirstPlay", 0);

        // 首先初始化为全部不解锁的状态
        if (_roles != null)
        {
            for (int i = 0; i < _roles.Length; i++)
            {
                PlayerPrefs.SetInt(_roles[i].ToString(), (int)LockState.LOCKED);
            }
        }
        if (_clothes != null)
        {
            for (int i = 0; i < _clothes.Length; i++)
            {
                PlayerPrefs.SetInt(_clothes[i].ToString(), (int)LockState.LOCKED);
            }
        }
        if (_scenes != null)
        {
            for (int i = 0; i < _scenes.Length; i++)
            {
                PlayerPrefs.SetInt(_scenes[i].ToString(), (int)LockState.LOCKED);
            }
        }

        // 将尚未开放的类型值初始化为2,当2时menu的信息才会显示尚未开放
        if (_unfinishedRoles != null)
        {
            // Written after the LOCKED pass, so an item in an unfinished list ends UNFINISHED
            // instead of LOCKED.
            for (int i = 0; i < _unfinishedRoles.Length; i++)
            {
                PlayerPrefs.SetInt(_unfinishedRoles[i].ToString(), (int)LockState.UNFINISHED);
            }
        }
        if (_unfinishedClothse != null)
        {
            for (int i = 0; i < _unfinishedClothse.Length; i++)
            {
                PlayerPrefs.SetInt(_unfinishedClothse[i].ToString(), (int)LockState.UNFINISHED);
            }
        }
        if (_unfinishedScenes != null)
        {
            for (int i = 0; i < _unfinishedScenes.Length; i++)
            {
                PlayerPrefs.SetInt(_unfinishedScenes[i].ToString(), (int)LockState.UNFINISHED);
            }
        }

        // 初始化玩家数据
        PlayerPrefs.SetInt("Stars", _defaultStars);
        // Defaults are written last, so an item in both an unfinished list and a default list ends
        // UNLOCKED.
        if (_defaultRoles != null)
        {
            for (int i = 0; i < _defaultRoles.Length; i++)
            {
                PlayerPrefs.SetInt(_defaultRoles[i].ToString(), (int)LockState.UNLOCKED);
            }
        }
        if (_defaultClothse != null)
        {
            for (int i = 0; i < _defaultClothse.Length; i++)
            {
                PlayerPrefs.SetInt(_defaultClothse[i].ToString(), (int)LockState.UNLOCKED);
            }
        }
        if (_defaultScenes != null)
        {
            for (int i = 0; i < _defaultScenes.Length; i++)
            {
                PlayerPrefs.SetInt(_defaultScenes[i].ToString(), (int)LockState.UNLOCKED);
            }
        }
    }
    #endregion
}
