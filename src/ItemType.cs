////////////////////////////////
// ITEM TYPE (first digit of an item code)
public enum EItemType : byte
{
    Weapon = 1,
    Defense = 2,
    CharacterSkin = 3,
    Consume = 4,
    Scroll = 5,
    Gold = 6
}
////////////////////////////////
// WEAPON PART
public enum EPrimaryMelee : byte
{
    Primary = 1,
    Secondary = 2,
    Melee = 3
}
////////////////////////////////
// DEFENSE PART
public enum EDefensePart : byte
{
    Head = 101,
    Face = 102,
    Back = 103,
    Foot = 104
}
////////////////////////////////
// CONSUME PART
public enum EConsumePart : byte
{
    Bomb = 201,
    Medical = 206
}
////////////////////////////////
// IN-APP STORE TYPE
public enum EInAppType : byte
{
    Gem = 0
}
////////////////////////////////
// MONSTER TYPE
public enum EMonsterType : byte
{
    Base = 0,
    Boss = 1,
    BigBoss = 2
}
