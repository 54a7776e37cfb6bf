/*
 * Describes a beast with the shared car/beast stats plus a link to a CarEntity. The constructor
 * forwards every argument to the base class.
 */
using Assets.Scripts.Server.Game.DTO;

public class BeastEntity : BaseCarBeastEnity
{
    public BeastEntity() : base() { }

    /// <summary>
    /// magicPro is passed in the base constructor's energyType slot, so it is stored in the
    /// energyType property.
    /// </summary>
    public BeastEntity(int id, string name, string cName, string desc, string identity, string resPrefab, string material,
                        string magicPro, int life, float speed,
                        float moveHorizontalSpeed, float accSpeed, 
                        float jumpHeight, float jumpSpeed) : base(id, name, cName, desc, identity, resPrefab,
                                                        material, magicPro, life, speed, moveHorizontalSpeed, accSpeed, 
                                                        jumpHeight, jumpSpeed)
    {

    }

    //照顾神兽的车
    public CarEntity car { get; set; }

}
