/// <summary>
/// Declares the game's named value sets as plain enums. Only EStageLevel sets a start value, so
/// EASY is 1, NORMAL 2 and HARD 3. Every other enum counts from 0 in the order written.
/// SongDataManager.GetSongDataKey turns each ESong value into its catalogue key.
/// </summary>
public enum EGameMode { NORMAL, INFINTY, PRACTICE }

public enum EStageLevel { EASY = 1, NORMAL, HARD }

public enum EEnemy { GOLEM, MUSHROOM, MUSHROOM_CHEF, BALL_BLUE, EYE, SLIME, BALL_RED, Tutorial }

public enum ERank { F, C_M, C, C_P, B_M, B, B_P, A_M, A, A_P, S }

public enum ESong { Battle, Black, Chaos, Echo, PuzzleCube, SyncBeat, VirUS, LetsRock, BeFaster, NoWayBack, RageMachine }

public enum EWeapon { Wood_Short, Wood_Long, Iron_Short, Iron_Long, Broom, Candy, Sign, Umbrella, SILVER_01, SILVER_02, SILVER_03, SILVER_AXE, GOLD_FIRE, GOLD_GOLD, GOLD_HEART, GOLD_ICE, LIGHT, DARK, LEGENDARY, END }

public enum EWeaponClass { NORMAL, SILVER, GOLD, LIGHT, DARK, LEGENDARY }

public enum EWeaponSlotState { DONTHAVE, NOTUSED, USED }

public enum EState { IDLE, LEFT, RIGHT, DOWN, ATTACK, IDLEREADY }

public enum EAttackRange { NONE, ATTACK_LEFT, ATTACK_MIDDLE, ATTACK_RIGHT }

public enum BeatResult { None, Perfect, Nice, Good, Failed, OK }
