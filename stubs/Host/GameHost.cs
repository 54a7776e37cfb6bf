// Stand-in for the Unity player: builds the boot scene's objects, runs frames and carries out typed commands.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using UnityEngine;
using Vuforia;

public class GameHost
{
    public int FrameSleepMs = -1;
    public Action<string> Output = Console.WriteLine;
    public bool Quit;
    private readonly HashSet<TipsView> seenTips = new HashSet<TipsView>();

    /// <summary>Builds what the boot scene held: UI Root with Scene, UI Root 3D, the NGUI camera and Main with its fonts,
    /// or, given a scene (a view's resource path), that view under UI Root instead of Main.</summary>
    public void Boot(string scene = null)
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
        if (scene != null)
        {
            ((GameObject)UnityEngine.Object.Instantiate(Resources.Load(scene))).transform.parent = uiRoot.transform;
            return;
        }
        Main main = new GameObject("Main").AddComponent<Main>();
        main.baseFont = new Font();
        main.baseFont2 = new Font();
        try
        {
            System.IO.Directory.CreateDirectory(ScreenshotFolder);
        }
        catch (Exception e)
        {
            Output("[phone] no screenshot folder: " + e.Message);
        }
    }

    /// <summary>The phone's screenshot folder, which the AR screen's capture writes to.</summary>
    public const string ScreenshotFolder = "/storage/emulated/0/Pictures/Screenshots";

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
            case "show": Output(Show(line.Trim().Length > 5 ? line.Trim().Substring(5) : "UI Root")); break;
            case "click": if (!Click(parts[1])) Output("no button " + parts[1]); break;
            case "type":
                if (!Type(parts[1], parts.Length > 2 ? parts[2] : "")) Output("no input " + parts[1]);
                break;
            case "pick":
                if (!Pick(parts[1], parts.Length > 2 ? parts[2] : "")) Output("no choice " + line.Trim());
                break;
            case "key": Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), parts[1], true)); Frame(); break;
            case "slide": if (!Slide(parts[1], float.Parse(parts[2], System.Globalization.CultureInfo.InvariantCulture))) Output("no slider " + parts[1]); break;
            case "drag": Drag(float.Parse(parts[1], System.Globalization.CultureInfo.InvariantCulture)); break;
            case "wait": Wait(float.Parse(parts[1], System.Globalization.CultureInfo.InvariantCulture)); break;
            case "touch":
                Input.Tap(new Vector2(float.Parse(parts[1], System.Globalization.CultureInfo.InvariantCulture), float.Parse(parts[2], System.Globalization.CultureInfo.InvariantCulture)));
                Frame();
                break;
            case "card": case "nocard": if (!SeeCard(parts[1], parts[0] == "card")) Output("no card " + parts[1]); break;
            case "press": case "release": if (!CoverButton(parts[1], parts[0] == "press")) Output("no virtual button " + parts[1]); break;
            case "quit": Quit = true; break;
            default: Output("commands: show [ROOT], click NAME, type NAME TEXT, pick NAME ITEM, slide NAME VALUE, key KEYCODE, drag DX, touch X Y, card NAME, nocard NAME, press NAME, release NAME, wait SECONDS, quit"); break;
        }
    }

    /// <summary>The active screen (or the 3D objects, under "UI Root 3D"): object names, label texts, input and popup values and sprite names.</summary>
    public string Show(string root = "UI Root")
    {
        StringBuilder sb = new StringBuilder();
        GameObject uiRoot = GameObject.Find(root);
        if (uiRoot == null) return "no object " + root;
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
        UIPopupList popup = t.GetComponent<UIPopupList>();
        if (popup != null) sb.Append(" [").Append(popup.value).Append(']');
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

    /// <summary>Chooses one of the items of that UIPopupList, as picking it from the opened list.</summary>
    public bool Pick(string name, string item)
    {
        GameObject go = FindActive(name, g => g.GetComponent<UIPopupList>() != null);
        if (go == null || !go.GetComponent<UIPopupList>().items.Contains(item)) return false;
        go.GetComponent<UIPopupList>().value = item;
        return true;
    }

    /// <summary>The AR camera sees the card of that name, or no longer sees it.</summary>
    public bool SeeCard(string name, bool inView)
    {
        foreach (TrackableBehaviour card in GameObject.Find("UI Root 3D").GetComponentsInChildren<TrackableBehaviour>())
        {
            if (card.TrackableName != name) continue;
            card.OnTrackerUpdate(inView ? TrackableBehaviour.Status.TRACKED : TrackableBehaviour.Status.NOT_FOUND);
            return true;
        }
        return false;
    }

    /// <summary>A hand covers (or uncovers) the virtual button of that name on a card the camera sees.</summary>
    public bool CoverButton(string name, bool pressed)
    {
        foreach (VirtualButtonAbstractBehaviour button in GameObject.Find("UI Root 3D").GetComponentsInChildren<VirtualButtonAbstractBehaviour>())
        {
            if (button.VirtualButtonName != name) continue;
            button.OnTrackerUpdated(pressed);
            return true;
        }
        return false;
    }

    /// <summary>Sets the value (0 to 1) of that UISlider, as dragging its thumb would.</summary>
    public bool Slide(string name, float value)
    {
        GameObject slider = FindActive(name, go => go.GetComponent<UISlider>() != null);
        if (slider == null) return false;
        slider.GetComponent<UISlider>().value = value;
        return true;
    }

    /// <summary>Presses the left button mid-screen, drags dx pixels sideways over 10 frames and lets go.</summary>
    public void Drag(float dx)
    {
        Vector3 start = new Vector3(Screen.width / 2, Screen.height / 2, 0);
        for (int i = 0; i <= 10; i++)
        {
            Input.MoveMouse(start + new Vector3(dx * i / 10, 0, 0), true);
            Frame();
        }
        Input.MoveMouse(start + new Vector3(dx, 0, 0), false);
        Frame();
    }

    public bool Type(string name, string text)
    {
        GameObject input = FindActive(name, go => go.GetComponent<UIInput>() != null);
        if (input == null) return false;
        input.GetComponent<UIInput>().value = text;
        return true;
    }
}
