/// <summary>
/// Ultimate skill kinds, implicitly numbered 0 to 3 in declared order.
/// </summary>
public enum UltSkillType
{
    SPEED_UP,
    HIDDEN,
    HIT,
    PICKUP_ENERGY,
}
