/*
 * Builds the minion prefabs of the game scene and returns them as the array the waves index into.
 * Every minion goes through Minion, which adds a unit box collider, a sprite and a
 * MinionController sharing the blood-spot prefabs. Minion then adds the behaviour with its life
 * and points, plus legacy animation unless asked not to. The small state helpers (Spawn, Walk,
 * Idle, Leap, Disappear, Spawner, Target) write default ranges into each behaviour's state fields.
 * Lines after them override single values. Build must fill _blood before its first Minion call.
 * The summoned minion is built too, but it is reachable only through the summoner.
 */
using UnityEngine;
using static Build;

// The minion prefabs of the game scene, one GameObject each (positions do not follow parents).
// Spawn points face outward, so every SpawnState moves its minion inward and turns it round.
public static class Enemies
{
    /// <summary>
    /// Minion copies this reference into each MinionController, so it has to be set before the
    /// first minion is built.
    /// </summary>
    private static GameObject[] _blood;

    // Returns the minions in the order the wave scripts in Data/Waves index them: 0 WalkStraight,
    // 1 SpawnWalk, 2 WalkWait, 3 Leap, 4 SpawnWalkLeap, 5 Circles, 6 Lines, 7 ZigZag, 8 Teleport,
    // 9 SpawnWaitDisappear, 10 CheckpointDisappear, 11 Shooter, 12 Summoner, 13 SkeletonBoss, 14 Friend.
    public static GameObject[] Build()
    {
        // Two blood-spot prefabs, each given a sprite, shared by every minion.
        _blood = new[] { Spr(Prefab("BloodSpot")).gameObject, Spr(Prefab("BloodSpot2")).gameObject };

        // One life, 100 points. It walks 20 to 30 s at speed 1.5 to 2.5 (Walk with the default
        // speed 2) and gets a behaviour that turns it to the centre.
        MinionWalkStraightBehaviour straight = Minion<MinionWalkStraightBehaviour>("WalkStraight", 1, 100);
        Spawn(straight._spawnState);
        Walk(straight._walkState, 20);
        straight.gameObject.AddComponent<TurnToCenterBehaviour>();

        MinionSpawnWalkBehaviour spawnWalk = Minion<MinionSpawnWalkBehaviour>("SpawnWalk", 1, 150);
        Spawn(spawnWalk._spawnState);
        // A short straight walk of 1 to 1.5 s comes first, then a walk of 1.5 to 2.25 s.
        Walk(spawnWalk._walkStraight, 1);
        Walk(spawnWalk._walkState, 1.5f);

        // No spawn state: it walks backward, away from the outward facing of its spawn point.
        MinionStateWalkWaitBehaviour walkWait = Minion<MinionStateWalkWaitBehaviour>("WalkWait", 1, 150);
        // Idles 0.5 to 0.75 s. Walk with speed -2 gives a minimum speed of -1.5 and a maximum of
        // -2.5.
        Idle(walkWait._idleState, 0.5f);
        Walk(walkWait._walkState, 1.5f, -2f);

        // Two lives. Its sequence is spawn, a 1 to 1.5 s walk, a wait, a leap of 2 to 3 units at
        // speed 4, another wait, then a long walk.
        MinionLeapBehaviour leap = Minion<MinionLeapBehaviour>("Leap", 2, 200);
        Spawn(leap._spawn);
        Walk(leap._walk, 1);
        Idle(leap._waitBeforeLeap, 0.5f);
        Leap(leap._leap);
        Idle(leap._waitAfterLeap, 0.5f);
        Walk(leap._walkAfterLeap, 20);

        MinionSpawnWalkLeapBehaviour spawnWalkLeap = Minion<MinionSpawnWalkLeapBehaviour>("SpawnWalkLeap", 1, 200);
        Spawn(spawnWalkLeap._spawn);
        Walk(spawnWalkLeap._walkBeforeLeap, 1);
        Leap(spawnWalkLeap._leap);
        Walk(spawnWalkLeap._walkAfterLeap, 20);

        // No spawn state either: the circle's centre walks backward, into the field.
        MinionWalkCirclesBehaviour circles = Minion<MinionWalkCirclesBehaviour>("Circles", 1, 250);
        WalkCirclesState circle = circles._walkCircles;
        // Every min equals its max, so each circle minion gets the same 60 s, speed -1.5 and
        // circle speed 120.
        circle._walkTimeMin = circle._walkTimeMax = 60;
        circle._walkSpeedMin = circle._walkSpeedMax = -1.5f;
        circle._circleSpeedMin = circle._circleSpeedMax = 120;
        circle._circleExtender = 0.7f;

        // Its "down" steps follow the outward spawn facing, hence the negative lengths.
        MinionWalkLinesBehaviour lines = Minion<MinionWalkLinesBehaviour>("Lines", 1, 250);
        // It walks 2 units sideways between its down steps, which are 1 to 2 units long in the
        // outward sense.
        Spawn(lines._spawnState);
        Target(lines._walkToTarget);
        lines._walkSideDistance = 2;
        lines._minWalkDownLength = -2;
        lines._maxWalkDownLength = -1;

        MinionZigZagBehaviour zigZag = Minion<MinionZigZagBehaviour>("ZigZag", 1, 250);
        Spawn(zigZag._spawnState);
        Target(zigZag._walkToTarget);
        // Zig steps of 1 to 2 units forward, each swinging up to 1.5 units to either side.
        zigZag._minZigLength = 1;
        zigZag._maxZigLength = 2;
        zigZag._minSideZig = -1.5f;
        zigZag._maxSideZig = 1.5f;

        MinionWalkTeleportBehaviour teleport = Minion<MinionWalkTeleportBehaviour>("Teleport", 1, 300);
        Spawn(teleport._spawn);
        Walk(teleport._walk, 1.5f);
        TeleportState jump = teleport._teleport;
        // Each teleport phase (start, hidden, end) takes 0.5. The jump goes 1 to 2 units forward
        // and at most 1 to either side. The renderer it fades is the minion's own, added by
        // Minion.
        jump._timeStartTeleport = jump._timeStayHidden = jump._timeEndTeleport = 0.5f;
        jump._teleportForwardMin = 1;
        jump._teleportForwardMax = 2;
        jump._teleportLeftMax = jump._teleportRightMax = 1;
        jump._renderer = teleport.GetComponent<SpriteRenderer>();

        MinionSpawnWaitDisappearBehaviour waitDisappear = Minion<MinionSpawnWaitDisappearBehaviour>("SpawnWaitDisappear", 1, 200);
        Spawn(waitDisappear._spawnState);
        // Idles 2 to 3 s, then disappears over 1 while sinking 0.5 units.
        Idle(waitDisappear._idle, 2);
        Disappear(waitDisappear._disappear);

        MinionSpawnCheckpointDisappearBehaviour checkpoint = Minion<MinionSpawnCheckpointDisappearBehaviour>("CheckpointDisappear", 1, 200);
        Spawn(checkpoint._spawnState);
        Target(checkpoint._walkToTarget);
        Disappear(checkpoint._disappear);

        // With animation false, Minion adds no Animation or AnimationBehaviour; AnimationSets adds
        // the set-based animation at the end instead.
        MinionWalkShootBehaviour shooter = Minion<MinionWalkShootBehaviour>("Shooter", 2, 300, false);
        Spawn(shooter._spawn);
        Walk(shooter._walkToExit, 1);
        // After a 1 to 1.5 s walk it prepares for 1, with the effect and sound at 0.5. It then
        // shoots and waits 1 to 1.5 s before repeating its state list.
        shooter._prepareShoot._prepareTime = 1;
        shooter._prepareShoot._timeBeforeEffect = 0.5f;
        shooter._prepareShoot._prepareSound = Clip("prepare_arrow");
        Spawner(shooter._shoot, "shoot");
        shooter._shoot._zOffset = -1;
        // The arrow is its own prefab, with a 0.3 × 0.3 box, a sprite, speed 4 and a hit sound.
        // The shoot state keeps only this reference and copies it per shot.
        GameObject arrow = Prefab("Arrow");
        Box(arrow, new Vector3(0.3f, 0.3f, 1f));
        Spr(arrow);
        arrow.AddComponent<ArrowBehaviour>()._speed = 4;
        arrow.GetComponent<ArrowBehaviour>()._audioHit = Clip("arrow_hit");
        shooter._shoot._arrow = arrow;
        Idle(shooter._waitAfterShoot, 1);
        AnimationSets(shooter.gameObject);

        MinionWalkSpawnMinionBehaviour summoner = Minion<MinionWalkSpawnMinionBehaviour>("Summoner", 2, 300);
        Spawn(summoner._spawn);
        Walk(summoner._walkToExit, 1);
        summoner._prepareSpawn._prepareTime = 1;
        summoner._prepareSpawn._animation = "idle";
        Spawner(summoner._spawnMinions, "idle");
        // Each summon puts 2 minions 1 unit from the summoner, with a spawn angle of 45.
        summoner._spawnMinions._spawnCount = 2;
        summoner._spawnMinions._spawnDistance = 1;
        summoner._spawnMinions._spawnAngle = 45;
        Idle(summoner._waitAfterSpawn, 2);

        SkeletonBossWalkTeleportBehaviour boss = Minion<SkeletonBossWalkTeleportBehaviour>("SkeletonBoss", 3, 500, false);
        Spawn(boss._spawn);
        // A hit puts it back at its start, facing inward: a short offset keeps it inside while it turns.
        boss._spawn._minStartOffset = -0.5f;
        boss._spawn._maxStartOffset = -0.2f;
        Target(boss._walkToTarget);
        // Fixes the target walk speed at 1.5, replacing the 1.5 to 2.5 range that Target set.
        boss._walkToTarget._minWalkSpeed = boss._walkToTarget._maxWalkSpeed = 1.5f;
        boss._minZigLength = 1;
        boss._maxZigLength = 2;
        boss._minSideZig = -1;
        boss._maxSideZig = 1;
        // The field points at this same prefab object.
        boss._skeletonBossPrefab = boss.gameObject;
        boss._disappearEffect = Spr(Prefab("BossVanish")).gameObject;
        // No legacy animation from Minion: the boss uses an Animator with the Mecanim-driven
        // behaviour.
        boss.gameObject.AddComponent<Animator>();
        boss.gameObject.AddComponent<MechanimAnimationBehaviour>();

        // A friend: tapping it costs a life, letting it go does not.
        MinionWalkStraightBehaviour friend = Minion<MinionWalkStraightBehaviour>("Friend", 1, 0);
        // Zero points and a flag that makes hitting it hurt the player.
        friend._hurtPlayerOnHit = true;
        Spawn(friend._spawnState);
        Walk(friend._walkState, 20);

        // Summoned ones start where the summoner puts them, already facing its way; only it spawns them.
        MinionWalkStraightBehaviour summoned = Minion<MinionWalkStraightBehaviour>("Summoned", 1, 50);
        // Spawn is not called, so only the spawn time and zero start offsets are set. Angle and
        // sound keep their defaults.
        summoned._spawnState._spawnTime = 0.3f;
        summoned._spawnState._minStartOffset = summoned._spawnState._maxStartOffset = 0;
        Walk(summoned._walkState, 20);
        summoner._spawnMinions._spawnedMinion = summoned.gameObject;

        // Fifteen entries whose order must stay in step with the indices listed above and with
        // GameScene.BuildWaves. The summoned minion is left out.
        return new[]
        {
            straight.gameObject, spawnWalk.gameObject, walkWait.gameObject, leap.gameObject, spawnWalkLeap.gameObject,
            circles.gameObject, lines.gameObject, zigZag.gameObject, teleport.gameObject, waitDisappear.gameObject,
            checkpoint.gameObject, shooter.gameObject, summoner.gameObject, boss.gameObject, friend.gameObject
        };
    }

    /// <summary>
    /// The shared base type gives every minion _lifePoints and _points. Box, sprite and controller
    /// are added before the behaviour, so all three are present on the object when the behaviour is
    /// added.
    /// </summary>
    private static T Minion<T>(string name, int lifePoints, int points, bool animation = true) where T : BaseTopToBottomBehaviour
    {
        GameObject go = Prefab(name);
        Box(go, Vector3.one);
        Spr(go);
        MinionController controller = go.AddComponent<MinionController>();
        controller._bloodSpots = _blood;
        controller._stayDeadTime = 1;
        T behaviour = go.AddComponent<T>();
        behaviour._lifePoints = lifePoints;
        behaviour._points = points;
        if (animation)
        {
            go.AddComponent<Animation>();
            Clips(go.AddComponent<AnimationBehaviour>());
        }
        return behaviour;
    }

    public static void Clips(AnimationBehaviour animation)
    {
        // Clip names per action. Walk has two clips, "walk" and "walk2".
        animation._idle = new[] { "idle" };
        animation._walk = new[] { "walk", "walk2" };
        animation._hurt = new[] { "hurt" };
        animation._die = new[] { "die" };
        animation._leap = new[] { "leap" };
    }

    private static void AnimationSets(GameObject go)
    {
        go.AddComponent<Animation>();
        AnimationSetBehaviour sets = go.AddComponent<AnimationSetBehaviour>();
        // Starts in "walk". Spawn, hit, prepare_arrow and shoot play once. "hit" plays the "hurt"
        // clip and "dead" plays "die".
        sets._defaultAnimationSet = "walk";
        sets._animations = new[]
        {
            Set("spawn", true, "spawn"), Set("walk", false, "walk"), Set("idle", false, "idle"), Set("hit", true, "hurt"),
            Set("dead", false, "die"), Set("prepare_arrow", true, "prepare_arrow"), Set("shoot", true, "shoot")
        };
    }

    private static AnimationSet Set(string name, bool oneShot, string clip)
    {
        return new AnimationSet { _name = name, _oneShot = oneShot, _animations = new[] { clip } };
    }

    private static void Spawn(SpawnState state)
    {
        // Spawning takes 0.5 from a start offset of -1.5 to -0.5, with the angle fixed at 180
        // because min equals max.
        state._spawnTime = 0.5f;
        state._minStartOffset = -1.5f;
        state._maxStartOffset = -0.5f;
        state._minAngle = state._maxAngle = 180;
        state._spawnSound = Clip("spawn");
    }

    private static void Walk(WalkStraightState state, float seconds, float speed = 2f)
    {
        // The time range runs from seconds to 1.5 × seconds, and the speed is ±25 % of speed.
        // Walk(s, 1) gives 1 to 1.5 s at speed 1.5 to 2.5.
        state._minWalkTime = seconds;
        state._maxWalkTime = seconds * 1.5f;
        state._minWalkSpeed = speed * 0.75f;
        state._maxWalkSpeed = speed * 1.25f;
    }

    private static void Target(WalkToTargetState state)
    {
        // A target walk is passed to Walk, so it gets the 20 to 30 s and 1.5 to 2.5 defaults plus
        // a turn rate of 360.
        Walk(state, 20);
        state._angleSpeedPerSecond = 360;
    }

    private static void Idle(IdleState state, float seconds)
    {
        state._minIdleTime = seconds;
        // The idle lasts from seconds to 1.5 × seconds; Idle(s, 2) gives 2 to 3.
        state._maxIdleTime = seconds * 1.5f;
    }

    private static void Leap(LeapState state)
    {
        // Each leap covers 2 to 3 units at speed 4 and plays the "leap" clip.
        state._minLeapDistance = 2;
        state._maxLeapDistance = 3;
        state._leapSpeed = 4;
        state._animation = "leap";
    }

    private static void Disappear(DisappearState state)
    {
        // The vanish takes 1 and moves the minion 0.5 units down.
        state._disappearTime = 1;
        state._moveDownDistance = 0.5f;
        state._disappearSound = Clip("disappear");
    }

    private static void Spawner(SpawnSomethingState state, string animation)
    {
        // 0.3 of pause before and after the spawned thing appears, playing the given animation.
        state._beforeSpawnTime = 0.3f;
        state._afterSpawnTime = 0.3f;
        state._animation = animation;
    }
}
