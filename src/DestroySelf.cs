/*
 * Removes its own game object a configurable number of seconds after Start, using a delayed
 * Invoke.
 */
using UnityEngine;

/// <summary>
/// 特定时间后销毁自身
/// </summary>
public class DestroySelf : MonoBehaviour {
    [SerializeField]
    private float _time = 4.0F;

    private void Start() {
        Invoke("DestroySelfGameObject", _time);
    }

    private void DestroySelfGameObject() {
        Destroy(gameObject);
    }
}
