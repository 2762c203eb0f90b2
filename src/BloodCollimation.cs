using UnityEngine;

public class BloodCollimation : MonoBehaviour
{
    [HideInInspector]public GameObject _curBlood;
    private AudioSource _audio;

    /// <summary>
    /// Keeps the ball that last entered the trigger. Only that ball leaving clears it.
    /// </summary>
    private void OnTriggerEnter(Collider other) 
    {
        if (other.tag == Tags.MiniGame_BloodBall)
        {
            _curBlood = other.gameObject;
        }    
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.tag == Tags.MiniGame_BloodBall && other.gameObject == _curBlood)
        {
            _curBlood = null;
        }    
    }

    public void Init()
    {
        _audio = GetComponent<AudioSource>();
    }

    public void PlayRightSound()
    {
        if (_audio != null)
        {
            // Stopping first restarts the sound on quick repeated hits.
            _audio.Stop();
            _audio.Play();
        }
    }
}
