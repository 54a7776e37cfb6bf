/// <summary>
/// A model type with no members of its own beyond what BaseModel gives.
/// </summary>
public class GameSettings : BaseModel
{
}
