/*
 * Deactivates its own game object when OnTurnOffSelf is called.
 */
using UnityEngine;

/// <summary>
/// 关闭自身
/// </summary>
public class TurnOffSelf : MonoBehaviour {
    private void OnTurnOffSelf() {
        gameObject.SetActive(false);
    }
}
