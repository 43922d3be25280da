using UnityEngine;
using Xunit;

// The engine stand-in's state is static: the tests run one at a time, each from a fresh scene.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Types lines into the example's scene, as a player would.
/// </summary>
public static class Player
{
    public static GameScene Type(GameScene scene, params string[] lines)
    {
        foreach (string line in lines)
        {
            scene.Run(line);
        }
        return scene;
    }

    /// <summary>
    /// A fresh scene taken through the main menu and the tutorial into a round.
    /// </summary>
    public static GameScene StartRound()
    {
        return Type(GameScene.Build(), "1", "1 Return", "1", "1 Return");
    }

    public static bool Shown(ViewBase view) => view.gameObject.activeSelf;

    public static AudioSource MusicSource() => MusicManager.Instance.GetComponent<AudioSource>();

    public static string Music() => MusicSource().clip.name;
}
