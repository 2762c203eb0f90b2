/*
 * Declares enums for scenes, clothes, roles, body parts and lock states, and adds static helpers
 * that load sprites or prefabs from Resources folders. Each loader appends an enum name or a
 * string to a fixed folder path, so enum member names must match asset names. Cloth names also
 * pick a height offset and a set of point indices by exact string match.
 */
using System.Collections.Generic;
using UnityEngine;

public enum GameSceneName
{
    LOADING,
    WELCOME,
    GUIDE,
    MENU,
    TRAINING,
    GAMESCENE01_BEDROOM,
    GAMESCENE02_BATHROOM,
    QUIT
}

public enum ClothName
{
    /// <summary>
    /// Numbering starts at 1, so default(ClothName) is 0 and matches no member.
    /// </summary>
    cloth_Common_CHENYI_01 = 1, cloth_Common_DUANLIAN, cloth_Common_JINGCHA_01, cloth_Common_JINGCHA_02, cloth_Common_LALADUI,
    cloth_Common_LIANYIQUN, cloth_Common_NEIYI_01, cloth_Common_SHENDAN, cloth_Common_XIAOFU, cloth_Common_YONGZHUANG_01,
    cloth_Common_YONGZHUANG_02, cloth_Common_YUNDONG, cloth_Common_YUPAO,
    cloth_LOLI_BEIXING,  cloth_LOLI_SIFU,  cloth_LOLI_XIAOFU, cloth_LOLI_YONGYI, cloth_LOLI_YUPAO
}

public enum RoleBehaviour
{
    Fall,
    Sit,
    IsSleep,
    Find,
    Call,
    Yoga,
    Pose
}

public enum BodyPartName
{
    BODY,
    HAIR
}

public enum RoleName
{
    /// <summary>
    /// Starts at 1, and the member names become asset names when passed to the loaders.
    /// </summary>
    OL = 1, Daisy, Eileen, Carol
}

public enum LockState
{
    LOCKED, UNLOCKED, UNFINISHED
}

public class Utils
{
    public static Sprite GetRoleSpriteByRoleName(RoleName roleName)
    {
        // Concatenating an enum uses its member name, so RoleName.Daisy loads
        // RoleLoad/Sprite/RoleSprite/Daisy. Resources.Load returns null when no asset matches.
        return Resources.Load<Sprite>("RoleLoad/Sprite/RoleSprite/" + roleName);
    }

    public static Sprite GetClothSpriteByClothName(ClothName style)
    {
        return Resources.Load<Sprite>("RoleLoad/Sprite/ClothSprite/" + style);
    }

    public static Sprite GetSceneSpriteByGameSceneName(GameSceneName scene)
    {
        return Resources.Load<Sprite>("RoleLoad/Sprite/ScenesSprite/" + scene);
    }

    public static GameObject GetClothModelByClothName(ClothName clothName)
    {
        return Resources.Load<GameObject>("RoleLoad/Model/ClothModel/" + clothName);
    }

    /// <summary>
    /// This string overload reaches the same asset as the enum version when the text equals the
    /// member name.
    /// </summary>
    public static GameObject GetClothModelByClothName(string clothName)
    {
        return Resources.Load<GameObject>("RoleLoad/Model/ClothModel/" + clothName);
    }

    public static GameObject GetHairModelByRoleName(RoleName roleName)
    {
        return Resources.Load<GameObject>("RoleLoad/Model/HairModle/" + roleName);
    }

    public static GameObject GetHairModelByRoleName(string roleName)
    {
        return Resources.Load<GameObject>("RoleLoad/Model/HairModle/" + roleName);
    }

    /// <summary>
    /// Only the height changes, and x and z are kept. For example, cloth_Common_NEIYI_01 gives y =
    /// 0.04, while any unlisted name gives 0.
    /// </summary>
    public static void RepositionY(Transform role, string clothName)
    {
        float y = 0;
        switch (clothName)
        {
            case "cloth_Common_JINGCHA_01": y = (0.68f / 10); break;
            case "cloth_Common_LIANYIQUN": y = (0.68f / 10); break;
            case "cloth_Common_NEIYI_01": y = (0.40f / 10); break;
            case "cloth_Common_SHENDAN": y = (0.4f / 10); break;
            case "cloth_Common_YONGZHUANG_02": y = (0.68f / 10); break;

            default: y = 0; break;
        }
        role.position = new Vector3(role.position.x, y, role.position.z);
    }

    static Dictionary<string, int> bb;

    /// <summary>
    /// Each call allocates a new array. Unlisted names, including every cloth_LOLI member, give
    /// null, so callers must check the result before use.
    /// </summary>
    public static void GetVampirePointsByCloth(string clothName, out int[] points)    // 根据服装获取吸血部位
    {
        switch (clothName)
        {
            case "cloth_Common_CHENYI_01": points = new int[] { 0, 3, 10 }; return;
            case "cloth_Common_DUANLIAN": points = new int[] { 0, 2, 10 }; return;
            case "cloth_Common_JINGCHA_01": points = new int[] { 2, 3, 8, 9 }; return;
            case "cloth_Common_JINGCHA_02": points = new int[] { 2, 4, 8, 10 }; return;
            case "cloth_Common_LALADUI": points = new int[] { 1, 2, 9, 10 }; return;
            case "cloth_Common_LIANYIQUN": points = new int[] { 0, 2, 10 }; return;
            case "cloth_Common_NEIYI_01": points = new int[] { 0, 6, 12 }; return;
            case "cloth_Common_SHENDAN": points = new int[] { 1, 3, 7, 9 }; return;
            case "cloth_Common_XIAOFU": points = new int[] { 0, 2, 3, 8, 9 }; return;
            case "cloth_Common_YONGZHUANG_01": points = new int[] { 1, 6, 8, 11 }; return;
            case "cloth_Common_YONGZHUANG_02": points = new int[] { 3, 5, 10, 12 }; return;
            case "cloth_Common_YUNDONG": points = new int[] { 3, 4, 9, 10 }; return;
            case "cloth_Common_YUPAO": points = new int[] { 3, 5, 9, 11 }; return;
            default: points = null; break;
        }
    }
}
