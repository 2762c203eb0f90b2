/*
 * The Pose behaviour only adds sound: after the base controller's setup, it plays one random Pose
 * clip once, without looping.
 */
using UnityEngine;
using System.Collections.Generic;

public class VampireControls_Pose : GameRoleVampireControls
{
    private List<AudioClip> _clips;

    protected override void Start()
    {
        base.Start();

        _clips = GameController.s_Instance.GetSoundFromBehaviourName(RoleBehaviour.Pose);
        _audioSource.loop = false;
        _audioSource.Stop();
        _audioSource.clip = _clips[Random.Range(0, _clips.Count)];
        _audioSource.Play();
    }
}
