/*
 * Holds one platform's settings: id, name, length, shadow strength, atlas sprite, text,
 * description, prefab name, plus a slot for a live GameObject. The parameterless constructor
 * leaves every member at its default.
 */
using UnityEngine;
using ProtoBuf;
using GameRanking.Pack;
using System.Xml.Serialization;


public class PlatformEntity : BaseModel
{
    public PlatformEntity() { }
    /// <summary>
    /// Fills id, name, length, shadowStrength, atlasSprite, text, desc and resPrefab from the
    /// arguments.
    /// </summary>
    public PlatformEntity(int id, string name, int type, float length, float shadowStrength, string atlasSprite, string text, string desc, string resPrefab)
    {
        this.id = id;
        this.name = name;
        this.length = length;
        this.shadowStrength = shadowStrength;
        this.atlasSprite = atlasSprite;
        this.resPrefab = resPrefab;

        this.text = text;
        this.desc = desc;
        this.resPrefab = resPrefab;
    }

    public int id { get; set; }

    public string name { get; set; }

    public string type { get; set; }

    public float length { get; set; }

    public float shadowStrength { get; set; }

    public string atlasSprite { get; set; }

    public string text { get; set; }

    public string desc { get; set; }

    public string resPrefab { get; set; }

    /// <summary>
    /// Neither constructor sets this; it stays null until assigned.
    /// </summary>
    public GameObject gameObject { get; set; }

}
