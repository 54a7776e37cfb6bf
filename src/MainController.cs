/*
 * Holds static game-wide state that other components read and write directly, such as Platform
 * setting currentPlatform each frame the player is inside it and reading ParkourPlatformEntity for
 * its length.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MainController : MonoBehaviour
{
    public static GameState gameState = GameState.normal;
    public static string ARActiveCarName;


    public static GameObject currentPlatform;            //当前平台
    public static PlatformEntity ParkourPlatformEntity; //跑酷时选择的平台地图

    public static bool hasUltPowerupsSkill = false;

    IEnumerator Delay(float time)
    {
        yield return new WaitForSeconds(time);
    }
}
