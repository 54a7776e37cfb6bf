/*
 * Draws a weighted random index from an array of weights through a singleton component that is
 * created on first use. GetRanking passes the array to Get, which picks one random value below the
 * weights' total and finds the running-sum range that holds it.
 */
using UnityEngine;
using System;

/// <summary>
/// 输入概率区间 筛选出对应的索引
/// </summary>
public class RandomController : MonoBehaviour
{

    private static RandomController mInstance = null;

    /// <summary>
    /// The first call creates a GameObject named "RandomController" that carries this component;
    /// later calls reuse it while it exists.
    /// </summary>
    public static RandomController GetInstance()
    {
        if (mInstance == null)
        {
            mInstance = new GameObject("RandomController").AddComponent<RandomController>();
        }
        return mInstance;
    }

    static System.Random rnd = new System.Random();

    public int GetRanking(float[] area)
    {
        return Get(area);
    }

    /// <summary>
    /// 获公式号 
    /// </summary>
    /// <param name="prob">排序好的概率数组</param>
    /// <returns></returns>
    int Get(float[] prob)
    {
        int t = 0; // 最终返回的公式号
        int max = (int)(ArraySum(prob) * 1000);// 乘1000为把小数转整形

        //以max作为参数，产生这个范围内的一个随机数
        //这就是我们的参考根据
        float k = (rnd.Next(0, max)) / ((float)1000);

        //这个循环就是计数器
        for (int i = 0; i < prob.Length; i++)
        {
            //把排序数组的，排在当前数之前的数取出
            //也就是概率值保存在数组的前面的，从第一个数开始累计
            float a = TakeSum(i, prob);
            float b = TakeSum(i + 1, prob);
            // With weights {0.5, 0.3, 0.2} and k = 0.6, index 0 covers [0, 0.5) and index 1 covers
            // [0.5, 0.8), so 1 is returned. If no range holds k, t stays 0.
            if ((k >= a) && (k < b))
            {
                t = i;
                break;
            }
        }
        return t;
    }

    /// <summary>
    /// 对数据求和算出max值
    /// </summary>
    /// <param name="prob"></param>
    /// <returns></returns>
    float ArraySum(float[] prob)
    {
        float sum = 0;
        for (int i = 0; i < prob.Length; i++)
        {
            sum = sum + prob[i];
        }
        return sum;
    }

    /// <summary>
    /// 对数据累计求和
    /// </summary>
    /// <param name="num">小于num个的所有数</param>
    /// <param name="prob"></param>
    /// <returns></returns>
    float TakeSum(int num, float[] prob)
    {
        float sum = 0;

        //利用累计的算法
        for (int i = 0; i < num; i++)
        {
            sum = sum + prob[i];
        }
        return sum;
    }
}
