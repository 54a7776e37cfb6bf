/*
 * A data holder for one skill entry: id, name, description and lifeTime, paired on/off flags for
 * pickup, speed-up and hit effects plus a hidden flag, pickup reach, energy and speed values, and
 * a prefab name for each effect. It has no logic; every member is an auto-property left at its
 * default until set.
 */
using UnityEngine;
using ProtoBuf;
using GameRanking.Pack;
using System.Xml.Serialization;


public class UltSkillEntity : BaseModel
{
    public int id { get; set; }

    public string name { get; set; }

    public string desc { get; set; }

    public float lifeTime { get; set; }


    /// <summary>
    /// Each effect has two flags, one plain and one hasTmp form, and the two are set independently.
    /// </summary>
    public bool hasUltPickup { get; set; }

    public bool hasTmpUltPickup { get; set; }


    public bool hasUltSpeedUp { get; set; }

    public bool hasTmpUltSpeedUp { get; set; }


    public bool hasUltHit { get; set; }

    public bool hasTmpUltHit { get; set; }



    public bool hasUltHidden { get; set; }


    public string pickupDir { get; set; }

    public float pickupZDistance { get; set; }

    public float pickupXDistance { get; set; }

    public string pickupEnergyType { get; set; }

    public float pickupEnergyIncrease { get; set; }

    public float speedUpSpeed { get; set; }

    public float strongUltSpeed { get; set; }




    public string pickupPrefab { get; set; }

    public string speedUpPrefab { get; set; }

    public string hitPrefab { get; set; }

    public string hiddenPrefab { get; set; }



    /// <summary>
    /// Unlike the prefab strings, this holds an object reference, and it is null until assigned.
    /// </summary>
    public GameObject gameObject { set; get; }
}
