/*
 * Keeps the operation target from sinking into walls and furniture behind this object. Awake
 * records the starting distance to the target. Each Update casts a ray backwards that far and sets
 * the target's local position to (0, 0, -d), where d is the hit distance or the full starting
 * distance when nothing is hit.
 */
using UnityEngine;

/// <summary>
/// 控制摇摇乐镜头在场景中的位置，防止其进入区域中
/// </summary>
public class CameraPostionControls : MonoBehaviour
{
    #region VARIABLE

    [Header("射线不检测的 Layers")]
    [SerializeField]
    private LayerMask _exclusionLayers;
    [Header("操作的目标 --- 防止此目标进入墙、柜子、床等...")]
    [SerializeField]
    private Transform _operationTarget;
    private float _distance;
    [Header("是否显示 Debug Ray")]
    [SerializeField]
    private bool _drawDebugRay = true;

    #endregion

    #region UNITY_API
    private void Awake()
    {
        // 计算出初始距离
        if (_operationTarget != null)
        {
            // Taken once. If the target is missing, the distance stays 0 and the ray has no
            // length.
            _distance = Vector3.Distance(transform.position, _operationTarget.position);
        }
    }

	private void Update()
	{
        if (_drawDebugRay)
        {
            // 画出调试射线
            Debug.DrawRay(transform.position, -transform.forward * _distance, Color.blue);
        }

        // 射线检测
        Ray ray = new Ray(transform.position, -transform.forward);
        RaycastHit hit;
        // ~ inverts the mask, so every layer except the excluded ones is tested. Example: with a
        // distance of 3 and a wall 1.2 behind, the target goes to local z -1.2.
        if (Physics.Raycast(ray, out hit, _distance, ~_exclusionLayers))
        {
            // 计算其距离
            float distance = Vector3.Distance(transform.position, hit.point);
            if (distance < _distance)
            {
                // 防止其碰到碰撞器
                _operationTarget.localPosition = new Vector3(0.0f, 0.0f, -distance);
            }
        }
        else
        {
            _operationTarget.localPosition = new Vector3(0.0f, 0.0f, -_distance);
        }
	}
	
    #endregion
}
