/*
 * Weapon skill charged one step per attack; when armed and fired, it starts the player's fever
 * time.
 */
using UnityEngine;

public class Skill_Fever : WeaponSkill
{
    protected override void SkillAction()
    {
        PlayerController.Instance.FEVERTIME();
    }

    protected override void AttackAction()
    {
        nowCount++;
        if(nowCount == actionCount) {
            isAlready = true; 
        }
    }

}
