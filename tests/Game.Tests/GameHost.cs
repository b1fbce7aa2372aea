using System;
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Plays the host for the tests: the saved game lives in a folder of the test run's own, and each
// start boots the title scene's objects through the example's own start.
public static class GameHost {
    /// <summary>
    /// Named by the process id, so two test processes running at once never share one saved game.
    /// </summary>
    static readonly string saveFolder = Path.Combine(Path.GetTempPath(), "game-tests-" + Environment.ProcessId);

    static GameHost() {
        // Set in the static constructor, so it is in place before NewGame or Restart first boots
        // the title.
        Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", saveFolder);
    }

    // A first start on a machine with nothing saved; scenes builds the objects of each scene loaded after the title.
    public static void NewGame(Action<string> scenes = null) {
        // The check keeps a first run from throwing on a missing folder; the recursive delete
        // removes every saved file, so the boot sees a machine with nothing saved.
        if (Directory.Exists(saveFolder))
            Directory.Delete(saveFolder, true);
        Program.BootTitle(scenes);
    }

    // A start that finds what the last one saved.
    public static void Restart(Action<string> scenes = null) {
        // Unlike NewGame, nothing is deleted, so whatever the last boot or the test itself saved
        // is what this start finds.
        Program.BootTitle(scenes);
    }
}

// A test of the game: an exception thrown inside the game's code (which the engine reports as "[engine] ..." and goes on,
// as Unity does) fails it, since a job that throws is not working.
public abstract class GameTest : IDisposable {
    readonly StringWriter errors = new StringWriter();
    readonly TextWriter stderr = Console.Error;

    protected GameTest() {
        // xUnit builds a new instance for each test, so each test collects its own error output
        // from the start.
        Console.SetError(errors);
    }

    /// <summary>
    /// Each getter reads self again on every use, so the tests always reach the instance the latest
    /// boot or scene load set.
    /// </summary>
    protected static AppGlobal AG { get { return AppGlobal.self; } }
    protected static ChagoMainLogic CML { get { return ChagoMainLogic.self; } }
    protected static RunMainLogic Main { get { return RunMainLogic.self; } }
    protected static RunCarLogic Car { get { return RunCarLogic.self; } }

    // What NGUI does on a click: the OnClick message to the button's object.
    protected static void Click(UnityEngine.Component button) {
        // SendMessage reaches every component on the button's object that has OnClick, not only
        // the one passed in.
        button.gameObject.SendMessage("OnClick");
    }

    public void Dispose() {
        // Restored before the assertion, so stderr is back in place even when the assertion
        // throws.
        Console.SetError(stderr);
        // Any engine-reported exception written during the test fails it here, after the test body
        // has passed.
        Assert.DoesNotContain("[engine]", errors.ToString());
    }
}
