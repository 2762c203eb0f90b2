/*
 * Keeps a scene-wide singleton with two fixed-size pools of prefab copies, one for blood and one
 * for effects, all built as children of this object in Awake. The Get methods hand out objects in
 * round-robin order whether or not a slot is still in use. The bulk methods reach every blood
 * object's BloodControls to hide it or switch its movement flag.
 */
using UnityEngine;

public class BloodPool : MonoBehaviour {
    /// <summary>
    /// Assigned in Awake, so it stays null until this object has woken.
    /// </summary>
    public static BloodPool _Instance;

    public int _bloodAmount;
    public GameObject _blood;
    private GameObject[] _bloodPool;
    /// <summary>
    /// Next slot to hand out; it wraps back to 0 after the last index.
    /// </summary>
    private int _bloodIndex;

    public int _effectAmount;
    public GameObject _effect;
    private GameObject[] _effectPool;
    private int _effectIndex;

	void Awake()
    {
        _Instance = this;
        // 血液池
        _bloodPool = new GameObject[_bloodAmount];
        if (_bloodPool != null)
        {
            for (int i = 0; i < _bloodAmount; i++) {
                GameObject bloodObject = Instantiate(_blood, transform);
                _bloodPool[i] = bloodObject;
            }
        }
        // 特效池
        _effectPool = new GameObject[_effectAmount];
        if (_effectPool != null)
        {
            for (int i = 0; i < _effectAmount; i++)
            {
                GameObject effectObject = Instantiate(_effect, transform);
                _effectPool[i] = effectObject;
            }
        }
    }

    /// <summary>
    /// 从血液池中获取血液
    /// </summary>
    /// <returns></returns>
    public GameObject GetBloodFromPool() {
        // An amount of zero leaves the pool empty, so null is returned instead of indexing.
        if (_bloodPool.Length == 0)
        {
            return null;
        }
        else {
            // Wraps the cursor: with _bloodAmount 3, successive calls return slots 0, 1, 2, then 0
            // again.
            if (_bloodIndex > _bloodAmount - 1) {
                _bloodIndex = 0;
            }
            return _bloodPool[_bloodIndex++];
        }
    }

    /// <summary>
    /// 从特效池中获取特效
    /// </summary>
    /// <returns></returns>
    public GameObject GetEffectFromPool()
    {
        if (_effectPool.Length == 0)
        {
            return null;
        }
        else
        {
            if (_effectIndex > _effectAmount - 1)
            {
                _effectIndex = 0;
            }
            return _effectPool[_effectIndex++];
        }
    }

    /// <summary>
    /// 将所有对象池内血液设为 Non-Active
    /// </summary>
    public void ResetAllBlood()
    {
        for (int i = 0; i < _bloodAmount; i++)
        {
            // Requires every pooled blood prefab to carry a BloodControls component.
            _bloodPool[i].GetComponent<BloodControls>().Hide();
        }
    }

    public void StartAllBloodMove()
    {
        for (int i = 0; i < _bloodAmount; i++)
        {
            _bloodPool[i].GetComponent<BloodControls>()._canMove = true;
        }
    }

    public void StopAllBloodMove()
    {
        for (int i = 0; i < _bloodAmount; i++)
        {
            _bloodPool[i].GetComponent<BloodControls>()._canMove = false;
        }
    }
}
