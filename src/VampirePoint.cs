/*
 * A trigger spot that begins inactive with its mosquito model hidden. When a collider tagged
 * Player enters, it reveals the model and passes it to OnVampireBegan listeners, or passes null
 * when no model is assigned.
 */
using UnityEngine;

public class VampirePoint : MonoBehaviour
{
    [Header("该吸血点下蚊子的模型")]
    [SerializeField]
    private GameObject _mosModel;

    // 吸血开始后的回调
    public event System.Action<GameObject> OnVampireBegan;

    private void Awake()
    {
        if (_mosModel != null)
        {
            _mosModel.SetActive(false);
        }
        gameObject.SetActive(false);
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == Tags.Player)
        {
            if (_mosModel != null)
            {
                _mosModel.SetActive(true);
            }

            if (OnVampireBegan != null)
                OnVampireBegan.Invoke(_mosModel);
        }
    }
}
