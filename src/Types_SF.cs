/// <summary>
/// Shared enums for the board game. They cover pawn animations, colors and attributes, dice states,
/// facing directions and board position effects. They also cover boosters as played and as sold,
/// booster choice errors, scene responses and store item focus.
/// </summary>
public enum AnimationCode
{
	None = 0,
	Standing = 1,
	Walking = 2,

	TeleportStart = 3,
	TeleportLand = 4,

	Clapping = 5,

	BombIdle = 6,
	Shooting = 7,

	Dying = 8
}

public enum BoosterSpecialResponse
{
	None = 0,
	ShieldStart = 1,
	ShieldEnd = 2,
	StickyStart = 3,
	StickyEnd = 4,
	InvisibleStart = 5
}

public enum BoosterType
{
	None = 0,
	Bomb = 1,
	Shield = 2,
	LongShot = 3,
	LuckyShot = 4,
	Ghost = 5,
	ExtraMinute = 6,
	/// <summary>
	/// Sticky has no counterpart in StoreBoosterType.
	/// </summary>
	Sticky = 7
}

public enum ChooseBoosterError
{
    None,
    UnknownBooster,
    NoBoosters,
    CanNotChooseTwo,
    AllBoosterSlotsFull,
    AllBoosterSlotsAndExtraSlotFull
}

public enum DiceStateCode
{
	None = 0,
	Rolling = 1,
	/// <summary>
	/// Face n is stored as n + 1 because 1 means Rolling, so a rolled 4 is Value4 = 5.
	/// </summary>
	Value1 = 2,
	Value2 = 3,
	Value3 = 4,
	Value4 = 5,
	Value5 = 6,
	Value6 = 7
}

public enum DirectionCode
{
	None = 0,
	SW = 1,
	NW = 2,
	NE = 3,
	SE = 4
}

public enum GameSceneResponse
{
	None = 0, 
	RollDice = 1,
	NextPlayer = 2,
	MovePawn = 3,
	BoardUpdate = 4
}

public enum PawnAttribute
{
	None = 0,
	Bomb = 1,
	Sticky = 2
}

public enum PawnColor
{
	Red = 0,
	Yellow = 1,
	Blue = 2,
	Green = 3
}

public enum PawnMovementColor
{
	Green = 0,
	Cyan = 1,
	Purple = 2,
	None = 3
}

public enum PositionAttribute
{
	None = 0,
	Dice = 1,
	TeleportForward = 2,
	TeleportBackward = 3
}

public enum StoreBoosterType
{
	None = 0,
	Bomb = 1,
	Shield = 2,
	LongShot = 3,
	LuckyShot = 4,
	Ghost = 5,
	ExtraMinute = 6,
	/// <summary>
	/// Each pack is its single booster value plus ten: Bomb is 1, BombPack is 11.
	/// </summary>
	BombPack = 11,
	ShieldPack = 12,
	LongShotPack = 13,
	LuckyShotPack = 14,
	GhostPack = 15,
	ExtraMinutePack = 16
}

public enum StoreItemState
{
	Default = 0,
	Focused = 1
}
