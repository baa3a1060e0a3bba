public enum GamePlayMode
{
    Single,
    Multi,
    Mini,
    Infiniti
}

public enum PacketHeader
{
    BossHit,
    PlayerHit,
    PlayerScore,
    EndGame,
    EmoticonChat
}

public enum FileType
{
    prefab
}

// AR is the automatic weapon; the others fire once per press.
public enum GunType
{
    AR,
    SR,
    ShotGun,
    Pistol
}

public enum BGMSound
{
    bgm_ingame
}

public enum ZombieType
{
    Zombie_Normal,
    Zombie_Bonus_Gold,
    Zombie_Bonus_Magazine,
    Zombie_Bonus_HP
}

public enum SurvivorCardRareType
{
    NORMAL,
    GOLD,
    ULTRA
}

// Ordered from the lowest medal up; Size means no medal.
public enum MedalType
{
    Mark_BronzeSkull,
    Mark_SilverSkull,
    Mark_GoldSkull,
    Size
}

// Size means no menu to jump to.
public enum SelectedLobbyType
{
    Battle,
    Weapon,
    Survivor,
    Store,
    Size
}

public enum PopupType
{
    MB_OK,
    MB_OKCancle
}
