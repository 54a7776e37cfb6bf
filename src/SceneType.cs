/// <summary>
/// Scene identifiers. Values 0 to 5 are set explicitly, and from EditRoleScene on they count up by
/// one (EditRoleScene is 6, MainScene is 11). Inserting a member therefore shifts every later
/// value.
/// </summary>
public enum SceneType
{
    NullScene = 0,//空白

    LoginScene = 1,
    RegisterScene =2,
    RegisterOKScene =3,
    LoadingScene = 4,//loading界面

    CreateRoleScene=5,
    EditRoleScene,
    InfoScene,
    StrongScene,
    TaskScene,
    IconScene,
    MainScene,
    ARScene,
    ARReadyScene,

    CarBarnScene,
    ParkourScene,
    ShopScene,
    PackageScene,
    SignInScene,
    SortScene,
    MoreScene,
    SNSScene,
    ReadyScene,
	PlatformScene,
    ExchangeScene,
 
	GameOverScene,
    ARGuideScene,
    TrainingGuideEndScene,
    VersionUpdateScene,
}
