/*
 * Serialized data for one role behaviour: positions and rotations matched by index, plus timed
 * windows given as paired start times and durations.
 */
using UnityEngine;

[System.Serializable]
public struct RoleAction
{
    [Header ("行为")]
    public RoleBehaviour behaviour; 
    [Header("在什么地点播放动画")]
    public Vector3[] positions;
    [Header("播放时人物的旋转 --- 务必与 positions.Length 保持一致")]
    public Vector3[] rotations;
    [Header("可吸血次数和出现的时间 --- vampireTimes.Length 为总次数")]
    public float[] vampireTimes;
    [Header("可吸血状态的持续时间 --- 务必与 vampireTimes.Length 保持一致")]
    public float[] vampireDurationTimes;
}
