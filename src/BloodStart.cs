/*
 * Spawns blood from the shared BloodPool at this object's position on a timer that runs between
 * BeginGenerate and StopGenerate. Each tick shortens the interval and raises the speed given to
 * new blood, both clamped, so spawning speeds up over time.
 */
using UnityEngine;

public class BloodStart : MonoBehaviour {
    [HideInInspector]
    public float _generateTime;
    [HideInInspector]
    public float _minGenerateTime;
    [HideInInspector]
    public float _generateFallTime;
    [HideInInspector]
    public float _moveSpeed;
    [HideInInspector]
    public float _maxMoveSpeed;
    [HideInInspector]
    public float _moveSpeedGrowTime;

    float _timer;
    BloodPool _pool;
    int _guarantee;
    bool _needGenerate;

    void FixedUpdate()
    {
        if (_needGenerate)
        {
            // Inside FixedUpdate, Time.deltaTime returns the fixed step.
            _timer += Time.deltaTime;
            if (_timer > _generateTime)
            {
                _timer = 0;
                // Interval 2 with fall 0.5 and minimum 1 goes 2, 1.5, 1, then stays at 1.
                _generateTime -= _generateFallTime;
                if (_generateTime < _minGenerateTime) {
                    _generateTime = _minGenerateTime;
                }
                _moveSpeed += _moveSpeedGrowTime;
                if (_moveSpeed > _maxMoveSpeed)
                {
                    _moveSpeed = _maxMoveSpeed;
                }
                // 随机数
                int haveGenerate = Random.Range(0, 2);
                // Range(0, 2) yields 0 or 1. A skip right after a skip becomes a spawn, so two
                // skips never happen in a row, and the first tick spawns.
                if (_guarantee == 0 && haveGenerate == 0) {
                    haveGenerate = 1;
                }
                _pool = BloodPool._Instance;
                if (_pool != null && haveGenerate == 1)
                {
                    // 从池子里面获取血液
                    GameObject bloodObject = _pool.GetBloodFromPool();
                    // 初始化血液所在位置
                    bloodObject.transform.position = transform.position;
                    // 初始化血液属性
                    bloodObject.GetComponent<BloodControls>()._moveSpeed = _moveSpeed;
                    // Position and speed are set before activation.
                    bloodObject.SetActive(true);
                }
                _guarantee = haveGenerate;
            }
        }
    }

    public void BeginGenerate() {
        _timer = 0;
        _needGenerate = true;
    }

    public void StopGenerate()
    {
        _needGenerate = false;
    }
}
