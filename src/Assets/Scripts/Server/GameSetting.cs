/*
 * Holds one shared set of client identifiers with fixed defaults (Android, version "1.0", ids of
 * 1) that code may overwrite before login. Pid and Password stay null until set, and the screen
 * size is read live from Unity on each access.
 */
using UnityEngine;

/// <summary>
/// 客户端设置: what the device and the build tell the server at login.
/// </summary>
public class GameSetting
{
    public class SystemType
    {
        public const int Android = 1;
        public const int IOS = 2;
    }

    public static readonly GameSetting Instance = new GameSetting();

    public int MobileType = SystemType.Android;
    public int ClientAppVersionCode = 1;
    public int GameType = 1;
    public int ServerID = 1;
    public int GameID = 1;
    public string DeviceName = "Android Phone";
    public string ClientAppVersion = "1.0";
    public string DeviceID = "device-0001";
    public string RetailID = "0000";
    public string Pid;
    public string Password;

    public int ScreenX { get { return Screen.width; } }
    public int ScreenY { get { return Screen.height; } }
}
