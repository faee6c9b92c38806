using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

public class LifeObject : MonoBehaviour {
    [SerializeField]
    public Animator anim;                       // 자신의 애니메이션
    public EState state;                        // 상태의 종류
    [HideInInspector]
    public string prevTriggerName;              // 이전에 사용한 트리거
    /// <summary>
    /// ObscuredInt keeps the value obscured in memory and converts to and from int implicitly.
    /// </summary>
    public ObscuredInt damage = 1;             // 자신의 데미지


    private void Awake()
    {
        // 애니메이션 컴포넌트가 null이면, 자신의 자식 오브젝트에 붙어 있는 애니메이션 컴포넌트를 할당받는다
        if (anim == null)
            anim = GetComponentInChildren<Animator>();

        // 자신의 애니메이션의 현재 정보 할당
        if (anim)
        {
            var currentBaseState = anim.GetCurrentAnimatorStateInfo(0);
        }
    }

    /// <summary>
    /// lifeObject의 현재 상태의 종류 교체하는 함수
    /// enum type을 받아온다
    /// </summary>
    public void SetState(EState state)
    {
        this.state = state;
    }

    /// <summary>
    /// animator.SetTrigger(triggerName) 함수를 실행시키는 함수
    /// string 타입을 받아온다
    /// </summary>
    public void SetTrigger(string triggerName)
    {
        // 이전에 사용한 트리거명 갱신
        prevTriggerName = triggerName;

        // prevTriggerName is updated even without an Animator, so it holds the last requested
        // trigger, not necessarily one that was set.
        if (anim)
            anim.SetTrigger(triggerName);
    }

    /// <summary>
    /// animator.ResetTrigger(triggerName) 함수를 실행시키는 함수
    /// </summary>
    public void ResetTrigger(string triggerName)
    {
        if (anim)
            anim.ResetTrigger(triggerName);
    }
}
