/*
 * Maps each ESong to a SongInfo record in two steps: GetSongDataKey turns the enum value into a
 * catalogue string, and SelectSong looks that string up in a dictionary that Awake fills through
 * DataInit. Both are instance methods reached through the static Instance, so lookups work only
 * after a manager has run Awake.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plain record whose public fields DataInit sets one by one. DataInit never assigns content, so it
/// stays null for every entry.
/// </summary>
[System.Serializable]
public class SongInfo
{
    public string songName;
    public int songBPM;
    public float songNoteSpeed;
    public string content;
}
/// <summary>
/// Persistent singleton holding the song catalogue, which is built once by the first instance.
/// </summary>
public class SongDataManager : MonoBehaviour
{
    /// <summary>
    /// Null until the first manager's Awake runs, so a call through it before then throws
    /// NullReferenceException.
    /// </summary>
    public static SongDataManager Instance;

    /// <summary>
    /// SelectSong hands out the stored SongInfo object itself. A caller that edits its fields
    /// changes them for every later lookup of that key.
    /// </summary>
    [SerializeField]
    private Dictionary<string, SongInfo> songInfoDic = new Dictionary<string, SongInfo>();

    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
            // Only the surviving instance fills the catalogue; Dictionary.Add throws on a repeated
            // key.
            DataInit();
            // DontDestroyOnLoad keeps this game object, and so the catalogue, through scene loads.
            // Unity honours it only for objects at the root of the hierarchy.
            DontDestroyOnLoad(this.gameObject);
        }
        else
        {
            Destroy(this.gameObject);
        }
    }

    private void DataInit()
    {
        // Each key must match a string returned by GetSongDataKey exactly, spaces included. BPM
        // drives animation speed as BPM / 65, so Echo and Vir US run at 1.0.
        SongInfo newSong = new SongInfo();
        newSong.songName = "Battle of the Void Loop";
        newSong.songBPM = 97;
        newSong.songNoteSpeed = 1.0f;
        songInfoDic.Add("Battle", newSong);

        // Each entry needs a new SongInfo. Setting fields on the previous object would change the
        // record already stored under the earlier key.
        newSong = new SongInfo();
        newSong.songName = "Black Rock Loop";
        newSong.songBPM = 74;
        newSong.songNoteSpeed = 1.0f;
        songInfoDic.Add("Black", newSong);

        newSong = new SongInfo();
        newSong.songName = "Chaos In The Bubblebath";
        newSong.songBPM = 160;
        newSong.songNoteSpeed = 0.5f;
        songInfoDic.Add("Chaos", newSong);

        newSong = new SongInfo();
        newSong.songName = "Echo";
        newSong.songBPM = 65;
        newSong.songNoteSpeed = 1f;
        songInfoDic.Add("Echo", newSong);

        newSong = new SongInfo();
        newSong.songName = "Puzzle Cube";
        newSong.songBPM = 60;
        newSong.songNoteSpeed = 1f;
        songInfoDic.Add("Puzzle Cube", newSong);

        newSong = new SongInfo();
        newSong.songName = "Be Faster";
        newSong.songBPM = 79;
        newSong.songNoteSpeed = 1.0f;
        songInfoDic.Add("Be Faster", newSong);

        newSong = new SongInfo();
        newSong.songName = "Lets Rock";
        newSong.songBPM = 150;
        newSong.songNoteSpeed = 0.25f;
        songInfoDic.Add("Lets Rock", newSong);

        newSong = new SongInfo();
        newSong.songName = "No Way Back";
        newSong.songBPM = 130;
        newSong.songNoteSpeed = 0.5f;
        songInfoDic.Add("No Way Back", newSong);

        newSong = new SongInfo();
        newSong.songName = "Rage Machine";
        newSong.songBPM = 100;
        newSong.songNoteSpeed = 0.5f;
        songInfoDic.Add("Rage Machine", newSong);

        newSong = new SongInfo();
        newSong.songName = "Vir US";
        newSong.songBPM = 65;
        newSong.songNoteSpeed = 1f;
        songInfoDic.Add("Vir US", newSong);

        newSong = new SongInfo();
        newSong.songName = "SyncBeat";
        newSong.songBPM = 75;
        newSong.songNoteSpeed = 1f;
        songInfoDic.Add("SyncBeat", newSong);
    }

    /// <summary>
    /// Returns null for an unknown key; callers use the result without checking it.
    /// </summary>
    public SongInfo SelectSong(string songKey)
    {
        // A null songKey makes ContainsKey throw ArgumentNullException instead of returning null.
        // Example: GetSongDataKey(ESong.PuzzleCube) gives "Puzzle Cube", which is found here with
        // BPM 60 and note speed 1.
        if (songInfoDic.ContainsKey(songKey))
        {
            return songInfoDic[songKey];
        }
        else
        {
            return null;
        }
    }

    /// <summary>
    /// Enum values with no case return a key that SelectSong does not find.
    /// </summary>
    public string GetSongDataKey(ESong songType)
    {
        // Every ESong member has a case below, so only an integer cast to ESong outside its eleven
        // values leaves this initial key unchanged.
        string key = string.Empty;
        switch (songType)
        {
            case ESong.Battle:
                key = "Battle";
                break;
            case ESong.Black:
                key = "Black";
                break;
            case ESong.Chaos:
                key = "Chaos";
                break;
            case ESong.Echo:
                key = "Echo";
                break;
            case ESong.PuzzleCube:
                key = "Puzzle Cube";
                break;
            case ESong.SyncBeat:
                key = "SyncBeat";
                break;
            case ESong.VirUS:
                key = "Vir US";
                break;
            case ESong.LetsRock:
                key = "Lets Rock";
                break;
            case ESong.BeFaster:
                key = "Be Faster";
                break;
            case ESong.NoWayBack:
                key = "No Way Back";
                break;
            case ESong.RageMachine:
                key = "Rage Machine";
                break;
        }
        return key;
    }
}
