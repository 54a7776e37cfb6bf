//商品类型
public static class EnumShopItemType
{
	/// <summary>
	/// The values skip 3 and 4.
	/// </summary>
	public const int Energy = 1;  //能源
	public const int Powerup = 2; //Powerup能力
	public const int Car = 5;     //车辆
}	

//道具类型
/// <summary>
/// 1-5.权且认为是道具类型(无限制)
/// 11-20 .角色技能相关的道具类型(需要搜集该技能的Icon,老虎机出现,出现一次即持有,再次出现为技能等级提升)
/// </summary>
public static class EnumEnvGOType
{	
	public const int Energy            = 1; //能量块
	/// <summary>
	/// Negative values are obstacles and hazards, 0 is an empty block, and positive values are
	/// pickups.
	/// </summary>
	public const int Obst              = -1; //障碍
    public const int UltSpeedUpHit     = 12; //射击
    public const int UltPickup         = 13; //吸附
    public const int UltHasSkill       = 11; //获得大招技能
    public const int Bomb              = -3;// 射击 圆雷
    public const int Ball              = 14;//碰撞加速
    public const int AroundObst         = -2;//障碍环绕

	public const int Empty = 0; //空方块

}


//角色技能类别
public static class EnumUltPowerupsType
{

    /// <summary>
    /// Keep these apart from EnumEnvGOType. 11 means SPEEDUP here but UltHasSkill there.
    /// </summary>
    public const int SPEEDUP      = 11; //大招 加速
    public const int AUTO_PICKUP  = 12; //大招 吸附
    public const int HAVE_ULTSKILL = 13; //角色拥有大招技能后围绕的大招技能球
}



//身份类型
public static class EnumCarIdentityType
{
	/// <summary>
	/// Single-digit suffixes, so plain string order runs S1 to S4.
	/// </summary>
	public const string S1 = "S1";  //一级
    public const string S2 = "S2";  //二级
    public const string S3 = "S3";  //三级
    public const string S4 = "S4";  //四级
}
