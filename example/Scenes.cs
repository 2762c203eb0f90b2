using System.Collections.Generic;
using System.Linq;
using HVRCORE;
using UnityEngine;
using UnityEngine.UI;
using VRStandardAssets.Utils;

/// <summary>
/// Builds each scene's objects in code, with the field values a scene file would hold, and
/// registers the builders and the placeholder art. Scene data is plain values that reach every
/// branch of the scripts.
/// </summary>
public static class Scenes
{
    /// <summary>The layer of the bedroom's walls, the only one CameraPostionControls' ray meets.</summary>
    public const int WallLayer = 8;

    public static void Register()
    {
        // Art is registered before any scene builder is registered, so it already exists by the
        // time a scene is built.
        RegisterArt();
        // The enum name is the key each builder is registered under.
        Engine.RegisterScene(GameSceneName.WELCOME.ToString(), Welcome);
        Engine.RegisterScene(GameSceneName.LOADING.ToString(), Loading);
        Engine.RegisterScene(GameSceneName.GUIDE.ToString(), Guide);
        Engine.RegisterScene(GameSceneName.MENU.ToString(), Menu);
        Engine.RegisterScene(GameSceneName.TRAINING.ToString(), Training);
        Engine.RegisterScene(GameSceneName.GAMESCENE01_BEDROOM.ToString(), Bedroom);
    }

    #region Shared pieces
    private static GameObject Obj(string name, Vector3 position, Transform parent = null)
    {
        GameObject go = new GameObject(name);
        // Passing false keeps the local values, so the position set next is relative to the
        // parent. Without a parent it is the world position.
        if (parent != null) go.transform.SetParent(parent, false);
        go.transform.localPosition = position;
        return go;
    }

    private static AudioClip Clip(string name) { return new AudioClip(name); }

    private static Image Fill(string name, Transform parent, float amount)
    {
        Image image = Obj(name, Vector3.zero, parent).AddComponent<Image>();
        image.fillAmount = amount;
        return image;
    }

    /// <summary>A clip whose events are sent to the Animator's object; "" plays whenever the object comes alive.</summary>
    private static Animator Anim(GameObject go, params AnimationClip[] clips)
    {
        Animator anim = go.AddComponent<Animator>();
        foreach (AnimationClip clip in clips) anim.AddClip(clip);
        return anim;
    }

    private static AnimationClip TurnOff(float time)
    {
        // The clip sends OnTurnOffSelf at the given time to the Animator's object, so a
        // TurnOffSelf must sit on that same object.
        return new AnimationClip("", new AnimationEvent(time, "OnTurnOffSelf"));
    }

    /// <summary>An object that shows for a moment, then turns itself off.</summary>
    private static GameObject Flash(string name, Transform parent, float time)
    {
        GameObject go = Obj(name, Vector3.zero, parent);
        go.AddComponent<Image>().sprite = new Sprite(name);
        Anim(go, TurnOff(time));
        go.AddComponent<TurnOffSelf>();
        // Flashes start hidden, and only appear when something activates them.
        go.SetActive(false);
        return go;
    }

    /// <summary>The headset rig, and the camera that carries the input, the gaze and the reticle.</summary>
    private static OperationControls Camera(bool useGaze, GameSceneName backScene, Vector3 position)
    {
        GameObject rig = Obj("HVRRig", Vector3.zero);
        rig.AddComponent<HVRLayoutCore>();

        GameObject cam = Obj("Camera", position);
        cam.tag = Tags.MainCamera;
        VRInput input = cam.AddComponent<VRInput>();
        HuaweiInput huawei = cam.AddComponent<HuaweiInput>();
        huawei.input = input;
        huawei.head = rig.transform;
        huawei.grainTexture = new Texture("NoiseGrain");
        huawei.scratchTexture = new Texture("NoiseScratch");
        huawei.shaderRGB = new Shader("NoiseAndGrain");
        huawei.shaderYUV = new Shader("NoiseAndGrainYUV");
        cam.AddComponent<VREyeRaycaster>();

        GameObject reticle = Obj("Reticle", new Vector3(0, 0, 1), cam.transform);
        reticle.AddComponent<Image>().sprite = new Sprite("Reticle");
        OperationControls operation = cam.AddComponent<OperationControls>();
        operation._reticleAnim = Anim(reticle);
        operation._fill = Fill("ReticleFill", reticle.transform, 0);
        operation._useGaze = useGaze;
        // The back scene differs by scene: QUIT from Welcome, WELCOME from the others, MENU from
        // the bedroom.
        operation.Set("_sceneName", backScene);
        return operation;
    }

    private static VRCameraFade Fade()
    {
        GameObject go = Obj("Fade", Vector3.zero);
        return go.AddComponent<VRCameraFade>()
            .Set("m_FadeImage", go.AddComponent<Image>())
            .Set("m_FadeInOnStart", true)
            .Set("m_FadeDuration", 1f);
    }

    /// <summary>A gaze button: collider, interactive item, sound, animator, and for the picture buttons an image and a fill.</summary>
    private static T Button<T>(string name, Vector3 position, OperationControls operation, bool sphere = false) where T : VRButton
    {
        GameObject go = Obj(name, position);
        // Sphere colliders keep their default size; only boxes are sized, to 1.2 × 0.6 × 0.1.
        Collider collider = sphere ? (Collider)go.AddComponent<SphereCollider>() : go.AddComponent<BoxCollider>();
        if (collider is BoxCollider box) box.size = new Vector3(1.2f, 0.6f, 0.1f);
        go.AddComponent<VRInteractiveItem>();
        go.AddComponent<AudioSource>();
        T button = go.AddComponent<T>();
        button.Set("_operationController", operation)
            .Set("_collider", collider)
            .Set("_activateButtonDelayTime", 0.5f)
            .Set("_buttonAnim", Anim(go))
            .Set("_onOverClip", Clip("ButtonOver"))
            .Set("_onConfirmClip", Clip("ButtonConfirm"))
            .Set("_gazeTime", 1.5f);
        // Only VRButton_C buttons get a picture and fill. The out sprite is the starting sprite,
        // so looking away restores the button's first look.
        if (button is VRButton_C)
        {
            Image image = go.AddComponent<Image>();
            image.sprite = new Sprite(name);
            button.Set("_image", image)
                .Set("_fill", Fill(name + "Fill", go.transform, 0))
                .Set("_onOverSprite", new Sprite(name + "_Over"))
                .Set("_onOutSprite", image.sprite);
        }
        return button;
    }

    /// <summary>A person laid out as Role expects: child 1 the body, child 3 the hair, bones under child 0.</summary>
    private static GameObject Person(string name, Vector3 position, Vector3 rotation, string body, string hair)
    {
        // The creation order fixes the child indices: 0 Armature, 1 Body, 2 Props, 3 Hair. Props()
        // and the phone in Bedroom use GetChild(2).
        GameObject person = Obj(name, position);
        person.transform.rotation = Quaternion.Euler(rotation);
        Transform armature = Obj("Armature", Vector3.zero, person.transform).transform;
        foreach (string bone in Bones) Obj(bone, Vector3.zero, armature);
        SkinnedMeshRenderer bodyRenderer = Obj("Body", Vector3.zero, person.transform).AddComponent<SkinnedMeshRenderer>();
        bodyRenderer.sharedMesh = new Mesh(body);
        Obj("Props", Vector3.zero, person.transform);
        SkinnedMeshRenderer hairRenderer = Obj("Hair", Vector3.zero, person.transform).AddComponent<SkinnedMeshRenderer>();
        hairRenderer.sharedMesh = new Mesh(hair);
        Anim(person);
        person.AddComponent<AudioSource>();
        return person;
    }

    /// <summary>
    /// Person and Model share these names, so a loaded model's bones line up with a role's bones by
    /// name.
    /// </summary>
    private static readonly string[] Bones = { "Hips", "Spine", "Head" };

    /// <summary>Blank placeholder art under every path that Utils builds.</summary>
    private static void RegisterArt()
    {
        // One sprite and one model are registered per enum value under its name, so every value
        // resolves to some asset.
        foreach (RoleName role in System.Enum.GetValues(typeof(RoleName)))
        {
            Resources.Register("RoleLoad/Sprite/RoleSprite/" + role, new Sprite(role.ToString()));
            Resources.Register("RoleLoad/Model/HairModle/" + role, Model(role.ToString()));
        }
        foreach (ClothName cloth in System.Enum.GetValues(typeof(ClothName)))
        {
            Resources.Register("RoleLoad/Sprite/ClothSprite/" + cloth, new Sprite(cloth.ToString()));
            Resources.Register("RoleLoad/Model/ClothModel/" + cloth, Model(cloth.ToString()));
        }
        foreach (GameSceneName scene in System.Enum.GetValues(typeof(GameSceneName)))
            Resources.Register("RoleLoad/Sprite/ScenesSprite/" + scene, new Sprite(scene.ToString()));
    }

    /// <summary>A model: child 1 holds a renderer with a mesh named after it and bones named like the role's.</summary>
    private static GameObject Model(string name)
    {
        GameObject model = new GameObject(name);
        Transform armature = Obj("Armature", Vector3.zero, model.transform).transform;
        SkinnedMeshRenderer renderer = Obj("Mesh", Vector3.zero, model.transform).AddComponent<SkinnedMeshRenderer>();
        renderer.sharedMesh = new Mesh(name);
        renderer.sharedMaterials = new[] { new Material(name) };
        // One bone is created per name under the armature, in Bones order.
        renderer.bones = Bones.Select(b => Obj(b, Vector3.zero, armature).transform).ToArray();
        return Engine.Asset(model);
    }
    #endregion

    #region WELCOME, LOADING, GUIDE
    private static void Welcome()
    {
        // Only the welcome scene uses gaze and mouse look.
        OperationControls operation = Camera(true, GameSceneName.QUIT, Vector3.zero);
        operation.gameObject.AddComponent<MouseLook>();
        VRCameraFade fade = Fade();

        GameObject music = Obj("MusicPlayer", Vector3.zero);
        AudioSource audio = music.AddComponent<AudioSource>();
        audio.loop = true;
        // The first clip is the welcome music and starts at once. The whole list is handed on in
        // this order.
        List<AudioClip> clips = new[] { "Music0_Welcome", "Music1_Menu", "Music2_Game", "Music3_MiniGame", "Music4_Escape" }.Select(Clip).ToList();
        audio.clip = clips[0];
        audio.Play();
        music.AddComponent<MusicPlayerControls>()
            .Set("_audioSource", audio)
            .Set("_clips", clips)
            .Set("_fadeInOnStart", true);

        GameSceneName[] targets = { GameSceneName.TRAINING, GameSceneName.MENU, GameSceneName.GUIDE };
        for (int i = 0; i < targets.Length; i++)
        {
            // x is 2 * (i - 1): TRAINING at -2, MENU at 0 and GUIDE at 2.
            Button<VRButton_3>("Button" + targets[i], new Vector3(2f * (i - 1), 0, 5), operation)
                .Set("_fade", fade)
                .Set("_sceneName", targets[i])
                .Set("_fadeOutDuration", 1f);
        }
    }

    private static void Loading()
    {
        Camera(false, GameSceneName.WELCOME, Vector3.zero);
        VRCameraFade fade = Fade();
        GameObject go = Obj("Loading", new Vector3(0, 0, 5));
        go.AddComponent<LoadingControls>()
            .Set("_fade", fade)
            .Set("_tips", new[] { "Tip: bite while she isn't looking.", "Tip: hit her chest to calm her down.", "Tip: stars unlock outfits." })
            .Set("_tipsText", Obj("TipsText", Vector3.down, go.transform).AddComponent<Text>())
            .Set("_progressText", Obj("ProgressText", Vector3.zero, go.transform).AddComponent<Text>())
            .Set("_fadeOutDuration", 1f);
    }

    private static void Guide()
    {
        OperationControls operation = Camera(false, GameSceneName.WELCOME, Vector3.zero);
        VRCameraFade fade = Fade();
        GameObject page = Obj("GuidePage", new Vector3(0, 0.5f, 6));
        Sprite[] pages = { new Sprite("GuidePage1"), new Sprite("GuidePage2"), new Sprite("GuidePage3") };
        // The scene opens on the first page; GuideControls receives this same array.
        page.AddComponent<Image>().sprite = pages[0];
        // The page swap fires its events at 0, 0.3 and 0.6 seconds.
        Anim(page, new AnimationClip("OnChange",
            new AnimationEvent(0f, "OnBeginChange"), new AnimationEvent(0.3f, "OnChange"), new AnimationEvent(0.6f, "OnEndChange")));
        page.AddComponent<GuideAnimEvent>();

        VRButton_2 next = Button<VRButton_2>("ButtonNext", new Vector3(2, -1.5f, 5), operation);
        next._buttonType = VRButton_B.ButtonType.RIGHT;
        VRButton_2 previous = Button<VRButton_2>("ButtonPrevious", new Vector3(-2, -1.5f, 5), operation);
        previous._buttonType = VRButton_B.ButtonType.LEFT;
        VRButton_3 back = Button<VRButton_3>("ButtonBack", new Vector3(0, -2.5f, 5), operation)
            .Set("_fade", fade).Set("_sceneName", GameSceneName.WELCOME).Set("_fadeOutDuration", 1f);

        // GuideControls is built after the buttons because it needs their objects. The buttons get
        // their back-reference to it only afterwards.
        GuideControls guide = page.AddComponent<GuideControls>()
            .Set("_input", operation.GetComponent<VRInput>())
            .Set("_nextButton", next.gameObject)
            .Set("_previousButton", previous.gameObject)
            .Set("_backButton", back.gameObject)
            .Set("_pages", pages);
        next.Set("_guideController", guide);
        previous.Set("_guideController", guide);
    }
    #endregion

    #region MENU
    private static void Menu()
    {
        OperationControls operation = Camera(false, GameSceneName.WELCOME, Vector3.zero);
        VRCameraFade fade = Fade();
        VRInput input = operation.GetComponent<VRInput>();

        GameObject menu = Obj("Menu", new Vector3(0, 0, 5));
        menu.AddComponent<AudioSource>();
        // These are parallel arrays. Each price is read by the same index as its item, so the
        // roles, clothes and scenes arrays must each match their price array in length and order.
        MenuPlayer player = menu.AddComponent<MenuPlayer>()
            .Set("_roles", new[] { RoleName.OL, RoleName.Daisy, RoleName.Eileen, RoleName.Carol })
            .Set("_rolesPrice", new[] { 0, 2, 50, 0 })
            .Set("_clothes", new[] { ClothName.cloth_Common_XIAOFU, ClothName.cloth_Common_CHENYI_01, ClothName.cloth_Common_JINGCHA_01, ClothName.cloth_Common_LIANYIQUN })
            .Set("_clothesPrice", new[] { 0, 3, 50, 0 })
            .Set("_scenes", new[] { GameSceneName.GAMESCENE01_BEDROOM, GameSceneName.GAMESCENE02_BATHROOM })
            .Set("_scenesPrice", new[] { 0, 0 })
            .Set("_unfinishedRoles", new[] { RoleName.Carol })
            .Set("_unfinishedClothse", new[] { ClothName.cloth_Common_LIANYIQUN })
            .Set("_unfinishedScenes", new[] { GameSceneName.GAMESCENE02_BATHROOM })
            .Set("_defaultStars", 5)
            .Set("_defaultRoles", new[] { RoleName.OL })
            .Set("_defaultClothse", new[] { ClothName.cloth_Common_XIAOFU })
            .Set("_defaultScenes", new[] { GameSceneName.GAMESCENE01_BEDROOM });
        MenuControls controls = menu.AddComponent<MenuControls>();

        // The three panels (role, outfit, scene), each with its overlays and its swap animation.
        string[] panels = { "Role", "Cloth", "Scene" };
        // Index 0 is the role panel, 1 the outfit panel and 2 the scene panel, matching the panels
        // array.
        Image[] display = new Image[3], locks = new Image[3], unfinished = new Image[3];
        Text[] prices = new Text[3];
        GameObject[] unlocked = new GameObject[3], failed = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            GameObject panel = Obj("Panel" + panels[i], Vector3.zero, menu.transform);
            display[i] = panel.AddComponent<Image>();
            // The panel swap fires its events at 0, 0.2 and 0.4 seconds.
            Anim(panel, new AnimationClip("OnChange",
                new AnimationEvent(0f, "OnBeginChange"), new AnimationEvent(0.2f, "OnChange"), new AnimationEvent(0.4f, "OnEndChange")));
            panel.AddComponent<MenuAnimEvent>();
            locks[i] = Obj("Lock" + panels[i], Vector3.zero, panel.transform).AddComponent<Image>();
            prices[i] = Obj("Price" + panels[i], Vector3.zero, locks[i].transform).AddComponent<Text>();
            unfinished[i] = Obj("Unfinished" + panels[i], Vector3.zero, panel.transform).AddComponent<Image>();
            unlocked[i] = Flash("Unlocked" + panels[i], panel.transform, 1.5f);
            failed[i] = Flash("UnlockFailed" + panels[i], panel.transform, 1.5f);
        }
        GameObject info = Obj("InfoPanel", Vector3.zero, menu.transform);
        Anim(info, new AnimationClip("IsEnd", new AnimationEvent(0f, "OnBeginChange"), new AnimationEvent(0.4f, "OnEndChange")));
        info.AddComponent<MenuAnimEvent>();

        GameObject[] arrows = new GameObject[4];
        Vector3[] arrowPositions = { new Vector3(0, 1.5f, 5), new Vector3(0, -1.5f, 5), new Vector3(-2.5f, 0, 5), new Vector3(2.5f, 0, 5) };
        string[] arrowNames = { "ButtonUp", "ButtonDown", "ButtonLeft", "ButtonRight" };
        for (int i = 0; i < 4; i++)
        {
            VRButton_4 arrow = Button<VRButton_4>(arrowNames[i], arrowPositions[i], operation).Set("_menuController", controls);
            // The cast ties index i to ButtonType value i, so arrowNames, arrowPositions and the
            // arrows order used below must follow the enum's order.
            arrow._buttonType = (VRButton_B.ButtonType)i;
            arrows[i] = arrow.gameObject;
        }

        // The unlock dialog: off until a double click opens it; its buttons' colliders follow it.
        GameObject dialog = Obj("UnlockDialog", new Vector3(0, 0, 4));
        // The dialog starts closed. With _collider cleared and the box colliders disabled, its
        // buttons cannot be gazed until it opens.
        VRButton_5 ok = Button<VRButton_5>("ButtonOK", new Vector3(-1, -0.5f, 4), operation).Set("_menuController", controls).Set("_collider", null);
        VRButton_5 cancel = Button<VRButton_5>("ButtonCancel", new Vector3(1, -0.5f, 4), operation).Set("_menuController", controls).Set("_collider", null).Set("_isCancel", true);
        ok.GetComponent<BoxCollider>().enabled = false;
        cancel.GetComponent<BoxCollider>().enabled = false;
        MenuUnlock unlock = menu.AddComponent<MenuUnlock>()
            .Set("_okOrCancelAnim", Anim(dialog))
            .Set("_buttonOK", ok.gameObject)
            .Set("_buttonCancel", cancel.gameObject)
            .Set("_onOpen", Clip("UnlockOpen"));
        unlock._numberOfStars = Obj("UnlockStars", Vector3.zero, dialog.transform).AddComponent<Text>();
        // Kept disabled until a double click opens the dialog.
        unlock.enabled = false;

        Button<VRButton_6>("ButtonStart", new Vector3(0, -2.5f, 5), operation)
            .Set("_menuController", controls)
            .Set("_startFail", Flash("StartFail", menu.transform, 1.5f))
            .Set("_failSound", Clip("StartFail"))
            .Set("_fade", fade)
            .Set("_fadeOutDuration", 1f);

        // The menu role walks along its -z, toward the viewer.
        GameObject role = Person("MenuRole", new Vector3(3.5f, 0, 6), Vector3.zero, ClothName.cloth_Common_XIAOFU.ToString(), RoleName.OL.ToString());
        GameObject effect = Engine.Asset(Obj("ChangeClothEffect", Vector3.zero));
        // The change-cloth effect removes itself after one second.
        effect.AddComponent<DestroySelf>().Set("_time", 1f);
        role.AddComponent<MenuRole>()
            .Set("_defaultPosition", role.transform.position)
            .Set("_defaultRotation", Vector3.zero)
            .Set("_defaultScale", Vector3.one)
            .Set("_changeClothEffect", effect);

        Text stars = Obj("Stars", new Vector3(-2.5f, 2, 5)).AddComponent<Text>();
        controls.Set("_input", input)
            .Set("_buttonUp", arrows[0]).Set("_buttonDown", arrows[1]).Set("_buttonLeft", arrows[2]).Set("_buttonRight", arrows[3])
            .Set("_displayImages", display)
            .Set("_lockImages", locks)
            .Set("_unfinishedImages", unfinished)
            .Set("_unlockTexts", prices)
            .Set("_unlockImages", unlocked)
            .Set("_unlockFailImages", failed)
            .Set("_curStars", stars)
            .Set("_role", role)
            .Set("_buttonStartAnim", Anim(Obj("StartIcon", Vector3.zero, menu.transform)))
            .Set("_infoPanelAnim", info.GetComponent<Animator>())
            .Set("_onMenuChange", Clip("MenuChange"))
            .Set("_onImageChange", Clip("ImageChange"));
    }
    #endregion

    #region TRAINING and GAMESCENE01_BEDROOM
    /// <summary>The mosquito: the player's body, tagged Player, with the anchor the head follows.</summary>
    private static GameObject Mosquito(Vector3 position)
    {
        // Every part of the mosquito that Role and the cameras depend on sits here: the Player
        // tag, a 0.1 collider and a drag of 3.
        GameObject mos = Obj("Mosquito", position);
        mos.tag = Tags.Player;
        mos.AddComponent<SphereCollider>().radius = 0.1f;
        mos.AddComponent<Rigidbody>().drag = 3f;
        // As the first child, this anchor is child 0, which both scenes pass as _headDefaultPos
        // through GetChild(0). Add any other child after it.
        Obj("HeadDefaultPos", Vector3.zero, mos.transform);
        return mos;
    }

    /// <summary>A trigger sphere at a local position.</summary>
    private static GameObject Sphere(string name, Vector3 position, Transform parent, float radius)
    {
        GameObject go = Obj(name, position, parent);
        go.AddComponent<SphereCollider>().radius = radius;
        return go;
    }

    /// <summary>The person's bite points (13), relax point, phone, insecticide and its fog, under child 2.</summary>
    private static GameObject[] Props(GameObject person, out GameObject relax, out GameObject insecticide, out GameObject fog)
    {
        // Child 2 is "Props" only because Person creates Armature, Body, Props and Hair in that
        // order; reordering Person's children moves the bite points and phone onto another child.
        Transform props = person.transform.GetChild(2);
        GameObject[] points = new GameObject[13];
        for (int i = 0; i < points.Length; i++)
        {
            // Heights climb 0.1 per point, from 0.3 at i = 0 to 1.5 at i = 12. Even points sit at
            // x -0.15 and odd ones at 0.15, so i = 5 is at (0.15, 0.8, 0.15).
            float height = 0.3f + 0.1f * i;
            points[i] = Sphere("VampirePoint" + i, new Vector3(i % 2 == 0 ? -0.15f : 0.15f, height, 0.15f), props, 0.25f);
            GameObject model = Obj("VampireMos" + i, Vector3.zero, points[i].transform);
            points[i].AddComponent<VampirePoint>().Set("_mosModel", model);
        }
        relax = Sphere("RelaxPoint", new Vector3(0, 1.3f, 0.3f), props, 0.2f);
        relax.AddComponent<VRInteractiveItem>();
        relax.AddComponent<RelaxPoint>();
        insecticide = Obj("Insecticide", new Vector3(0.3f, 1.2f, 0.4f), props);
        fog = Sphere("InsecticideFog", new Vector3(0, 1.2f, 1.2f), props, 0.8f);
        fog.AddComponent<InsecticideFog>();
        // The fog stays hidden until it is sprayed.
        fog.SetActive(false);
        return points;
    }

    /// <summary>Pooled blood balls and hit effects; a ball moves along its own left.</summary>
    private static BloodPool Pool(Transform parent)
    {
        GameObject blood = Engine.Asset(Obj("Blood", Vector3.zero));
        blood.AddComponent<SphereCollider>().radius = 0.05f;
        blood.AddComponent<BloodControls>();
        GameObject effect = Engine.Asset(Obj("HitEffect", Vector3.zero));
        Anim(effect, TurnOff(0.5f));
        effect.AddComponent<TurnOffSelf>();
        BloodPool pool = Obj("BloodPool", Vector3.zero, parent).AddComponent<BloodPool>();
        // The pool holds 20 blood balls and 4 hit effects.
        pool._bloodAmount = 20;
        pool._blood = blood;
        pool._effectAmount = 4;
        pool._effect = effect;
        return pool;
    }

    /// <summary>The victory or defeat screen: off until the round ends.</summary>
    private static GameObject EndScreen<T>(VRCameraFade fade, GameSceneName scene, params AnimationEvent[] events) where T : MonoBehaviour
    {
        // The type name, Victory or Defeat, also names the sprite and the clip.
        GameObject go = Obj(typeof(T).Name, Vector3.zero);
        go.AddComponent<Image>().sprite = new Sprite(go.name);
        go.AddComponent<AudioSource>().clip = Clip(go.name);
        Anim(go, new AnimationClip("", events));
        go.AddComponent<T>().Set("_fade", fade).Set("_sceneName", scene).Set("_fadeOutDuration", 1f);
        // This screen stays hidden until the round ends.
        go.SetActive(false);
        return go;
    }

    /// <summary>The victory's stars show one by one, up to the ones earned.</summary>
    private static readonly AnimationEvent[] LevelStars =
    {
        new AnimationEvent(0.5f, "LevelStar", 1), new AnimationEvent(1f, "LevelStar", 2), new AnimationEvent(1.5f, "LevelStar", 3)
    };

    /// <summary>The mini-game's aiming zone and end with their sounds: balls run along -x from the start at 0.4.</summary>
    private static void Zones(Transform mini, out GameObject collimation, out GameObject end)
    {
        // The aiming zone (radius 0.08) sits at the mini-game's origin and the end (radius 0.05)
        // at x -0.3. A ball from a start at x 0.4 crosses the zone after 0.4 units and reaches the
        // end 0.3 later.
        collimation = Sphere("BloodCollimation", Vector3.zero, mini, 0.08f);
        end = Sphere("BloodEnd", new Vector3(-0.3f, 0, 0), mini, 0.05f);
        collimation.AddComponent<AudioSource>().clip = Clip("Right");
        end.AddComponent<AudioSource>().clip = Clip("Miss");
    }

    /// <summary>The warning: off until the mini-game's life runs out, then shown for two seconds.</summary>
    private static GameObject WarningScreen()
    {
        // This is one unit above the mini-game at (100, 100, 100), away from the room.
        GameObject warning = Obj("Warning", new Vector3(100, 101, 100));
        warning.AddComponent<Image>();
        warning.AddComponent<AudioSource>().clip = Clip("Warning");
        Anim(warning, TurnOff(2f));
        warning.AddComponent<TurnOffSelf>();
        warning.SetActive(false);
        return warning;
    }

    private static void Training()
    {
        // The camera and the mosquito start at the same point, 1.2 above the floor.
        Vector3 start = new Vector3(0, 1.2f, 0);
        OperationControls operation = Camera(false, GameSceneName.WELCOME, start);
        VRCameraFade fade = Fade();
        VRInput input = operation.GetComponent<VRInput>();
        Transform head = operation.transform;

        GameObject mos = Mosquito(start);
        Image reticle = Obj("MosReticle", Vector3.zero).AddComponent<Image>();
        mos.AddComponent<MosMovement_Training>().Set("_moveSpeed", 3f);
        mos.AddComponent<MosVampireControls_Training>()
            .Set("_reticle", reticle)
            .Set("_headDefaultPos", mos.transform.GetChild(0))
            .Set("_headVampirePos", Obj("HeadVampirePos", new Vector3(0, 1.2f, 2.4f)).transform);

        GameObject star = Sphere("Star", new Vector3(-2, 1.2f, 2), null, 0.3f);
        star.AddComponent<VRInteractiveItem>();
        star.AddComponent<Star_Train>();

        GameObject person = Person("TrainRole", new Vector3(0, 0, 3), new Vector3(0, 180, 0), ClothName.cloth_Common_XIAOFU.ToString(), RoleName.OL.ToString());
        // The box is 1.7 tall with its centre at 0.85, so it spans from the floor to 1.7.
        person.AddComponent<BoxCollider>().size = new Vector3(0.5f, 1.7f, 0.3f);
        person.GetComponent<BoxCollider>().center = new Vector3(0, 0.85f, 0);
        person.AddComponent<VRInteractiveItem>();
        GameObject[] points = Props(person, out GameObject relax, out GameObject insecticide, out GameObject fog);
        // In training the relax point cannot be hit.
        relax.GetComponent<SphereCollider>().enabled = false;
        person.AddComponent<TrainRole>()
            .Set("_allVampirePoints", points).Set("_relaxPoint", relax).Set("_insecticide", insecticide).Set("_insecticideFog", fog);
        person.AddComponent<TrainRoleSpray>();

        // The mini-game, off until the bite, far from the room; balls run from the start to the end.
        GameObject mini = Obj("MiniGame", new Vector3(100, 100, 100));
        mini.AddComponent<AudioSource>().clip = Clip("Vampire");
        Anim(mini, new AnimationClip("", new AnimationEvent(1f, "TrunOffAnim")));
        Zones(mini.transform, out GameObject collimation, out GameObject end);
        GameObject warning = WarningScreen();
        warning.GetComponent<Image>().sprite = new Sprite("Warning");
        warning.AddComponent<Warning_Training>();
        // Here the pool is a child of the mini-game, so it is hidden along with it.
        Pool(mini.transform);
        mini.AddComponent<MiniGame_Training>()
            .Set("_bottlefillVal", 0.3f)
            .Set("_start", Obj("BloodStart", new Vector3(0.4f, 0, 0), mini.transform).transform)
            .Set("_collimation", collimation.AddComponent<BloodCollimation_Training>())
            .Set("_end", end.AddComponent<BloodEnd_Training>())
            .Set("_bottleFill", Fill("BottleFill", mini.transform, 0))
            .Set("_lifeFill", Fill("LifeFill", mini.transform, 0))
            .Set("_warning", warning)
            .Set("_bottleAnim", Anim(Obj("Bottle", Vector3.zero, mini.transform)))
            .Set("_lifeAnim", Anim(Obj("Life", Vector3.zero, mini.transform)));
        // The mini-game is turned off only after everything is wired, and its children start
        // hidden with it.
        mini.SetActive(false);

        GameObject tips = Obj("Tips", new Vector3(0, 2, 3));
        TipsText tipsText = tips.AddComponent<TipsText>();
        tipsText._text = tips.AddComponent<Text>();
        tips.SetActive(false);

        Button<VRButton_1>("ButtonExit", new Vector3(3, 1.2f, 3), operation, true)
            .Set("_fade", fade).Set("_sceneName", GameSceneName.WELCOME).Set("_fadeOutDuration", 1f);

        Obj("TrainingController", Vector3.zero).AddComponent<TrainingControls>()
            .Set("_input", input)
            .Set("_vrHead", head)
            .Set("_mos", mos)
            .Set("_role", person)
            .Set("_starObj", star)
            .Set("_noiseEffect", new UnityStandardAssets.ImageEffects.NoiseAndScratches[0])
            .Set("_miniGameObj", mini)
            .Set("_victoryObj", EndScreen<Victory>(fade, GameSceneName.WELCOME, LevelStars))
            .Set("_timeFill", Fill("TimeFill", null, 1))
            .Set("_tipsText", tipsText);
    }

    private static void Bedroom()
    {
        Vector3 start = new Vector3(0, 1.2f, 0);
        OperationControls operation = Camera(false, GameSceneName.MENU, start);
        VRCameraFade fade = Fade();
        VRInput input = operation.GetComponent<VRInput>();

        GameObject wall = Obj("Wall", new Vector3(0, 1.5f, -3));
        wall.layer = WallLayer;
        wall.AddComponent<BoxCollider>().size = new Vector3(10, 3, 0.2f);

        GameObject mos = Mosquito(start);
        GameObject reticle = Obj("MosReticle", Vector3.zero);
        reticle.AddComponent<Image>().sprite = new Sprite("MosReticle");
        reticle.AddComponent<Outline>();
        mos.AddComponent<MosMovement>().Set("_moveSpeed", 3f);
        GameObject person = Person("GameRole", new Vector3(0, 0, 3), new Vector3(0, 180, 0), ClothName.cloth_Common_XIAOFU.ToString(), RoleName.OL.ToString());
        mos.AddComponent<MosVampireControls>()
            .Set("_reticle", reticle.GetComponent<Image>())
            .Set("_headDefaultPos", mos.transform.GetChild(0))
            .Set("_headVampirePos", Obj("HeadVampirePos", new Vector3(0, 1.2f, 0.6f), person.transform).transform);
        // The arm sits 0.5 behind the mosquito and its target 1.5 further back, 2 units behind in
        // all.
        GameObject arm = Obj("CameraArm", new Vector3(0, 0, -0.5f), mos.transform);
        Transform armTarget = Obj("CameraTarget", new Vector3(0, 0, -1.5f), arm.transform).transform;
        arm.AddComponent<CameraPostionControls>()
            .Set("_exclusionLayers", (LayerMask)~(1 << WallLayer))
            .Set("_operationTarget", armTarget);

        GameObject[] points = Props(person, out GameObject relax, out GameObject insecticide, out GameObject fog);
        // Only the bedroom role has a phone, placed under Props.
        GameObject phone = Obj("Phone", new Vector3(0.2f, 1.5f, 0.1f), person.transform.GetChild(2));
        person.AddComponent<GameRole>()
            .Set("_allVampirePoints", points).Set("_relaxPoint", relax).Set("_phone", phone)
            .Set("_insecticide", insecticide).Set("_insecticideFog", fog);
        // There is one action per RoleBehaviour value, in enum order. x comes from the index: the
        // first spot is -1, 0 or 1 by i % 3, the second is 1 or 0 by i % 2; for i = 4 that gives
        // (0, 0, 3) and (1, 0, 3.5).
        RoleAction[] actions = System.Enum.GetValues(typeof(RoleBehaviour)).Cast<RoleBehaviour>().Select((b, i) => new RoleAction
        {
            behaviour = b,
            positions = new[] { new Vector3(-1 + i % 3, 0, 3), new Vector3(1 - i % 2, 0, 3.5f) },
            rotations = new[] { new Vector3(0, 150, 0), new Vector3(0, 210, 0) },
            vampireTimes = b == RoleBehaviour.IsSleep ? new[] { 1f, 1f, 1f, 1f } : new[] { 1f, 1f },
            vampireDurationTimes = b == RoleBehaviour.IsSleep ? new[] { 4f, 4f, 4f, 4f } : new[] { 4f, 4f },
        }).ToArray();
        person.AddComponent<GameRoleBehaviour>().Set("_allActions", actions);
        person.AddComponent<GameRoleSpray>();

        // The mini-game, far from the room; balls run from the start through the aiming zone to the end.
        GameObject mini = Obj("MiniGame", new Vector3(100, 100, 100));
        mini.AddComponent<AudioSource>();
        mini.AddComponent<CanvasGroup>();
        Anim(mini, new AnimationClip("", new AnimationEvent(1f, "TrunOffAnim")));
        GameObject bloodStart = Sphere("BloodStart", new Vector3(0.4f, 0, 0), mini.transform, 0.05f);
        Zones(mini.transform, out GameObject collimation, out GameObject end);
        GameObject combo = Obj("Combo", Vector3.up, mini.transform);
        combo.AddComponent<Text>();
        Anim(combo);
        GameObject warning = WarningScreen();
        warning.AddComponent<Warning>()
            .Set("_image", warning.GetComponent<Image>())
            .Set("_warningSprites", new[] { RoleName.Carol, RoleName.Daisy, RoleName.Eileen, RoleName.OL }.Select(r => new Sprite("Warning" + r)).ToArray());
        // Here the pool sits at the root, not under the mini-game.
        Pool(null);
        MiniGame miniGame = mini.AddComponent<MiniGame>()
            .Set("_bottlefillVal", 0.3f)
            .Set("_start", bloodStart.AddComponent<BloodStart>())
            .Set("_collimation", collimation.AddComponent<BloodCollimation>())
            .Set("_end", end.AddComponent<BloodEnd>())
            .Set("_bottleFill", Fill("BottleFill", mini.transform, 0))
            .Set("_lifeFill", Fill("LifeFill", mini.transform, 0))
            .Set("_combo", combo)
            .Set("_warning", warning)
            .Set("_warningClip", Clip("Warning"))
            .Set("_vampireClip", Clip("Vampire"));

        GameObject flyLife = Obj("FlyLife", Vector3.zero);
        flyLife.AddComponent<CanvasGroup>();
        FlyLife life = flyLife.AddComponent<FlyLife>()
            .Set("_imageMain", Fill("FlyLifeMain", flyLife.transform, 1))
            .Set("_imageFollow", Fill("FlyLifeFollow", flyLife.transform, 1))
            .Set("_noiseEffect", new UnityStandardAssets.ImageEffects.NoiseAndScratches[0]);

        // The round lasts 180 and starts from 60 with a combo of 2. There are 15 voice clips,
        // Voice0 to Voice14.
        Obj("GameController", Vector3.zero).AddComponent<GameController>()
            .Set("_input", input)
            .Set("_vrHead", operation.transform)
            .Set("_mos", mos)
            .Set("_role", person)
            .Set("_gameTime", 180f)
            .Set("_flyLife", life)
            .Set("_miniGame", miniGame)
            .Set("_victoryObj", EndScreen<Victory>(fade, GameSceneName.MENU, LevelStars))
            .Set("_defeatObj", EndScreen<Defeat>(fade, GameSceneName.MENU))
            .Set("_timeFill", Fill("TimeFill", null, 1))
            .Set("_startTime", 60f)
            .Set("_startCombo", 2)
            ._audioClips = Enumerable.Range(0, 15).Select(i => Clip("Voice" + i)).ToList();
    }
    #endregion
}
