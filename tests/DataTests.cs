/*
 * Checks stage and song data: every enemy's stage has positive hit points and a song whose clip
 * loads from Sound/BGM. A stage saved by execute hides its field names yet loads back equal
 * through execute2.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class DataTests
{
    [Fact]
    public void EveryEnemyHasAStageWithAKnownSong()
    {
        new Harness();
        foreach (EEnemy enemy in Enum.GetValues<EEnemy>())
        {
            var stage = StageDataManager.Instance.LoadStageEnemy(enemy);
            Assert.Equal(enemy, stage.enemyType);
            Assert.True(stage.enemyHp > 0);
            var song = SongDataManager.Instance.SelectSong(SongDataManager.Instance.GetSongDataKey(stage.songType));
            Assert.NotNull(Resources.Load<AudioClip>("Sound/BGM/" + song.songName));
        }
        foreach (ESong type in Enum.GetValues<ESong>())
            Assert.NotNull(Resources.Load<AudioClip>("Sound/BGM/" + SongDataManager.Instance.SelectSong(SongDataManager.Instance.GetSongDataKey(type)).songName));
    }

    [Fact]
    public void TheStageToolSavesAnEncryptedStageThatLoadsBackEqual()
    {
        var h = new Harness();
        var manager = StageDataManager.Instance;
        manager.stageData = new StageData { enemyType = EEnemy.EYE, enemyHp = 99, songType = ESong.Chaos, rewardGold = 7 };
        h.Do("call StageDataManager.execute");
        string file = Path.Combine(h.DataPath, "StageJson", "Stage_4.json");
        string text = File.ReadAllText(file);
        // The saved text must not contain the field name enemyHp in plain form.
        Assert.DoesNotContain("enemyHp", text);

        string root = Resources.Root;
        try
        {
            // Points Resources.Root at a new temporary folder holding only the saved Stage_4.json,
            // so execute2 reads that file. The finally block restores the old root even if loading
            // throws.
            Resources.Root = Directory.CreateTempSubdirectory("resources").FullName;
            Directory.CreateDirectory(Path.Combine(Resources.Root, "StageJson"));
            File.Copy(file, Path.Combine(Resources.Root, "StageJson", "Stage_4.json"));
            manager.loadStageEnemy = EEnemy.EYE;
            h.Do("call StageDataManager.execute2");
        }
        finally { Resources.Root = root; }
        // Compared as one tuple, so a mismatch reports all three values together.
        Assert.Equal((99, ESong.Chaos, 7), ((int)manager.stageData.enemyHp, manager.stageData.songType, manager.stageData.rewardGold));
        Harness.NoExceptions();
    }
}
