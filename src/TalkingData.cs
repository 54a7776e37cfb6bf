using Newtonsoft.Json;


#region TD_ACTIVATEREASON

/// <summary>
/// Values are explicit and run contiguously from 0 to 15. DC_Type1 to DC_Type10 are custom slots.
/// </summary>
public enum DCAccountType
{
    /** 匿名注册玩家 **/
    DC_Anonymous = 0,
    /** 普通注册玩家 **/
    DC_Registered = 1,

    /** 新浪微博 **/
    DC_SianWeibo = 2,
    /** 腾讯 **/
    DC_QQ = 3,
    /** 腾讯微博 **/
    DC_TencentWeibo = 4,
    DC_ND91 = 5,
    /** 自定义1号 **/
    DC_Type1 = 6,
    /** 自定义2号 **/
    DC_Type2 = 7,
    /** 自定义3号 **/
    DC_Type3 = 8,
    /** 自定义4号 **/
    DC_Type4 = 9,
    /** 自定义5号 **/
    DC_Type5 = 10,
    /** 自定义6号 **/
	DC_Type6 = 11,
    /** 自定义7号 **/
	DC_Type7 = 12,
    /** 自定义8号 **/
	DC_Type8 = 13,
    /** 自定义9号 **/
	DC_Type9 = 14,
    /** 自定义10号 **/
	DC_Type10 = 15,
};
#endregion

#region TD_GENDER
public enum DCGender
{
    /** 未知 **/
    DC_UNKNOWN = 0,
    /** 男 **/
    DC_MALE = 1,
    /** 女 **/
    DC_FEMALE = 2,
};
#endregion

/// <summary>
/// Values start at 1, so 0 is not a valid report mode.
/// </summary>
public enum DCReportMode
{
    /** 默认值, 用户发生充值行为即上报 **/
    DC_DEFAULT = 1,
    /** 仅允许登陆后上报 **/
    DC_AFTER_LOGIN = 2,
};

/// <summary>
/// Task types start at 1, so a zero value matches no member.
/// </summary>
public enum DCTaskType
{
    /** 新手任务 **/
    DC_GuideLine = 1,
    /** 主线任务 **/
    DC_MainLine = 2,
    /** 支线任务 **/
    DC_BranchLine = 3,
    /** 日常任务 **/
    DC_Daily = 4,
    /** 活动任务 **/
    DC_Activity = 5,
    /** 其他任务 **/
	DC_Other = 6,
};
