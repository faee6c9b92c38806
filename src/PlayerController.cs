/*
 * Turns the player's step, attack and failure inputs into animator triggers and an EState that
 * CombatSystem reads to settle each exchange with EnemyController. If the enemy's range is NONE,
 * the player's attack lands. Any other range is compared with the player's stance to decide
 * between a hit and a dodge, and a side dodge may open a counter. Health and heartGrid are kept in
 * step on every damage or heal. Fever and death change Time.timeScale, music pitch and animator
 * speed, and GameOver puts these back. myWeapon is only assigned through SetWeapon, and the
 * attack, dodge and counter paths read it, so a weapon must be set before combat is resolved.
 */
using UnityEngine;
using System.Collections;

public class PlayerController : MonoBehaviour
{
    // 자기 자신 오브젝트에 대해서 가지고 있지만 static 으로 되어 있기 때문에
    // 어디서든지 접근 가능 
    public static PlayerController Instance;

    [SerializeField]
    private HeartGrid heartGrid;
	private Health health;

    [HideInInspector]
    public LifeObject player;

    // 이펙트 
    [SerializeField]
    private GameObject rightSideEffect;
    [SerializeField]
    private GameObject leftSideEffect;
    [SerializeField]
    private GameObject downEffect;
    [SerializeField]
    private ParticleSystem rightDustPs;
    [SerializeField]
    private ParticleSystem leftDustPs;

    /// <summary>
    /// Holds the name of the last trigger fired, so HitCheck can reset it before firing "Hit". It
    /// is null until the first action.
    /// </summary>
    private string prevTrigger = null;
    private Weapon myWeapon;

    public float criticalPercent = 0;
    public float evadePercent = 0;
    public bool isAutoMode = false;

    private int startMaxHealth;

    /// <summary>
    /// Player damage is truncated to int before the weapon's damage is added: 3.7 plus 2 gives 5,
    /// and a critical hit doubles this to 10.
    /// </summary>
    int MYDAMAGE
    {
        get
        {
            return (int)player.damage + myWeapon.damage;
        }
    }

    void Awake()
    {
        Instance = this;
		
		// 게임씬이 로드 되면 gameobject 를 넣는다. 상자에 가져오는 거 
        player = GetComponent<LifeObject>();
		health = GetComponent<Health>();
		
		// A bonus heart doubles the starting hearts from 3 to 6. The flag is cleared right after,
		// so it only affects this one load.
		if(PlayerInfo.Instance.isBonusHeart)
		{
			health.SetHp( 6 );
		}
		else
		{
			health.SetHp( 3 );
		}
		PlayerInfo.Instance.isBonusHeart = false;
		
		heartGrid.SetHp( health.nowHealthPoint );

		// 사망 관련 
		health.dieAction = DieAction;
    }

    // 속도 바꿔주고
    public void SetAnimSpeed(float ratio)
    { 
        player.anim.speed = ratio;
    }

    // 반환 해주는 함수 
    public float ANIMSPEED
    {
        get { return player.anim.speed; }
    }

    // 오른쪽 클릭
    public void OnRight()
    {
        if (IsDie())
        {
            return;
        }

        // Stored before the trigger fires, so a hit on this beat can reset it.
        prevTrigger = "Right";

        // 현재의 상태를 다시 보낸다. 현재 state 에 해당하는 trigger 는 animator 가 state 를 Idle 로 돌려서 리셋시킨다. 
        player.SetTrigger(prevTrigger);
        player.SetState(EState.RIGHT);

        // Turning the object off and then on restarts its OnEnable, so the effect replays even
        // while it is still active.
        if (rightSideEffect) rightSideEffect.SetActive(false);
        if (rightSideEffect) rightSideEffect.SetActive(true);

        if (rightDustPs) rightDustPs.Play();
        SideStepSound();
    }

    public void OnLeft()
    {
        if (IsDie())
        {
            return;
        }

        prevTrigger = "Left";

        // 현재의 상태를 다시 보낸다. 현재 state 에 해당하는 trigger 는 animator 가 state 를 Idle 로 돌려서 리셋시킨다. 
        player.SetTrigger(prevTrigger);
        player.SetState(EState.LEFT);

        if (leftSideEffect) leftSideEffect.SetActive(false);
        if (leftSideEffect) leftSideEffect.SetActive(true);

        if (leftDustPs) leftDustPs.Play();
        SideStepSound();
    }

	private void DieAction()
	{
		// Scaled time drives coroutines and WaitForSeconds, so the timeScale slow-down affects
		// them as well. The music pitch is lowered to the same 0.3.
		Time.timeScale = 0.3f;
		BGMManager.Instance.AUDIOSOURCE.pitch = 0.3f;
		UIGameManager.Instance.GameOver();
		StartCoroutine( DieActionCoroutine() );
	}
	
	IEnumerator DieActionCoroutine()
	{
		// The animator is disabled one frame after death rather than at once, which gives it one
		// more update before the pose freezes.
		yield return null;
		player.anim.enabled = false;
	}
		
    public void OnDown()
    {
        if (IsDie())
        {
            return;
        }

        prevTrigger = "Down";

        player.SetTrigger(prevTrigger);
        player.SetState(EState.DOWN);

        if (downEffect) downEffect.SetActive(false);
        if (downEffect) downEffect.SetActive(true);

        SideStepSound();
    }

    public void OnFailed()
    {
        if (IsDie())
        {
            return;
        }

        // 실패에 대한 trigger 를 넣어준다.

        prevTrigger = "Rhythm";

        // The state is set to IDLE, so if an enemy attack resolves next, no dodge stance is held
        // and the attack hits.
        player.SetTrigger(prevTrigger);
        player.SetState(EState.IDLE);

        GameManager.Instance.ComboFailed();
    }

    public void OnAttack()
    {
        if (IsDie())
        {
            return;
        }

        prevTrigger = "Attack";

        player.SetTrigger(prevTrigger);
        player.SetState(EState.ATTACK);
    }

    public bool IsDie()
    {
        return health.isDie;
    }

    // Combat action
    public void IdleState()
    {
        // Unlike the input actions, this one is not blocked by IsDie.
        prevTrigger = "Idle";

        player.SetTrigger(prevTrigger);
        player.SetState(EState.IDLE);
    }

    private void SideStepSound()
    {
        // The integer overload excludes its maximum, so this picks 0, 1 or 2, one of three whoosh
        // sounds with equal chance.
        switch( Random.Range(0,3) )
        {
        case 0:
            AudioManager.Instance.PlaySFX("player_whoosh");
            break;
        case 1:
            AudioManager.Instance.PlaySFX("player_whoosh2");
            break;
        case 2:
            AudioManager.Instance.PlaySFX("player_whoosh3");
            break;
        }
    }

    public void CombatSystem()
    {
        // The enemy's idle beat (NONE) is the player's turn to attack; every other range is an
        // enemy attack to dodge.
        switch (EnemyController.Instance.nowAttackRange)
        {
            case EAttackRange.NONE:
                AttackCheck();
                break;
            default:
                HitCheck();
                break;
        }
        // The stance is cleared after each resolution, so a step only counts for the exchange in
        // which it is checked.
        player.SetState(EState.IDLE);
    }

    private void AttackCheck()
    {
        // A Failed or None beat cancels the attack, even when the player is in the ATTACK state.
        if (BeatBarManager.Instance.lastBeatResult == BeatResult.Failed ||
           BeatBarManager.Instance.lastBeatResult == BeatResult.None)
        {
            return;
        }

        if (player.state == EState.ATTACK)
        {
            // 적이 있는지 부터 찾고 
            if (EnemyController.Instance)
            {
                float percent = myWeapon.criticalPercent;
                // Each critical buff charge is spent on one attack and forces the chance to 100.
                // The roll is at most 100, so that attack is always a critical.
                if( criticalBuffCount > 0 )
                {
                    --criticalBuffCount;
                    percent = 100.0f;
                }
                
                // With criticalPercent 20, rolls from 0 to 20 out of 0 to 100 give a critical,
                // about one attack in five.
                if( Random.Range(0.0f,100.0f) <= percent )
                {
                    EnemyController.Instance.Hit( MYDAMAGE * 2, true );
                }
                else
                {
                    EnemyController.Instance.Hit( MYDAMAGE, false );
                }

                if( hitObjSrc )
                {
                    // The hit effect is spawned at a fixed world position, not at the enemy.
                    Instantiate( hitObjSrc, new Vector3(0,-0.42f, 0), Quaternion.identity );
                }

                // In auto mode the weapon's skill and attack actions are skipped.
                if( !isAutoMode )
                {
                    myWeapon.SkillAction();
                    myWeapon.AttackAction();
                }
            }
        }
    }

    private void HitCheck()
    {
        EAttackRange attackRange = EnemyController.Instance.nowAttackRange;
        bool isHit = false;
        // Each side attack is dodged only by stepping the other way: ATTACK_LEFT needs RIGHT,
        // ATTACK_RIGHT needs LEFT, and ATTACK_MIDDLE needs DOWN. IDLE, ATTACK or the wrong step
        // all count as a hit.
        switch (attackRange)
        {
            case EAttackRange.ATTACK_LEFT:
	            if( player.state != EState.RIGHT )
				{
					isHit = true;
				}
				break;
            case EAttackRange.ATTACK_RIGHT:
				if( player.state != EState.LEFT )
				{
					isHit = true;
				}
				break;
			case EAttackRange.ATTACK_MIDDLE:
				if( player.state != EState.DOWN )
				{
					isHit = true;
				}
				break;
        }
        if (isHit)
        {
            ++GameManager.Instance.hitCount;
            // The pending step trigger is reset first, so it does not play after the Hit
            // animation.
            player.ResetTrigger(prevTrigger);
            prevTrigger = "Hit";
            player.SetTrigger(prevTrigger);
            AudioManager.Instance.PlaySFX("player_hit");
			
			// In practice mode the hit is still counted and shown, but no health is lost.
			if( GameManager.Instance.gameMode != EGameMode.PRACTICE )
			{
				health.HitMe( 1 );
				heartGrid.SetHp( health.nowHealthPoint );
			}
			
			if( UIGameManager.Instance )
			    UIGameManager.Instance.BloodScreenOn();

            GameManager.Instance.ShakeCamera(1.5f, 0.3f);
        	GameManager.Instance.ComboFailed();
        }
        else
        {
            // Middle dodges never give a counter. Side dodges give one only on an OK beat with a
            // weapon that allows it, and the counter either fires at once or shows a timed button.
            switch (attackRange)
            {
                case EAttackRange.ATTACK_MIDDLE:
                    break;
                default:
                    if( BeatBarManager.Instance.lastBeatResult == BeatResult.OK &&
                        UIGameManager.Instance != null &&
                        myWeapon.canCounterAttack )
                    {
                        if( myWeapon.isAutoCounterAttack )
                            CounterAttackButton();
                        else
                        	StartCoroutine( CounterAttack() );
                    }
                    
                    if( !isAutoMode )
                    {
                        myWeapon.DodgeAction();
                    }
                    break;            }
        }
    }

    IEnumerator CounterAttack()
    {
        RectTransform rectTrans = UIGameManager.Instance.counterBtn.transform as RectTransform;
        // The button is placed on the side the player stepped to. Any other state leaves the
        // button where it was.
        switch( player.state )
        {
            case EState.LEFT:
            rectTrans.anchoredPosition3D = new Vector3(-400,60,0);
            break;
            case EState.RIGHT:
            rectTrans.anchoredPosition3D = new Vector3(400,60,0);
            break;
            case EState.DOWN:
            rectTrans.anchoredPosition3D = new Vector3(0,-200,0);
            break;
        }
        
        UIGameManager.Instance.counterBtn.SetActive(true);

        float totalTime = 0;
        // With a songBeatInterval of 0.5, the window is 1 / 0.5 × 0.6 = 1.2 units of accumulated
        // time.
        float delay = 1/BeatBarManager.Instance.songBeatInterval * 0.6f;
        while(true)
        {
            // Time is weighted by music pitch, so the window stretches at pitch 0.3 and does not
            // advance at pitch 0.
            totalTime += Time.deltaTime * BGMManager.Instance.AUDIOSOURCE.pitch;
            if( totalTime >= delay )
            {
                break;
            }
            yield return null;
        }
        UIGameManager.Instance.counterBtn.SetActive(false);
    }

    public void CounterAttackButton()
    {
        OnAttack();
                    
        // Left and Right are reset so the dodge animation does not replay after the counter's
        // attack.
        player.anim.ResetTrigger("Left");
        player.anim.ResetTrigger("Right");
                        
        // Unlike AttackCheck, this roll does not use or spend critical buff charges.
        float percent = myWeapon.criticalPercent;
        if( Random.Range(0.0f,100.0f) <= percent )
        {
            EnemyController.Instance.Hit( MYDAMAGE * 2, true );
        }
        else
        {
            EnemyController.Instance.Hit( MYDAMAGE, false );    
        }

        UIGameManager.Instance.counterBtn.SetActive(false);

        // Counted on every call, so each of the fever's 15 strikes adds one.
        ++GameManager.Instance.counterCount;
    }

	/// <summary>
	/// Animator speed saved when fever starts. A nonzero value tells GameOver to restore speed and
	/// pitch. It is not reset after fever ends.
	/// </summary>
	float prevAnimSpeed = 0;
	
	public void GameOver()
	{
		if( prevAnimSpeed != 0 )
		{
			SetAnimSpeed(prevAnimSpeed);
			BGMManager.Instance.AUDIOSOURCE.pitch = 1.0f;
		}
		
		if( isFever )
		{
			// The coroutine was started by name, which is what allows StopCoroutine with a string
			// to stop it.
			StopCoroutine("FeverTimeCorou");
			isAutoMode = false;
			inverseObj.SetActive(false);
			FrontUI.Instance.TouchBlockOff();
			BeatBarManager.Instance.BarAllRemove();
			isFever = false;
		}
	}
    public void Heal(int heal)
    {
		Debug.Log("heal " + health.nowHealthPoint );
		
		// Healing passes a negative amount to HitMe: Heal(2) calls HitMe(-2).
		health.HitMe(-heal);
		heartGrid.SetHp( health.nowHealthPoint );
		Debug.Log("xx " + health.nowHealthPoint  );
    }

	[SerializeField] GameObject hitObjSrc;
	
	[SerializeField] GameObject feverBackObj;
	[SerializeField] GameObject inverseObj;
	
    [SerializeField] SpriteRenderer feverEffectBGImage;

	private bool isFever = false;
	
    public void FEVERTIME()
    {
		// The speed must be saved before SetAnimSpeed(0), or 0 would be stored and later restored.
		prevAnimSpeed = ANIMSPEED;
		BGMManager.Instance.AUDIOSOURCE.pitch = 0.0f;
		
        player.anim.ResetTrigger("Attack");
		player.anim.Play("FeverReady", 0);
		
		// It is started by string so GameOver can stop it by the same name.
		StartCoroutine("FeverTimeCorou");
		SetAnimSpeed(0.0f);
		isFever = true;
    }

    IEnumerator FeverTimeCorou()
    {
        // One wait object is reused for all 15 strikes. All waits use scaled time.
        WaitForSeconds wait = new WaitForSeconds(0.1f);
        yield return null;

		feverBackObj.SetActive(true);
		
        feverEffectBGImage.color = Color.white;
		
		AudioManager.Instance.PlaySFX("player_fever");
		
		yield return new WaitForSeconds(0.18f);
		
		feverEffectBGImage.color = Color.black;
		
		yield return new WaitForSeconds(0.6f);
		GameManager.Instance.ShakeCamera(2, 2);
        feverBackObj.SetActive(false);
		
		inverseObj.SetActive(true);
		FrontUI.Instance.TouchBlockOn();
		
		SetAnimSpeed(5);
		
        // Fifteen counters, 0.1 s apart at animator speed 5, each dealing a full counter hit
        // through CounterAttackButton.
        for(int i=0; i < 15; ++i)
        {
            CounterAttackButton();
            yield return wait; 
        }

		SetAnimSpeed(prevAnimSpeed);
		BGMManager.Instance.AUDIOSOURCE.pitch = 1.0f;
		
        isAutoMode = false;
		inverseObj.SetActive(false);

        BeatBarManager.Instance.BarAllRemove();
		
		FrontUI.Instance.TouchBlockOff();
		isFever = false;
    }

    /// <summary>
    /// Number of upcoming AttackCheck hits forced to be critical. Calls add up: CriticalBuff(2)
    /// called twice leaves 4.
    /// </summary>
    private int criticalBuffCount = 0;

    public void CriticalBuff(int count)
    {
        criticalBuffCount += count;
    }

    public void SetWeapon( Weapon weapon )
    {
        myWeapon = weapon;
    }
}
