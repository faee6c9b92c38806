/// <summary>
/// Gives a second enemy its difficulty scripts by filling the inherited actionQueue with
/// ActionStruct steps. Each step pairs an action method with the range it threatens, and
/// non-striking steps carry NONE. Only the Easy script differs from BallBlueController: it opens on
/// the right side instead of the left. The Normal and Hard scripts, both patterns and the sprite
/// offset match that class step for step. Pattern methods set the animation, the state and the UI
/// arrows for the combo entries queued after them, so the two have to change together.
/// </summary>
public class BallRedController : EnemyController
{
    /// <summary>
    /// Easy script of 12 steps, in mirror order to the blue enemy: two idles, two right strikes
    /// split by one idle, two idles, one left strike, then a closing idle. Each strike follows its
    /// own Ready step.
    /// </summary>
    protected override void LevelEasyAttack()
    {
        actionQueue.Enqueue(new ActionStruct(Idle, EAttackRange.NONE));
        actionQueue.Enqueue(new ActionStruct(Idle, EAttackRange.NONE));
        actionQueue.Enqueue(new ActionStruct(RightReady, EAttackRange.NONE));
        actionQueue.Enqueue(new ActionStruct(RightAttack, EAttackRange.ATTACK_RIGHT));
        actionQueue.Enqueue(new ActionStruct(Idle, EAttackRange.NONE));
        actionQueue.Enqueue(new ActionStruct(RightReady, EAttackRange.NONE));
        actionQueue.Enqueue(new ActionStruct(RightAttack, EAttackRange.ATTACK_RIGHT));
        actionQueue.Enqueue(new ActionStruct(Idle, EAttackRange.NONE));
        actionQueue.Enqueue(new ActionStruct(Idle, EAttackRange.NONE));
        actionQueue.Enqueue(new ActionStruct(LeftReady, EAttackRange.NONE));
        actionQueue.Enqueue(new ActionStruct(LeftAttack, EAttackRange.ATTACK_LEFT));
        actionQueue.Enqueue(new ActionStruct(Idle, EAttackRange.NONE));
    }

    /// <summary>
    /// Normal script of 17 steps: left, right and down strikes, each with a Ready step and
    /// separated by idles, then Pattern01 followed by three strikes in a row.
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
        // The three entries after Pattern01 go LEFT, RIGHT, LEFT, which is the same order as the
        // arrows that Pattern01 pushes to the grid.
        actionQueue.Enqueue(new ActionStruct(Pattern01, EAttackRange.NONE));
        actionQueue.Enqueue(new ActionStruct(LeftAttack, EAttackRange.ATTACK_LEFT));
        actionQueue.Enqueue(new ActionStruct(RightAttack, EAttackRange.ATTACK_RIGHT));
        actionQueue.Enqueue(new ActionStruct(LeftAttack, EAttackRange.ATTACK_LEFT));
        actionQueue.Enqueue(new ActionStruct(Idle, EAttackRange.NONE));
        actionQueue.Enqueue(new ActionStruct(Idle, EAttackRange.NONE));
    }

    /// <summary>
    /// Hard script of 27 steps. Down strikes come in back-to-back pairs twice, and the middle
    /// section is a four-hit combo announced by Pattern02.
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
        // The four strikes queued after Pattern02 go LEFT, MIDDLE, RIGHT, MIDDLE, in step with its
        // arrows. DownAttack is the MIDDLE hit.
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
    /// Sets the animation trigger, sets the enemy's state to LEFT and appends three arrows to the
    /// shared grid. The arrows are added in strike order, so the first arrow matches the first
    /// combo hit.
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
    /// Adds four arrows instead of three, for the Hard combo. If a hit is added to or removed from
    /// LevelHardAttack after Pattern02, the arrow list here needs the same change.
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
    /// Sets the model's local position to (0, 3.23, 0), so the model always lands at the same place
    /// relative to its parent whatever its position was before.
    /// </summary>
    protected override void SpriteBeforeCutting()
    {
        modelTrans.localPosition = new UnityEngine.Vector3(0, 3.23f, 0);
    }
}
