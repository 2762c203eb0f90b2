/*
 * Mini game warning that clears _isOver and restarts its sound each time it is shown, and reports
 * _isOver to the mini game through WarningOver when hidden.
 */
using UnityEngine;

public class Warning_Training : MonoBehaviour
{
    private MiniGame_Training _miniGame;
    private bool _isOver;
    private AudioSource _audio;

    private void OnEnable()
    {
        _isOver = false;
        if (_audio != null)
        {
            _audio.Stop();
            _audio.Play();
        }
    }

    private void OnDisable()
    {
        if (_miniGame != null)
        {
            _miniGame.WarningOver(_isOver);
        }
    }

    public void Init(MiniGame_Training miniGame)
    {
        _miniGame = miniGame;
        _audio = GetComponent<AudioSource>();
    }
}
