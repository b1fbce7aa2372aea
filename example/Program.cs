using System;
using System.Collections;
using System.Reflection;
using UnityEngine;

// Plays Unity's part for scene_title: creates the objects that the title scene holds, runs frames
// until the garage scene is loaded, and prints what the game now holds.
public static class Program {
    // scenes: the host's builder of the other scenes' objects (the tests'), called at each scene load.
    public static void BootTitle (Action<string> scenes = null) {
        EngineHost.Reset ();
        EngineHost.SceneHook = scenes;
        new GameObject ("AppGlobal").AddComponent<AppGlobal> ();
        new GameObject ("PlatformManager").AddComponent<PlatformManager> ();
        new GameObject ("ChinaMobileManager").AddComponent<ChinaMobileManager> ();
        new GameObject ("SoundLogic").AddComponent<SoundLogic> ();
        new GameObject ("TransitionManager").AddComponent<TransitionManager> ();
        new GameObject ("LogManager").AddComponent<LogManager> ();
        new GameObject ("Localization").AddComponent<Localization> ();
        new GameObject ("TitleMainLogic").AddComponent<TitleMainLogic> ();
        EngineHost.RunUntil (() => Application.loadedLevelName == SCENE.scene_chago.ToString (), 30f);
    }

    static int Count (string table) {
        return ((ICollection)typeof(AppGlobal).GetField (table, BindingFlags.NonPublic | BindingFlags.Instance).GetValue (AppGlobal.self)).Count;
    }

    public static void Main () {
        BootTitle ();
        AppGlobal ag = AppGlobal.self;
        string owned = "";
        for (int i = 0; i < AppGlobal.MAX_CAR; i++)
            if (ag.IsPurchasedCar (i))
                owned += (owned.Length > 0 ? "," : "") + i;
        Console.WriteLine ("scene: " + Application.loadedLevelName);
        Console.WriteLine ("coins: " + ag.MyCoin + "  gems: " + ag.MyGem);
        Console.WriteLine ("owned cars: [" + owned + "]  selected car: " + ag.MyCarID + " look " + ag.GetSelectdCarLook (ag.MyCarID));
        Console.WriteLine ("tables: cars " + Count ("carTable") + ", looks " + Count ("carLookTable") + ", skills " + Count ("skillTable")
            + ", missions " + Count ("missionTable") + ", items " + Count ("itemTable"));
    }
}
