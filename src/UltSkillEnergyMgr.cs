/*
 * Measures the ult meter as the energy gathered since the last release: the four energy counts in
 * UserParkourData are summed and compared with the sum saved at release. One instance is made on
 * the first getInstance call, with Init run by the constructor.
 */
using System;

public class UltSkillEnergyMgr
{
    //初始总能量
    private int startTotalEnergy;
    //当前总能量
    private int currentTotalEnergy;
    //UltSkill能量
    private int ultSkillEnergy;
    //UltSkill所需能量
    private readonly int UltSkillFullEnergyCount = 50;
    //是否存储满
    public bool isFullEnergy { get; set; }

    //玩家跑酷数据
    private UserParkourData parkourData;
    private static bool isInstance = false;
    private static UltSkillEnergyMgr mInstance;
    private UltSkillEnergyMgr()
    {
        Init();
    }

    public static UltSkillEnergyMgr getInstance()
    {
        if (!isInstance)
        {
            mInstance = new UltSkillEnergyMgr();
            isInstance = true;
        }
        return mInstance;
    }

    public void Init()
    {
        parkourData = ModelMgr.GetInstance().GetModel<UserParkourData>();
        startTotalEnergy = 0;
        isFullEnergy = false;
        ultSkillEnergy = 0;
    }



    public void EnergyUpdate()
    {
        parkourData = ModelMgr.GetInstance().GetModel<UserParkourData>();
        currentTotalEnergy = parkourData.energyWind + parkourData.energyFire + parkourData.energyThunder + parkourData.energyIce;
        // E.g. a saved total of 40 and a current total of 75 leave 35 in the meter.
        ultSkillEnergy = currentTotalEnergy - startTotalEnergy;
        if (ultSkillEnergy >= UltSkillFullEnergyCount)
        {
            // Only ReleaseUltSkill or Init clears the flag again.
            isFullEnergy = true;
        }
    }


    //获取能量槽百分比
    public float GetEnergyPercent()
    {
        EnergyUpdate();
        // Rounded to two places and capped at 1: 35 gives 0.7, 60 gives 1.
        double percent = Math.Round((double)ultSkillEnergy / (double)UltSkillFullEnergyCount, 2);
        if (percent > 1)
        {
            percent = 1;
        }
        return (float)percent;
    }

    //释放大招
    public void ReleaseUltSkill()
    {
        isFullEnergy = false;
        // The baseline is the total from the latest EnergyUpdate, so energy gathered since that
        // call counts toward the next meter.
        startTotalEnergy = currentTotalEnergy;
    }

}
