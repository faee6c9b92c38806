/*
 * Serializable save record of settings, sync offset, coins, stage progress and weapon, mostly in
 * anti-cheat obscured types.
 */
using CodeStage.AntiCheat.ObscuredTypes;

[System.Serializable]
public class MyData {
    public ObscuredBool isRemoveADS = false;
    public ObscuredBool isSoundOn = true;
    public ObscuredBool isMusicOn = true;
    public float syncOffset;
    public ObscuredInt coin = 0;
    public ObscuredInt myBestStage = 1;
    public ObscuredInt myLastSelectStage = 1;
    public EWeapon selectedWeapon;
}
