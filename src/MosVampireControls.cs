/*
 * Eases the VR head between a default anchor and a vampire anchor, and hides the reticle while a
 * vampire round runs. Init hooks the controller's vampire begin and end events, registers itself
 * and caches the head. The events flip _isVampire, and Update moves the head toward the chosen
 * anchor.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Mos 吸血控制
/// </summary>
public class MosVampireControls : MonoBehaviour 
{
    #region PRIVATE_EVENT
    private GameController _gameController;
    private Transform _vrHead;
    private bool _isVampire;
    #endregion

    #region VARIABLE
    [Header("准星")]
    [SerializeField]
    private Image _reticle;
    [Header("位置变换速度 --- vr头部默认位置与吸血位置之间的变换")]
    [SerializeField]
    private float _transformSpeed = 2.0f;
    [Header("vr头部默认的位置")]
    [SerializeField]
    private Transform _headDefaultPos;
    [Header("吸血时vr头部的位置")]
    [SerializeField]
    private Transform _headVampirePos;
    #endregion

    #region PUBLIC_PROPERTY
    public Image reticle
    {
        get
        {
            return _reticle;
        }
    }

    /// <summary>
    /// Switches the head anchor without touching the reticle, unlike the vampire events.
    /// </summary>
    public bool isVampire
    {
        set
        {
            _isVampire = value;
        }
    }
    #endregion

    #region UNITY_API
    private void OnDestroy()
    {
        if (_gameController != null)
        {
            _gameController.OnVampireBegin -= OnVampireBegin;
            _gameController.OnVampireEnd -= OnVampireEnd;
        }
    }

	private void Update()
	{
        _headDefaultPos.rotation = _vrHead.rotation;

        if (_isVampire)
        {
            // With t = speed × deltaTime, each frame covers that fraction of the remaining gap.
            // For example, 2 × 0.016 covers about 3%, so the head eases in and never exactly
            // arrives.
            _vrHead.position = Vector3.Lerp(_vrHead.position, _headVampirePos.position, _transformSpeed * Time.deltaTime);
        }
        else
        {
            _vrHead.position = Vector3.Lerp(_vrHead.position, _headDefaultPos.position, _transformSpeed * Time.deltaTime);
        }
	}

    #endregion

    #region PUBLIC_FUNCTION
    public void Init(GameController con)
    {
        _gameController = con;
        if (_gameController != null)
        {
            _gameController.OnVampireBegin += OnVampireBegin;
            _gameController.OnVampireEnd += OnVampireEnd;

            _gameController._mosVampireControls = this;

            _vrHead = _gameController.vrHead;
        }
    }
    #endregion

    #region PRIVATE_FUNCTION
    private void OnVampireBegin()
    {
        _isVampire = true;

        _reticle.enabled = false;
    }

    private void OnVampireEnd()
    {
        _isVampire = false;

        _reticle.enabled = true;
    }
    #endregion
}
