using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;
using Object = UnityEngine.Object;

/// <summary>The player's typed commands: buttons, slider, axes, keys, waiting and looking.</summary>
public static class Commands
{
    static readonly CultureInfo Invariant = CultureInfo.InvariantCulture;

    public static void Run(string line, TextWriter output)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
        {
            return;
        }
        try
        {
            switch (words[0])
            {
                case "press": Press(words, output); break;
                case "slider": Object.FindObjectOfType<ChopperControls>().slider.value = float.Parse(words[1], Invariant); break;
                case "axis": CrossPlatformInputManager.SetAxis(words[1], float.Parse(words[2], Invariant)); break;
                case "key": Input.SetKey(Enum.Parse<KeyCode>(words[1]), words[2] == "down"); break;
                case "wait": Wait(float.Parse(words[1], Invariant)); break;
                case "show": Show(output); break;
                default: output.WriteLine("unknown command: " + words[0]); break;
            }
        }
        catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException || e is NullReferenceException && words[0] == "slider")
        {
            output.WriteLine("cannot do: " + line);
        }
    }

    static void Wait(float seconds)
    {
        for (int i = 0; i < Math.Round(seconds / Engine.FrameTime); i++)
        {
            Engine.RunFrame();
        }
    }

    static void Press(string[] words, TextWriter output)
    {
        string[] name = words[1].Split('.');
        Type type = typeof(GameManager).Assembly.GetType(name[0]);
        if (type == null || !typeof(MonoBehaviour).IsAssignableFrom(type))
        {
            output.WriteLine("unknown class: " + name[0]);
            return;
        }
        MethodInfo method = type.GetMethod(name[^1], BindingFlags.Public | BindingFlags.Instance);
        Object target = Object.FindObjectOfType(type);
        if (method == null || target == null)
        {
            output.WriteLine(method == null ? "unknown button: " + words[1] : "no active " + name[0]);
            return;
        }
        object[] args = method.GetParameters().Select((p, i) => Convert.ChangeType(words[2 + i], p.ParameterType, Invariant)).ToArray();
        // A click is handled inside a frame, after the frame's Starts; its error is logged, as the engine does.
        Engine.RunFrame(() =>
        {
            try { method.Invoke(target, args); }
            catch (TargetInvocationException e) { output.WriteLine("error in " + words[1] + ": " + e.InnerException.Message); }
        });
    }

    static void Show(TextWriter output)
    {
        GameObject canvas = GameObject.Find("Canvas");
        if (canvas != null)
        {
            ShowTree(canvas.transform, "", output);
        }
        GameManager game = GameManager.instance;
        if (game == null)
        {
            output.WriteLine("main menu");
            return;
        }
        var controls = game.Player.GetComponent<ChopperControls>();
        var stats = game.Player.GetComponent<Stats>();
        var shooting = game.Player.GetComponent<Shooting>();
        var army = ArmyMissionsGenerator.instance;
        output.WriteLine($"player {game.Player.transform.position} speed {game.Player.GetComponent<Rigidbody>().velocity.magnitude:F1}"
            + $" fuel {controls.Fuel:F1}/{controls.FuelMax} hp {stats.HP:F0}/{stats.Max_HP} rockets {shooting.MaxAmmo - shooting.CurrentSource}"
            + $" convoy {army.CorovanVehicles.Count} choppers {army.VehicleChoppers.Count(c => c != null && c.GetComponent<Stats>().HP > 0)}"
            + $" mission {game.missionState} timescale {Time.timeScale} target {(game.AutoAimTarget != null ? game.AutoAimTarget.name : "none")}");
    }

    static void ShowTree(Transform parent, string indent, TextWriter output)
    {
        for (int i = 0; i < parent.childCount; i++)
        {
            GameObject go = parent.GetChild(i).gameObject;
            if (!go.activeSelf)
            {
                continue;
            }
            string line = indent + go.name;
            if (go.GetComponent<Text>() is Text text) line += ": \"" + text.text + "\"";
            if (go.GetComponent<Image>() is Image image) line += image.enabled ? " fill " + image.fillAmount.ToString("0.##", Invariant) : " (image off)";
            if (go.GetComponent<Slider>() is Slider slider) line += " value " + slider.value.ToString(Invariant);
            output.WriteLine(line);
            ShowTree(go.transform, indent + "  ", output);
        }
    }
}
