using UnityEngine;

public class CharacterAnimationSync : MonoBehaviour
{
    public GameObject attackEffect,                     // 캐릭터 공격 스킬 이펙트
                      attackMotionEffect;               // 캐릭터 공격 이펙트

    //====================================================================================
    //Swing 애니메이션의 이벤트를 사용해 애니메이션과 sync되는 이펙트 함수
    public void AttackEffect()
    {
        // Turning the effects off and then on restarts them even if they are still active from the
        // previous swing.
        attackEffect.SetActive(false);
        attackEffect.SetActive(true);

        attackMotionEffect.SetActive(false);
        attackMotionEffect.SetActive(true);
    }
}
