/*
 * Fall variant: it sets a 2.8-second end delay, plays one random non-looping fall sound at start
 * and resets the Fall animation state after every point.
 */
using System.Collections.Generic;
using UnityEngine;
using VRStandardAssets.Utils;

public class VampireControls_Fall : GameRoleVampireControls
{
    private List<AudioClip> _clips;

    protected override void Start()
    {
        base.Start();
        _delayTime = 2.8f;

        _clips = Singleton<GameController>.s_Instance.GetSoundFromBehaviourName(RoleBehaviour.Fall);
        _audioSource.loop = false;
        _audioSource.Stop();
        _audioSource.clip = _clips[Random.Range(0, _clips.Count)];
        _audioSource.Play();
    }

    protected override void OnAnimEnd(int index)
    {
        _role.SetAnimState(RoleBehaviour.Fall, false, 0);
        base.OnAnimEnd(index);
    }
}
