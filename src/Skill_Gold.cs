/*
 * Weapon skill charged by attacks. Firing it adds 3 or 4 coins, since integer Random.Range
 * excludes 5, and bumps the gold UI when one exists.
 */
using UnityEngine;

public class Skill_Gold : WeaponSkill
{

    protected override void SkillAction()
    {
        PlayerInfo.Instance.AddCoin(Random.Range(3, 5));
        if(UIGameManager.Instance) {
            UIGameManager.Instance.AddGold();        
        }
    }

    protected override void AttackAction()
    {
        nowCount++;
        if(nowCount == actionCount) {
            isAlready = true; 
        }
    }
}
