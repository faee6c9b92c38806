using UnityEngine;

// 자신만이 무기를 변경시킬 수 있다
public class Weapon : MonoBehaviour {
    private PlayerController                playerController;       // 플레이어의 정보를 할당받을 변수

    public int                              damage;                 // 공격력
    public SpriteRenderer                   spriteRenderer;         // 자신의 Sprite
    [HideInInspector]                       
    public Transform                        transform;              // 자신의 Transform

    [SerializeField]
    private EWeapon                         myWeaponType;           // 무기 타입
    private WeaponData                      myData;

    [SerializeField]
    private WeaponSkill[]                   weaponSkills;           // 무기 스킬들
    public bool                             canCounterAttack;       // 카운터 가능, Skill 애니메이션에서 이벤트로 bool값 on/off 해줌
    public bool                             isAutoCounterAttack;    // 자동 반격을 출력할 때 사용할 bool값
    public float                            criticalPercent = 20;   // 치명타 확률

    /// <summary>
    /// Stats come from the PlayerInfo data for myWeaponType and overwrite the inspector values of
    /// damage and criticalPercent. That data must exist for this type.
    /// </summary>
    private void Awake()
    {
        this.spriteRenderer = GetComponentInChildren<SpriteRenderer>();
        this.transform = GetComponent<Transform>();
        playerController = GetComponentInParent<PlayerController>();
        // The skills are the WeaponSkill components on this same object, replacing whatever was
        // serialized.
        weaponSkills = GetComponents<WeaponSkill>();

        myData = PlayerInfo.Instance.GetWeaponData(myWeaponType);
        damage = myData.damage;
        criticalPercent = myData.criticalPercent;
    }

    private void OnEnable()
    {
        // The weapon registers itself with the parent player on every enable, so enabling a weapon
        // makes it the current one.
        if(playerController != null)
            playerController.SetWeapon(this);

        // 스킬이 없으면 스킬 게이지 off
        if(weaponSkills.Length <= 0 && UIGameManager.Instance)
        {
            UIGameManager.Instance.skillGauge.gameObject.SetActive(false);
        }
    }

    // 회피
    public void DodgeAction()
    {
        // Every action is forwarded to all skills in component order.
        foreach(WeaponSkill skill in weaponSkills)
        {
            skill.Dodge();
        }
    }
    public void AttackAction()
    {
        foreach (WeaponSkill skill in weaponSkills)
        {
            skill.Attack();
        }
    }
    public void SkillAction()
    {
        foreach (WeaponSkill skill in weaponSkills)
        {
            skill.Skill();
        }
    }
}
