/*
 * Defines the eye enemy's scripted attack sequences for three difficulty levels by filling the
 * inherited action queue with ActionStruct entries, each pairing an action method with the attack
 * range it covers. Idle and ready steps carry NONE, and each attack carries the side it strikes,
 * with down attacks mapped to ATTACK_MIDDLE. The two pattern actions fire an animation trigger,
 * set the enemy to the LEFT state and add a run of arrows to the arrow grid whose sides match the
 * attacks queued right after them.
 */
using UnityEngine;

public class EyeController : EnemyController
{
    /// <summary>
    /// Queues 12 entries: two idles, a left ready and attack, three idles, then two right
    /// ready-and-attack pairs separated by one idle.
    /// </summary>
    protected override void LevelEasyAttack()
    {
        actionQueue.Enqueue(new ActionStruct(Idle, EAttackRange.NONE));
        actionQueue.Enqueue(new ActionStruct(Idle, EAttackRange.NONE));
        actionQueue.Enqueue(new ActionStruct(LeftReady, EAttackRange.NONE));
        actionQueue.Enqueue(new ActionStruct(LeftAttack, EAttackRange.ATTACK_LEFT));
        actionQueue.Enqueue(new ActionStruct(Idle, EAttackRange.NONE));
        actionQueue.Enqueue(new ActionStruct(Idle, EAttackRange.NONE));
        actionQueue.Enqueue(new ActionStruct(Idle, EAttackRange.NONE));
        actionQueue.Enqueue(new ActionStruct(RightReady, EAttackRange.NONE));
        actionQueue.Enqueue(new ActionStruct(RightAttack, EAttackRange.ATTACK_RIGHT));
        actionQueue.Enqueue(new ActionStruct(Idle, EAttackRange.NONE));
        actionQueue.Enqueue(new ActionStruct(RightReady, EAttackRange.NONE));
        actionQueue.Enqueue(new ActionStruct(RightAttack, EAttackRange.ATTACK_RIGHT));
    }

    /// <summary>
    /// Queues 17 entries; a left, right and down attack each get their own ready step, and
    /// Pattern01 is then followed by left, right and left attacks with no ready steps between them.
    /// </summary>
    protected override void LevelNormalAttack()
    {
        actionQueue.Enqueue(new ActionStruct(Idle, EAttackRange.NONE));
        actionQueue.Enqueue(new ActionStruct(LeftReady, EAttackRange.NONE));
        actionQueue.Enqueue(new ActionStruct(LeftAttack, EAttackRange.ATTACK_LEFT));
        actionQueue.Enqueue(new ActionStruct(Idle, EAttackRange.NONE));
        actionQueue.Enqueue(new ActionStruct(RightReady, EAttackRange.NONE));
        actionQueue.Enqueue(new ActionStruct(RightAttack, EAttackRange.ATTACK_RIGHT));
        actionQueue.Enqueue(new ActionStruct(Idle, EAttackRange.NONE));
        actionQueue.Enqueue(new ActionStruct(DownReady, EAttackRange.NONE));
        actionQueue.Enqueue(new ActionStruct(DownAttack, EAttackRange.ATTACK_MIDDLE));
        actionQueue.Enqueue(new ActionStruct(Idle, EAttackRange.NONE));
        actionQueue.Enqueue(new ActionStruct(Idle, EAttackRange.NONE));
        // The arrows Pattern01 adds (left, right, left) match the three attacks queued below it,
        // one for one and in the same order.
        actionQueue.Enqueue(new ActionStruct(Pattern01, EAttackRange.NONE));
        actionQueue.Enqueue(new ActionStruct(LeftAttack, EAttackRange.ATTACK_LEFT));
        actionQueue.Enqueue(new ActionStruct(RightAttack, EAttackRange.ATTACK_RIGHT));
        actionQueue.Enqueue(new ActionStruct(LeftAttack, EAttackRange.ATTACK_LEFT));
        actionQueue.Enqueue(new ActionStruct(Idle, EAttackRange.NONE));
        actionQueue.Enqueue(new ActionStruct(Idle, EAttackRange.NONE));
    }

    /// <summary>
    /// Queues 27 entries, the longest of the three levels, and adds back-to-back down attacks, each
    /// with its own ready step.
    /// </summary>
    protected override void LevelHardAttack()
    {
        actionQueue.Enqueue(new ActionStruct(Idle, EAttackRange.NONE));
        actionQueue.Enqueue(new ActionStruct(LeftReady, EAttackRange.NONE));
        actionQueue.Enqueue(new ActionStruct(LeftAttack, EAttackRange.ATTACK_LEFT));
        actionQueue.Enqueue(new ActionStruct(RightReady, EAttackRange.NONE));
        actionQueue.Enqueue(new ActionStruct(RightAttack, EAttackRange.ATTACK_RIGHT));
        actionQueue.Enqueue(new ActionStruct(Idle, EAttackRange.NONE));
        actionQueue.Enqueue(new ActionStruct(DownReady, EAttackRange.NONE));
        actionQueue.Enqueue(new ActionStruct(DownAttack, EAttackRange.ATTACK_MIDDLE));
        actionQueue.Enqueue(new ActionStruct(DownReady, EAttackRange.NONE));
        actionQueue.Enqueue(new ActionStruct(DownAttack, EAttackRange.ATTACK_MIDDLE));
        // Pattern02 adds arrows left, middle, right, middle, matching the four attacks queued
        // after it in the same order.
        actionQueue.Enqueue(new ActionStruct(Pattern02, EAttackRange.NONE));
        actionQueue.Enqueue(new ActionStruct(LeftAttack, EAttackRange.ATTACK_LEFT));
        actionQueue.Enqueue(new ActionStruct(DownAttack, EAttackRange.ATTACK_MIDDLE));
        actionQueue.Enqueue(new ActionStruct(RightAttack, EAttackRange.ATTACK_RIGHT));
        actionQueue.Enqueue(new ActionStruct(DownAttack, EAttackRange.ATTACK_MIDDLE));
        actionQueue.Enqueue(new ActionStruct(Idle, EAttackRange.NONE));
        actionQueue.Enqueue(new ActionStruct(Idle, EAttackRange.NONE));
        actionQueue.Enqueue(new ActionStruct(Idle, EAttackRange.NONE));
        actionQueue.Enqueue(new ActionStruct(DownReady, EAttackRange.NONE));
        actionQueue.Enqueue(new ActionStruct(DownAttack, EAttackRange.ATTACK_MIDDLE));
        actionQueue.Enqueue(new ActionStruct(DownReady, EAttackRange.NONE));
        actionQueue.Enqueue(new ActionStruct(DownAttack, EAttackRange.ATTACK_MIDDLE));
        actionQueue.Enqueue(new ActionStruct(Idle, EAttackRange.NONE));
        actionQueue.Enqueue(new ActionStruct(RightReady, EAttackRange.NONE));
        actionQueue.Enqueue(new ActionStruct(RightAttack, EAttackRange.ATTACK_RIGHT));
        actionQueue.Enqueue(new ActionStruct(LeftReady, EAttackRange.NONE));
        actionQueue.Enqueue(new ActionStruct(LeftAttack, EAttackRange.ATTACK_LEFT));
    }

    /// <summary>
    /// Adds three arrows in order left, right, left; changing their order or count would stop them
    /// matching the attacks LevelNormalAttack queues after this entry.
    /// </summary>
    protected override void Pattern01()
    {
        enemy.SetTrigger("Pattern01");
        enemy.SetState(EState.LEFT);
        UIGameManager.Instance.arrowGrid.AddArrowLeft(EAttackRange.ATTACK_LEFT);
        UIGameManager.Instance.arrowGrid.AddArrowLeft(EAttackRange.ATTACK_RIGHT);
        UIGameManager.Instance.arrowGrid.AddArrowLeft(EAttackRange.ATTACK_LEFT);
    }

    /// <summary>
    /// Same setup as Pattern01 but with four arrows, whose order must stay in step with the attacks
    /// queued after Pattern02 in LevelHardAttack.
    /// </summary>
    protected override void Pattern02()
    {
        enemy.SetTrigger("Pattern01");
        enemy.SetState(EState.LEFT);
        UIGameManager.Instance.arrowGrid.AddArrowLeft(EAttackRange.ATTACK_LEFT);
        UIGameManager.Instance.arrowGrid.AddArrowLeft(EAttackRange.ATTACK_MIDDLE);
        UIGameManager.Instance.arrowGrid.AddArrowLeft(EAttackRange.ATTACK_RIGHT);
        UIGameManager.Instance.arrowGrid.AddArrowLeft(EAttackRange.ATTACK_MIDDLE);
    }

    /// <summary>
    /// Sets an absolute local position with x and z at zero, so any earlier local offset of the
    /// model is overwritten.
    /// </summary>
    protected override void SpriteBeforeCutting()
    {
        modelTrans.localPosition = new Vector3(0f, 3.23f, 0f);
    }
}
