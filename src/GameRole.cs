/*
 * Prepares the character for a round. It swaps the hair and clothing models to the saved choices,
 * picks the feeding points that belong to the saved cloth, and hides those points along with the
 * relax point, phone and insecticide. When a chosen point reports that feeding has begun, it hides
 * every point, tells the role's feeding controls and pauses the game through GameController. When
 * GameController raises OnVampireEnd, it deactivates the object that the point passed and tells
 * the feeding controls. The properties expose the scene objects set in the inspector.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using VRStandardAssets.Utils;
using UnityEngine.SceneManagement;

public class GameRole : Role
{
    [Header ("全部吸血点")]
    [SerializeField] private GameObject[] _allVampirePoints;

    [Header ("放松点")]
    [SerializeField] private GameObject _relaxPoint;

    [Header ("电话模型")]
    [SerializeField] private GameObject _phone;

    [Header ("杀虫剂")]
    [SerializeField] private GameObject _insecticide;

    [Header ("杀虫剂喷雾")]
    [SerializeField] private GameObject _insecticideFog;

    /// <summary>
    /// The subset of _allVampirePoints for the saved cloth, filled by InitRole. It stays null when
    /// Utils returns no indices.
    /// </summary>
    [HideInInspector] public GameObject[] _curClothVampirePoints;
    /// <summary>
    /// Assigned from outside this class; each call through it checks for null first.
    /// </summary>
    [HideInInspector] public GameRoleVampireControls _roleVampireControls;

    private GameController _gameController;
    /// <summary>
    /// The object passed with the VampirePoint begin event; OnVampireEnd deactivates it.
    /// </summary>
    private GameObject _curPointMos;


    public GameObject[] allVampirePoints
    {
        get
        {
            return _allVampirePoints;
        }
    }

    public GameObject relaxPoint
    {
        get
        {
            return _relaxPoint;
        }
    }

    public GameObject phone
    {
        get
        {
            return _phone;
        }
    }

    public GameObject insecticide
    {
        get
        {
            return _insecticide;
        }
    }

    public GameObject insecticideFog
    {
        get
        {
            return _insecticideFog;
        }
    }

    /// <summary>
    /// Removes the handlers that InitRole added, on each chosen point and on the controller.
    /// </summary>
    private void OnDestroy() 
    {   
        if (_curClothVampirePoints != null)
        {
            for (int i = 0; i < _curClothVampirePoints.Length; i++)
            {
                _curClothVampirePoints[i].GetComponent<VampirePoint>().OnVampireBegan -= OnVampireBegin;
            }
        }

        if (_gameController != null)
        {
            _gameController.OnVampireEnd -= OnVampireEnd;
        }
    }

    public override void InitRole()
    {
        if (_curCoroutine != null)
        {
             StopCoroutine(_curCoroutine);
        }
        // Stops any earlier swap held in this field before starting a new one.
        _curCoroutine = StartCoroutine(ChangeAndInitRole());

        int[] points = null;
        // The saved cloth name maps to indices into _allVampirePoints; for example, indices {2, 5}
        // make the objects in slots 2 and 5 the feeding points.
        Utils.GetVampirePointsByCloth(PlayerPrefs.GetString("ConfirmCloth"), out points);
        if (points != null)
        {
            _curClothVampirePoints = new GameObject[points.Length];
        
            if (_curClothVampirePoints != null)
            {
                for (int i = 0; i < points.Length; i++)
                {
                    _curClothVampirePoints[i] = _allVampirePoints[points[i]];
                    // Each chosen point now reports the start of feeding to OnVampireBegin below.
                    _curClothVampirePoints[i].GetComponent<VampirePoint>().OnVampireBegan += OnVampireBegin;
                }
            }
        }
        
        // The points start hidden; they appear only when ShowVampirePoint is called.
        HideVampirePoint();

        if (_relaxPoint != null)
        {
            _relaxPoint.SetActive(false);
            _relaxPoint.GetComponent<RelaxPoint>().Init();
        }

        if (_phone != null)
        {
            _phone.SetActive(false);
        }

        if (_insecticide != null)
        {
            _insecticide.SetActive(false);
        }
        
        // The controller is found through its singleton. GameController itself calls InitRole from
        // InitGame during its Start.
        _gameController = Singleton<GameController>.s_Instance;
        if (_gameController != null)
        {
            _gameController.OnVampireEnd += OnVampireEnd;
        }
    }

    public void ShowVampirePoint()
    {
        if (_curClothVampirePoints != null)
        {
            for (int i = 0; i < _curClothVampirePoints.Length; i++)
            {
                _curClothVampirePoints[i].SetActive(true);
            }
        }
    }

    public void HideVampirePoint()
    {
        if (_curClothVampirePoints != null)
        {
            for (int i = 0; i < _curClothVampirePoints.Length; i++)
            {
                _curClothVampirePoints[i].SetActive(false);
            }
        }
    }

    /// <summary>
    /// Hides every point and keeps the point's object for OnVampireEnd, then informs the role
    /// controls and pauses the countdown through VampireBegin.
    /// </summary>
    private void OnVampireBegin(GameObject curPointMos)
    {
        HideVampirePoint();
        _curPointMos = curPointMos;
        if (_roleVampireControls != null)
        {
            _roleVampireControls.OnVampireBegan();
        }
        if (_gameController != null)
        {
            _gameController.VampireBegin();
        }
    }

    private void OnVampireEnd()
    {
        if (_curPointMos != null)
        {
            _curPointMos.SetActive(false);
        }
        if (_roleVampireControls != null)
        {
            _roleVampireControls.OnVampireEnd();
        }
    }

    /// <summary>
    /// The Animator stays off until both swaps finish. The hair follows the saved role and the body
    /// the saved cloth, and the swap runs only when both keys exist.
    /// </summary>
    IEnumerator ChangeAndInitRole()
    {
        if (_anim != null)
        {
            _anim.enabled = false;
        }
        // 如果选择过人物和裙子的话，人物和服装会随着玩家的选择换模型
        if (PlayerPrefs.HasKey("ConfirmRole") && PlayerPrefs.HasKey("ConfirmCloth"))
        {
            yield return StartCoroutine(SwapBodyPart(Utils.GetHairModelByRoleName(PlayerPrefs.GetString("ConfirmRole")), BodyPartName.HAIR));
            yield return StartCoroutine(SwapBodyPart(Utils.GetClothModelByClothName(PlayerPrefs.GetString("ConfirmCloth")), BodyPartName.BODY));
        }
        if (_anim != null)
        {
            _anim.enabled = true;
        }
    }
}
