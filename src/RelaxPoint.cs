/*
 * A target that fires OnRelax and hides itself when the player touches it. While gazed at, it
 * switches the mosquito's movement speed to a faster value. When the gaze leaves, it restores the
 * speed read at Init.
 */
using System;
using UnityEngine;
using VRStandardAssets.Utils;

public class RelaxPoint : MonoBehaviour
{
    public event Action OnRelax;

    GameController _gameController;

    float _oldSpeed;

    [Header("新的速度")]
    [SerializeField]
    float _newSpeed = 16.0f;

    VRInteractiveItem _item;

    private void OnDestroy()
    {
        if (_item != null)
        {
            _item.OnOver -= OnOver;
            _item.OnOut -= OnOut;
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == Tags.Player)
        {
            // The null check skips the call when nothing has subscribed. The object deactivates
            // either way until it is activated again.
            if (OnRelax != null)
            {
                OnRelax();
            }

            gameObject.SetActive(false);
        }
    }

    public void OpenCol()
    {
        GetComponent<SphereCollider>().enabled = true;
    }

    public void Init()
    {
        _gameController = Singleton<GameController>.s_Instance;

        if (_gameController != null) {
            // The restore speed is captured once here, so it is whatever the movement component
            // holds when Init runs.
            _oldSpeed = _gameController._mosMovement.moveSpeed;
        }

        _item = GetComponent<VRInteractiveItem>();
        if (_item != null)
        {
            _item.OnOver += OnOver;
            _item.OnOut += OnOut;
        }
    }

    private void OnOver()
    {
        if (_gameController != null) {
            _gameController._mosMovement.moveSpeed = _newSpeed;
        }
    }

    void OnOut()
    {
        if (_gameController != null) {
            _gameController._mosMovement.moveSpeed = _oldSpeed;
        }
    }
}
