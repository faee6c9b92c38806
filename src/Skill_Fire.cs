/*
 * Weapon skill charged one step per attack; firing it applies fire damage over time with value 5
 * to the enemy.
 */
using UnityEngine;

public class Skill_Fire : WeaponSkill
{
    protected override void SkillAction()
    {
        EnemyController.Instance.FireDotDamage(5);
    }

    protected override void AttackAction()
    {
        nowCount++;
        if(nowCount == actionCount) {
            isAlready = true; 
        }
    }
}
