/*
 * Makes the training star advance the tutorial in two ways: once when the player gazes at it while
 * the step is 5, and once when something enters its trigger, after which the star deactivates
 * itself.
 */
using UnityEngine;
using VRStandardAssets.Utils;

public class Star_Train : MonoBehaviour
{
    private VRInteractiveItem _item;
    private TrainingControls _gameController;
    private bool _isOnOver;

    private void Update()
    {
        if (_isOnOver && _gameController != null && _gameController._step == 5)
        {
            _gameController.Training();
            // Unsubscribing and clearing the flag make the gaze trigger fire only once.
            _item.OnOver -= OnOver;
            _item.OnOut -= OnOut;
            OnOut();
        }
    }

    public void Init(TrainingControls con)
    {
        _gameController = con;
        _item = GetComponent<VRInteractiveItem>();
        if (_item != null)
        {
            _item.OnOver += OnOver;
            _item.OnOut += OnOut;
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (_gameController != null)
        {
            _gameController.Training();
        }

        gameObject.SetActive(false);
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
