/*
 * Vampire controller for the sleep behaviour. It steps through sleep animations, showing the
 * vampire point after each wait. From the third step on it may jump ahead at random and switch to
 * a back mode that alternates sleep steps. Reaching the last index sits the role down and calls
 * StopAllAnimCoroutines.
 */
using UnityEngine;
using System.Collections;

public class VampireControls_IsSleep : GameRoleVampireControls
{
    // 是否是返回的行为
    private bool _isBack = false;

    protected override void Start()
    {
        base.Start();
        _delayTime = 5f;
    }

    protected override IEnumerator ShowVampirePoint(float time, int index)
    {
        yield return new WaitForSeconds(time);
        if (_role != null)
        {
            _role.ShowVampirePoint();
        }
        // Uses _curAnimIndex rather than index; OnAnimEnd advanced _curAnimIndex before starting
        // this coroutine.
        _curCoroutine = StartCoroutine(HideVampirePoint(_vampireDurationTimes[_curAnimIndex], _curAnimIndex));
    }

    protected override void OnAnimEnd(int index)
    {
        if (index >= 2)
        {
            _isBack = true;
            index = Random.Range(index, _vampireTimes.Length);
        }

        if (index == _vampireTimes.Length - 1)
        {
            if (_role != null)
            {
                _role.PlaySleepAnim(false, 1);
                _role.SetAnimState(RoleBehaviour.Sit, false, 0);
            }
            StopAllAnimCoroutines();
        }
        else
        {
            if (_isBack)
            {
                if (_role != null)
                {
                    int step = _role.anim.GetInteger("SleepStep");
                    // step starts equal to SleepStep, so it is re-rolled from 1 or 2 until it
                    // differs from the current step.
                    while (_role.anim.GetInteger("SleepStep") == step)
                    {
                        step = Random.Range(1, 3);
                    }
                    _role.PlaySleepAnim(true, step);
                }
            }
            else if (_role != null)
                _role.PlaySleepAnim(true, index + 2);

            if (_role != null)
            {
                _curAnimIndex++;
                _curCoroutine = StartCoroutine(ShowVampirePoint(_vampireTimes[_curAnimIndex], _curAnimIndex));
            }
        }
    }
}
