/*
 * Each frame, slides the VR head toward one of two anchors: a default one or a vampire one, chosen
 * by the vampire flag. The controller's begin and end events set that flag and hide or show the
 * reticle.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 训练场
/// 附加在 下列物体
/// _AllManager / GameController / MosPlayArea / PlayerVampire / MosVampireControls
/// </summary>
public class MosVampireControls_Training : MonoBehaviour
{
    [Header("准星")]
    [SerializeField]
    Image _reticle;
    public Image reticle { get { return _reticle; } }


    [Header("vr头部默认的位置")]
    [SerializeField]
    Transform _headDefaultPos;

    [Header("吸血时vr头部的位置")]
    [SerializeField]
    Transform _headVampirePos;

    [Header("位置变换速度 --- vr头部默认位置与吸血位置之间的变换")]
    [SerializeField]
    float _transformSpeed = 2.0f;

    TrainingControls _gameController;

    Transform _vrHead;

    bool _isVampire;
    public bool isVampire { set { _isVampire = value; } }

    private void OnDestroy()
    {
        if (_gameController != null)
        {
            _gameController.OnVampireBegin -= OnVampireBegin;
            _gameController.OnVampireEnd -= OnVampireEnd;
        }
    }

    void Update()
    {
        // Copying the head's rotation onto the default anchor keeps it turned the way the player
        // looks.
        _headDefaultPos.rotation = _vrHead.rotation;

        if (_isVampire)
        {
            // Lerping by speed times frame time eases the head in. With 2 and 0.02 s frames it
            // covers 4% of the remaining distance per frame and approaches without exactly
            // arriving.
            _vrHead.position = Vector3.Lerp(_vrHead.position, _headVampirePos.position, _transformSpeed * Time.deltaTime);
        }
        else
        {
            _vrHead.position = Vector3.Lerp(_vrHead.position, _headDefaultPos.position, _transformSpeed * Time.deltaTime);
        }
    }

    /// <summary>
    /// 初始化
    /// </summary>
    /// <param name="con"></param>
    public void Init(TrainingControls con)
    {
        _gameController = con;

        if(_gameController != null){
            _gameController.OnVampireBegin += OnVampireBegin;
            _gameController.OnVampireEnd += OnVampireEnd;

            // Registers itself on the controller so other components can reach it.
            _gameController._mosVampireControls = this;
            _vrHead = _gameController.vrHead;
        }
    }

    void OnVampireBegin()
    {
        _isVampire = true;
        _reticle.enabled = false;
    }

    void OnVampireEnd()
    {
        _isVampire = false;
        _reticle.enabled = true;
    }
}
