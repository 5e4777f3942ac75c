// The level scene "Level", built in code as Unity's scene file would build it: objects,
// components and the inspector's values, private [SerializeField] fields set by reflection
// as Unity's loader does. No art: names and positions only.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class LevelScene
{
    /// <summary>
    /// Seconds of loop time in each frame at timeScale 1; Play splits a wait into frames of this
    /// length, so 1 s is 50 frames.
    /// </summary>
    public const float FrameLength = 0.02f;

    // What the host shows and the tests read.
    public static List<Text> texts;
    public static Animator panel;
    /// <summary>
    /// These are the three control sets, Controls0 to Controls2, and LevelUI gets them as
    /// _gameControll; the host prints the index of the first active one, or -1 if none is active.
    /// </summary>
    public static GameObject[] controls;
    public static Transform gameCamera;
    public static Animation[] crowd;

    // Loads "Level"; any scene loaded later that is "Level" is built again.
    public static void Open()
    {
        // The handler is assigned with =, so it replaces any earlier one. It is set before
        // LoadScene, so the first load is built too, and each reload clears the old objects before
        // Build makes new ones.
        SceneManager.sceneLoaded = scene => { if (scene.name == "Level") Build(); };
        SceneManager.LoadScene("Level");
    }

    public static void Play(float seconds)
    {
        // The frame count is seconds / FrameLength rounded to the nearest whole number: 1 s gives
        // 50 frames, and a wait under about half a frame gives none.
        for (int i = 0; i < System.Math.Round(seconds / FrameLength); i++)
            Engine.Frame(FrameLength);
    }

    // The key is down for one frame.
    public static void Press(KeyCode key)
    {
        // Pressed keys are cleared at the end of each frame, so GetKeyDown sees the key only
        // during the one frame that Play runs next.
        Input.Press(key);
        Play(FrameLength);
    }

    static void Build()
    {
        // A new list is made on each build, so labels from an earlier load are not shown after a
        // reload.
        texts = new List<Text>();
        // All the level scripts sit on this one object, so their GetComponent calls find each
        // other; the order they are added in is also the order Start, Update and LateUpdate run
        // each frame.
        GameObject manager = new GameObject("GameManager");
        LevelUI levelUI = manager.AddComponent<LevelUI>();
        GameAssets assets = manager.AddComponent<GameAssets>();
        manager.AddComponent<GamePlay>();
        manager.AddComponent<AD>();
        manager.AddComponent<PlayerFlow>();
        CamHandler camHandler = manager.AddComponent<CamHandler>();
        manager.AddComponent<mobileControls>();
        manager.AddComponent<controlHub>();
        new GameObject("SceneLoader").AddComponent<bl_SceneLoader>();
        Label("Clock").gameObject.AddComponent<timer>();

        GameObject panelObject = new GameObject("Panel");
        panel = panelObject.AddComponent<Animator>();
        GameObject box = Child(panelObject, "Box");
        Child(box, "Icon");
        Label("Title", box);
        GameObject buttons = Child(box, "Buttons");
        for (int i = 0; i < 3; i++)
            Child(buttons, "Button" + i);
        // BestTime starts hidden, and Show skips inactive labels, so it is printed only once
        // something activates it.
        Label("BestTime", buttons).gameObject.SetActive(false);
        GameObject hud = new GameObject("Hud");
        hud.AddComponent<Animator>();
        // Index 0 is the Panel and index 1 the Hud.
        levelUI._ui = new[] { panelObject, hud };
        controls = new GameObject[3];
        for (int i = 0; i < 3; i++)
            controls[i] = new GameObject("Controls" + i);
        levelUI._gameControll = controls;
        // Each private field gets a top-level label of the same name; Set looks the field up by
        // this exact string.
        foreach (string field in new[] { "LevelNumberField", "LevelBestTime", "LevelDifficltyMode" })
            Set(levelUI, field, Label(field));
        levelUI.BikeUI = new BikeUIClass
        {
            tachometerNeedle = new GameObject("Needle").AddComponent<Image>(),
            barShiftGUI = new GameObject("ShiftBar").AddComponent<Image>(),
            speedText = Label("Speed"),
            GearText = Label("Gear")
        };
        levelUI.checkPointPostion = Place(new GameObject("Checkpoint"), 5, 100, 45).transform;
        gameCamera = Place(new GameObject("Camera"), 0, -10, 0).transform;
        camHandler.gameCamera = gameCamera;

        assets.Crowd = new GameObject("Crowd");
        crowd = new[] { Child(assets.Crowd, "Fan0").AddComponent<Animation>(), Child(assets.Crowd, "Fan1").AddComponent<Animation>() };
        // There are three sets of 20 spots, one spot per level, in rows at z 0, 200 and 50.
        Set(assets, "_PlayersPosition", Spots("PlayersPosition", 0));
        Set(assets, "_LevelAssetsPosition", Spots("LevelAssetsPosition", 200));
        Set(assets, "_ParkingAssetsPosition", Spots("ParkingAssetsPosition", 50));
        int[] targets = new int[20];
        GameObject[] levels = new GameObject[20];
        for (int i = 0; i < 20; i++)
        {
            // Targets run from 1 to 20, so level index 0 has target 1.
            targets[i] = i + 1;
            // Prefabs stay out of the loaded scene, so no frame runs their scripts; because they
            // are deactivated, a copy made by Instantiate starts inactive too.
            levels[i] = GameObject.Prefab("LevelAssets" + (i + 1));
            levels[i].SetActive(false);
        }
        Set(assets, "LevelTarget", targets);
        Set(assets, "_LevelAssets", levels);
        GameObject parking = GameObject.Prefab("ParkingSpot");
        parking.SetActive(false);
        Set(assets, "_ParkingAssets", new[] { parking });
        Set(assets, "_Players", new[] { Vehicle("Vehicle0"), Vehicle("Vehicle1") });
    }

    /// <summary>
    /// Each vehicle is a prefab that carries both the car and the bike scripts; its VehicleAudio
    /// starts disabled, and the host prints that flag.
    /// </summary>
    static GameObject Vehicle(string name)
    {
        GameObject vehicle = GameObject.Prefab(name);
        vehicle.AddComponent<Rigidbody>();
        vehicle.AddComponent<CarGameplay>();
        vehicle.AddComponent<EVP.VehicleAudio>().enabled = false;
        vehicle.AddComponent<BikeControl>();
        vehicle.AddComponent<EVP.VehicleStandardInput>();
        vehicle.AddComponent<EVP.RigidbodyPause>();
        return vehicle;
    }

    // 20 spots, one a level, 10 apart along x.
    static GameObject Spots(string name, float z)
    {
        GameObject spots = new GameObject(name);
        for (int i = 0; i < 20; i++)
            Place(Child(spots, name + i), i * 10, z, i * 10);
        return spots;
    }

    static GameObject Place(GameObject gameObject, float x, float z, float angle)
    {
        gameObject.transform.position = new Vector3(x, 0, z);
        gameObject.transform.rotation = Quaternion.Euler(0, angle, 0);
        return gameObject;
    }

    static GameObject Child(GameObject parent, string name)
    {
        GameObject child = new GameObject(name);
        child.transform.SetParent(parent.transform);
        return child;
    }

    static Text Label(string name, GameObject parent = null)
    {
        Text text = (parent == null ? new GameObject(name) : Child(parent, name)).AddComponent<Text>();
        // Every label is registered here, and Show finds the texts it prints through this list.
        texts.Add(text);
        return text;
    }

    static void Set(object target, string field, object value)
    {
        // The field is looked up as a private instance field by its exact name; a wrong name makes
        // GetField return null, and the call then throws NullReferenceException.
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
    }
}
