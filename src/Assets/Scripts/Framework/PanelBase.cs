/// <summary>
/// 面板基类
/// </summary>
public class PanelBase : UIBase
{
    protected PanelName _type;
    protected PanelMgr.PanelMaskSytle _maskStyle;
    protected PanelMgr.PanelShowStyle _showStyle;
    /// <summary>
    /// Set by PanelMgr.ShowPanel to the name that Close later asks it to hide.
    /// </summary>
    internal PanelName shownName;

    protected void Close()
    {
        PanelMgr.GetInstance().HidePanel(shownName);
    }
}
