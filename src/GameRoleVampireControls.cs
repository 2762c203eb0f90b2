/*
 * Runs a timed sequence of vampire points on a role. For each entry in _vampireTimes it waits that
 * long, shows the role's point, waits the matching _vampireDurationTimes entry, hides the point
 * and moves on to the next entry. After the last entry it raises OnActionEnd with _delayTime and
 * _isSpray, and Awake subscribes the sibling GameRoleBehaviour to that event. OnVampireBegan halts
 * the chain, and OnVampireEnd jumps straight to its end. Subclasses override the hooks to add
 * animation and sound.
 */
using System;
using System.Collections;
using UnityEngine;

public abstract class GameRoleVampireControls : MonoBehaviour
{
    public event Action<float, bool> OnActionEnd;

    [HideInInspector]
    public float[] _vampireTimes;
    [HideInInspector]
    public float[] _vampireDurationTimes;

    protected GameRole _role;
    protected GameRoleBehaviour _behaviour;
    /// <summary>
    /// Only the latest coroutine in the show/hide chain is kept here. That is enough because each
    /// step starts the next one just before it finishes.
    /// </summary>
    protected Coroutine _curCoroutine;
    protected int _curAnimIndex;
    protected float _delayTime;
    protected bool _isSpray;
    protected AudioSource _audioSource;

    protected virtual void Awake()
    {
        _role = GetComponent<GameRole>();
        if (_role != null)
        {
            _role._roleVampireControls = this;
        }

        _behaviour = GetComponent<GameRoleBehaviour>();
        if (_behaviour != null)
        {
            OnActionEnd += _behaviour.OnActionEnd;
        }

        _audioSource = GetComponent<AudioSource>();
    }

    protected virtual void Start()
    {
        _role.SetMovementState(false);
    }

    public virtual void OnVampireBegan()
    {
        _isSpray = true;
        if (_curCoroutine != null)
        {
            StopCoroutine(_curCoroutine);
        }
    }

    public virtual void OnVampireEnd()
    {
        _curAnimIndex = _vampireTimes.Length - 1;
        OnAnimEnd(_curAnimIndex);
    }

    public virtual void OnAnimBegin()
    {
        if (_vampireTimes.Length > 0)
        {
            _curCoroutine = StartCoroutine(ShowVampirePoint(_vampireTimes[_curAnimIndex], _curAnimIndex));
        }
    }

    protected virtual void OnAnimEnd(int index)
    {
        if (index == _vampireTimes.Length - 1)
        {
            StopAllAnimCoroutines();
        }
        else
        {
            _curAnimIndex++;
            _curCoroutine = StartCoroutine(ShowVampirePoint(_vampireTimes[_curAnimIndex], _curAnimIndex));
        }
    }

    protected virtual IEnumerator ShowVampirePoint(float time, int index)
    {
        yield return new WaitForSeconds(time);
        if (_role != null)
        {
            _role.ShowVampirePoint();
        }
        _curCoroutine = StartCoroutine(HideVampirePoint(_vampireDurationTimes[index], index));
    }

    protected virtual IEnumerator HideVampirePoint(float time, int index)
    {
        yield return new WaitForSeconds(time);
        if (_role != null)
        {
            _role.HideVampirePoint();
        }
        OnAnimEnd(index);
    }

    protected void StopAllAnimCoroutines()
    {
        if (_curCoroutine != null)
        {
            StopCoroutine(_curCoroutine);
        }
        if (OnActionEnd != null)
        {
            OnActionEnd(_delayTime, _isSpray);

            if (_behaviour != null)
            {
                // Unsubscribing after the event fires means the behaviour hears the end of this
                // action once.
                OnActionEnd -= _behaviour.OnActionEnd;
            }
        }
    }
}
