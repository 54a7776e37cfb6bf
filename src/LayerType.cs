/// <summary>
/// Numeric layer levels, rising from Scene at 50 to Notice at 1000.
/// </summary>
public enum LayerType
{
    Scene = 50,
    Panel = 200,
    Tips = 400,
    Notice = 1000,
}
