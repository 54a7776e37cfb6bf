/*
 * Holds fixed string constants naming four colliders, two scene object paths and one key, with no
 * state or methods.
 */
using Newtonsoft.Json;
using UnityEngine;

public class GameObjectNames
{
	public const string HighLayerLeftCollider = "LeftCollider";
    public const string HighLayerRightCollider = "RightCollider";
    public const string HighLayerFrontCollider = "FrontCollider";
    public const string HighLayerTopCollider = "TopCollider";
    /// <summary>
    /// Unity appends "(Clone)" to instantiated prefabs, so these paths only match spawned scene
    /// instances.
    /// </summary>
    public const string CarBarn3DScenePath = "UI Root 3D/CarBarn3DScene(Clone)";
	public const string Parkour3DScenePath = "UI Root 3D/Parkour3DScene(Clone)";
	public const string CAR_AROUND = "CAR_AROUND";
}
