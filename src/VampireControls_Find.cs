/*
 * Vampire controller for the Find behaviour. After the delay it shows the vampire point in Find
 * animation state 2. At each animation end it may skip ahead, using state 0 for the last step and
 * state 1 otherwise.
 */
using UnityEngine;
using System.Collections;

public class VampireControls_Find : GameRoleVampireControls
{
    protected override void Start()
    {
        base.Start();
        _delayTime = 2.4f;
    }

    protected override IEnumerator ShowVampirePoint(float time, int index)
    {
        yield return new WaitForSeconds(time);
        if (_role != null)
        {
            _role.ShowVampirePoint();
            _role.SetAnimState(RoleBehaviour.Find, false, 2);
        }
        _curCoroutine = StartCoroutine(HideVampirePoint(_vampireDurationTimes[index], index));
    }

    protected override void OnAnimEnd(int index)
    {
        // For example, with 4 times and index 1, the pick is 1, 2 or 3, and 3 is the last.
        index = Random.Range(index, _vampireTimes.Length);
        if (index != _vampireTimes.Length - 1)
        {
            if (_role != null)
                _role.SetAnimState(RoleBehaviour.Find, false, 1);
        }
        else if (_role != null)
            _role.SetAnimState(RoleBehaviour.Find, false, 0);

        base.OnAnimEnd(index);
    }
}
