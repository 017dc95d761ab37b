/*
 * Drives single minions frame by frame and checks their movement, animations, visibility and
 * effects on the game for each enemy kind. Track steps the engine thirty times per simulated
 * second and records one Sample per minion per frame. Speeds, Flat and Range turn those traces
 * into per-second speeds, horizontal distances and x spreads for the assertions. Each test first
 * starts wave 0 through GameTests.StartWave, so that a game scene with a GameManager exists, and
 * then spawns enemies by their index.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class EnemyTests : GameTest
{
    private record Sample(Vector3 P, string Anim, bool Shown, bool Active);

    /// <summary>
    /// Returns one list per minion, in argument order, with one sample per frame. For example, 3.5
    /// seconds gives a loop that runs while frame &lt; 105, so each list holds 105 samples.
    /// </summary>
    private static List<Sample>[] Track(float seconds, params GameObject[] minions)
    {
        List<Sample>[] paths = minions.Select(m => new List<Sample>()).ToArray();
        for (int frame = 0; frame < seconds * 30; frame++)
        {
            Engine.Step();
            for (int i = 0; i < minions.Length; i++)
            {
                // A minion without an Animation component records an empty Anim, which only an
                // empty prefix in Speeds can match.
                Animation animation = minions[i].GetComponent<Animation>();
                paths[i].Add(new Sample(minions[i].transform.position, animation != null ? animation.playing : "",
                    minions[i].GetComponent<Renderer>().enabled, minions[i].activeSelf));
            }
        }
        return paths;
    }

    /// <summary>
    /// Gives the speed in units per second between each kept frame and the frame before it, keeping
    /// only frames whose animation name starts with anim. A step of 0.05 units per frame gives 0.05
    /// × 30 = 1.5. Index 0 has no predecessor, so it is never included. If no frame matches, the
    /// array is empty and Max or Average on it throws.
    /// </summary>
    private static float[] Speeds(List<Sample> path, string anim)
    {
        return Enumerable.Range(1, path.Count - 1).Where(i => path[i].Anim.StartsWith(anim))
            .Select(i => (path[i].P - path[i - 1].P).magnitude * 30).ToArray();
    }

    /// <summary>
    /// Measures distance in the x-z plane only, so a minion at y = 2 can be compared with
    /// Vector3.zero.
    /// </summary>
    private static float Flat(Vector3 a, Vector3 b)
    {
        return (float)System.Math.Sqrt((a.x - b.x) * (a.x - b.x) + (a.z - b.z) * (a.z - b.z));
    }

    private static float Range(List<Sample> path)
    {
        return path.Max(s => s.P.x) - path.Min(s => s.P.x);
    }

    [Fact] // Walkers, leapers, circles, lines, zig-zag and teleport go through their states; TurnToCenter
    public void WalkingMinionsFollowTheirStates()
    {
        GameTests.StartWave(0);
        GameObject straight = GameTests.Spawn(0, -3);
        // The straight walker takes its target distance from its own spawn point, and the first
        // assertion expects it to pass within 0.5 units of the origin in x-z.
        straight.GetComponent<TurnToCenterBehaviour>().SetupTargetDistance(straight.transform.position);
        // Index i of p matches the i-th minion passed: p[0] is the walker above, p[1] is enemy 1
        // with its exit at x = 3, and p[2] to p[8] are enemies 2 to 8.
        List<Sample>[] p = Track(6, straight, GameTests.Spawn(1, 0, 7, 3), GameTests.Spawn(2), GameTests.Spawn(3),
            GameTests.Spawn(4), GameTests.Spawn(5), GameTests.Spawn(6), GameTests.Spawn(7), GameTests.Spawn(8));
        Assert.Contains(p[0], s => Flat(s.P, Vector3.zero) < 0.5f);
        // For its first 30 samples, which is one second, enemy 1 must keep x = 0 to two decimals
        // before it heads toward its exit at x = 3.
        Assert.All(p[1].Take(30), s => Assert.Equal(0, s.P.x, 2));
        Assert.True(p[1].Last().P.x > 0.5f);
        Assert.Equal(0, Speeds(p[2], "idle").Max());
        Assert.True(Speeds(p[2], "walk").Max() > 1);
        foreach (List<Sample> leaper in new[] { p[3], p[4] })
            Assert.True(Speeds(leaper, "leap").Max() > 1.4f * Speeds(leaper, "walk").Average());
        Assert.True(Range(p[5]) > 1.2f);
        Assert.True(p[6].Max(s => s.P.x) > 1.5f && p[6].Min(s => s.P.x) < -1.5f);
        Assert.True(Range(p[7]) > 1);
        // FindIndex returns -1 when the minion was never hidden, so hidden > 0 rules that case
        // out. The minion must then become visible again later.
        int hidden = p[8].FindIndex(s => !s.Shown);
        Assert.True(hidden > 0 && p[8].Skip(hidden).Any(s => s.Shown));
    }

    [Fact] // Spawn-wait-disappear and checkpoint minions vanish as escaped without costing a life
    public void DisappearingMinions()
    {
        int escaped = 0;
        // The delegate is kept in a local so that the same instance can be unsubscribed.
        EnemyEscapedEvent.EventAction count = m => escaped++;
        EventAggregator.GetEvent<EnemyEscapedEvent>().Subscribe(count);
        GameTests.StartWave(0);
        List<Sample>[] p = Track(9, GameTests.Spawn(9, 2), GameTests.Spawn(10));
        // Unsubscribing before any assertion detaches the handler even when an assertion then
        // fails.
        EventAggregator.GetEvent<EnemyEscapedEvent>().Unsubscribe(count);
        // 55 samples at 30 per second is about 1.8 seconds in which enemy 9 must not move at all.
        // It then has to sink below 1.6 from its spawn height of 2.
        Assert.All(p[0].Take(55), s => Assert.Equal(p[0][0].P, s.P));
        Assert.Contains(p[0], s => s.P.y < 1.6f);
        Vector3 last = p[1].Last(s => s.Active).P;
        Vector3 checkpoint = Find("Checkpoint0").transform.position;
        Assert.True(Flat(last, checkpoint) < 0.6f);
        Assert.False(p[0].Last().Active || p[1].Last().Active);
        Assert.Equal(2, escaped);
        // Both minions count as escapes, yet the life count keeps its starting value of 3.
        Assert.Equal(3, GameTests.Gm._liveCount);
    }

    [Fact] // The shooter prepares and fires arrows (AnimationSetBehaviour, a hit plays once), an arrow leaving costs a life; the summoner summons
    public void ShooterAndSummoner()
    {
        GameTests.StartWave(0);
        List<Sample>[] p = Track(3.5f, GameTests.Spawn(11, -2), GameTests.Spawn(12, 2));
        // Distinct keeps first-occurrence order, so this fixes both which animations the shooter
        // plays and the order in which it first plays them.
        Assert.Equal(new[] { "walk", "prepare_arrow", "shoot", "idle" }, p[0].Select(s => s.Anim).Distinct());
        Assert.NotNull(Find("Arrow(Clone)"));
        GameObject[] summoned = Engine.SceneObjects.Where(o => o.name == "Summoned(Clone)").ToArray();
        Assert.Equal(2, summoned.Length);
        Assert.All(summoned, s => Assert.False(s.GetComponent<BaseMinionBehaviour>()._countAsProgress));
        Assert.Equal(3, GameTests.Gm._liveCount);
        // Another 3.5 seconds lets an arrow leave the field, which costs one life.
        Host.Wait(3.5f);
        Assert.Equal(2, GameTests.Gm._liveCount);
        GameObject shooter = GameTests.Spawn(11);
        Host.Wait(0.7f);
        Host.Tap(shooter);
        Assert.Equal("hurt", shooter.GetComponent<Animation>().playing);
        Host.Wait(0.5f);
        Assert.Equal("walk", shooter.GetComponent<Animation>().playing);
    }

    [Fact] // The boss (MechanimAnimationBehaviour) goes back to its start when hit and leaves a damaged copy when it escapes
    public void SkeletonBoss()
    {
        GameTests.StartWave(0);
        GameObject boss = GameTests.Spawn(13);
        Host.Wait(2);
        // The boss spawns at z = 7 and is below z = 5.5 after two seconds. One tap sends it back
        // past z = 6.3.
        Assert.True(boss.transform.position.z < 5.5f);
        Host.Tap(boss);
        Assert.True(boss.transform.position.z > 6.3f);
        Assert.Contains("hit", boss.GetComponent<Animator>().triggers);
        GameTests.Until(() => !boss.activeSelf);
        Assert.True(GameTests.Gm._liveCount < 3);
        // The doubled (Clone) suffix names an instance made from the already cloned boss.
        GameObject copy = Find("SkeletonBoss(Clone)(Clone)");
        Assert.False(copy.GetComponent<BaseMinionBehaviour>()._countAsProgress);
        Host.Wait(1);
        Host.Tap(copy);
        Host.Tap(copy);
        Assert.True(copy.GetComponent<BaseMinionBehaviour>().IsDead());
        Assert.Contains("dead", copy.GetComponent<Animator>().triggers);
    }
}
