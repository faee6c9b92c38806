/*
 * Weapon skill charged one step per attack; firing it heals the player by 1.
 */
using UnityEngine;

public class Skill_Heal : WeaponSkill
{
    protected override void SkillAction()
    {
        PlayerController.Instance.Heal(1);
    }

    protected override void AttackAction()
    {
        nowCount++;
        if(nowCount == actionCount) {
            isAlready = true; 
        }
    }
}
