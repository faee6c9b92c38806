/*
 * Weapon skill charged one step per attack; once nowCount hits actionCount, firing it gives a
 * critical buff of 5.
 */
using UnityEngine;

public class Skill_Critical : WeaponSkill
{
    protected override void SkillAction()
    {
        PlayerController.Instance.CriticalBuff(5);
    }

    protected override void AttackAction()
    {
        nowCount++;
        if (nowCount == actionCount)
        {
            isAlready = true;
        }
    }
}
