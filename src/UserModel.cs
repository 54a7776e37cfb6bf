/*
 * Holds the player's profile, energy, level, gold and guide state, and reports changes through
 * ValueUpdateEvent. Most notifying setters skip unchanged values, clamp negatives to zero, store
 * the new value and then dispatch a ValueUpdateEventArgs carrying key, old and new values;
 * listeners such as PackageScene switch on that key. Energy comes in four types, WIND, FIRE,
 * THUNDER and ICE, and addEnergy raises the matching one, doubled when the current car shares its
 * type. The pro* values are a separate snapshot of the energies, taken only when UpdateProEnergy
 * is called.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using ProtoBuf;
using GameRanking.Pack;
using System.Xml.Serialization;
using Assets.Scripts.Server.Game.DTO;


public class UserModel : BaseModel
{
    /// <summary>
    /// Equals the key the gold setter dispatches, so listeners can compare against it.
    /// </summary>
    public const string GOLD = "gold";


    private String _icon;

    public int userId { get; set; }

    /// <summary>
    /// The field is updated before dispatch, so a listener that reads icon during the event sees
    /// the new value.
    /// </summary>
    public String icon
    {
        get { return _icon; }
        set
        {
            if (_icon == value)
            {
                return;
            }
            ValueUpdateEventArgs args = new ValueUpdateEventArgs();
            args.key = "icon";
            args.oldValue = _icon;
            args.newValue = value;
            _icon = value;
            DispatchValueUpdateEvent(args);
        }
    }


    private String _nickName;
    public String nickName
    {
        get { return _nickName; }
        set
        {
            if (_nickName == value)
            {
                return;
            }
            ValueUpdateEventArgs args = new ValueUpdateEventArgs();
            // The key is "name", not "nickName"; listeners must switch on "name".
            args.key = "name";
            args.oldValue = _nickName;
            args.newValue = value;
            _nickName = value;
            DispatchValueUpdateEvent(args);
        }
    }

    public int sex { get; set; }

    public string city { get; set; }

    //总距离
    public int distance { get; set; }

    public CarEntity currentCar { get; set; }

    public BeastEntity currentBeast { get; set; }


    //能量
    private int mEnergyWind;
    private int mEnergyFire;
    private int mEnergyThunder;
    private int mEnergyIce;

    /// <summary>
    /// Computed on each read as the sum of the four types, so it has no setter and raises no event
    /// of its own.
    /// </summary>
    public int energy
    {
        get
        {
            return mEnergyWind + mEnergyFire + mEnergyIce + mEnergyThunder;
        }
    }

    /// <summary>
    /// The equality check runs before clamping, so setting a negative value while already at 0
    /// still dispatches an event with old and new both 0.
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
            // Values below zero are stored, and reported, as zero.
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

    /// <summary>
    /// Same rules as energyWind, under the key "FIRE".
    /// </summary>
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
    /// <summary>
    /// Same rules as energyWind, under the key "THUNDER".
    /// </summary>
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

    /// <summary>
    /// Same rules as energyWind, under the key "ICE".
    /// </summary>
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
        // Copies the four live energies into the pro* properties; those are plain properties, so
        // later energy changes leave them behind until this is called again.
        proEnergyIce = energyIce;
        proEnergyFire = energyFire;
        proEnergyThunder = energyThunder;
        proEnergyWind = energyWind;
    }

    /// <summary>
    /// Sum of the snapshot, not of the live energies: with 10 wind taken in the snapshot and 3 more
    /// gained since, proEnergy stays 10 while energy reads 13.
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

    //经验
    private int mExp;
    /// <summary>
    /// Same skip, clamp and dispatch pattern as the energies, under the key "exp".
    /// </summary>
    public int exp
    {
        get { return mExp; }
        set
        {
            if (mExp == value)
                return;

            if (value <= 0)
                value = 0;

            ValueUpdateEventArgs args = new ValueUpdateEventArgs();
            args.key = "exp";
            args.oldValue = mExp;
            args.newValue = value;
            mExp = value;
            DispatchValueUpdateEvent(args);
        }

    }

    //等级
    private int mLv;
    /// <summary>
    /// Same pattern under the key "lv"; level 0 is the floor.
    /// </summary>
    public int lv
    {
        get { return mLv; }
        set
        {
            if (mLv == value)
                return;


            if (value <= 0)
                value = 0;



            ValueUpdateEventArgs args = new ValueUpdateEventArgs();
            args.key = "lv";
            args.oldValue = mLv;
            args.newValue = value;
            mLv = value;
            DispatchValueUpdateEvent(args);
        }

    }

    //金币
    private int mGold;
    /// <summary>
    /// Key "gold"; PackageScene's gold label listens for it, so writes here reach that screen while
    /// it is open.
    /// </summary>
    public int gold
    {
        get { return mGold; }
        set
        {
            if (mGold == value)
                return;


            if (value <= 0)
                value = 0;

            ValueUpdateEventArgs args = new ValueUpdateEventArgs();
            args.key = "gold";
            args.oldValue = mGold;
            args.newValue = value;
            mGold = value;
            DispatchValueUpdateEvent(args);
        }

    }
    
    //邮件
    private int mNewMailCount = 0;
    /// <summary>
    /// No equality check and no clamp: every write dispatches and negatives are stored as given.
    /// Writing 0 zeroes the field before oldValue is read, so that event reports old 0; writing 3
    /// over 3 still sends an event.
    /// </summary>
    public int newMailCount
    {
        get
        {
            return mNewMailCount;
        }
        set
        {
            if (value == 0)
            {
                mNewMailCount = 0;
            }
            ValueUpdateEventArgs args = new ValueUpdateEventArgs();
            args.key = "NewMailCount";
            args.oldValue = mNewMailCount;
            mNewMailCount = value;
            args.newValue = value;
            DispatchValueUpdateEvent(args);

        }

    }





    //跑酷时进行能量增减
    public void addEnergy(Energy e)
    {
        if (e == null)
        {
            return;
        }
        string type = e.energyType;
        int increase = 1;
        // A car whose energyType matches the pickup doubles the gain from 1 to 2.
        if (currentCar != null && currentCar.energyType.Equals(type))
        {
            increase *= 2;
        }

        // The type string must match one of the four names exactly; any other type leaves all
        // energies unchanged. Each add goes through the setter, so it dispatches an event.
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

    /// <summary>
    /// Same as the one-argument form but scaled: increase 3 with a matching car gives 6, so FIRE
    /// goes 10 to 16; increase -4 with a match gives -8, and ICE at 5 is clamped to 0.
    /// </summary>
    public void addEnergy(Energy e, int increase)
    {
        if (e == null)
        {
            return;
        }
        string type = e.energyType;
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
    /// Plain property: replacing the list dispatches no event.
    /// </summary>
    public List<UserCarItem> CarItemList { get; set; }


    public List<UserPackageItem> PackageItemList { get; set; }




    //新手指导
    private int mAction = 0;
    /// <summary>
    /// Same skip, clamp and dispatch pattern as exp, under the key "action".
    /// </summary>
    public int action
    {
        get { return mAction; }
        set
        {
            if (mAction == value)
                return;


            if (value <= 0)
                value = 0;


            ValueUpdateEventArgs args = new ValueUpdateEventArgs();
            args.key = "action";
            args.oldValue = mAction;
            args.newValue = value;
            mAction = value;
            DispatchValueUpdateEvent(args);
        }

    }

    //是否新手指导标识 0 否 1是    
    public int GuideFlag { get; set; }

    public int ARGuideFlag { get; set; }
    //新手指导当前步骤
    public int GuideStep { get; set; }

    //兑换提示标识0 不显示 1显示
    public int ExchangeShowFlag { get; set; }
}
