/*
 * Phone-call variant of the vampire point sequence. The role holds a phone, and a looping,
 * randomly chosen call sound starts one second after Start. Each time a point ends, the sequence
 * may jump to a random later entry and so end the call early.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using VRStandardAssets.Utils;

public class VampireControls_Call : GameRoleVampireControls
{
    private List<AudioClip> _clips;

    protected override void Start()
    {
        base.Start();
        _delayTime = 1.8f;
        _role.phone.SetActive(true);

        Invoke("PlaySound", 1);
    }

    private void PlaySound()
    {
        _clips = Singleton<GameController>.s_Instance.GetSoundFromBehaviourName(RoleBehaviour.Call);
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
            _role.SetAnimState(RoleBehaviour.Call, false, 2);
        }
        _curCoroutine = StartCoroutine(HideVampirePoint(_vampireDurationTimes[index], index));
    }

    protected override void OnAnimEnd(int index)
    {
        // Random.Range with ints excludes the maximum, so the index stays between the current one
        // and the last. For example, with 4 entries at index 1 it picks 1, 2 or 3, and picking 3
        // ends the call.
        index = Random.Range(index, _vampireTimes.Length);
        if (index != _vampireTimes.Length - 1)
        {
            if (_role != null)
            {
                _role.SetAnimState(RoleBehaviour.Call, false, 1);
            }
        }
        else
        {
            if (_role != null)
            {
                _role.phone.SetActive(false);
                _role.SetAnimState(RoleBehaviour.Call, false, 0);
            }

            _audioSource.loop = false;
            _audioSource.Stop();
        }
        base.OnAnimEnd(index);
    }
}
