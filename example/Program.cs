using System;
using UnityEngine;

/// <summary>
/// Starts the scene on the engine stand-in and plays a short session as a player would: one
/// "[host]" line per input, the rest is the game's own log.
/// </summary>
public static class Program
{
    public static int Main()
    {
        EngineLoop.Reset();
        Scene scene = Scene.Build();
        GameLogic logic = scene.logic;
        try
        {
            // Level 1: a tap as the rocket points at its cluster.
            TapWhen(logic, r => Aims(r, logic.clusterList[0].transform.position), "tap, aimed at the cluster");
            Expect(EngineLoop.RunUntil(() => logic.currentLevel == 1 && logic.activeRocket != null, 10), "level 2 starts");
            // Level 2: the split rocket's two halves fly on to both clusters.
            TapWhen(logic, r => Aims(r, logic.clusterList[0].transform.position), "tap, split rocket aimed at the cluster");
            Expect(EngineLoop.RunUntil(() => logic.currentLevel == 2 && logic.activeRocket != null, 10), "level 3 starts");
            // Level 3: a tap at a wrong moment misses; the score screen follows.
            TapWhen(logic, r => (-r.transform.right).y < -0.9f, "tap, aimed at nothing");
            Expect(EngineLoop.RunUntil(() => scene.score.IsActive() && !scene.score.InTransition(), 10), "score screen");
            Console.WriteLine("[host] click Continue");
            scene.score.PlayContinue();
            Expect(EngineLoop.RunUntil(() => scene.ad.IsActive(), 2), "ad screen");
            Expect(EngineLoop.RunUntil(() => !scene.ad.IsActive() && logic.activeRocket != null, 10), "level 3 again");
            TapWhen(logic, r => (-r.transform.right).y < -0.9f, "tap, aimed at nothing");
            Expect(EngineLoop.RunUntil(() => scene.score.IsActive() && !scene.score.InTransition(), 10), "score screen");
            Console.WriteLine("[host] click Restart");
            scene.score.PlayRestart();
            Expect(EngineLoop.RunUntil(() => logic.blockActive == scene.blocks[0] && logic.activeRocket != null, 10), "a new run at level 1");
        }
        catch (InvalidOperationException e)
        {
            Console.WriteLine("Session stopped: " + e.Message);
            return 1;
        }
        Console.WriteLine("Session over after " + Time.time.ToString("F2") + " s of game time");
        return 0;
    }

    /// <summary>Waits for the focused rocket to meet the condition, then taps.</summary>
    public static void TapWhen(GameLogic logic, Func<Rocket, bool> moment, string what)
    {
        Expect(EngineLoop.RunUntil(() => logic.activeRocket != null && logic.activeRocket.isInteractionEnabled && moment(logic.activeRocket), 10), "the moment to " + what);
        Console.WriteLine("[host] " + what);
        EngineLoop.Tap();
        EngineLoop.Step();
    }

    /// <summary>True when the rocket's heading passes within 20 pixels of the target.</summary>
    public static bool Aims(Rocket rocket, Vector3 target)
    {
        Vector3 heading = -rocket.transform.right;
        Vector3 to = target - rocket.transform.position;
        float ahead = heading.x * to.x + heading.y * to.y;
        float aside = Math.Abs(heading.x * to.y - heading.y * to.x);
        return ahead > 0 && aside < 20f / 960f;
    }

    static void Expect(bool reached, string what)
    {
        if (!reached)
            throw new InvalidOperationException("did not reach " + what);
    }
}
