/// <summary>
/// 场景基类，场景物体挂在 "UI Root/Scene/场景名" 下
/// </summary>
public class SceneBase : UIBase
{
    protected SceneType _type;
}
