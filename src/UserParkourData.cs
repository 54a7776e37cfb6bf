/*
 * Per-run state for one play session, seeded from a UserModel. Init must run first: it zeroes the
 * run counters, copies the user's id, energies and car, snapshots the starting energy, and sets
 * powerup allowances from the package, each capped at 5. During the run addEnergy raises the four
 * energies through the same notifying setters as UserModel, and UsePickup and UseSpeedUpHit count
 * uses against the allowances. Available counts are allowance minus uses, and distance is the Z
 * distance moved.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Server.Game.DTO;
using GameRanking.Pack;
using UnityEngine;

public class UserParkourData : BaseModel
{

    public UserParkourData()
    {
    }

    /// <summary>
    /// Kept from Init; the rest of this class reads only values copied from it.
    /// </summary>
    private UserModel userModel;


    public DateTime startTime { get; set; }

    public DateTime endTime { get; set; }


    public void Init(UserModel mUserModel, List<UserPackageItem> package)
    {
        // Clears what a previous run left behind; the pro energies are rewritten by
        // UpdateProEnergy below.
        moveZPos = 0;
        proPickupCount = 0;
        proSpeedUpHitCount = 0;
        proEnergyIce = 0;
        proEnergyFire = 0;
        proEnergyThunder = 0;
        proEnergyWind = 0;
        usePickupCount = 0;
        useSpeedUpHitCount = 0;

        // mUserModel must be non-null, since its userId is read at once.
        userModel = mUserModel;
        userId = userModel.userId;

        // These go through the setters, so each changed value dispatches on this object; a value
        // equal to what the previous run left is skipped.
        energyWind = userModel.energyWind;
        energyThunder = userModel.energyThunder;
        energyIce = userModel.energyIce;
        energyFire = userModel.energyFire;
        // The run counts from here: the energy held at the start, and the car whose type doubles.
        UpdateProEnergy();
        currentCar = userModel.currentCar;

        // A null package leaves both allowances at 0; null entries are skipped.
        if (package != null)
        {
            foreach (UserPackageItem item in package)
            {
                if (item == null)
                {
                    continue;
                }
                // The allowance is assigned, not added: an item with Num 8 gives 5, Num 3 gives 3,
                // and a later matching item replaces an earlier one instead of summing.
                if (item.IsPickupPowerup)
                {
                    int count = item.Num;
                    if (count >= 5)
                    {
                        count = 5;
                    }
                    
                    proPickupCount = count;
                }
                // Checked separately, so one item flagged as both kinds sets both allowances.
                if (item.IsSpeedUpHitPowerup)
                {
                    int tmpcount = item.Num;
                    if (tmpcount >= 5)
                    {
                        tmpcount = 5;
                    }
                    proSpeedUpHitCount = tmpcount;
                }
            }
        }

    }


    public int userId { get; set; }


    //总距离
    public int distance
    {
        // Read-only; it follows moveZPos, so setting moveZPos is the way to change it.
        get
        {
            return moveZPos;
        }

    }

    //跑酷距离
    public int moveZPos { get; set; }

    public CarEntity currentCar { get; set; }

    public BeastEntity currentBeast { get; set; }


    //能量
    private int mEnergyWind;
    private int mEnergyFire;
    private int mEnergyThunder;
    private int mEnergyIce;


    //可用 跑酷道具
    private int proSpeedUpHitCount = 0;
    private int proPickupCount = 0;
    private int useSpeedUpHitCount = 0;
    private int usePickupCount = 0;

    /// <summary>
    /// Live sum of the four energies, recomputed on each read.
    /// </summary>
    public int energy
    {
        get
        {
            return mEnergyWind + mEnergyFire + mEnergyIce + mEnergyThunder;
        }
    }

    /// <summary>
    /// Same rules as in UserModel: unchanged values are skipped, negatives stored as 0, and the
    /// event fires after the field is set.
    /// </summary>
    public int energyWind
    {
        get { return mEnergyWind; }
        set
        {
            if (mEnergyWind == value)
            {
                return;
            }
            if (value <= 0)
            {
                value = 0;
            }
            ValueUpdateEventArgs args = new ValueUpdateEventArgs();
            args.key = "WIND";
            args.oldValue = mEnergyWind;
            args.newValue = value;
            mEnergyWind = value;
            DispatchValueUpdateEvent(args);
        }

    }

    public int energyFire
    {
        get { return mEnergyFire; }
        set
        {
            if (mEnergyFire == value)
            {
                return;
            }
            if (value <= 0)
            {
                value = 0;
            }
            ValueUpdateEventArgs args = new ValueUpdateEventArgs();
            args.key = "FIRE";
            args.oldValue = mEnergyFire;
            args.newValue = value;
            mEnergyFire = value;
            DispatchValueUpdateEvent(args);
        }

    }
    public int energyThunder
    {
        get { return mEnergyThunder; }
        set
        {
            if (mEnergyThunder == value)
            {
                return;
            }
            if (value <= 0)
            {
                value = 0;
            }
            ValueUpdateEventArgs args = new ValueUpdateEventArgs();
            args.key = "THUNDER";
            args.oldValue = mEnergyThunder;
            args.newValue = value;
            mEnergyThunder = value;
            DispatchValueUpdateEvent(args);
        }

    }

    public int energyIce
    {
        get { return mEnergyIce; }
        set
        {
            if (mEnergyIce == value)
                return;

            if (value <= 0)
                value = 0;

            ValueUpdateEventArgs args = new ValueUpdateEventArgs();
            args.key = "ICE";
            args.oldValue = mEnergyIce;
            args.newValue = value;
            mEnergyIce = value;
            DispatchValueUpdateEvent(args);
        }

    }

    //生成游戏解析的时候一起与userParkourData进行交互
    public void UpdateProEnergy()
    {
        // Called by Init once the start energies are copied; calling it again moves the snapshot
        // to the current values.
        proEnergyIce = energyIce;
        proEnergyFire = energyFire;
        proEnergyThunder = energyThunder;
        proEnergyWind = energyWind;
    }

    /// <summary>
    /// Sum of the snapshot, so energy minus proEnergy gives what was gained since the last
    /// UpdateProEnergy.
    /// </summary>
    public int proEnergy
    {
        get
        {
            return proEnergyWind + proEnergyFire + proEnergyThunder + proEnergyIce;
        }
    }
    public int proEnergyWind { get; set; }

    public int proEnergyFire { get; set; }

    public int proEnergyThunder { get; set; }

    public int proEnergyIce { get; set; }




    //跑酷时进行能量增减
    public void addEnergy(Energy e)
    {
        if (e == null)
        {
            return;
        }
        string type = e.energyType;
        // The car is copied at Init; a matching energyType doubles each pickup from 1 to 2.
        int increase = 1;
        if (currentCar != null && currentCar.energyType.Equals(type))
        {
            increase *= 2;
        }

        if ("WIND".Equals(type))
        {
            energyWind += increase;
        }

        if ("FIRE".Equals(type))
        {
            energyFire += increase;
        }

        if ("THUNDER".Equals(type))
        {
            energyThunder += increase;
        }

        if ("ICE".Equals(type))
        {
            energyIce += increase;
        }
    }

    public void addEnergy(Energy e, int increase)
    {
        if (e == null)
        {
            return;
        }
        string type = e.energyType;
        // With increase 2 and a car of the same type, cIncrease is 4, so WIND goes from 7 to 11; a
        // negative increase lowers energy, never below 0.
        int cIncrease = 1 * increase;

        if (currentCar != null && currentCar.energyType.Equals(type))
        {
            cIncrease *= 2;
        }
        if ("WIND".Equals(type))
        {
            energyWind += cIncrease;
        }

        if ("FIRE".Equals(type))
        {
            energyFire += cIncrease;
        }

        if ("THUNDER".Equals(type))
        {
            energyThunder += cIncrease;
        }

        if ("ICE".Equals(type))
        {
            energyIce += cIncrease;
        }
    }

    /// <summary>
    /// Allowance minus uses: with an allowance of 5 and 2 uses it returns 3.
    /// </summary>
    public int AvailableSpeedUpHitCount()
    {
        return proSpeedUpHitCount - useSpeedUpHitCount;
    }

    /// <summary>
    /// Same arithmetic for pickup powerups.
    /// </summary>
    public int AvailablePickupCount()
    {
        return proPickupCount - usePickupCount;
    }

    /// <summary>
    /// Only counts up, with no check against the allowance, so check AvailableSpeedUpHitCount
    /// first; extra calls push the available count below zero.
    /// </summary>
    public void UseSpeedUpHit()
    {
        useSpeedUpHitCount++;
    }

    /// <summary>
    /// Uses so far this run; Init resets it to 0.
    /// </summary>
    public int GetUseSpeedUpHitCount()
    {
        return useSpeedUpHitCount;
    }

    public int GetUsePickupCount()
    {
        return usePickupCount;
    }

    /// <summary>
    /// Like UseSpeedUpHit: check AvailablePickupCount first.
    /// </summary>
    public void UsePickup()
    {
        usePickupCount++;
    }

}
