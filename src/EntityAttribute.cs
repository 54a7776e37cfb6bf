//物品实体属性
public static class EnumEntityName
{
	/// <summary>
	/// Each value spells its own constant name in upper case. Matching is by exact, case-sensitive
	/// string.
	/// </summary>
	public const string LIANXI = "LIANXI";  //联系
	public const string YING = "YING";      //鹰
	public const string ZHIZHU = "ZHIZHU";  //蜘蛛
	public const string XIE = "XIE";        //蝎子
	public const string FEILONG = "FEILONG";//飞龙
	public const string FEIMA = "FEIMA";    //飞马
	public const string TANGLANG = "TANGLANG"; //螳螂
	public const string YANLONG = "YANLONG"; //炎龙
	public const string ZHANXIONG = "ZHANXIONG"; //战熊
	public const string JUE = "JUE";        //狐鸟
	public const string SHILONG = "SHILONG"; //蜃龙
	public const string NIU = "NIU";        //奶牛
	public const string XIONG = "XIONG";    //熊猫
	public const string GANGJIA = "GANGJIA"; //钢甲
	public const string BAOLONG = "BAOLONG"; //暴龙
	public const string ZHANFU = "ZHANFU";  //斩斧
	public const string XINGXING = "XINGXING"; //刑刑
	public const string XIONGSHI = "XIONGSHI"; //雄狮
	public const string LAOHU = "LAOHU";    //老虎
}

//能源属性
public static class EnumEnergyType
{
	/// <summary>
	/// These are plain strings, not an enum, so the type system rejects no unknown energy type.
	/// </summary>
	public const string WIND = "WIND";  //风
	public const string FIRE = "FIRE";       //火
	public const string THUNDER = "THUNDER";  //雷
	public const string ICE = "ICE";        //冰
}
