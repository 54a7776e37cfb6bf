/// <summary>
/// Panel identifiers: none is 0 and the rest count up from 1 in declared order, so reordering the
/// members changes every stored value.
/// </summary>
public enum PanelName
{ 
    none = 0,
	CityPanel,
    CarActivePanel,
    RankingPanel,
    ShopPanel,
    SNSPanel,
    ExitGamePanel,
    StopGamePanel,
    EditRolePanel,
    NewPackPanel,
    VersionUpdatePanel,
    RegisterTipsPanel,
    EditPasswordPanel,
    ARGuidePanel,
    TrainingGuidePanel,
    LogoutPanel,
    UpdateConfirmPanel,
    UpdateCancelPanel,
    LotteryPanel,
}
