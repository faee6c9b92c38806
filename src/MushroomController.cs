/*
 * Scripts a mushroom enemy's fights. Each difficulty method appends a fixed list of ActionStruct
 * entries to the inherited actionQueue, and each entry pairs an action method with the attack
 * range it covers, NONE for non-attacks. Outside the combos, every attack directly follows its
 * matching Ready step, and Idle entries space the attacks apart. A pattern entry sets the
 * "Pattern01" trigger and the LEFT state, then pushes one arrow for each attack queued right after
 * it. The arrows and those attack entries must stay in the same order.
 */
using UnityEngine;

public class MushroomController : EnemyController
{
    /// <summary>
    /// Easy queues ten entries: single middle, right and left attacks, each preceded by one or two
    /// Idles.
    /// </summary>
    protected override void LevelEasyAttack()
    {
        actionQueue.Enqueue(new ActionStruct(Idle, EAttackRange.NONE));
        actionQueue.Enqueue(new ActionStruct(DownReady, EAttackRange.NONE));
        actionQueue.Enqueue(new ActionStruct(DownAttack, EAttackRange.ATTACK_MIDDLE));

        actionQueue.Enqueue(new ActionStruct(Idle, EAttackRange.NONE));
        actionQueue.Enqueue(new ActionStruct(Idle, EAttackRange.NONE));
        actionQueue.Enqueue(new ActionStruct(RightReady, EAttackRange.NONE));
        actionQueue.Enqueue(new ActionStruct(RightAttack, EAttackRange.ATTACK_RIGHT));

        actionQueue.Enqueue(new ActionStruct(Idle, EAttackRange.NONE));
        actionQueue.Enqueue(new ActionStruct(LeftReady, EAttackRange.NONE));
        actionQueue.Enqueue(new ActionStruct(LeftAttack, EAttackRange.ATTACK_LEFT));
    }

    /// <summary>
    /// Normal queues seventeen entries: single left, right and middle attacks, then the Pattern01
    /// combo, ending on two Idles.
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
        // The next three attacks (left, right, left) run without Ready steps and match the three
        // arrows Pattern01 adds.
        actionQueue.Enqueue(new ActionStruct(Pattern01, EAttackRange.NONE));
        actionQueue.Enqueue(new ActionStruct(LeftAttack, EAttackRange.ATTACK_LEFT));
        actionQueue.Enqueue(new ActionStruct(RightAttack, EAttackRange.ATTACK_RIGHT));
        actionQueue.Enqueue(new ActionStruct(LeftAttack, EAttackRange.ATTACK_LEFT));
        actionQueue.Enqueue(new ActionStruct(Idle, EAttackRange.NONE));
        actionQueue.Enqueue(new ActionStruct(Idle, EAttackRange.NONE));
    }

    /// <summary>
    /// Hard queues twenty-seven entries. Right follows left with no Idle between, and two middles
    /// come before the Pattern02 combo. After three Idles come two more middles and a
    /// right-then-left close.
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
        // Pattern02 adds arrows left, middle, right, middle, the same order as the four attacks
        // queued after it.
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
    /// Keep these arrows in the same order as the left, right, left attacks queued after Pattern01
    /// in LevelNormalAttack.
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
    /// Uses the same trigger and LEFT state as Pattern01, but queues four arrows for the
    /// four-attack combo in LevelHardAttack.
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
    /// Moves the model to a fixed local offset on the vertical axis before the cut, whatever its
    /// position was.
    /// </summary>
    protected override void SpriteBeforeCutting()
    {
        modelTrans.localPosition = new Vector3(0, 3.23f, 0);
    }
}
