// Stand-in for the Unity player: builds the boot scene's objects, runs frames and carries out typed commands.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using UnityEngine;

public class GameHost
{
    public int FrameSleepMs = -1;
    public Action<string> Output = Console.WriteLine;
    public bool Quit;
    private readonly HashSet<TipsView> seenTips = new HashSet<TipsView>();

    /// <summary>Builds what the boot scene held: UI Root with Scene, UI Root 3D, the NGUI camera and Main with its fonts.</summary>
    public void Boot()
    {
        Player.Reset();
        GameObject uiRoot = new GameObject("UI Root");
        uiRoot.tag = Tags.UIRoot;
        new GameObject("Scene").transform.parent = uiRoot.transform;
        GameObject camera = new GameObject("Camera");
        camera.tag = "NGUICamera";
        camera.transform.parent = uiRoot.transform;
        camera.AddComponent<Camera>();
        AudioSource music = camera.AddComponent<AudioSource>();
        music.clip = new AudioClip { name = "MenuMusic" };
        music.loop = true;
        music.playOnAwake = false;
        new GameObject("UI Root 3D").tag = Tags.UIRoot3D;
        Main main = new GameObject("Main").AddComponent<Main>();
        main.baseFont = new Font();
        main.baseFont2 = new Font();
    }

    public void Frame()
    {
        Player.Frame();
        GameObject uiRoot = GameObject.Find("UI Root");
        if (uiRoot == null) return;
        foreach (TipsView tips in uiRoot.GetComponentsInChildren<TipsView>())
        {
            if (seenTips.Add(tips))
            {
                Output("[tip] " + tips.transform.Find("Label").GetComponent<UILabel>().text);
            }
        }
    }

    /// <summary>Lets that much game time pass, a frame at a time (counted unscaled, so it ends while the game is paused too).</summary>
    public void Wait(float seconds)
    {
        float end = Time.unscaledTime + seconds;
        while (Time.unscaledTime < end && !Quit)
        {
            Frame();
            Thread.Sleep(FrameSleepMs >= 0 ? FrameSleepMs : 1000 / Application.targetFrameRate);
        }
    }

    /// <summary>Runs frames until the condition holds or that many seconds of real time pass; true when it held.</summary>
    public bool WaitFor(Func<bool> condition, float seconds = 10)
    {
        System.Diagnostics.Stopwatch clock = System.Diagnostics.Stopwatch.StartNew();
        while (!condition())
        {
            if (clock.Elapsed.TotalSeconds >= seconds) return false;
            Wait(1f / Application.targetFrameRate);
        }
        return true;
    }

    public void Execute(string line)
    {
        string[] parts = line.Trim().Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
        if (parts.Length == 0) return;
        switch (parts[0])
        {
            case "show": Output(Show()); break;
            case "click": if (!Click(parts[1])) Output("no button " + parts[1]); break;
            case "type":
                if (!Type(parts[1], parts.Length > 2 ? parts[2] : "")) Output("no input " + parts[1]);
                break;
            case "key": Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), parts[1], true)); Frame(); break;
            case "wait": Wait(float.Parse(parts[1], System.Globalization.CultureInfo.InvariantCulture)); break;
            case "quit": Quit = true; break;
            default: Output("commands: show, click NAME, type NAME TEXT, key KEYCODE, wait SECONDS, quit"); break;
        }
    }

    /// <summary>The active screen: object names, label texts, input values and sprite names.</summary>
    public string Show()
    {
        StringBuilder sb = new StringBuilder();
        GameObject uiRoot = GameObject.Find("UI Root");
        foreach (Transform child in Children(uiRoot.transform))
        {
            Describe(child, 0, sb);
        }
        return sb.ToString().TrimEnd();
    }

    private void Describe(Transform t, int depth, StringBuilder sb)
    {
        if (!t.gameObject.activeSelf) return;
        sb.Append(new string(' ', depth * 2)).Append(t.name);
        UILabel label = t.GetComponent<UILabel>();
        if (label != null) sb.Append(" \"").Append(label.text).Append('"');
        UIInput input = t.GetComponent<UIInput>();
        if (input != null) sb.Append(" [").Append(input.value).Append(']');
        UISprite sprite = t.GetComponent<UISprite>();
        if (sprite != null && !string.IsNullOrEmpty(sprite.spriteName)) sb.Append(" <").Append(sprite.spriteName).Append('>');
        sb.AppendLine();
        foreach (Transform child in Children(t))
        {
            Describe(child, depth + 1, sb);
        }
    }

    private static IEnumerable<Transform> Children(Transform t)
    {
        for (int i = 0; i < t.childCount; i++) yield return t.GetChild(i);
    }

    /// <summary>Finds the last active object under UI Root whose name or path ends with the given name.</summary>
    public GameObject FindActive(string name, Func<GameObject, bool> accept)
    {
        GameObject found = null;
        foreach (Transform t in GameObject.Find("UI Root").GetComponentsInChildren<Transform>())
        {
            string path = t.name;
            for (Transform p = t.parent; p != null; p = p.parent) path = p.name + "/" + path;
            if ((t.name == name || path.EndsWith("/" + name)) && accept(t.gameObject)) found = t.gameObject;
        }
        return found;
    }

    public bool Click(string name)
    {
        GameObject button = FindActive(name, go => go.GetComponent<BoxCollider>() != null && go.GetComponent<BoxCollider>().enabled);
        if (button == null) return false;
        button.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
        return true;
    }

    public bool Type(string name, string text)
    {
        GameObject input = FindActive(name, go => go.GetComponent<UIInput>() != null);
        if (input == null) return false;
        input.GetComponent<UIInput>().value = text;
        return true;
    }
}
