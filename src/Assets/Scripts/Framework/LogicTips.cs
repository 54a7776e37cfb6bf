using UnityEngine;

/// <summary>
/// 提示：在 UI Root 上弹出一条 TipsView
/// </summary>
public class LogicTips
{
    public void AddTips(string content)
    {
        GameObject go = ResourceMgr.GetInstance().CreateGameObject("Game/Public/TipsView", true);
        go.transform.parent = GameObject.Find("UI Root").transform;
        go.GetComponent<TipsView>().StartTips(content);
    }
}
