/*
 * Vampire controller for the Yoga behaviour. Each round moves the role through yoga poses at even
 * intervals, holds the last pose and rests. It then shows the vampire point and hides it after its
 * duration. A sound clip chosen at start is replayed every two seconds while poses run, and again
 * after the point hides.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class VampireControls_Yoga : GameRoleVampireControls
{
    private List<AudioClip> _clips;

    /// <summary>
    /// The pose number each round climbs to, indexed by round; _restTimes gives that round's rest
    /// length.
    /// </summary>
    private int[] _steps = { 3, 5 };
    private float[] _restTimes = { 4.6f, 2.8f };
    /// <summary>
    /// Passed as the animation state during the rest between posing and showing the point.
    /// </summary>
    private int _restIndex = -1;

    private float _timer = 0f;
    // 当前姿势
    private int _step = 1;

    protected override void Start()
    {
        base.Start();
        _delayTime = 4f;
        _clips = GameController.s_Instance.GetSoundFromBehaviourName(RoleBehaviour.Yoga);
        _audioSource.loop = false;
        _audioSource.clip = _clips[Random.Range(0, _clips.Count)];
    }

    private void PlaySound()
    {
        _audioSource.Stop();
        _audioSource.Play();
    }

    protected override void OnAnimEnd(int index)
    {
        _role.SetAnimState(RoleBehaviour.Yoga, false, ++_step);

        if (index == _vampireTimes.Length - 1)
        {
            _role.SetAnimState(RoleBehaviour.Yoga, false, 0);
            _audioSource.loop = false;
            _audioSource.Stop();
            CancelInvoke("PlaySound");
        }

        base.OnAnimEnd(index);
    }

    protected override IEnumerator ShowVampirePoint(float time, int index)
    {
        InvokeRepeating("PlaySound", 3f, 2f);

        // The time is split into thirds. For example, 6 seconds gives t = 2, so going from pose 1
        // to pose 3 takes two steps of about 2 seconds, then 2 more seconds hold pose 3.
        float t = time / 3f;
        while (_step < _steps[index])
        {
            _timer += Time.deltaTime;
            if (_timer > t)
            {
                if (_role != null)
                {
                    _step++;
                    _timer = 0f;

                    _role.SetAnimState(RoleBehaviour.Yoga, false, _step);
                }
            }

            yield return null;
        }

        yield return new WaitForSeconds(t);

        CancelInvoke("PlaySound");
        _role.SetAnimState(RoleBehaviour.Yoga, false, _restIndex);

        yield return new WaitForSeconds(_restTimes[index]);

        if (_role != null)
        {
            _role.ShowVampirePoint();
        }
        _curCoroutine = StartCoroutine(HideVampirePoint(_vampireDurationTimes[_curAnimIndex], _curAnimIndex));
    }

    protected override IEnumerator HideVampirePoint(float time, int index)
    {
        yield return new WaitForSeconds(time);

        // The repeating sound restarts here, and OnAnimEnd cancels it on the last round.
        InvokeRepeating("PlaySound", 3f, 2f);

        if (_role != null)
        {
            _role.HideVampirePoint();
        }
        OnAnimEnd(index);
    }
}
