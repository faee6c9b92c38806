/*
 * Holds one enemy's stage progress for the difficulty panel: clear, first-clear and chain-watch
 * flags and a clear rank for each difficulty, plus a reward flag; Check passes it to
 * PlayerInfo.StageClearCheck.
 */
using UnityEngine;

/// <summary>
/// 스테이지 이벤트 해금 여부(난이도 선택 패널)
/// </summary>
[System.Serializable]
public class StageSlotData
{
    public bool isEasyClear;
    public bool isNormalClear;
    public bool isHardClear;
    public bool isEasyFirstClear;
	public bool isNormalFirstClear;
	public bool isHardFirstClear;

	public bool isEasyWatchChain;
	public bool isNormalWatchChain;
	public bool isHardWatchChain;

	public EEnemy enemyType;
    public ERank easyClearRank;
    public ERank normalClearRank;
    public ERank hardClearRank;
    public bool isReceivedReward;

    public void Check()
    {
        PlayerInfo.Instance.StageClearCheck(this);
    }
}
