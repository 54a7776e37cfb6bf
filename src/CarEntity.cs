/*
 * Describes a car with the shared stats plus its scene GameObject, a linked BeastEntity, two
 * flags, and CarStrongVO, UserCarItem and UltSkillEntity data. No logic runs here, so each
 * property holds whatever callers assign.
 */
using UnityEngine;


using Assets.Scripts.Server.Game.DTO;
using Assets.Scripts.Server.Game.VO;
public class CarEntity : BaseCarBeastEnity
{
    public CarEntity() : base() { }
    public CarEntity(int id, string name, string cName, string desc, string identity, 
                    string resPrefab, string material,
                    string energyType, int life, float speed, 
                    float moveHorizontalSpeed, float accSpeed, 
                    float jumpHeight, float jumpSpeed) 
                    : base(id, name, cName, desc, identity, resPrefab, material,
                    energyType, life, speed, moveHorizontalSpeed, accSpeed, jumpHeight, jumpSpeed)
    {

    }

    public GameObject carGameObject { get; set; }

    /// <summary>
    /// BeastEntity.car points the other way. Nothing here keeps the two links in step, so callers
    /// that set one must set the other.
    /// </summary>
    public BeastEntity beast { get; set; }

    public bool isActive { get; set; }

    public bool isPraCar { get; set; }

    public CarStrongVO CarStrong { get; set; } //强化

    public UserCarItem UserCarItem { get; set; }//背包汽车

    public UltSkillEntity UltSkillEntity { get; set; } //大招
}
