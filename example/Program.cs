// The example host: it does Unity's part for the level scene. It builds the scene, runs frames
// of 0.02 s and hands the typed steps of standard input, one a line, to the project's classes:
//   pref KEY VALUE      PlayerPrefs.SetInt, as the main menu would before the level starts
//   wait SECONDS        play that long
//   key NAME            that key is down for one frame (P pauses, U switches the controller)
//   call Type.Method    a public method of the scene's first component of that type
//   set Type.field VALUE   a public field of that component (a path: BikeControl.bikeSetting.automaticGear)
// After each step it prints what a player would see.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Program
{
    public static void Main()
    {
        LevelScene.Open();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
                continue;
            Console.WriteLine("> " + line);
            try
            {
                Step(words);
            }
            catch (Exception e) when (!(e is TargetInvocationException))
            {
                Console.WriteLine("cannot read this line (" + e.Message + "); skipped");
                continue;
            }
            string scene = SceneManager.GetActiveScene().name;
            if (scene != "Level")
            {
                Console.WriteLine("scene " + scene + " loaded: it is not part of this project");
                return;
            }
            Show();
        }
    }

    static void Step(string[] words)
    {
        switch (words[0])
        {
            case "pref":
                PlayerPrefs.SetInt(words[1], int.Parse(words[2]));
                break;
            case "wait":
                LevelScene.Play(float.Parse(words[1], CultureInfo.InvariantCulture));
                break;
            case "key":
                LevelScene.Press(Enum.Parse<KeyCode>(words[1]));
                break;
            case "call":
                string[] call = words[1].Split('.');
                object component = Find(call[0]);
                MethodInfo method = component.GetType().GetMethod(call[1]);
                method.Invoke(component, method.GetParameters().Select(p => p.DefaultValue).ToArray());
                break;
            case "set":
                string[] path = words[1].Split('.');
                object target = Find(path[0]);
                for (int i = 1; i < path.Length - 1; i++)
                    target = target.GetType().GetField(path[i]).GetValue(target);
                FieldInfo field = target.GetType().GetField(path[path.Length - 1]);
                field.SetValue(target, field.FieldType.IsEnum ? Enum.Parse(field.FieldType, words[2])
                    : Convert.ChangeType(words[2], field.FieldType, CultureInfo.InvariantCulture));
                break;
            default:
                throw new FormatException("no step " + words[0]);
        }
    }

    static object Find(string typeName)
    {
        Type type = typeof(GamePlay).Assembly.GetTypes().First(t => t.Name == typeName);
        return Object.FindObjectOfType(type) ?? throw new FormatException("no " + typeName + " in the scene");
    }

    static void Show()
    {
        foreach (Text text in LevelScene.texts.Where(t => t.gameObject.activeSelf && t.text != null))
            Console.WriteLine("  " + text.gameObject.name + ": " + text.text + (text.color == default ? "" : "  " + text.color));
        Console.WriteLine("  panel " + LevelScene.panel.last + ", timeScale " + Time.timeScale + ", scene "
            + SceneManager.GetActiveScene().name + ", controls " + Array.FindIndex(LevelScene.controls, c => c.activeSelf));
        GameAssets assets = (GameAssets)Object.FindObjectOfType(typeof(GameAssets));
        GameObject vehicle = assets.getPlayer();
        if (vehicle != null)
        {
            LevelUI levelUI = assets.GetComponent<LevelUI>();
            Console.WriteLine("  " + vehicle.name + " at " + vehicle.transform.position + ", audio " + vehicle.GetComponent<EVP.VehicleAudio>().enabled
                + ", paused " + vehicle.GetComponent<EVP.RigidbodyPause>().pause + ", steering bike " + vehicle.GetComponent<BikeControl>().steeringMode
                + " car " + vehicle.GetComponent<EVP.VehicleStandardInput>().steeringMode + "; " + assets.getLevelAsset().name + " at "
                + assets.getLevelAsset().transform.position + "; parking shown " + assets.getParkingAsset().activeSelf + " at "
                + assets.getParkingAsset().transform.position + "; target " + assets.GetComponent<PlayerFlow>().levelTarget);
            Console.WriteLine("  camera " + LevelScene.gameCamera.rotation.eulerAngles + ", crowd " + string.Join(" ", LevelScene.crowd.Select(a => a.played))
                + ", needle " + levelUI.BikeUI.tachometerNeedle.rectTransform.rotation.eulerAngles + ", shift bar " + levelUI.BikeUI.barShiftGUI.rectTransform.localScale.x);
        }
        Console.WriteLine("  prefs " + string.Join(" ", PlayerPrefs.Keys.Select(k => k + "=" + PlayerPrefs.GetInt(k))));
    }
}
