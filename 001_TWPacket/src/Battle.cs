using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using GarsaTo;

/// <summary>
/// The battle: one instance (Game.battle, also Battle.Instance) that a *BattleStartState fills with
/// the party, the stage's enemies and waves, runs frame by frame while its state is PLAYING and
/// ends with a BattleResult and the finish request for the kind of battle.
/// </summary>
public class Battle
{
    public enum BATTLE_STATE
    {
        BATTLE_EMPTY,
        BATTLE_SETTING,
        BATTLE_QUEUE_READY,
        PLAY_CUTSCENE,
        BOSS_MOVIE,
        PLAYING,
        TRAINING,
        WORLD_BOSS,
        BATTLE_TUTORIAL_TEST,
        BATTLE_WIN,
        BATTLE_FAIL,
        BATTLE_RESULT_ANIMATION_WIN,
        BATTLE_RESULT_ANIMATION_FAIL,
        BATTLE_RESULT_ANIMATION_FAIL_FADE,
        BATTLE_END,
        BOSS_RESULT,
        RESULT,
        FINISH,
        Continue,
        BACK,
        QUIT,
    }

    // The value goes to the server as "winner".
    public enum BATTLE_RESULT_STATE
    {
        LOSE = 0,
        WIN = 1,
        DRAW = 2,
        GIVEUP = 3,
    }

    // Stored per dungeon category as a byte (UserData.AutoInBattle ...).
    public enum AutoStartState
    {
        AUTO_OFF = 0,
        AUTO_ON_1_T = 1,
        AUTO_ON_2_T = 2,
    }

    public static Battle Instance;

    // Everything the account owns that a battle reads, filled from the login/battle-start answers.
    public static Dictionary<long, TWJewelInstance> JewelInstanceDic = new Dictionary<long, TWJewelInstance>();
    public static Dictionary<long, TWEquipmentInstance> EquipmentInstanceDic = new Dictionary<long, TWEquipmentInstance>();
    public static Dictionary<Artifact.ArtifactType, int> ArtifactInstanceDic = new Dictionary<Artifact.ArtifactType, int>();

    public Battle()
    {
        Instance = this;
    }
}
