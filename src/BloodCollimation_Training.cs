/*
 * Watches for the first blood ball that enters this trigger and records it as the current ball. It
 * then halts ball generation and movement through the mini game and advances the training
 * sequence. The mini game later reads the recorded ball and calls back to play the success sound.
 */
using UnityEngine;
using VRStandardAssets.Utils;

/// <summary>
/// 训练场提示区 组件
/// 附加在 BloodCollimation 物体上 --- 预置 MiniGame_Training
/// </summary>
public class BloodCollimation_Training : MonoBehaviour
{
    MiniGame_Training _miniGame;

    [HideInInspector]
    public GameObject _curBlood;

    enum CollimationState { NONE, SHOW_IN };
    CollimationState _state = CollimationState.SHOW_IN;

    AudioSource _audio;

    private void OnTriggerEnter(Collider other)
    {
        // Only one ball is accepted, because the state drops to NONE and nothing here sets it back
        // to SHOW_IN.
        if (_state == CollimationState.SHOW_IN)
        {
            if (other.tag == Tags.MiniGame_BloodBall)
            {
                _state = CollimationState.NONE;

                _curBlood = other.gameObject;

                _miniGame.StopGenerateBloodBall();
                Singleton<TrainingControls>.s_Instance.Training();
            }
        }
    }

    public void Init(MiniGame_Training miniGame)
    {
        _miniGame = miniGame;
        _audio = GetComponent<AudioSource>();
    }

    public void PlayRightSound()
    {
        if (_audio != null)
        {
            _audio.Stop();
            _audio.Play();
        }
    }
}
