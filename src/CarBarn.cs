/*
 * Keeps a static, process-wide registry of car and beast entities keyed by name. init replaces
 * either dictionary only when its argument is non-null, and the getters return a fresh empty
 * entity instead of null for null, empty or unknown names.
 */
using UnityEngine;
using System.Collections.Generic;

public class CarBarn : BaseModel
{
    public CarBarn() { }
    private static Dictionary<string, CarEntity> cars = new Dictionary<string, CarEntity>();
    private static Dictionary<string, BeastEntity> beasts = new Dictionary<string, BeastEntity>();

	//初始化
    public static void init(Dictionary<string, CarEntity> cars, Dictionary<string, BeastEntity> beasts) {

        if (cars != null)
        {
            CarBarn.cars = cars;
        }
        if (beasts != null)
        {
            CarBarn.beasts = beasts;
        }
        
    }
    /// <summary>
    /// Zero fields mean no change: speed 0 with accSpeed 5 updates only accSpeed. Any non-null,
    /// non-empty name returns true.
    /// </summary>
    public static bool update(CarEntity car)
    {
        if (car == null || string.Empty.Equals(car.name) || car.name == null)
        {
            return false;
        }
        else
        {
            CarEntity oldCar = getCar(car.name);
            if (car.speed != 0)
                oldCar.speed = car.speed;
            if (car.accSpeed != 0)
                oldCar.accSpeed = car.accSpeed;
        }
        return true;
    }

    public static void initLocal()
    {
    }

	public static CarEntity getCar(string name) {
		if (name == null || string.Empty.Equals(name) || !cars.ContainsKey(name)) {
			return new CarEntity();
		}
		return cars[name];
	}
	
	public static BeastEntity getBeast(string name) {
		if (name == null || string.Empty.Equals(name) || !beasts.ContainsKey(name)) {
			return new BeastEntity();
		}
		return beasts[name];
	}
}
