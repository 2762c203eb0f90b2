/*
 * Drives the training target character. It picks the vampire points for a fixed outfit and
 * advances the tutorial in two cases: when gazed at during step 15, and when the mosquito comes
 * within 1.8 units during step 17, at which point it also shows those points. When the mosquito
 * takes a point, it hides them all and calls VampireBegin. When the controller raises
 * OnVampireEnd, it hides the taken point and has TrainRoleSpray begin spraying three seconds
 * later. Init supplies the controller and the mosquito transform.
 */
using UnityEngine;
using VRStandardAssets.Utils;

public class TrainRole : Role
{
    private VRInteractiveItem _item;

    [Header("全部吸血点")]
    [SerializeField]
    private GameObject[] _allVampirePoints;
    [Header("放松点")]
    [SerializeField]
    private GameObject _relaxPoint;
    [Header("杀虫剂")]
    [SerializeField]
    private GameObject _insecticide;
    [Header("杀虫剂喷雾")]
    [SerializeField]
    private GameObject _insecticideFog;

    /// <summary>
    /// Holds the subset of _allVampirePoints chosen by InitRole. Each point's OnVampireBegan is
    /// hooked to OnVampireBegin here and unhooked in OnDestroy.
    /// </summary>
    [HideInInspector]
    public GameObject[] _curClothVampirePoints;

    /// <summary>
    /// Holds the object passed by the point the mosquito landed on; it is deactivated when sucking
    /// ends.
    /// </summary>
    private GameObject _curPointMos;
    private TrainingControls _gameController;

    [HideInInspector]
    public Transform _mos;
    private bool _isCheckDis;
    private bool _isOnOver;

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

    public bool isCheckDis
    {
        set
        {
            _isCheckDis = value;
        }
    }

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

    private void Update()
    {
        // Gaze only counts while the step is 15, and unsubscribing makes it fire once.
        if (_isOnOver && _gameController != null && _gameController._step == 15)
        {
            _gameController.Training();
            _item.OnOver -= OnOver;
            _item.OnOut -= OnOut;
            OnOut();
        }

        // Distance is measured in 3D between the role and the mosquito. Clearing _isCheckDis first
        // makes the 1.8 threshold fire Training and show the points only once.
        if (_isCheckDis && _gameController._step == 17)
        {
            float dis = Vector3.Distance(transform.position, _mos.position);
            if (dis < 1.8f)
            {
                _isCheckDis = false;
                if (_gameController != null)
                {
                    _gameController.Training();
                    ShowVampirePoint();
                }
            }
        }
    }

    public void Init(TrainingControls con)
    {
        _gameController = con;
        if (_gameController != null)
        {
            _mos = _gameController._mosTrans;
            _gameController.OnVampireEnd += OnVampireEnd;
        }

        _item = GetComponent<VRInteractiveItem>();
        if (_item != null)
        {
            _item.OnOver += OnOver;
            _item.OnOut += OnOut;
        }
        InitRole();
    }

    public override void InitRole()
    {
        int[] points = null;
        // The indices returned for the outfit name select entries of _allVampirePoints, so each
        // must lie within that array. If the out array is null, no points are set up.
        Utils.GetVampirePointsByCloth("cloth_Common_XIAOFU", out points);
        if (points != null)
        {
            _curClothVampirePoints = new GameObject[points.Length];
            if (_curClothVampirePoints != null)
            {
                for (int i = 0; i < points.Length; i++)
                {
                    _curClothVampirePoints[i] = _allVampirePoints[points[i]];
                    _curClothVampirePoints[i].GetComponent<VampirePoint>().OnVampireBegan += OnVampireBegin;
                }
            }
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

    private void OnVampireBegin(GameObject curPointMos)
    {
        // All points are hidden as soon as any one is taken, before the mini game is opened
        // through the controller.
        HideVampirePoint();
        _curPointMos = curPointMos;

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
        // The spray phase, and with it the next tutorial step, starts after a three-second delay
        // in TrainRoleSpray.
        GetComponent<TrainRoleSpray>().DelaySetSprayState(3);
    }

    private void OnOver()
    {
        _isOnOver = true;
    }

    public void OnOut()
    {
        _isOnOver = false;
    }
}
