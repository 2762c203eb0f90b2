/*
 * Makes the training character chase the mosquito and spray it. Each frame it measures distance
 * and direction on the horizontal plane. Once in the SPRAY state, which DelaySetSprayState reaches
 * after a delay, it faces the mosquito and walks closer while beyond _maxDistance, then turns the
 * fog on once within it. Hitting the relax point raises OnRelax, which stops all of this and jumps
 * the tutorial to its closing steps.
 */
using System.Collections;
using UnityEngine;
using VRStandardAssets.Utils;

public class TrainRoleSpray : MonoBehaviour
{
    private TrainRole _role;
    private Transform _mos;
    private Vector3 _dir;
    private float _dis;
    private RoleSprayState _state;
    private TrainingControls _gameController;

    [SerializeField]
    private float _maxDistance = 1.6f;

    private float _moveSpeed = 0.66f;

    private enum RoleSprayState
    {
        IDLE,
        SPRAY,
    }

    private void OnDestroy()
    {
        if (_role != null)
        {
            _role.relaxPoint.GetComponent<RelaxPoint>().OnRelax -= OnRelax;
        }
    }

    private void Update()
    {
        Vector3 pos = transform.position;
        // Using the role's own height flattens the measurement, so the mosquito's altitude changes
        // neither the distance nor the facing.
        Vector3 targetPos = new Vector3(_mos.position.x, transform.position.y, _mos.position.z);
        _dis = Vector3.Distance(pos, targetPos);
        _dir = (targetPos - pos).normalized;
        if (_state != RoleSprayState.IDLE)
        {
            transform.forward = _dir;
            if (_dis > _maxDistance)
            {
                // MoveTowards aimed at a point one unit ahead caps the step at _moveSpeed *
                // Time.deltaTime, for example 0.66 * 0.016 ≈ 0.011 units per frame at 60 fps.
                transform.position = Vector3.MoveTowards(transform.position, transform.position + _dir, _moveSpeed * Time.deltaTime);
                _role.SetSprayState(true, true, false);
                _role.insecticideFog.SetActive(false);
            }
            else
            {
                _role.SetSprayState(false, true, true);
                _role.insecticideFog.SetActive(true);
            }
        }
    }

    public void OpenCol()
    {
        _role.relaxPoint.GetComponent<RelaxPoint>().OpenCol();
    }

    public void DelaySetSprayState(float delayTime)
    {
        _role.SetSprayState(false, true, false);
        StartCoroutine(SetSprayState(delayTime, RoleSprayState.SPRAY));
    }

    public void Init(TrainingControls con)
    {
        _gameController = con;
        if (_gameController != null)
        {
            _mos = _gameController._mosTrans;
        }
        _role = GetComponent<TrainRole>();
        if (_role != null)
        {
            _role.relaxPoint.GetComponent<RelaxPoint>().OnRelax += OnRelax;
        }

        // A live singleton replaces the controller and mosquito passed in.
        if (Singleton<TrainingControls>.s_Instance != null)
        {
            _gameController = Singleton<TrainingControls>.s_Instance;
            _mos = _gameController._mosTrans;
        }
    }

    private void OnRelax()
    {
        _state = RoleSprayState.IDLE;
        _role.insecticideFog.SetActive(false);
        _role.insecticide.SetActive(false);
        _role.PlayBeHit(true, 3);
        _role.SetSprayState(false, false, false);

        if (_gameController != null)
        {
            _gameController.RoleRelax();
        }
        // Disabling the component stops Update, so the character no longer turns or moves toward
        // the mosquito.
        enabled = false;
    }

    private IEnumerator SetSprayState(float delayTime, RoleSprayState state)
    {
        yield return new WaitForSeconds(delayTime);
        if (_gameController != null)
        {
            _gameController.Training();
        }
        _role.insecticide.SetActive(true);
        _role.relaxPoint.SetActive(true);
        _state = state;
    }
}
