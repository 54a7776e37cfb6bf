/// <summary>
/// Holds the stats shared by cars and beasts: ids and display text, prefab and material names,
/// energyType, life, the speed, moveHorizontalSpeed and accSpeed values, and jump height and speed.
/// The full constructor copies each of its fourteen arguments into the property with the same name.
/// The parameterless constructor leaves every property at its default value. CarEntity and
/// BeastEntity both extend this class.
/// </summary>
public class BaseCarBeastEnity : BaseModel
{
    
    public BaseCarBeastEnity()
    {
    }

    /// <summary>
    /// Arguments are positional: energyType comes right after material, and life comes before
    /// speed. Two swapped float arguments would still compile and would silently swap stats.
    /// </summary>
    public BaseCarBeastEnity(int id, string name, string cName, string desc, string identity, string resPrefab, string material, string energyType,
                            int life, float speed, float moveHorizontalSpeed, float accSpeed,
                            float jumpHeight, float jumpSpeed)
    {
        this.id = id;
        this.name = name;
        this.cName = cName;
        this.desc = desc;
        this.identity = identity;
        this.resPrefab = resPrefab;
        this.material = material;
        this.speed = speed;
        this.moveHorizontalSpeed = moveHorizontalSpeed;
        this.accSpeed = accSpeed;
        this.life = life;
        this.energyType = energyType;
        this.jumpHeight = jumpHeight;
        this.jumpSpeed = jumpSpeed;
    }

    public int id { set; get; }

    public string name { get; set; }

    public string cName { get; set; }

    public string desc { get; set; }

    public string identity { get; set; }

    public string resPrefab { get; set; }

    public string material { get; set; }

    public float speed { get; set; }

    public float moveHorizontalSpeed{get;set;}

    public float accSpeed { get; set; }

    public int life { get; set; }

    public string energyType { get; set; }

    public float jumpHeight { get; set; }

    public float jumpSpeed { get; set; }
}
