/*
 * Shows and hides the unlock dialog. Enabling the object plays the open sound, sets IsExit to
 * false on the OK/Cancel animator and turns on both buttons' BoxColliders. Disabling it sets
 * IsExit to true and turns the colliders off, so the buttons cannot be hit while the dialog is
 * hidden.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 人物解锁菜单界面
/// </summary>
public class MenuUnlock : MonoBehaviour {
    [Header("解锁所需的星星数量")]
    public Text _numberOfStars;

    [Header("确定或者取消动画")]
    [SerializeField]
    private Animator _okOrCancelAnim;
    [Header("确定按钮")]
    [SerializeField]
    private GameObject _buttonOK;
    [Header("取消按钮")]
    [SerializeField]
    private GameObject _buttonCancel;
    [Header("当菜单内容切换的音效")]
    [SerializeField]
    private AudioClip _onOpen;

    private AudioSource _audioSource;

    private void Awake() {
        // The AudioSource is optional; OnEnable skips the sound when either this source or _onOpen
        // is missing.
        _audioSource = GetComponent<AudioSource>();
    }

    private void OnEnable() {
        _okOrCancelAnim.SetBool("IsExit", false);

        // Each button object must carry a BoxCollider.
        _buttonOK.GetComponent<BoxCollider>().enabled = true;
        _buttonCancel.GetComponent<BoxCollider>().enabled = true;

        if (_audioSource != null && _onOpen != null) {
            _audioSource.Stop();
            _audioSource.clip = _onOpen;
            _audioSource.Play();
        }
    }

    private void OnDisable() {
        _okOrCancelAnim.SetBool("IsExit", true);

        _buttonOK.GetComponent<BoxCollider>().enabled = false;
        _buttonCancel.GetComponent<BoxCollider>().enabled = false;
    }
}
