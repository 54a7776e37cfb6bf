using UnityEngine;

public class LayerBase : UIBase
{
    public const float DEFAULT_Z_SPACE_BETWEEN_CHILD = 20f;
    public LayerBase() : base() { }

    /// <summary>
    /// Z distance between child layers; subclasses override it to change the spacing.
    /// </summary>
    public virtual float zSpace
    {
        get { return DEFAULT_Z_SPACE_BETWEEN_CHILD; }
    }
}
