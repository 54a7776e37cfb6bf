using UnityEngine;

public class LayerBase : UIBase
{
    public const float DEFAULT_Z_SPACE_BETWEEN_CHILD = 20f;
    public LayerBase() : base() { }

    /// <summary>
    /// The layer of that type under UI Root, made on first use at its depth.
    /// </summary>
    public static LayerBase GetLayer(LayerType type)
    {
        GameObject go = GameObject.Find("UI Root/" + type);
        if (go == null)
        {
            go = new GameObject(type.ToString());
            go.transform.parent = GameObject.Find("UI Root").transform;
            go.transform.localPosition = new Vector3(0, 0, -(int)type);
            return go.AddComponent<LayerBase>();
        }
        return go.GetComponent<LayerBase>();
    }

    /// <summary>
    /// Z distance between child layers; subclasses override it to change the spacing.
    /// </summary>
    public virtual float zSpace
    {
        get { return DEFAULT_Z_SPACE_BETWEEN_CHILD; }
    }
}
