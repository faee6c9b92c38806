using CodeStage.AntiCheat.ObscuredTypes;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// 전체 게임을 제어하는 매니저 클래스
/// </summary>
public class GameManager : MonoBehaviour
{
    #region 싱글톤
    // 다른 스크립트에서 참조하는 곳에서 GameManager.Instance. [변수 or 함수호출] 로 사용 가능
    public static GameManager Instance;
    #endregion

    #region 변수, Getter, Setter

    /// <summary>
    /// 전체가 시작되었는가
    /// </summary>
    public bool isGameStart
    {
        get;
        private set;
    }
    /// <summary>
    /// 전체가 종료되었는가
    /// </summary>
    public bool isGameOver
    {
        get;
        private set;
    }
    /// <summary>
    /// 데미지 배율, 적 공격시 받는 데미지를 증가시키는 요소
    /// </summary>
    public float DAMAGERATIO
    {
        get;
        set;
    }

    /// <summary>
    /// 현재 랭크
    /// </summary>
    public ERank nowRank = ERank.S;
    /// <summary>
    /// 노트 성공 카운트
    /// </summary>
    public ObscuredInt hitCount = 0;
    /// <summary>
    /// 노트 실패 카운트
    /// </summary>
    public ObscuredInt missCount = 0;
    /// <summary>
    /// 카운터 성공한 횟수
    /// </summary>
    public ObscuredInt counterCount = 0;
    /// <summary>
    /// 플레이 타임
    /// </summary>
    public float playTime
    {
        get;
        private set;
    }
    #endregion

    /// <summary>
    /// 카메라 트랜스폼 -> 카메라 쉐이크시 필요
    /// </summary>
    [SerializeField]
    private Transform cameraTrans;

    /// <summary>
    /// 게임 콤보 카운트
    /// </summary>
    public ObscuredInt comboIndex;

    /// <summary>
    /// 콤보 파티클 3일때 나올 파티클
    /// </summary>
    [SerializeField]
    private GameObject comboParticle;
    /// <summary>
    /// 콤보 파티클 10일때 나올 파티클
    /// </summary>
    [SerializeField]
    private GameObject comboParticle2;
    /// <summary>
    /// 콤보 파티클 30일때 나올 파티클
    /// </summary>
    [SerializeField]
    private GameObject comboParticle3;
    /// <summary>
    /// 콤보 빛나는 파티클 프리팹
    /// </summary>
    [SerializeField]
    private GameObject comboBlinkParticleSrc;

    /// <summary>
    /// 콤보 성공시 기본 맵이 튀는 효과
    /// </summary>
    [SerializeField]
    private Transform backgroundMapTrans;

    /// <summary>
    /// 카운터 공격이 발생하는 범위 셋팅
    /// </summary>
    public NegativeCameraSphere ncs;

    /// <summary>
    /// 게임 모드
    /// </summary>
    public EGameMode gameMode;

    /// <summary>
    /// 게임 정지유무
    /// </summary>
    private bool isGamePause;

    public GameObject freezeObj;
    public ParticleSystem fireParticle;

    /// <summary>
    /// Awake -> 초기화
    /// </summary>
    private void Awake()
    {
        // The last GameManager to wake replaces Instance, with no duplicate check, so each game
        // scene uses its own copy.
        Instance = this;
        // Damage ratio starts at 1, meaning no extra damage until something raises it.
        DAMAGERATIO = 1f;
        playTime = 0f;
        isGameOver = false;
    }

    /// <summary>
    /// 정지상태 메서드
    /// 실행되는 시점에 정지가 아니라면 정지 실행
    /// 아니라면 정지해제
    /// </summary>
    /// <returns>정지시 true, 정지해제시 false</returns>
    public bool GamePause()
    {
        // This overload toggles, so two calls in a row leave the game running again.
        isGamePause = !isGamePause;
        if (isGamePause == true)
        {
            // A time scale of 0 stops Update-driven timers and scaled tweens, and pitch 0 holds
            // the music at its current position, so notes and audio stay in step.
            Time.timeScale = 0;
            BGMManager.Instance.AUDIOSOURCE.pitch = 0;
        }
        else
        {
            Time.timeScale = 1;
            BGMManager.Instance.AUDIOSOURCE.pitch = 1;
        }
        return isGamePause;
    }

    /// <summary>
    /// 정지상태 메서드
    /// 정지상태를 직접 매개변수로 받아서 Set해줌
    /// </summary>
    /// <param name="isPause">true : 정지, false : 해지</param>
    /// <returns>정지시 true, 정지해제시 false</returns>
    public bool GamePause(bool isPause)
    {
        // Sets the state directly, so it can be called repeatedly without flipping the pause
        // state.
        isGamePause = isPause;
        if (isGamePause == true)
        {
            Time.timeScale = 0;
            BGMManager.Instance.AUDIOSOURCE.pitch = 0;
        }
        else
        {
            Time.timeScale = 1;
            BGMManager.Instance.AUDIOSOURCE.pitch = 1;
        }
        return isGamePause;
    }

    /// <summary>
    /// 카메라를 흔드는 메서드
    /// </summary>
    /// <param name="shakePower">카메라 흔들림 정도 </param>
    /// <param name="duration">카메라 흔들림 시간</param>
    public void ShakeCamera(float shakePower = 1.5f, float duration = 0.3f)
    {
        // The shake is skipped if no camera is assigned in the inspector.
        if (cameraTrans)
        {
            cameraTrans.DOShakeRotation(duration: duration, strength: shakePower, vibrato: 100, randomness: 90, fadeOut: true)
                .OnComplete(
                () =>
                {
                    // The rotation is reset to identity after shaking so that leftover random
                    // rotation does not build up between shakes.
                    cameraTrans.rotation = Quaternion.identity;
                });
        }
    }

    /// <summary>
    /// 게임 배경의 Drum이 튀는 연출 메서드
    /// </summary>
    public void BounceMap()
    {
        // The scale is reset and running tweens are killed first, so a new bounce that starts
        // mid-punch does not add onto the current scale.
        backgroundMapTrans.localScale = Vector3.one;
        backgroundMapTrans.DOKill();
        // Punches by 4 percent over 0.2 seconds, then the scale is forced back to exactly one.
        backgroundMapTrans.DOPunchScale(Vector3.one * 0.04f, 0.2f, 10, 1)
            .OnComplete(() => backgroundMapTrans.localScale = Vector3.one);
    }

    /// <summary>
    /// 콤보 카운트 증가 -> 성공시 호출
    /// </summary>
    public void AddCombo()
    {
        comboIndex++;
        ComboParticleCheck();
        // The UI manager may not exist yet, so the combo text is only updated when it does.
        if (UIGameManager.Instance) UIGameManager.Instance.SetComboText(comboIndex);
    }

    /// <summary>
    /// 콤보 리셋 -> 실패시 호출
    /// </summary>
    public void ComboFailed()
    {
        comboIndex = 0;
        ComboParticleCheck();
        if (UIGameManager.Instance) UIGameManager.Instance.SetComboText(comboIndex);
    }

    /// <summary>
    /// 콤보 체크 -> 성공, 실패시 모두 체크
    /// </summary>
    private void ComboParticleCheck()
    {
    }

    /// <summary>
    /// 콤보 파티클이 터질때 잠깐 나타나는 파티클
    /// </summary>
    /// <param name="color"></param>
    private void ComboParticleBlink(Color color)
    {
        if (comboBlinkParticleSrc)
        {
            GameObject go = Instantiate(comboBlinkParticleSrc);
            if (go)
            {
                // The blink is always spawned at this fixed world position, whatever position the
                // prefab has.
                go.transform.position = new Vector3(-0.08f, -2f, 0f);

                SpriteRenderer blinkSpriteRenderer = go.GetComponent<SpriteRenderer>();
                // The prefab is expected to have a SpriteRenderer, because the component is used
                // without a null check.
                blinkSpriteRenderer.color = color;
            }
        }
    }

    /// <summary>
    /// 카운트가 끝난 후 게임이 시작될때 호출됨 -> 타이머
    /// </summary>
    public void GameStart()
    {
        isGameStart = true;
        // The timer restarts here, so the countdown before play is not counted in playTime.
        playTime = 0;
    }

    /// <summary>
    /// 게임 종료시 호출 되는 메서드
    /// </summary>
    public void GameOver()
    {
        isGameOver = true;
        PlayerController.Instance.GameOver();
    }

    /// <summary>
    /// Update 이후에 타이머 역활 
    /// </summary>
    private void LateUpdate()
    {
        // Time only accumulates after GameStart, and it stops while paused because deltaTime is 0
        // at time scale 0.
        if (!isGameStart)
        {
            return;
        }

        playTime += Time.deltaTime;
    }
}
