/*
 * Shared compile-time constants for the game's names and tuning values. They cover tags, pool
 * names, weapon names, scene names, and sound, sprite and animation keys. The constants are
 * compared by string or number elsewhere, so a changed value must still match the matching asset
 * or check.
 */
using UnityEngine;

public class Const {

    public const int VERSION = 6;
    // the distance between two milestones, one Km
    public const int MILESTONE_RATIO = 5;
    /// <summary>
    /// Also the value of SCREEN_DESIGH_HALFWIDTH, so changing it changes both.
    /// </summary>
    public const float OFFSET_KM = 4.8f;
    /// <summary>
    /// GameContext quits the app when the running package name differs from this.
    /// </summary>
    public const string PACKAGE_NAME = "com.calratix.zombie_war";
    /// <summary>
    /// Compared with the uppercase hex of the signing certificate's hashCode; GameContext quits on
    /// mismatch.
    /// </summary>
    public const string SIGNATURE_HASHCODE = "52EE192E";
    public const string TAG_PLAYER = "Player";
    public const int COIN_PER_ZOMBIE = 100;

    /// <summary>
    /// Bullet.SimulateBullet matches these names to choose the despawn delay and collider.
    /// </summary>
    public const string GUN_FLX1 = "FL-X1";
    public const string GUN_GFX0 = "GF-X0";

    public const string LAYER_UI = "UI";
    public const string LAYER_DEFAULT = "Default";
    public const string TIP_SHELLSHOT = "_shellshot";
    public const string TIP_GUN = "_guntip";

    public const string MUSIC_GAME = "gamemusic";
    public const string MUSIC_HOME = "homemusic";

    public const string SFX_GUN_COCKING = "gun-cocking-01";
    public const string SFX_SHELLSHOT_FALL = "empty-bullet-shell-fall-02";
    public const string SFX_GUN_CHANGE = "change_weapon";
    public const string SFX_BUTTON_CLICK = "buttonclick";
    public const string SFX_GUN_BOLTPULL = "aug_boltpull";
    public const string SFX_SAW = "chainsaw";
    public const string SFX_BASEBALL = "baseball";
    /// <summary>
    /// Bullet, BulletShell, CoinSwing and Explosion use the literal "GamePool" rather than this
    /// constant.
    /// </summary>
    public const string POOLNAME_GAME = "GamePool";
    public const string POOLNAME_HOME = "HomePool";
    public const string SPRITE_FLAG = "flag_icon";
    /// <summary>
    /// Same sprite name as SPRITE_FLAG.
    /// </summary>
    public const string SPRITE_TARGET_KILL = "flag_icon";
    public const string SPRITE_CLOCK = "clock_icon";
    public const string SPRITE_CASTLE = "protect_icon";
    public const string SPRITE_MONEY = "money_icon";
    public const string ANIMATION_PLAYER_WALK = "_walk";
    public const string ANIMATION_PLAYER_SHOOT = "_shoot";
    public const string ANIMATION_PLAYER_IDLE = "_idle";
    public const string ANIMATION_PLAYER_DEATH = "_death";

    public const float SCREEN_DESIGH_HALFWIDTH = OFFSET_KM;

    public const string SCENE_HOME = "HomeScene";
    public const string SCENE_LOADING = "LoadingScene";
    public const string SCENE_CEMETARY = "CemetaryScene";
    public const string SCENE_FACTORY = "FactoryScene";
    public const string SCENE_PRISON = "PrisonScene";
    public const string SCENE_HOPITAL = "HopitalScene";
}
