/*
 * Vampire controller for the Sit behaviour. A random looping Sit clip starts one second after
 * Start, and the vampire point is shown in Sit animation state 2. Each animation end may skip
 * ahead at random; the last step returns to state 0 and stops the sound.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class VampireControls_Sit : GameRoleVampireControls
{
    private List<AudioClip> _clips;

    protected override void Start()
    {
        base.Start();
        _delayTime = 2.6f;
        // Invoke calls PlaySound by name, so renaming that method stops the sound without any
        // error.
        Invoke("PlaySound", 1f);
    }

    private void PlaySound()
    {
        _clips = GameController.s_Instance.GetSoundFromBehaviourName(RoleBehaviour.Sit);
        _audioSource.loop = true;
        _audioSource.Stop();
        _audioSource.clip = _clips[Random.Range(0, _clips.Count)];
        _audioSource.Play();
    }

    protected override IEnumerator ShowVampirePoint(float time, int index)
    {
        yield return new WaitForSeconds(time);
        if (_role != null)
        {
            _role.ShowVampirePoint();
            _role.SetAnimState(RoleBehaviour.Sit, false, 2);
        }
        _curCoroutine = StartCoroutine(HideVampirePoint(_vampireDurationTimes[index], index));
    }

    protected override void OnAnimEnd(int index)
    {
        // Random.Range excludes its upper bound, so the pick lies between index and the last
        // index.
        index = Random.Range(index, _vampireTimes.Length);
        if (index != _vampireTimes.Length - 1)
        {
            if (_role != null)
                _role.SetAnimState(RoleBehaviour.Sit, false, 1);
        }
        else
        {
            if (_role != null)
                _role.SetAnimState(RoleBehaviour.Sit, false, 0);
            _audioSource.loop = false;
            _audioSource.Stop();
        }

        base.OnAnimEnd(index);
    }
}
