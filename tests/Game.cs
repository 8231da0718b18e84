using System;
using UnityEngine;
using Xunit;

// The engine's state is static, so tests run one at a time, each from a reset engine.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Loads the example's scene on a reset engine and plays it the way the example's host does.
/// </summary>
static class Game
{
    /// <summary>The scene with every Awake run and no frame stepped.</summary>
    public static Scene Load()
    {
        EngineLoop.Reset();
        return Scene.Build();
    }

    /// <summary>The scene, changed by setUp before the first frame, with level 1's rocket ready.</summary>
    public static Scene Start(Action<Scene> setUp = null)
    {
        Scene s = Load();
        if (setUp != null)
            setUp(s);
        Until(() => Ready(s));
        return s;
    }

    public static bool Ready(Scene s)
    {
        return s.logic.activeRocket != null && s.logic.activeRocket.isInteractionEnabled;
    }

    public static void Until(Func<bool> done, float seconds = 15)
    {
        Assert.True(EngineLoop.RunUntil(done, seconds));
    }

    /// <summary>Taps as the focused rocket points at the level's first cluster.</summary>
    public static void Hit(Scene s)
    {
        Program.TapWhen(s.logic, r => Program.Aims(r, s.logic.clusterList[0].transform.position), "tap at the cluster");
    }

    /// <summary>Taps as the focused rocket points down, at no cluster.</summary>
    public static void Miss(Scene s)
    {
        Program.TapWhen(s.logic, r => (-r.transform.right).y < -0.9f, "tap at nothing");
    }

    /// <summary>Wins levels until the given one (0-based) is ready.</summary>
    public static void PlayTo(Scene s, int level)
    {
        while (s.logic.currentLevel < level)
        {
            int next = s.logic.currentLevel + 1;
            Hit(s);
            Until(() => s.logic.currentLevel == next && Ready(s));
        }
    }

    /// <summary>Misses, then waits for the score screen to finish showing.</summary>
    public static void FailToScore(Scene s)
    {
        Miss(s);
        Until(() => s.score.IsActive() && !s.score.InTransition());
        EngineLoop.Run(0.5f);
    }
}
