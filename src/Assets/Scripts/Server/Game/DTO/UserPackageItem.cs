/// <summary>
/// 背包中的物品（7002）
/// </summary>
public class UserPackageItem
{
    public string ID { get; set; }
    public int ItemID { get; set; }
    public int Num { get; set; }
    public int ItemType { get; set; }
    /// <summary>
    /// Holds a separate ItemBaseInfo object and stays null until something assigns it.
    /// </summary>
    public ItemBaseInfo ItemDetail { get; set; }
    /// <summary>
    /// The two powerup flags are independent and default to false.
    /// </summary>
    public bool IsSpeedUpHitPowerup { get; set; }
    public bool IsPickupPowerup { get; set; }
}
