/*
 * Runs a character's spraying toward the mosquito transform taken from the game controller. While
 * spraying, the character faces the mosquito and walks closer until within range, then sprays with
 * the fog active. Each RelaxPoint event counts as a hit: the character idles and plays a reaction.
 * After a delay and a short move, it resumes spraying and reactivates the relax point. After a
 * random number of hits it relaxes, leaves and disables this component.
 */
using System.Collections;
using UnityEngine;
using VRStandardAssets.Utils;

/// <summary>
/// 游戏人物 --- 喷洒逻辑
/// 附属在 GameRole  物体上   (自身)
/// </summary>
public class GameRoleSpray : MonoBehaviour
{
    GameRole _role;
    GameRoleBehaviour _behaviour;

    Transform _mos;

    [SerializeField]
    float _maxDistance = 1.6f;

    float _moveSpeed = 0.66f;

    float _rotateSpeed = 6.0f;

    Vector3 _dir;
    float _dis;

    bool _isFirstTime = true;

    int _relaxCount;
    int _curRelaxCount;

    //人物状态
    public enum RoleSprayState { IDLE, SPRAY };
    RoleSprayState _state;

    GameController _gameController;

    private void OnEnable()
    {
        // Integer Random.Range excludes the upper bound, so the character takes 2 to 4 hits before
        // leaving. Each re-enable resets the count.
        _relaxCount = Random.Range(2, 5);
        _curRelaxCount = 0;
        _isFirstTime = true;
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
        Vector3 tPos = transform.position;
        // The target is flattened to the character's own height, so distance and facing ignore
        // vertical offset.
        Vector3 mPos = new Vector3(_mos.position.x, transform.position.y, _mos.position.z);

        _dis = Vector3.Distance(tPos, mPos);
        _dir = (mPos - tPos).normalized;

        if (_state != RoleSprayState.IDLE)
        {
            transform.forward = _dir;

            // Beyond _maxDistance the character walks toward the mosquito with the fog hidden.
            // Within it, the character stands still and sprays with the fog shown.
            if (_dis > _maxDistance)
            {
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

    public void Init()
    {
        _role = GetComponent<GameRole>();
        if (_role != null)
        {
            _role.relaxPoint.GetComponent<RelaxPoint>().OnRelax += OnRelax;
        }

        _behaviour = GetComponent<GameRoleBehaviour>();

        _gameController = Singleton<GameController>.s_Instance;

        if (_gameController != null)
        {
            _mos = _gameController._mosTrans;
        }
    }

    public void OnRelax()
    {
        _state = RoleSprayState.IDLE;

        _curRelaxCount++;
        // The final hit is matched by equality. After it, the component disables itself, so Update
        // no longer drives spraying.
        if (_curRelaxCount == _relaxCount)
        {
            //受击多次后人物离开
            _role.insecticideFog.SetActive(false);
            _role.insecticide.SetActive(false);

            _role.PlayBeHit(true, 3.0f);
            _role.SetSprayState(false, false, false);
            _behaviour.OnActionEnd(5.0f, false);

            if(_gameController != null) _gameController.RoleRelax();

            this.enabled = false;
        }
        else
        {
            _role.insecticideFog.SetActive(false);
            _role.insecticide.SetActive(false);

            //受击
            _role.PlayBeHit(false, 0);

            //过一会再变为 SPRAY 状态,产生喷洒
            DelaySetSprayState(4.0f, RoleSprayState.SPRAY);
        }
    }

    /// <summary>
    /// 延迟设置人物的状态
    /// </summary>
    /// <param name="delayTime"></param>
    /// <param name="state"></param>
    public void DelaySetSprayState(float delayTime, RoleSprayState state)
    {
        // While waiting, movement is off, the spray pose is on and spraying is off.
        _role.SetSprayState(false, true, false);

        StartCoroutine(SetSprayState(delayTime, state));
    }

    IEnumerator SetSprayState(float delayTime, RoleSprayState state)
    {
        yield return new WaitForSeconds(delayTime);

        // The state changes only after the move finishes, so Update stays idle until then. The
        // target is 0.5 units ahead.
        yield return StartCoroutine(MoveToPosition(transform.position + transform.forward * 0.5f));

        _state = state;
    }

    /// <summary>
    /// 移动到一个位置
    /// </summary>
    /// <param name="pos"></param>
    /// <returns></returns>
    IEnumerator MoveToPosition(Vector3 pos)
    {
        _role.insecticide.SetActive(true);

        float timer = 0;

        // Only the first resume after enabling walks forward for 0.4 s. Every resume then turns
        // toward the mosquito for 0.2 s and finally reactivates the relax point, so the next hit
        // can register.
        if (_isFirstTime)
        {
            _isFirstTime = false;
            _role.SetSprayState(true, true, false);

            while (timer < 0.4f)
            {
                timer += Time.deltaTime;

                transform.position = Vector3.MoveTowards(transform.position, pos, _moveSpeed * Time.deltaTime);

                yield return null;
            }

            timer = 0;
        }

        while (timer < 0.2f)
        {
            timer += Time.deltaTime;
            transform.forward = Vector3.Lerp(transform.forward, _dir, _rotateSpeed * Time.deltaTime);

            yield return null;
        }

        _role.relaxPoint.SetActive(true);
    }

}
