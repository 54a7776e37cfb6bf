/// <summary>
/// Declares shared enums for game state, input mode, animation clip names, movement directions,
/// connection error codes and transport kind. ErrorCode uses zero for success and negative values
/// for failures. GameState and AnimationName number their members implicitly from zero.
/// </summary>
public enum GameState
{
    MENU,
    PLAYING,
    READY_PLAY,
    READY,
    END,
    normal,
}

public enum ControlType
{
	mouseControl=0,
	touchControl=1,
}

public enum AnimationName
{
	MoveUp,
	MoveLeft,
	MoveRight,
	MoveForward,
	Jump,
	Stop,
	TranBeast,
    FlyMoveUp,
    FlyMoveLeft,
    FlyMoveRight,
    FlyMoveForward,
    FlyJump,
    FlyStop,
    TranCar,
}

public enum ImpartDir
{
	NONE = 0,

	LEFT = 1,
	LEFT_FORWARD = 2,
	RIGHT = 3,
	RIGHT_FORWARD = 4,
	BACK = 5,
	UP = 6,
	UP_FORWARD = 7,
	FORWARD = 8,
}

internal enum ErrorCode
{
    Success = 0,
    ConnectError = -1,
    TimeOutError = -2,
}

public enum NetworkType
{
	Http,
    Socket
}
