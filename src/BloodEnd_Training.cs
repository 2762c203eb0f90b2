/*
 * Catches blood balls that reach the end of the track, hides each one, lowers the mini game's life
 * bar and plays a miss sound.
 */
using UnityEngine;

/// <summary>
/// 训练场结束区 组件
/// 附加在 BloodEnd 物体上  -- 预置 MiniGame_Training
/// </summary>
public class BloodEnd_Training : MonoBehaviour
{
    MiniGame_Training _miniGame;
    AudioSource _audio;

    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == Tags.MiniGame_BloodBall)
        {
            other.GetComponent<BloodControls>().Hide();

            if(_miniGame != null){
                _miniGame.ReduceHP();
            }

            PlayMissSound();
        }
    }

    public void Init(MiniGame_Training miniGame)
    {
        _miniGame = miniGame;
        _audio = GetComponent<AudioSource>();
    }

    public void PlayMissSound()
    {
        // The sound plays only when the AudioSource exists and is enabled, and calling Stop first
        // restarts the clip on rapid misses.
        if(_audio != null && _audio.enabled){
            _audio.Stop();
            _audio.Play();
        }
    }
}
