/// <summary>
/// Enumerations shared across the game: button names, analytics categories, game modes, maps,
/// zombie kinds, movement and body states, weapon and slot kinds, and sound interrupt choices.
/// </summary>
public enum ButtonName { Yes, No, Cancel, Play, OK, Home, Retry, RateNow, RateLater, BuyWithCoin, BuyWithGem }

public enum EventCategory { Facebook, GooglePlus, LevelPassed, LevelFail, LevelMoney }

public enum GameMode { AliveAfterTargetTime, KillNumberOfZombie, MakeMoney, ProtectCastle, RunTargetKm }

public enum GameMap { Cemetery, Factory, Hopital, Hopital2, Prison }

/// <summary>
/// Order matters: Scenes.Map casts index i to ZombieType for prefab Zombie(i+1), so Zombie1 is 0.
/// </summary>
public enum ZombieType { Zombie1, Zombie2, Zombie3, Zombie4, Zombie5, Zombie6 }

public enum MoveState { Stop, MovingLeft, MovingRight, RorceReset }

public enum BodyState { Normal, BreakHand, BreakHandHead, BreakHandHeadBody }

public enum BulletSize { X1, X2, X3, X4, X5, X6, X7, X8, X9, X10 }

public enum WeaponType { Gun, Melee }

public enum WeaponDeathType { DeathBreakBody, DeathBreakHandHead, DeathBreakHandHeadBody, DeathNoBody, DeathNoHead, DeathOverAir, DeathOverAirHandHeadBody, DeathThroughBody, DeathCutBody }

public enum SlotType { Hp, Power, Amor, Speed, SuportBomb, SuportGun }

/// <summary>
/// Scenes.Slot builds HUD slots of both kinds.
/// </summary>
public enum HudSlotType { Weapon, Equipment }

public enum SoundInterruptType { DontInterrupt, Interrupt }
