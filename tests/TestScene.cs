using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Loads the start's own scene on a fresh save folder with a fixed seed, and feeds it the start's commands.
static class TestScene
{
    public const string StraightSwipe = "swipe 320,227 320,280 320,340 320,400 320,460 320,520 320,580";
    public const string MissSwipe = "swipe 320,227 400,260 480,300 560,330 620,360";

    public static string Load(string scene = "game", int width = 640, int height = 1136, bool online = false, string data = null,
        RuntimePlatform platform = RuntimePlatform.Android)
    {
        data = data ?? Directory.CreateTempSubdirectory("bowling-test-").FullName;
        Application.platform = platform;
        GameScene.Load(scene, width, height, online, data, 7);
        return data;
    }

    // A first launch, its daily reward closed: the main panel with level 0.
    public static void LoadToMain()
    {
        Load();
        Do("wait 3", "press DailyRewardsController.ActionsAfterClosingPanel", "wait 1");
    }

    public static void Do(params string[] lines)
    {
        foreach (string line in lines) Host.Execute(line);
    }

    public static bool Printed(string text) => Engine.Printed.ToArray().Any(line => line.Contains(text));

    public static int Count(string text) => Engine.Printed.ToArray().Count(line => line.Contains(text));

    // A component anywhere in the scene, also on a hidden panel.
    public static T Find<T>(string objectName = null) where T : Component =>
        Engine.AllObjects.Where(g => objectName == null || g.name == objectName).SelectMany(g => g.GetComponents<T>()).First();

    public static GameplayJuice Juice => GameScene.Game.gameplayJuice;

    public static void NoErrors() => Assert.Empty(Engine.Errors);
}
