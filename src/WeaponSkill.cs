/*
 * Base for weapon skills. Dodge and Attack call the virtual charge hooks only while the skill is
 * not armed. Skill fires only once armed, then clears nowCount and isAlready. Each of the three
 * redraws the UI gauge.
 */
using UnityEngine;

public class WeaponSkill : MonoBehaviour
{
    public int nowCount = 0;
    protected bool isAlready = false;
    [SerializeField] private Sprite skillIcon;
    public int actionCount = 5;

    private void OnEnable() {
        if(UIGameManager.Instance) {
            UIGameManager.Instance.skillGauge.SetSprite(skillIcon);
        }
    }

    public void Dodge() {
        if(isAlready) return;

        DodgeAction();
        SkillGaugeRefresh();
    }

    public void Attack() {
        if(isAlready) return;

        AttackAction();
        SkillGaugeRefresh();
    }

    public void Skill() {
        if(!isAlready) return;

        SkillAction();
        nowCount = 0;
        isAlready = false;
        SkillGaugeRefresh();
    }

    private void SkillGaugeRefresh() {
        if(UIGameManager.Instance) {
            // With actionCount 5 and nowCount 3 the fill is 0.6; the float cast keeps integer
            // division from flooring it to 0.
            UIGameManager.Instance.skillGauge.SetFillAmount((float)nowCount / actionCount);
        }
    }

    protected virtual void DodgeAction() {}
    protected virtual void AttackAction() {}
    protected virtual void SkillAction() {}
}
