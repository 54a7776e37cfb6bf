/*
 * Provides static helpers that resolve and test file names under the app's persistent data folder,
 * plus a coroutine that captures the screen into that folder and polls every 0.05 s until the file
 * shows up.
 */
using UnityEngine;
using System.Collections;
using GameRanking.Pack;

public class Capture : MonoBehaviour {
    public Capture() { }
    /// <summary>
    /// A fixed name, so each capture replaces the previous file.
    /// </summary>
    public const string STATISTIC_SCREENSHOT = "statistic.png";

    private IEnumerator CaptureScreenshot(int platform)
    {
        Application.CaptureScreenshot(GetDefaultFilePath() + STATISTIC_SCREENSHOT);

        while (!IsFileExist(STATISTIC_SCREENSHOT))
        {
            yield return new WaitForSeconds(0.05f);
        }
    }
    public static string GetDefaultFilePath()
    {
        return Application.persistentDataPath + "/";
    }
    public static bool IsFileExist(string name)
    {
        return IsFileExistByPath(GetDefaultFilePath() + name);
    }
    public static bool IsFileExistByPath(string path)
    {
        System.IO.FileInfo fileInfo = new System.IO.FileInfo(path);
        if (null == fileInfo || !fileInfo.Exists) return false;
        return true;
    }

    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
