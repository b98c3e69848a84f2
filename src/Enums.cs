/// <summary>
/// Event codes carried in ControlData.mEvent and in the rule tables. NOP is 0 and INIT is 1
/// (BladeGame.sendInitEvent sends event 1).
/// </summary>
public enum ControlEvent
{
	NOP,
	INIT,
	TRIGGER,
	CHANGEDTO,
	SET,
	ADD,
	ADDRND,
	INCREASE,
	DECREASE,
	KILL,
	X,
	Y,
	GOEND,
	GOSTART,
	TOUCHED,
	LOCK,
	UNLOCK,
	RESET,
	READY,
	LINK,
	INVLINK,
}

public enum ExecuteLayer
{
	Layer0,
	Layer1,
	Layer2,
}

/// <summary>
/// Layer 0 holds the final buttons and never gets input; blades sit on layer 1 and up.
/// </summary>
public enum RenderLayer
{
	Layer0,
	Layer1,
	Layer2,
	Layer3,
	Layer4,
	Layer5,
	RenderLayerMax,
}

/// <summary>
/// The sounds Sfx loads, in its slot order 0..14.
/// </summary>
public enum SFX
{
	AAAA,
	AUUU,
	Cheer,
	CheerB,
	Huss,
	Laf,
	Squish,
	Katt,
	Ready,
	Down,
	Move,
	Splaf,
	On,
	Sliding,
	Title,
}

/// <summary>
/// State of a touch slot; Cancel marks a slot that holds no touch.
/// </summary>
public enum TouchEvent
{
	Began,
	Moved,
	Stationary,
	Cancel,
}

public enum ButtonState
{
	Wait,
	High,
	Hide,
}

public enum BladeState
{
	Wait,
	Controlled,
	Locked,
	Hit,
	Auto,
}

/// <summary>
/// Blade.bladeNames is indexed by this order.
/// </summary>
public enum BladeType
{
	Base,
	Guillotine,
	Pin,
	Sword,
}

public enum GameMode
{
	TittleScreen,
}

public enum GameModePhase
{
	Init,
}
