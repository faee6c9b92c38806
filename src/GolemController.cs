/*
 * Scripts a golem enemy by filling the inherited actionQueue with ActionStruct entries, each
 * pairing one of its action methods with the EAttackRange that action covers. There is one fixed
 * script for each difficulty level. Most attacks come after a matching Ready entry that has range
 * NONE. The three Pattern methods set an enemy trigger and state and push a run of arrows onto the
 * UI arrow grid. The queue entries right after each Pattern entry repeat those arrows in the same
 * order with matching attacks.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The golem has no fields of its own, so every step it takes comes from the entries it enqueues
/// into the base class's actionQueue.
/// </summary>
public class GolemController : EnemyController
{

    /// <summary>
    /// The easy script enqueues 34 entries. Every attack here comes right after its matching Ready
    /// entry. Most of them are DownAttack on ATTACK_MIDDLE, and the script uses no Pattern entries.
    /// </summary>
    protected override void LevelEasyAttack()
    {
        actionQueue.Enqueue(new ActionStruct(Idle, EAttackRange.NONE));
        actionQueue.Enqueue(new ActionStruct(Idle, EAttackRange.NONE));
        actionQueue.Enqueue(new ActionStruct(DownReady, EAttackRange.NONE));
        actionQueue.Enqueue(new ActionStruct(DownAttack, EAttackRange.ATTACK_MIDDLE));
        actionQueue.Enqueue(new ActionStruct(Idle, EAttackRange.NONE));
        actionQueue.Enqueue(new ActionStruct(DownReady, EAttackRange.NONE));
        actionQueue.Enqueue(new ActionStruct(DownAttack, EAttackRange.ATTACK_MIDDLE));
        actionQueue.Enqueue(new ActionStruct(Idle, EAttackRange.NONE));
        actionQueue.Enqueue(new ActionStruct(Idle, EAttackRange.NONE));
        actionQueue.Enqueue(new ActionStruct(DownReady, EAttackRange.NONE));
        actionQueue.Enqueue(new ActionStruct(DownAttack, EAttackRange.ATTACK_MIDDLE));
        actionQueue.Enqueue(new ActionStruct(Idle, EAttackRange.NONE));
        actionQueue.Enqueue(new ActionStruct(DownReady, EAttackRange.NONE));
        actionQueue.Enqueue(new ActionStruct(DownAttack, EAttackRange.ATTACK_MIDDLE));
        actionQueue.Enqueue(new ActionStruct(Idle, EAttackRange.NONE));

        // The second block repeats the middle rhythm of the first block, which has 15 entries. It
        // opens with the one left attack in this script and has 17 entries.
        actionQueue.Enqueue(new ActionStruct(LeftReady, EAttackRange.NONE));
        actionQueue.Enqueue(new ActionStruct(LeftAttack, EAttackRange.ATTACK_LEFT));
        actionQueue.Enqueue(new ActionStruct(Idle, EAttackRange.NONE));
        actionQueue.Enqueue(new ActionStruct(Idle, EAttackRange.NONE));
        actionQueue.Enqueue(new ActionStruct(DownReady, EAttackRange.NONE));
        actionQueue.Enqueue(new ActionStruct(DownAttack, EAttackRange.ATTACK_MIDDLE));
        actionQueue.Enqueue(new ActionStruct(Idle, EAttackRange.NONE));
        actionQueue.Enqueue(new ActionStruct(DownReady, EAttackRange.NONE));
        actionQueue.Enqueue(new ActionStruct(DownAttack, EAttackRange.ATTACK_MIDDLE));
        actionQueue.Enqueue(new ActionStruct(Idle, EAttackRange.NONE));
        actionQueue.Enqueue(new ActionStruct(Idle, EAttackRange.NONE));
        actionQueue.Enqueue(new ActionStruct(DownReady, EAttackRange.NONE));
        actionQueue.Enqueue(new ActionStruct(DownAttack, EAttackRange.ATTACK_MIDDLE));
        actionQueue.Enqueue(new ActionStruct(Idle, EAttackRange.NONE));
        actionQueue.Enqueue(new ActionStruct(DownReady, EAttackRange.NONE));
        actionQueue.Enqueue(new ActionStruct(DownAttack, EAttackRange.ATTACK_MIDDLE));
        actionQueue.Enqueue(new ActionStruct(Idle, EAttackRange.NONE));

        // The script ends on its only right attack, with no Idle after it. Anything enqueued next
        // follows straight on.
        actionQueue.Enqueue(new ActionStruct(RightReady, EAttackRange.NONE));
        actionQueue.Enqueue(new ActionStruct(RightAttack, EAttackRange.ATTACK_RIGHT));
    }

    /// <summary>
    /// The normal script has 17 entries. It chains a right and a left attack back to back, then
    /// leads into Pattern01.
    /// </summary>
    protected override void LevelNormalAttack()
    {
        actionQueue.Enqueue(new ActionStruct(Idle, EAttackRange.NONE));
        actionQueue.Enqueue(new ActionStruct(RightReady, EAttackRange.NONE));
        actionQueue.Enqueue(new ActionStruct(RightAttack, EAttackRange.ATTACK_RIGHT));
        actionQueue.Enqueue(new ActionStruct(LeftReady, EAttackRange.NONE));
        actionQueue.Enqueue(new ActionStruct(LeftAttack, EAttackRange.ATTACK_LEFT));
        actionQueue.Enqueue(new ActionStruct(Idle, EAttackRange.NONE));
        actionQueue.Enqueue(new ActionStruct(Idle, EAttackRange.NONE));
        actionQueue.Enqueue(new ActionStruct(DownReady, EAttackRange.NONE));
        actionQueue.Enqueue(new ActionStruct(DownAttack, EAttackRange.ATTACK_MIDDLE));
        actionQueue.Enqueue(new ActionStruct(Idle, EAttackRange.NONE));
        actionQueue.Enqueue(new ActionStruct(Idle, EAttackRange.NONE));
        actionQueue.Enqueue(new ActionStruct(Idle, EAttackRange.NONE));
        // Pattern01 adds three ATTACK_MIDDLE arrows to the grid. The three DownAttack entries
        // after it match those arrows one for one and have no Ready entries between them.
        actionQueue.Enqueue(new ActionStruct(Pattern01, EAttackRange.NONE));
        actionQueue.Enqueue(new ActionStruct(DownAttack, EAttackRange.ATTACK_MIDDLE));
        actionQueue.Enqueue(new ActionStruct(DownAttack, EAttackRange.ATTACK_MIDDLE));
        actionQueue.Enqueue(new ActionStruct(DownAttack, EAttackRange.ATTACK_MIDDLE));
        actionQueue.Enqueue(new ActionStruct(Idle, EAttackRange.NONE));
    }

    /// <summary>
    /// The hard script has 32 entries and uses two Pattern entries. Each Pattern entry is followed
    /// by unbroken attacks with no Ready steps, which match the arrows that Pattern puts on the
    /// grid.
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
        // Pattern02's arrows run right, middle, middle, right. The next four entries use the same
        // order: RightAttack, DownAttack, DownAttack, RightAttack.
        actionQueue.Enqueue(new ActionStruct(Pattern02, EAttackRange.NONE));
        actionQueue.Enqueue(new ActionStruct(RightAttack, EAttackRange.ATTACK_RIGHT));
        actionQueue.Enqueue(new ActionStruct(DownAttack, EAttackRange.ATTACK_MIDDLE));
        actionQueue.Enqueue(new ActionStruct(DownAttack, EAttackRange.ATTACK_MIDDLE));
        actionQueue.Enqueue(new ActionStruct(RightAttack, EAttackRange.ATTACK_RIGHT));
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
        // Pattern03's arrows run left, left, right, right. The last four entries follow that
        // order, so the script ends with RightAttack.
        actionQueue.Enqueue(new ActionStruct(Pattern03, EAttackRange.NONE));
        actionQueue.Enqueue(new ActionStruct(LeftAttack, EAttackRange.ATTACK_LEFT));
        actionQueue.Enqueue(new ActionStruct(LeftAttack, EAttackRange.ATTACK_LEFT));
        actionQueue.Enqueue(new ActionStruct(RightAttack, EAttackRange.ATTACK_RIGHT));
        actionQueue.Enqueue(new ActionStruct(RightAttack, EAttackRange.ATTACK_RIGHT));
    }

    /// <summary>
    /// The pattern itself is queued with range NONE. Its hits come from the queued entries that
    /// follow it, and those line up with the arrows added here.
    /// </summary>
    protected override void Pattern01()
    {
        // Sets the trigger before the state. Both calls run in the same action, before any of the
        // following queued attacks.
        enemy.SetTrigger("Pattern01");
        enemy.SetState(EState.LEFT);

        // Adds the arrows in the same order as the attacks that follow in the normal script. If
        // this order or count changes, those queue entries must change too.
        UIGameManager.Instance.arrowGrid.AddArrowLeft(EAttackRange.ATTACK_MIDDLE);
        UIGameManager.Instance.arrowGrid.AddArrowLeft(EAttackRange.ATTACK_MIDDLE);
        UIGameManager.Instance.arrowGrid.AddArrowLeft(EAttackRange.ATTACK_MIDDLE);
    }

    /// <summary>
    /// Uses the same trigger string and state as Pattern01 but adds a different arrow sequence,
    /// with four arrows instead of three.
    /// </summary>
    protected override void Pattern02()
    {
        enemy.SetTrigger("Pattern01");
        enemy.SetState(EState.LEFT);

        // Four arrows: right, middle, middle, right. Their order matches the RightAttack,
        // DownAttack, DownAttack, RightAttack entries after Pattern02 in the hard script.
        UIGameManager.Instance.arrowGrid.AddArrowLeft(EAttackRange.ATTACK_RIGHT);
        UIGameManager.Instance.arrowGrid.AddArrowLeft(EAttackRange.ATTACK_MIDDLE);
        UIGameManager.Instance.arrowGrid.AddArrowLeft(EAttackRange.ATTACK_MIDDLE);
        UIGameManager.Instance.arrowGrid.AddArrowLeft(EAttackRange.ATTACK_RIGHT);
    }

    /// <summary>
    /// Uses its own trigger string and adds only left and right arrows, with no middle ones.
    /// </summary>
    protected override void Pattern03()
    {
        enemy.SetTrigger("Pattern03");
        enemy.SetState(EState.LEFT);

        // Two ATTACK_LEFT arrows, then two ATTACK_RIGHT arrows. This matches the final four
        // entries of the hard script, which are two LeftAttack and then two RightAttack.
        UIGameManager.Instance.arrowGrid.AddArrowLeft(EAttackRange.ATTACK_LEFT);
        UIGameManager.Instance.arrowGrid.AddArrowLeft(EAttackRange.ATTACK_LEFT);
        UIGameManager.Instance.arrowGrid.AddArrowLeft(EAttackRange.ATTACK_RIGHT);
        UIGameManager.Instance.arrowGrid.AddArrowLeft(EAttackRange.ATTACK_RIGHT);
    }
}
