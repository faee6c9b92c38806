/*
 * Spawns the enemy for a stage and sets its song and animation speed, for both story stages and an
 * endless mode. SetStageInfo stores the stage, gives the beat bar its song and instantiates the
 * enemy prefab. One frame later it matches player and enemy animation speed to the song's BPM. In
 * endless mode a queue of random stages feeds later spawns: each enemy death waits a frame, then
 * dequeues the next stage, and the queue is refilled when it runs low.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnemySpawnManager : MonoBehaviour
{
    public static EnemySpawnManager Instance;
    /// <summary>
    /// 스테이지 매니저에서 받아온 정보
    /// </summary>
    private StageData selectStageData;

    /// <summary>
    /// 현재 생성된 enemyData오브젝트
    /// </summary>
    private GameObject spawnEnemyObj;

    /// <summary>
    /// 최고기록 스테이지
    /// </summary>
    private int myBestStage;


    /// <summary>
    /// enemyPrefabes의 종류
    /// </summary>
    [SerializeField, Header("EnemyPrefabsSrc")]
    private GameObject mushroomSrc;
    [SerializeField]
    private GameObject golemSrc;
    [SerializeField]
    private GameObject ball_blueSrc;
    [SerializeField]
    private GameObject ball_RedSrc;
    [SerializeField]
    private GameObject eyeSrc;
    [SerializeField]
    private GameObject slimeSrc;
    [SerializeField]
    private GameObject mushroomChefSrc;

    /// <summary>
    /// 큐에 담긴 스테이지
    /// </summary>
    private Queue<StageData> infinityStageQueue = new Queue<StageData>();

    private void Awake()
    {
        // Assigned on every Awake without a check, so the most recently awoken instance is the one
        // referenced.
        Instance = this;
    }

    /// <summary>
    /// Story And Infinity
    /// </summary>
    public void SetStageInfo(StageData data)
    {
        selectStageData = data;
        Debug.Log(selectStageData);

        SelectSong();
        SpawnEnemy();

        StartCoroutine(SetStageInfoNextFrame());
        // Logs category Stage, with the enemy type as action, the current stage level as label and
        // a value of 1.
        GoogleAnalyticsV3.instance.LogEvent("Stage", selectStageData.enemyType.ToString(), PlayerInfo.Instance.STAGELEVEL.ToString(), 1);
    }

    private IEnumerator SetStageInfoNextFrame()
    {
        yield return null;

        SongInfo songInfo = SongDataManager.Instance.SelectSong(SongDataManager.Instance.GetSongDataKey(selectStageData.songType));

        // Animation speed scales with tempo relative to 65 BPM; for example, 130 BPM gives 2 and
        // 65 BPM gives normal speed 1.
        float speed = songInfo.songBPM / 65f;

        PlayerController.Instance.SetAnimSpeed(speed);
        EnemyController.Instance.SetAnimSpeed(speed);
    }

    /// <summary>
    /// 선택된 스테이지 정보 바탕으로 몬스터 생성
    /// </summary>
    private void SpawnEnemy()
    {
        if (selectStageData == null)
            return;

        GameObject enemySrc = GetEnemySrc(selectStageData.enemyType);
        Debug.Log("EnemySrc: " + enemySrc);

        // GetEnemySrc yields null for enemy types its switch does not list, in which case nothing
        // spawns.
        if (enemySrc != null)
        {
            spawnEnemyObj = Instantiate(enemySrc);

            // In infinity mode the spawned stage is the selected one, which the result screen shows.
            if (GameManager.Instance.gameMode == EGameMode.INFINTY)
            {
                PlayerInfo.Instance.SelectStageData = new StageSlotData { enemyType = selectStageData.enemyType };
            }

            Debug.Log("EnemySpawn: " + spawnEnemyObj);

            Transform spawnTransform = spawnEnemyObj.transform;

            spawnTransform.localScale = Vector3.one;
            // Every enemy spawns at the same world position with unit scale and no rotation,
            // whatever the prefab's own transform.
            spawnTransform.position = new Vector3(0, -3, 0);
            spawnTransform.rotation = Quaternion.identity;

            EnemyController enemyController = spawnEnemyObj.GetComponent<EnemyController>();
            if (enemyController != null)
            {
                // Skipped when the prefab has no EnemyController, leaving its own HP and level.
                enemyController.SetHp(selectStageData.enemyHp);
                enemyController.SetLevel(PlayerInfo.Instance.STAGELEVEL);
            }
        }
    }

    private GameObject GetEnemySrc(EEnemy enemyType)
    {
        GameObject result = null;
        switch (enemyType)
        {
            case EEnemy.MUSHROOM:
                result = mushroomSrc;
                break;
            case EEnemy.GOLEM:
                result = golemSrc;
                break;
            case EEnemy.BALL_BLUE:
                result = ball_blueSrc;
                break;
            case EEnemy.EYE:
                result = eyeSrc;
                break;
            case EEnemy.SLIME:
                result = slimeSrc;
                break;
            // The tutorial stage reuses the mushroom prefab.
            case EEnemy.Tutorial:
                result = mushroomSrc;
                break;
            case EEnemy.MUSHROOM_CHEF:
                result = mushroomChefSrc;
                break;
            case EEnemy.BALL_RED:
                result = ball_RedSrc;
                break;
        }
        return result;
    }

    /// <summary>
    /// 선택된 스테이지 정보바당으로 노래 선정
    /// </summary>
    private void SelectSong()
    {
        if (selectStageData == null)
            return;
        
        // Only the beat bar's song is set here; SetStageInfoNextFrame looks up the same song again
        // to get its BPM.
        BeatBarManager.Instance.selectSongInfo = SongDataManager.Instance.SelectSong(SongDataManager.Instance.GetSongDataKey(selectStageData.songType));

    }

    public void InfinityModeStart()
    {
        myBestStage = (int)PlayerInfo.Instance.myData.myBestStage;

        AddRandomStageQueue();
        // The queue is filled first, so this dequeue leaves four stages waiting.
        SetStageInfo(infinityStageQueue.Dequeue());
    }


    private void AddRandomStageQueue()
    {
        // Story stages of the seven enemies, picked at random.
        for (int i = 0; i < 5; i++)
        {
            // The integer overload of Random.Range excludes its upper bound, so values 0 to 6 are
            // cast to EEnemy.
            infinityStageQueue.Enqueue(StageDataManager.Instance.LoadStageEnemy((EEnemy)Random.Range(0, 7)));
        }
    }

    private void SpawnInfinityEnemy()
    {
        // Refilling at two or fewer means a dequeue never hits an empty queue. Starting from four,
        // deaths leave 3, then 2, then the refill makes 7 and the dequeue leaves 6.
        if (infinityStageQueue.Count <= 2)
        {
            AddRandomStageQueue();
        }
        // Later endless stages go straight to SpawnEnemy, so the song and animation speed set by
        // the first stage stay in place.
        selectStageData = infinityStageQueue.Dequeue();
        SpawnEnemy();
    }

    public void InfinityModeEnemyDie()
    {
        // The dead enemy's hit writes its 0 HP to the label after this returns, so the next enemy
        // spawns a frame later and its own HP stays shown.
        StartCoroutine(SpawnNextFrame());
    }

    private IEnumerator SpawnNextFrame()
    {
        yield return null;
        SpawnInfinityEnemy();
    }

  
}
