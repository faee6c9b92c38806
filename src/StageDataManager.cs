using System.IO;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

public class StageDataManager : MonoBehaviour
{
    public static StageDataManager Instance;

    // 이벤트 리스너 -> 이벤트 발생시 해당 함수가 실행됨
    UnityEvent saveButton = new UnityEvent();
    UnityEvent loadButton = new UnityEvent();
    [Header("Save Stage Data")]
    /// <summary>
    /// 저장할 스테이지 데이터
    /// </summary>
    public StageData stageData;

    [Header("LoadStageNum")]
    /// <summary>
    /// 로드할 적 던전 번호
    /// </summary>
    public EEnemy loadStageEnemy;

    private void Awake()
    {
        // The first instance survives scene loads, and any later copy destroys itself, so the
        // first instance's inspector values win.
        if (Instance == null)
        {
            Instance = this;

            // 이벤트 리스너 연결 -> execute() 호출시 해당 함수 실행
            saveButton.AddListener(SaveData);
            loadButton.AddListener(LoadStage);

            DontDestroyOnLoad(this.gameObject);
        }
        else
        {
            Destroy(this.gameObject);
        }
    }

    /// <summary>
    /// 데이터 세이브하는 메서드
    /// </summary>
    public void SaveData()
    {
        string path = null;
        // The file name comes from the enemy type's integer value, for example Stage_3.json. The
        // StageJson folder must already exist, or the FileStream throws.
        path = string.Format("{0}/StageJson/Stage_{1}.json", Application.persistentDataPath, (int)stageData.enemyType);
        string toJson = JsonUtility.ToJson(stageData);
        // The data is written encrypted, and LoadStage decrypts it with the same myCrypt pair.
        toJson = myCrypt.Encrypt(toJson);

        // FileMode.Create overwrites an existing file of the same stage.
        using (FileStream fs = new FileStream(path, FileMode.Create))
        {
            using (StreamWriter sw = new StreamWriter(fs))
            {
                sw.Write(toJson);
            }
        }
    }

    /// <summary>
    /// 이벤트 리스너 연결 세이브 버튼
    /// </summary>
    public void execute()
    {
        saveButton.Invoke();
    }
    
    /// <summary>
    /// 이벤트 리스너 연결 로드 버튼
    /// </summary>
    public void execute2()
    {
        loadButton.Invoke();
    }

    /// <summary>
    /// 저장된 스테이지 데이터 로드하는 메서드
    /// </summary>
    public void LoadStage()
    {
        // Loads from Resources, not from persistentDataPath, so files written by SaveData are not
        // read back here unless they are copied into Resources.
        TextAsset textAsset = Resources.Load<TextAsset>(string.Format("StageJson/Stage_{0}", (int)loadStageEnemy));
        if (textAsset != null)
        {
            var stageTxt = textAsset.ToString();
            stageTxt = myCrypt.Decrypt(stageTxt);
            var load = JsonUtility.FromJson<StageData>(stageTxt);
            stageData = load;
        }
        else
        {
            // A missing asset leaves stageData null, and callers such as the result screen read it
            // without a check.
            stageData = null;
            Debug.Log("Json is Null");
        }
    }

    /// <summary>
    /// 외부에서 해당 스테이지 데이터를 요청시 사용하는 메서드
    /// </summary>
    /// <param name="enemyType">불러올 적 타입</param>
    /// <returns>해당 적의 스테이지 데이터</returns>
    public StageData LoadStageEnemy(EEnemy enemyType)
    {
        // This overwrites loadStageEnemy and the shared stageData, so an earlier returned
        // reference no longer matches the current field after the next load.
        loadStageEnemy = enemyType;
        LoadStage();

        return stageData;
    }
}
