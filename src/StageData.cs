/*
 * Serializable stage entry pairing an enemy type and obscured HP (default 10) with a song and gold
 * reward.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

[System.Serializable]
public class StageData
{
    public EEnemy enemyType;
    public ObscuredInt enemyHp = 10;
    public ESong songType;
    [Header("easyMode 기준 노말 1.5 하드 2배")]
    public int rewardGold;

    public override string ToString()
    {
        return string.Format("적: {0}\n적 HP: {1}\n 노래제목: {2}", this.enemyType, this.enemyHp, this.songType);
    }
}
