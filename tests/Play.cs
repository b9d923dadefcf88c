// Test helpers: each test starts the game through the player with its own saved data, plays moves
// and reads what the screen and speaker would show.
using System;
using System.IO;
using System.Linq;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class Play : IDisposable
{
    private readonly string data = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));

    protected Play()
    {
        UnityEngine.Application.systemLanguage = UnityEngine.SystemLanguage.Japanese;
        UnityEngine.Application.internetReachability = UnityEngine.NetworkReachability.NotReachable;
        UnityEngine.Application.platform = UnityEngine.RuntimePlatform.Android;
        UnityAdsManager.rewardReady = true;
        UnityEngine.Screen.width = 1080;
        UnityEngine.Screen.height = 1920;
    }

    protected void Start(string scene) => Player.Start(scene, data);

    /// <summary>Plays the moves, one a line, and gives what was shown meanwhile.</summary>
    protected string Moves(params string[] moves)
    {
        int from = Player.Log.Count;
        foreach (string move in moves) Player.Move(move);
        return string.Join("\n", Player.Log.Skip(from));
    }

    protected static string Shown => string.Join("\n", Player.Log);

    /// <summary>Loads a scene as the host, as a scene change from outside the scripts would.</summary>
    protected static void Load(string scene)
    {
        UnityEngine.SceneManagement.SceneManager.LoadScene(scene);
        UnityEngine.EngineHost.Frame();
    }

    public void Dispose()
    {
        if (Directory.Exists(data)) Directory.Delete(data, true);
    }
}
