/// <summary>
/// Defines one enemy's fight scripts by overriding the difficulty hooks of EnemyController. Each
/// Level...Attack method appends a fixed run of ActionStruct steps to the inherited actionQueue,
/// and each step pairs an action method with the EAttackRange it covers. Idle and Ready steps carry
/// NONE, and strike steps carry LEFT, RIGHT or MIDDLE. A Pattern step does not strike by itself: it
/// fires an animation trigger and pushes arrow hints onto the UI arrow grid for the strikes queued
/// right after it, so a pattern and the entries that follow it have to be edited together.
/// </summary>
public class BallBlueController : EnemyController
{
    /// <summary>
    /// Easy script of 12 steps: two idles, a left wind-up and strike, three idles, then two right
    /// strikes with one idle between them. Each strike here has its Ready step just before it. The
    /// method only calls Enqueue, so anything already in actionQueue stays ahead of these steps.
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
    /// Normal script of 17 steps: one strike on each side, each with a Ready step and an idle
    /// between, then a down strike on MIDDLE and two idles. After that comes Pattern01 and a
    /// three-hit combo with no Ready steps between the hits.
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
        // Pattern01 adds arrows in the order LEFT, RIGHT, LEFT, and the next three entries strike
        // in that same order. Changing one side without the other makes the hints disagree with
        // the attacks.
        actionQueue.Enqueue(new ActionStruct(Pattern01, EAttackRange.NONE));
        actionQueue.Enqueue(new ActionStruct(LeftAttack, EAttackRange.ATTACK_LEFT));
        actionQueue.Enqueue(new ActionStruct(RightAttack, EAttackRange.ATTACK_RIGHT));
        actionQueue.Enqueue(new ActionStruct(LeftAttack, EAttackRange.ATTACK_LEFT));
        actionQueue.Enqueue(new ActionStruct(Idle, EAttackRange.NONE));
        actionQueue.Enqueue(new ActionStruct(Idle, EAttackRange.NONE));
    }

    /// <summary>
    /// Hard script of 27 steps: Ready and strike pairs that include two back-to-back down strikes
    /// twice, plus a four-hit combo opened by Pattern02.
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
        // Pattern02 adds arrows in the order LEFT, MIDDLE, RIGHT, MIDDLE, and these must match the
        // four strikes queued next. DownAttack counts as ATTACK_MIDDLE here.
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
    /// Queued as a step by LevelNormalAttack. It plays the pattern animation, sets the enemy's
    /// state to LEFT and adds three arrows in the order the combo strikes. It adds no queue entries
    /// itself, because the strikes come from the level script that queued it.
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
    /// Makes the same kind of calls as Pattern01 but adds four arrows for the Hard combo. The
    /// number and order of the arrows must match the four attack entries after Pattern02 in
    /// LevelHardAttack.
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
    /// Moves the model to a fixed local offset of 3.23 on Y relative to its parent, with X and Z at
    /// zero. Any earlier local position is replaced, not added to.
    /// </summary>
    protected override void SpriteBeforeCutting()
    {
        modelTrans.localPosition = new UnityEngine.Vector3(0, 3.23f, 0);
    }
}
