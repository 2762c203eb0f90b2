/*
 * Base class for animated characters. Awake caches the body and hair renderers from fixed child
 * slots, plus the Animator and AudioSource. The virtual methods turn game states into Animator
 * parameters, and subclasses supply InitRole. SwapBodyPart gives the body or hair renderer another
 * model's mesh and materials, then rebinds the bones by name to this character's hierarchy.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public abstract class Role : MonoBehaviour
{
    [Header("人物的默认位置")]
    [SerializeField]
    protected Vector3 _defaultPosition;

    [Header("人物的默认旋转")]
    [SerializeField]
    protected Vector3 _defaultRotation;

    [Header("人物的默认缩放")]
    [SerializeField]
    protected Vector3 _defaultScale;

    protected SkinnedMeshRenderer _body;
    protected SkinnedMeshRenderer _hair;
    protected SkinnedMeshRenderer _tmpPart;

    protected Animator _anim;
    public Animator anim { get { return _anim; } }

    protected AudioSource _audioSource;
    public AudioSource audioSource { get { return _audioSource; } }

    protected Coroutine _curCoroutine;

    public abstract void InitRole();

    protected virtual void Awake()
    {
        // Child index 1 is read as the body and index 3 as the hair, so the prefab's child order
        // must keep those positions.
        _body = transform.GetChild(1).GetComponent<SkinnedMeshRenderer>();
        _hair = transform.GetChild(3).GetComponent<SkinnedMeshRenderer>();

        _anim = GetComponent<Animator>();

        _audioSource = GetComponent<AudioSource>();
    }

    /// <summary>
    /// 设置移动状态
    /// </summary>
    /// <param name="isMoving"></param>
    public virtual void SetMovementState(bool isMoving)
    {
        _anim.SetBool("IsMoving", isMoving);
    }

    /// <summary>
    /// 设置喷洒状态
    /// </summary>
    /// <param name="movementState">移动状态</param>
    /// <param name="isSpray">是否为喷洒状态</param>
    /// <param name="spray">喷洒状态</param>
    public virtual void SetSprayState(bool movementState, bool isSpray, bool spray)
    {
        SetMovementState(movementState);

        _anim.SetBool("IsSpray", isSpray);
        _anim.SetBool("Spray", spray);
    }

    /// <summary>
    /// 播放受击动画
    /// </summary>
    public virtual void PlayBeHit(bool isRelax, float delayTime)
    {
        _anim.SetTrigger("BeHit");

        // A relaxing hit also stops movement and spraying, and keeps IsRelax true for delayTime
        // seconds before clearing it.
        if (isRelax) {
            SetSprayState(false, false, false);

            _anim.SetBool("IsRelax", isRelax);
            StartCoroutine(SetBoolState(delayTime, "IsRelax", false));
        }
    }

    /// <summary>
    /// 播放动画 (走路跳舞领饭出戏)
    /// </summary>
    /// <param name="isTrigger"></param>
    /// <param name="step"></param>
    public virtual void SetAnimState(RoleBehaviour behaviourAnim, bool isTrigger, int step)
    {
        // Parameter names come from the enum value: a member named X uses trigger X and integer
        // XStep.
        string triggerName = behaviourAnim.ToString();
        string stepName = behaviourAnim + "Step";

        if (isTrigger) _anim.SetTrigger(triggerName);

        _anim.SetInteger(stepName, step);
    }

    /// <summary>
    /// 播放睡眠动画
    /// </summary>
    /// <param name="isSleep"></param>
    /// <param name="step"></param>
    public virtual void PlaySleepAnim(bool isSleep, int step)
    {
        _anim.SetBool("IsSleep", isSleep);
        _anim.SetInteger("SleepStep", step);
    }

    /// <summary>
    /// 播放摆拍动画
    /// </summary>
    public virtual void PlayPoseAnim()
    {
        _anim.SetTrigger("Pose");
    }

    protected IEnumerator SetBoolState(float delayTime, string stateName, bool value)
    {
        yield return new WaitForSeconds(delayTime);

        _anim.SetBool(stateName, value);
    }

    /// <summary>
    /// 换装
    /// </summary>
    /// <param name="part"></param>
    /// <param name="partName"></param>
    protected IEnumerator SwapBodyPart(GameObject part, BodyPartName partName)
    {
        if (part == null) {
            Debug.Log(partName + " 获取失败!");
            // A missing part yields once and ends the coroutine without changing anything.
            yield return 0;
            yield break;
        }

        // Only BODY and HAIR choose a target renderer. For other names, whatever _tmpPart last
        // held stays the target.
        if (partName == BodyPartName.BODY) {
            _tmpPart = _body;
        }
        else if (partName == BodyPartName.HAIR) {
            _tmpPart = _hair;
        }

        // The source model's renderer is likewise expected at child index 1 of the given object.
        part = part.transform.GetChild(1).gameObject;

        _tmpPart.sharedMaterials = part.GetComponent<SkinnedMeshRenderer>().sharedMaterials;
        _tmpPart.sharedMesh = part.GetComponent<SkinnedMeshRenderer>().sharedMesh;

        List<Transform> bones = new List<Transform>();
        Transform[] transforms = GetComponentsInChildren<Transform>();
        Transform[] bodyMeshTransforms = part.GetComponent<SkinnedMeshRenderer>().bones;
        // Bones are matched by name against every transform under this character, in the source's
        // bone order, so that bone weights line up. The first match wins, and a name with no match
        // is skipped, which shortens the array.
        foreach (Transform bodyMeshTransform in bodyMeshTransforms)
        {
            foreach (Transform childTransform in transforms)
            {
                if (childTransform.name == bodyMeshTransform.name)
                {
                    bones.Add(childTransform);
                    break;
                }
            }
        }
        _tmpPart.bones = bones.ToArray();

        // Asks Unity to unload assets that nothing references any more after the swap.
        Resources.UnloadUnusedAssets();

        yield return 0;
    }
}
