/*
 * Weapon skill charged by dodges instead of attacks; firing it freezes the enemy using the
 * serialized freezeValue, 3 by default.
 */
using UnityEngine;

public class Skill_Ice : WeaponSkill
{
    [SerializeField] private int freezeValue = 3;
    protected override void SkillAction()
    {
        EnemyController.Instance.Freeze(freezeValue);
    }
    protected override void DodgeAction()
    {
        nowCount++;
        if(nowCount == actionCount) {
            isAlready = true; 
        }
    }
}
