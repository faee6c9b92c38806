/*
 * Drives one enemy in a beat-driven fight. An outside caller invokes Action once per beat; Action
 * runs and removes the next queued step, which pairs an animation or effect with the lane it
 * threatens, and refills the queue from a level-chosen pattern when it is empty. Hit handles
 * sound, flash, shake and damage. The Health die event starts a slow-motion death that either ends
 * the game or, in infinity mode, ramps time back and deactivates the enemy. Freeze skips beats and
 * FireDotDamage deals one damage per second; Awake must cache components before OnEnable and Start
 * use them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class EnemyController : MonoBehaviour
{
	/// <summary>
	/// One queued beat: the step to run and the lane copied into nowAttackRange once it has run,
	/// where NONE marks windup or idle beats.
	/// </summary>
	public struct ActionStruct
	{
		public Action action;

		public EAttackRange attackRange;

		public ActionStruct(Action action, EAttackRange att)
		{
			this.action = action;
			attackRange = att;
		}
	}

	/// <summary>
	/// Overwritten by each Awake, so with several enemies the last one awakened wins.
	/// </summary>
	public static EnemyController Instance;

	[HideInInspector]
	public LifeObject enemy;

	[HideInInspector]
	public Health health;

	[HideInInspector]
	public int damage = 1;

	/// <summary>
	/// Consumed one entry per Action call and refilled by RequestAttack only when empty.
	/// </summary>
	public Queue<ActionStruct> actionQueue = new Queue<ActionStruct>();

	[SerializeField]
	protected Transform modelTrans;

	[SerializeField]
	protected GameObject leftReadyEffect;

	[SerializeField]
	protected GameObject leftAttackEffect;

	[SerializeField]
	protected GameObject rightReadyEffect;

	[SerializeField]
	protected GameObject rightAttackEffect;

	[SerializeField]
	protected GameObject[] downReadyEffect;

	[SerializeField]
	protected GameObject[] downAttackEffect;

	/// <summary>
	/// Lane the current beat threatens; death and Freeze reset it to NONE.
	/// </summary>
	public EAttackRange nowAttackRange;

	[SerializeField]
	private SpriteRenderer[] spriteRenderer;

	/// <summary>
	/// Kept hidden until the death coroutine and excluded from the hit flash.
	/// </summary>
	[SerializeField]
	private SpriteRenderer oriSpriteRenderer;

	private const float dieTimeScale = 0.3f;

	private float prevPlayerAnimSpeed;

	/// <summary>
	/// Beats still to skip; Freeze adds to it and Action counts it down.
	/// </summary>
	private int freezeCount;

	/// <summary>
	/// One-damage ticks still pending for the fire coroutine.
	/// </summary>
	private int fireDotCount;

	/// <summary>
	/// Selects the pattern in RequestAttack; NORMAL unless SetLevel changes it.
	/// </summary>
	private EStageLevel enemyLevel = EStageLevel.NORMAL;

	protected virtual void Awake()
	{
		Instance = this;
		enemy = GetComponent<LifeObject>();
		health = GetComponent<Health>();
		// Found by child name, so a serialized value is replaced; it is the shake target in Hit.
		modelTrans = transform.Find("Model");
		spriteRenderer = GetComponentsInChildren<SpriteRenderer>();
		if (oriSpriteRenderer)
		{
			oriSpriteRenderer.enabled = false;
		}
	}

	private void Start()
	{
		RequestAttack();
	}

	public void Action()
	{
		// Frozen beats use up freezeCount and leave the queue untouched. For example, after
		// Freeze(2), the next two calls only count down, and the call that reaches zero hides the
		// freeze object.
		if (freezeCount > 0)
		{
			freezeCount--;
			if (freezeCount <= 0)
			{
				GameManager.Instance.freezeObj.SetActive(false);
			}
		}
		else
		{
			// An inactive or dead enemy neither advances nor refills its queue.
			if (!gameObject.activeSelf || health.isDie)
			{
				return;
			}
			if (actionQueue.Count > 0)
			{
				enemy.ResetTrigger("Rhythm");
				ActionStruct actionStruct = actionQueue.Peek();
				if (actionStruct.action != null)
				{
					actionStruct.action();
				}
				// The lane is set after the step runs, so it describes the beat just played.
				nowAttackRange = actionStruct.attackRange;
				actionQueue.Dequeue();
			}
			else
			{
				// Refill, then recurse once. Each pattern here enqueues at least seven entries, so
				// the recursive call plays the first of them on this same beat.
				RequestAttack();
				Action();
			}
		}
	}

	protected virtual void OnEnable()
	{
		// Relies on Awake having set health, since Awake runs before OnEnable.
		health.dieAction += DieAction;
	}

	public void StandUp()
	{
	}

	public void Hit(int damage, bool critical = false)
	{
		if (health != null)
		{
			// Hits on a dead enemy do nothing at all, including the popup and Hit trigger below.
			if (health.isDie)
			{
				return;
			}
			// Without stage data the slime sound is used.
			if (PlayerInfo.Instance.SelectStageData != null)
			{
				switch (PlayerInfo.Instance.SelectStageData.enemyType)
				{
				case EEnemy.SLIME:
				case EEnemy.EYE:
					AudioManager.Instance.PlaySFX("slime_hit01");
					break;
				default:
					AudioManager.Instance.PlaySFX("enemy_hit");
					break;
				}
			}
			else
			{
				AudioManager.Instance.PlaySFX("slime_hit01");
			}
			if (spriteRenderer != null)
			{
				foreach (SpriteRenderer renderer in spriteRenderer)
				{
					if (oriSpriteRenderer != null && oriSpriteRenderer == renderer)
					{
						continue;
					}
					// DOKill before restarting the tween, so rapid hits start again from red
					// instead of running competing color tweens.
					renderer.DOKill();
					renderer.color = Color.red;
					renderer.DOColor(Color.white, 0.25f);
				}
			}
			// In practice mode a hit is visual only and health is not reduced.
			if (GameManager.Instance.gameMode != EGameMode.PRACTICE)
			{
				health.HitMe(damage);
				if (UIGameManager.Instance)
				{
					UIGameManager.Instance.SetEnemyHp(health.nowHealthPoint, health.maxHealthPoint);
				}
			}
			// Shake lasts 0.2 s with strength 0.08, vibrato 30, randomness 90, no snapping and
			// with fade-out; the callback puts the model back at its origin.
			modelTrans.DOShakePosition(0.2f, 0.08f, 30, 90f, false, true).OnComplete(delegate
			{
				modelTrans.localPosition = Vector3.zero;
			});
		}
		// The damage popup and Hit trigger also run when health is null.
		if (critical)
		{
			if (UIGameManager.Instance)
			{
				UIGameManager.Instance.HitCriticalDamageCanvas(damage);
			}
		}
		else if (UIGameManager.Instance)
		{
			UIGameManager.Instance.HitDamageCanvas(damage);
		}
		enemy.SetTrigger("Hit");
	}

	private void DieAction()
	{
		// Stops the enemy's own animation and clears its lane before the cutting sequence.
		enemy.anim.speed = 0f;
		enemy.SetState(EState.IDLE);
		nowAttackRange = EAttackRange.NONE;
		StartCoroutine(DieActionCorou());
		// Saves the player's animation speed before slowing it, so ComeBack can lerp back to it.
		prevPlayerAnimSpeed = PlayerController.Instance.ANIMSPEED;
		PlayerController.Instance.SetAnimSpeed(dieTimeScale);
		BGMManager.Instance.AUDIOSOURCE.pitch = dieTimeScale;
		// The slow-motion factor is also applied to the player animation and the BGM pitch so
		// they stay in step.
		Time.timeScale = dieTimeScale;
		// In infinity mode the run goes on: time comes back and the next stage's enemy spawns.
		if (GameManager.Instance.gameMode == EGameMode.INFINTY)
		{
			DieAction2();
			EnemySpawnManager.Instance.InfinityModeEnemyDie();
		}
		else if (UIGameManager.Instance)
		{
			UIGameManager.Instance.GameOver();
		}
	}

	private IEnumerator DieActionCorou()
	{
		// Realtime wait, so the 0.3 time scale does not stretch it: 1.4 real seconds rather than
		// about 4.7.
		yield return new WaitForSecondsRealtime(1.4f);
		Rigidbody2D rb = GetComponentInChildren<Rigidbody2D>();
		// Made dynamic so the shattered pieces can move under physics.
		rb.isKinematic = false;
		if (oriSpriteRenderer)
		{
			oriSpriteRenderer.enabled = true;
		}
		AudioManager.Instance.PlaySFX("enemy_cutting");
		SpriteBeforeCutting();
		SpriteSlicer2D.ShatterSprite(rb.gameObject, 2f);
		GameManager.Instance.ShakeCamera(4f, 0.8f);
	}

	/// <summary>
	/// Hook for subclasses, run just before the sprite is shattered.
	/// </summary>
	protected virtual void SpriteBeforeCutting()
	{
	}

	private void DieAction2()
	{
		StartCoroutine(ComeBack());
	}

	/// <summary>
	/// Ramps time scale, BGM pitch and player animation speed from 0.3 back to normal. At ratio 0.5
	/// the scale is 0.3 + 0.7 × 0.5 = 0.65. Time.deltaTime is scaled, so the 0.8 s is counted in
	/// game time and lasts longer in real time. Lerp clamps the ratio, so the last frame sets
	/// exactly 1 and prevPlayerAnimSpeed before the enemy is deactivated.
	/// </summary>
	private IEnumerator ComeBack()
	{
		float totalTime = 0f;
		float duration = 0.8f;
		while (true)
		{
			totalTime += Time.deltaTime;
			float ratio = totalTime / duration;
			float scale = Mathf.Lerp(dieTimeScale, 1f, ratio);
			BGMManager.Instance.AUDIOSOURCE.pitch = scale;
			Time.timeScale = scale;
			float animSpeed = Mathf.Lerp(dieTimeScale, prevPlayerAnimSpeed, ratio);
			PlayerController.Instance.SetAnimSpeed(animSpeed);
			if (totalTime >= duration)
			{
				break;
			}
			yield return null;
		}
		gameObject.SetActive(false);
	}

	public void IdleState()
	{
		enemy.SetTrigger("Idle");
		enemy.SetState(EState.IDLE);
	}

	/// <summary>
	/// Any level other than the three listed falls back to the easy pattern.
	/// </summary>
	private void RequestAttack()
	{
		switch (enemyLevel)
		{
		case EStageLevel.EASY:
			LevelEasyAttack();
			break;
		case EStageLevel.NORMAL:
			LevelNormalAttack();
			break;
		case EStageLevel.HARD:
			LevelHardAttack();
			break;
		default:
			LevelEasyAttack();
			break;
		}
	}

	/// <summary>
	/// Telegraphed right, left and down attacks followed by one idle beat, seven beats in all.
	/// </summary>
	protected virtual void LevelEasyAttack()
	{
		actionQueue.Enqueue(new ActionStruct(RightReady, EAttackRange.NONE));
		actionQueue.Enqueue(new ActionStruct(RightAttack, EAttackRange.ATTACK_RIGHT));
		actionQueue.Enqueue(new ActionStruct(LeftReady, EAttackRange.NONE));
		actionQueue.Enqueue(new ActionStruct(LeftAttack, EAttackRange.ATTACK_LEFT));
		actionQueue.Enqueue(new ActionStruct(DownReady, EAttackRange.NONE));
		actionQueue.Enqueue(new ActionStruct(DownAttack, EAttackRange.ATTACK_MIDDLE));
		actionQueue.Enqueue(new ActionStruct(Idle, EAttackRange.NONE));
	}

	/// <summary>
	/// Two idle beats, a telegraphed right attack, one idle beat, then a telegraphed left attack.
	/// </summary>
	protected virtual void LevelNormalAttack()
	{
		actionQueue.Enqueue(new ActionStruct(Idle, EAttackRange.NONE));
		actionQueue.Enqueue(new ActionStruct(Idle, EAttackRange.NONE));
		actionQueue.Enqueue(new ActionStruct(RightReady, EAttackRange.NONE));
		actionQueue.Enqueue(new ActionStruct(RightAttack, EAttackRange.ATTACK_RIGHT));
		actionQueue.Enqueue(new ActionStruct(Idle, EAttackRange.NONE));
		actionQueue.Enqueue(new ActionStruct(LeftReady, EAttackRange.NONE));
		actionQueue.Enqueue(new ActionStruct(LeftAttack, EAttackRange.ATTACK_LEFT));
	}

	protected virtual void LevelHardAttack()
	{
		// The integer Range excludes 3, so it yields 0, 1 or 2 and the default branch is not
		// reached.
		switch (UnityEngine.Random.Range(0, 3))
		{
		case 0:
			Attack();
			break;
		case 1:
			Attack2();
			break;
		case 2:
			Attack3();
			break;
		default:
			Attack3();
			break;
		}
	}

	/// <summary>
	/// After the Pattern01 beat come left, right and left attacks with no windup, matching the
	/// three arrows Pattern01 adds.
	/// </summary>
	private void Attack()
	{
		actionQueue.Enqueue(new ActionStruct(Idle, EAttackRange.NONE));
		actionQueue.Enqueue(new ActionStruct(LeftReady, EAttackRange.NONE));
		actionQueue.Enqueue(new ActionStruct(LeftAttack, EAttackRange.ATTACK_LEFT));
		actionQueue.Enqueue(new ActionStruct(Idle, EAttackRange.NONE));
		actionQueue.Enqueue(new ActionStruct(RightReady, EAttackRange.NONE));
		actionQueue.Enqueue(new ActionStruct(RightAttack, EAttackRange.ATTACK_RIGHT));
		actionQueue.Enqueue(new ActionStruct(Idle, EAttackRange.NONE));
		actionQueue.Enqueue(new ActionStruct(Idle, EAttackRange.NONE));
		actionQueue.Enqueue(new ActionStruct(Pattern01, EAttackRange.NONE));
		actionQueue.Enqueue(new ActionStruct(LeftAttack, EAttackRange.ATTACK_LEFT));
		actionQueue.Enqueue(new ActionStruct(RightAttack, EAttackRange.ATTACK_RIGHT));
		actionQueue.Enqueue(new ActionStruct(LeftAttack, EAttackRange.ATTACK_LEFT));
	}

	private void Attack2()
	{
		actionQueue.Enqueue(new ActionStruct(RightReady, EAttackRange.NONE));
		actionQueue.Enqueue(new ActionStruct(RightAttack, EAttackRange.ATTACK_RIGHT));
		actionQueue.Enqueue(new ActionStruct(LeftReady, EAttackRange.NONE));
		actionQueue.Enqueue(new ActionStruct(LeftAttack, EAttackRange.ATTACK_LEFT));
		actionQueue.Enqueue(new ActionStruct(Pattern01, EAttackRange.NONE));
		actionQueue.Enqueue(new ActionStruct(LeftAttack, EAttackRange.ATTACK_LEFT));
		actionQueue.Enqueue(new ActionStruct(RightAttack, EAttackRange.ATTACK_RIGHT));
		actionQueue.Enqueue(new ActionStruct(LeftAttack, EAttackRange.ATTACK_LEFT));
		actionQueue.Enqueue(new ActionStruct(Idle, EAttackRange.NONE));
	}

	private void Attack3()
	{
		actionQueue.Enqueue(new ActionStruct(RightReady, EAttackRange.NONE));
		actionQueue.Enqueue(new ActionStruct(RightAttack, EAttackRange.ATTACK_RIGHT));
		actionQueue.Enqueue(new ActionStruct(LeftReady, EAttackRange.NONE));
		actionQueue.Enqueue(new ActionStruct(LeftAttack, EAttackRange.ATTACK_LEFT));
		actionQueue.Enqueue(new ActionStruct(Pattern01, EAttackRange.NONE));
		actionQueue.Enqueue(new ActionStruct(LeftAttack, EAttackRange.ATTACK_LEFT));
		actionQueue.Enqueue(new ActionStruct(RightAttack, EAttackRange.ATTACK_RIGHT));
		actionQueue.Enqueue(new ActionStruct(LeftAttack, EAttackRange.ATTACK_LEFT));
		actionQueue.Enqueue(new ActionStruct(Idle, EAttackRange.NONE));
		actionQueue.Enqueue(new ActionStruct(Idle, EAttackRange.NONE));
		actionQueue.Enqueue(new ActionStruct(RightReady, EAttackRange.NONE));
		actionQueue.Enqueue(new ActionStruct(RightAttack, EAttackRange.ATTACK_RIGHT));
		actionQueue.Enqueue(new ActionStruct(RightReady, EAttackRange.NONE));
		actionQueue.Enqueue(new ActionStruct(RightAttack, EAttackRange.ATTACK_RIGHT));
		actionQueue.Enqueue(new ActionStruct(Idle, EAttackRange.NONE));
		actionQueue.Enqueue(new ActionStruct(LeftReady, EAttackRange.NONE));
		actionQueue.Enqueue(new ActionStruct(LeftAttack, EAttackRange.ATTACK_LEFT));
		actionQueue.Enqueue(new ActionStruct(LeftReady, EAttackRange.NONE));
		actionQueue.Enqueue(new ActionStruct(LeftAttack, EAttackRange.ATTACK_LEFT));
		actionQueue.Enqueue(new ActionStruct(RightReady, EAttackRange.NONE));
		actionQueue.Enqueue(new ActionStruct(RightAttack, EAttackRange.ATTACK_RIGHT));
		actionQueue.Enqueue(new ActionStruct(LeftReady, EAttackRange.NONE));
		actionQueue.Enqueue(new ActionStruct(LeftAttack, EAttackRange.ATTACK_LEFT));
	}

	public void SetAnimSpeed(float speed)
	{
		enemy.anim.speed = speed;
	}

	/// <summary>
	/// Sets the state without firing an animation trigger, unlike IdleState.
	/// </summary>
	protected void Idle()
	{
		enemy.SetState(EState.IDLE);
	}

	public void Rhythm()
	{
		// Resetting first clears a trigger still pending from an earlier beat before firing it
		// again.
		enemy.ResetTrigger("Rhythm");
		enemy.SetTrigger("Rhythm");
	}

	protected void LeftReady()
	{
		enemy.SetTrigger("LeftReady");
		enemy.SetState(EState.LEFT);
		if (leftReadyEffect)
		{
			leftReadyEffect.SetActive(true);
		}
		// The red-zone hint appears only in the tutorial or on easy stages; the same rule applies
		// in RightReady and DownReady.
		if (UITutorialManager.Instance != null)
		{
			UI_TraningRedzone.Instance.ShowLeft();
		}
		else if (PlayerInfo.Instance.STAGELEVEL == EStageLevel.EASY)
		{
			UI_TraningRedzone.Instance.ShowLeft();
		}
	}

	protected void LeftAttack()
	{
		enemy.SetTrigger("LeftAttack");
		enemy.SetState(EState.IDLEREADY);
		if (leftAttackEffect)
		{
			leftAttackEffect.SetActive(true);
		}
	}

	protected void RightReady()
	{
		enemy.SetTrigger("RightReady");
		enemy.SetState(EState.RIGHT);
		if (rightReadyEffect)
		{
			rightReadyEffect.SetActive(true);
		}
		if (UITutorialManager.Instance != null)
		{
			UI_TraningRedzone.Instance.ShowRight();
		}
		else if (PlayerInfo.Instance.STAGELEVEL == EStageLevel.EASY)
		{
			UI_TraningRedzone.Instance.ShowRight();
		}
	}

	protected virtual void Pattern01()
	{
		enemy.SetTrigger("Pattern01");
		enemy.SetState(EState.LEFT);
		// Arrows run left, right, left, the order of the attacks queued after Pattern01.
		UIGameManager.Instance.arrowGrid.AddArrowLeft(EAttackRange.ATTACK_LEFT);
		UIGameManager.Instance.arrowGrid.AddArrowLeft(EAttackRange.ATTACK_RIGHT);
		UIGameManager.Instance.arrowGrid.AddArrowLeft(EAttackRange.ATTACK_LEFT);
	}

	/// <summary>
	/// Same lanes and state as Pattern01; only the animation trigger differs.
	/// </summary>
	protected virtual void Pattern02()
	{
		enemy.SetTrigger("Pattern02");
		enemy.SetState(EState.LEFT);
		UIGameManager.Instance.arrowGrid.AddArrowLeft(EAttackRange.ATTACK_LEFT);
		UIGameManager.Instance.arrowGrid.AddArrowLeft(EAttackRange.ATTACK_RIGHT);
		UIGameManager.Instance.arrowGrid.AddArrowLeft(EAttackRange.ATTACK_LEFT);
	}

	protected virtual void Pattern03()
	{
		enemy.SetTrigger("Pattern03");
		enemy.SetState(EState.LEFT);
		UIGameManager.Instance.arrowGrid.AddArrowLeft(EAttackRange.ATTACK_LEFT);
		UIGameManager.Instance.arrowGrid.AddArrowLeft(EAttackRange.ATTACK_RIGHT);
		UIGameManager.Instance.arrowGrid.AddArrowLeft(EAttackRange.ATTACK_LEFT);
	}

	protected void RightAttack()
	{
		enemy.SetTrigger("RightAttack");
		enemy.SetState(EState.IDLEREADY);
		if (rightAttackEffect)
		{
			rightAttackEffect.SetActive(true);
		}
	}

	protected void DownReady()
	{
		enemy.SetTrigger("MidReady");
		enemy.SetState(EState.DOWN);
		// Unlike the single left and right effects, these arrays are not null-checked.
		foreach (GameObject effect in downReadyEffect)
		{
			effect.SetActive(true);
		}
		if (UITutorialManager.Instance != null)
		{
			UI_TraningRedzone.Instance.ShowBottom();
		}
		else if (PlayerInfo.Instance.STAGELEVEL == EStageLevel.EASY)
		{
			UI_TraningRedzone.Instance.ShowBottom();
		}
	}

	protected void DownAttack()
	{
		enemy.SetTrigger("MidAttack");
		enemy.SetState(EState.IDLEREADY);
		foreach (GameObject effect in downAttackEffect)
		{
			effect.SetActive(true);
		}
	}

	public EnemyController SetLevel(EStageLevel level)
	{
		// A running tutorial forces EASY whatever level is passed.
		if (UITutorialManager.Instance != null)
		{
			enemyLevel = EStageLevel.EASY;
		}
		else
		{
			enemyLevel = level;
		}
		// InverseLerp clamps to 0–1, so the multiplier runs from 1 to 2. If the level's integer
		// value were 2 it would be 1.5, turning a max of 10 into 15. It scales the current max, so
		// repeated calls compound.
		float multiplier = 1f + Mathf.InverseLerp(1f, 3f, (int)enemyLevel);
		SetHp((int)(health.maxHealthPoint * multiplier));
		return this;
	}

	/// <summary>
	/// Returns this so SetLevel and SetHp can be chained, and refreshes the HP bar when the UI
	/// exists.
	/// </summary>
	public EnemyController SetHp(int hp)
	{
		health.SetHp(hp);
		if (UIGameManager.Instance)
		{
			UIGameManager.Instance.SetEnemyHp(health.nowHealthPoint, health.maxHealthPoint);
		}
		return this;
	}

	public void Freeze(int count)
	{
		GameManager.Instance.freezeObj.SetActive(true);
		// Freezes stack. Clearing the lane means the current beat threatens nothing while frozen.
		freezeCount += count;
		nowAttackRange = EAttackRange.NONE;
	}

	public void FireDotDamage(int count)
	{
		GameManager.Instance.fireParticle.Play();
		fireDotCount += count;
		// Restarting by name makes the first tick happen at once while keeping the added count;
		// for example, one pending tick plus FireDotDamage(2) gives three ticks, starting now.
		StopCoroutine("FireDotDamageCorou");
		StartCoroutine("FireDotDamageCorou");
	}

	private IEnumerator FireDotDamageCorou()
	{
		while (fireDotCount > 0)
		{
			// Each tick goes through Hit, so it flashes, shakes and shows a popup, and it does
			// nothing once the enemy is dead.
			Hit(1);
			fireDotCount--;
			// Scaled wait, so slow motion lengthens the gap between ticks.
			yield return new WaitForSeconds(1f);
		}
		GameManager.Instance.fireParticle.Stop();
	}
}
