/*
 * When the player enters this fog trigger, the game controller's fly life bar takes a hit, subject
 * to that bar's cooldown.
 */
using UnityEngine;
using VRStandardAssets.Utils;

/// <summary>
/// 蚊香液
/// </summary>
public class InsecticideFog : MonoBehaviour
{
    GameController _gameController;

    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == Tags.Player)
        {
            _gameController = Singleton<GameController>.s_Instance;
            if (_gameController != null)
            {
                _gameController.flyLife.ReduceLife();
            }
        }
    }
}
