/// <summary>
/// Tag names as constants for tag lookups. Each value must equal a tag defined in the project, as
/// "Player" does for FollowPlayer and StopGamePanel.
/// </summary>
public class Tags
{
	public const string player = "Player";

	public const string obst = "Obst";

	public const string Energy = "Energy";

	public const string UltPowerups = "UltPowerups";

	public const string UIRoot3D = "UI Root 3D";

	public const string ARCarBeastCollider = "ARCarBeastCollider";

	public const string CarCollider = "CarCollider";

	public const string BeastCollider = "BeastCollider";

	public const string BombBall = "BombBall";

	public const string BombCar = "BombCar";

	public const string NGUICamera = "NGUICamera";

	public const string UIRoot = "UIRoot";
}
