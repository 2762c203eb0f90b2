/*
 * Ends the ball track: any blood ball that reaches this trigger is hidden, costs the mini game one
 * HP and its combo, and plays the miss sound.
 */
using UnityEngine;

public class BloodEnd : MonoBehaviour
{
    private MiniGame _miniGame;
    private AudioSource _audio;

    private void OnTriggerEnter(Collider other) 
    {
        if (other.tag == Tags.MiniGame_BloodBall )
        {
            other.GetComponent<BloodControls>().Hide();

            if (_miniGame != null)
            {
                _miniGame.ReduceHP();
                _miniGame.ResetCombo();
            }
            PlayMissSound();
        }
    }

    public void Init(MiniGame minigame)
    {
        _miniGame = minigame;
        _audio = GetComponent<AudioSource>();
    }

    public void PlayMissSound()
    {
        // Stop before Play restarts a clip that is already playing.
        if (_audio != null && _audio.enabled)
        {
            _audio.Stop();
            _audio.Play();
        }
    }
}
