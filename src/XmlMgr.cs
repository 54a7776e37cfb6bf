/*
 * Loads the lottery award table once, on the first GetInstance call. Each Award element is read in
 * document order into an AwardsData, and its probability attribute goes into a parallel list.
 * Index i of GetProbabilityAll therefore belongs to GetTopInfo(i).
 */
using System.Collections.Generic;
using System.Globalization;
using System.Xml;
using UnityEngine;

/// <summary>
/// 转盘奖项：指针停在 min 到 max 度之间，name 为奖品名称
/// </summary>
public class AwardsData
{
    public float min;
    public float max;
    public string name;
}

/// <summary>
/// 读取转盘配置表 Resources/Config/LotteryAwards.xml，按顺序给出各奖项（从 0 起编号）
/// </summary>
public class XmlMgr
{
    private static XmlMgr mInstance;
    private readonly List<AwardsData> awards = new List<AwardsData>();
    private readonly List<float> probabilities = new List<float>();

    public static XmlMgr GetInstance()
    {
        if (mInstance == null)
        {
            mInstance = new XmlMgr();
        }
        return mInstance;
    }

    private XmlMgr()
    {
        TextAsset asset = Resources.Load("Config/LotteryAwards") as TextAsset;
        XmlDocument doc = new XmlDocument();
        doc.LoadXml(asset.text);
        foreach (XmlElement e in doc.DocumentElement.GetElementsByTagName("Award"))
        {
            AwardsData data = new AwardsData();
            data.name = e.GetAttribute("name");
            // Numbers parse with the invariant culture, so "0.5" reads the same under any locale.
            // A missing attribute yields an empty string, and float.Parse then throws.
            data.min = float.Parse(e.GetAttribute("min"), CultureInfo.InvariantCulture);
            data.max = float.Parse(e.GetAttribute("max"), CultureInfo.InvariantCulture);
            awards.Add(data);
            probabilities.Add(float.Parse(e.GetAttribute("probability"), CultureInfo.InvariantCulture));
        }
    }

    /// <summary>
    /// 各奖项的权重，顺序与奖项相同
    /// </summary>
    public float[] GetProbabilityAll()
    {
        // ToArray returns a copy, so callers cannot change the stored weights.
        return probabilities.ToArray();
    }

    public AwardsData GetTopInfo(int top)
    {
        return awards[top];
    }
}
