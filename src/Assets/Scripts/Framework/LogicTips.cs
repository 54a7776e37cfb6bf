/*
 * Each AddTips call instantiates a new tip from a cached prefab, places it on the tips layer and
 * starts it with the given text.
 */
using UnityEngine;

/// <summary>
/// 提示：在提示层上弹出一条 TipsView
/// </summary>
public class LogicTips
{
    public void AddTips(string content)
    {
        GameObject go = ResourceMgr.GetInstance().CreateGameObject("Game/Public/TipsView", true);
        go.transform.parent = LayerBase.GetLayer(LayerType.Tips).transform;
        go.GetComponent<TipsView>().StartTips(content);
    }
}
