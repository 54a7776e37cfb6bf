/// <summary>
/// Holds one layer name as a constant so every user spells it alike.
/// </summary>
public class Layers
{
	public const string HighLayerRaycast = "HighLayerRaycast";
}
