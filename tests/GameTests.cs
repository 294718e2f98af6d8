/*
 * Checks the example game end to end through Program.Start and Program.Step, feeding the same
 * lines a console user would type and then reading the scene through GameObject.Find and the
 * game's static fields. The scene, input, frame count and those fields are shared statics, so
 * tests run one at a time and each first rebuilds the scene with Start or NewRound. Start never
 * resets the frame count, so timings in the tests are counted in frames since the rebuild. Play
 * fails on any answer that is not a screen, Until repeats a line until a condition holds, and
 * Spawn clones a template into the live scene.
 */
using System.Linq;
using Xunit;

// The tests share the stand-in's one scene.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each job run through the scene that example/ builds, as its start does.
/// </summary>
public class GameTests
{
    /// <summary>
    /// Find sees only active objects, so Assert.Null on it also passes for an object that is merely
    /// inactive.
    /// </summary>
    static UnityEngine.GameObject Find(string name) => UnityEngine.GameObject.Find(name);
    /// <summary>
    /// This throws when the object is not found or has no TextMesh.
    /// </summary>
    static string Text(string name) => Find(name).GetComponent<UnityEngine.TextMesh>().text;

    static void Play(params string[] lines)
    {
        foreach (var line in lines)
        {
            // A "not found:" or "cannot read:" answer fails the test here.
            Assert.StartsWith("frame", Program.Step(line));
        }
    }

    /// <summary>
    /// The keyless frame runs every Start first, so Return is newly pressed in the second frame and
    /// opens the round, as FirstKeyStartsTheRound checks.
    /// </summary>
    static void NewRound()
    {
        Program.Start();
        Play("1", "1 Return");
    }

    static void Until(System.Func<bool> done, string line)
    {
        // At most 2000 lines are played; if the condition never holds, the assert below fails
        // instead of the loop running forever.
        for (int i = 0; i < 2000 && !done(); i++)
        {
            Play(line);
        }
        Assert.True(done());
    }

    static void Spawn(Throwable template)
    {
        // The clone comes out active at (0, 5) and is named like "Seagull(Clone)", which the hit
        // and enter lines use.
        UnityEngine.Object.Instantiate(template, new UnityEngine.Vector3(0, 5, 0), UnityEngine.Quaternion.identity);
    }

    [Fact]
    public void FirstKeyStartsTheRound()
    {
        Program.Start();
        Play("1");
        Assert.NotNull(Find("mainmenu"));
        Play("1 Return");
        Assert.Null(Find("mainmenu"));
        Assert.True(Find("score").GetComponent<UnityEngine.MeshRenderer>().enabled);
        Assert.True(Find("score").GetComponent<UnityEngine.AudioSource>().isPlaying);
        Assert.Equal("SCORE: 0", Text("score"));
    }

    [Fact]
    public void HeldTentacleRisesAndSinksBackWhenLetGo()
    {
        NewRound();
        var tentacle = Find("tentacle2").transform;
        var rest = tentacle.localPosition.y;
        Play("12 Alpha2");
        Assert.True(tentacle.localPosition.y >= rest + 3.5f);
        Assert.True(tentacle.GetComponent<UnityEngine.Collider2D>().enabled);
        Play("30");
        Assert.InRange(tentacle.localPosition.y, rest - 0.2f, rest);
        Assert.False(tentacle.GetComponent<UnityEngine.Collider2D>().enabled);
        // The sprite is read from a png under Resources beside the test binary; without that file
        // it is null and this line throws.
        Assert.Matches("^o2/t[1-4]$", tentacle.GetComponent<UnityEngine.SpriteRenderer>().sprite.name);
    }

    [Fact]
    public void PressOnARisingAndReleaseOnAFallingScorableWaveScore()
    {
        NewRound();
        var wave = Find("wave1").GetComponent<Wave>();
        // Scoring is checked in three steps: a press on a scorable rising wave adds 5 to the total
        // and to scores[0], a release on a scorable falling wave adds 5 more to scores[0], and a
        // press on an unscorable wave adds nothing.
        Until(() => wave.ShouldPress && wave.GoingUp, "1");
        Play("1 Alpha1");
        Assert.True(wave.ShouldPress && wave.GoingUp);
        Assert.Equal(5, Global.score);
        Assert.Equal(5, Global.scores[0]);
        Until(() => wave.ShouldPress && !wave.GoingUp, "1 Alpha1");
        Play("1");
        Assert.True(wave.ShouldPress && !wave.GoingUp);
        Assert.Equal(10, Global.scores[0]);
        Until(() => !wave.ShouldPress && wave.GoingUp, "1");
        Play("1 Alpha1");
        Assert.True(!wave.ShouldPress && wave.GoingUp);
        Assert.Equal(10, Global.score);
    }

    [Fact]
    public void WaveHeightFollowsTheSineAndOnlyUnflattenedCrestsScore()
    {
        Program.Start();
        // A second water is added beside the built ones; xSpeed 0 keeps its waves in place, and
        // the disabled Waves get no Start or Update, so their own code does not set the heights
        // read below.
        var water = new UnityEngine.GameObject("sea").AddComponent<Water>();
        water.xSpeed = 0;
        water.ease = 1;
        water.heightLoss = 0.5f;
        Wave Add(float x)
        {
            var g = new UnityEngine.GameObject("wave");
            g.transform.parent = water.transform;
            g.transform.localPosition = new UnityEngine.Vector3(x, 0, 0);
            var w = g.AddComponent<Wave>();
            w.enabled = false;
            return w;
        }
        // The three x values lie π apart, at alternating extremes of the sine, so crest and
        // flattened share a phase and differ only in where they lie along the water.
        var pi = (float)System.Math.PI;
        var crest = Add(-2.5f * pi);
        var trough = Add(-1.5f * pi);
        var flattened = Add(-0.5f * pi);
        Play("1");
        Assert.Equal(2, crest.transform.localPosition.y, 3);
        Assert.True(crest.ShouldPress);
        Assert.Equal(-0.2f, trough.transform.localPosition.y, 3);
        Assert.False(trough.ShouldPress);
        Assert.Equal(0.2f, flattened.transform.localPosition.y, 3);
        Assert.False(flattened.ShouldPress);
    }

    [Fact]
    public void LevelsSpeedTheWavesUpAndStopAtEight()
    {
        NewRound();
        var water = Global.self.Waters[0];
        // NewRound's two frames plus these 233 make 235 frames, or about 3.92 s, so the expected
        // loss is 2 - 0.392 ≈ 1.608, with the level still 0.
        Play("233");
        Assert.Equal(0, Global.self.level);
        Assert.Equal(2 - 0.1f * 235 / 60, water.heightLoss, 3);
        // Twelve more frames, 247 in all, bring the first level-up.
        Play("12");
        Assert.Equal("FASTER!", Text("caption"));
        Assert.Equal(5, water.xSpeed);
        Play("1380");
        Assert.Equal("FASTERER!", Text("caption"));
        Assert.Equal(7, water.xSpeed);
        Play("9000");
        Assert.Equal(8, Global.self.level);
        Assert.Equal(11, water.xSpeed);
        Assert.InRange(water.heightLoss, 0.598f, 0.6f);
    }

    [Fact]
    public void SeagullsComeInFromTheSidesAndSpaceThrowsABomb()
    {
        NewRound();
        // After about 50 s of round time (3012 frames) a seagull exists at x = ±11, and its summed
        // force points back toward x = 0, since force and position have opposite signs.
        Play("3010");
        var gull = Find("Seagull(Clone)").transform;
        Assert.Equal(11, System.Math.Abs(gull.position.x));
        Assert.True(gull.GetComponent<UnityEngine.Rigidbody2D>().totalForce.x * gull.position.x < 0);
        Assert.Null(Find("Bomb(Clone)"));
        Play("1 Space");
        Assert.NotNull(Find("Bomb(Clone)"));
    }

    [Fact]
    public void ThrownObjectsOnWavesTentaclesAndTheTopZone()
    {
        NewRound();
        Spawn(Global.self.Seagull);
        // A drowned seagull costs each of the eight entries in scores 10, or 80 in all.
        Play("hit Seagull(Clone) wave1");
        Assert.Equal(-80, Global.score);
        Assert.All(Global.scores, s => Assert.Equal(-10, s));
        Assert.Equal("-8Ø", Text("scorecaption"));
        Assert.Equal("SEAGULL DROWNED", Text("factcaption"));
        Assert.Null(Find("Seagull(Clone)"));

        Play("130");
        Spawn(Global.self.Seagull);
        Spawn(Global.self.Fish);
        // A seagull that a tentacle hit and that then enters the top zone is removed without
        // changing the score, while a fish that enters without a tentacle hit stays.
        Play("hit Seagull(Clone) tentacle1", "enter Seagull(Clone) box-top", "enter Fish(Clone) box-top");
        Assert.Null(Find("Seagull(Clone)"));
        Assert.NotNull(Find("Fish(Clone)"));
        Assert.Equal(-80, Global.score);
        Play("hit Fish(Clone) tentacle1", "enter Fish(Clone) box-top");
        Assert.Null(Find("Fish(Clone)"));
        Assert.Equal(-160, Global.score);
        Assert.Equal("FISH FLEW AWAY", Text("factcaption"));

        Spawn(Global.self.Stuff[0]);
        Play("hit Stuff1(Clone) wave1");
        Assert.NotNull(Find("Stuff1(Clone)"));
        // Stuff survives a wave hit on its own but is removed once a tentacle has hit it first.
        Play("hit Stuff1(Clone) tentacle1", "hit Stuff1(Clone) wave1");
        Assert.Null(Find("Stuff1(Clone)"));

        Spawn(Global.self.Bomb);
        Play("hit Bomb(Clone) wave1");
        Assert.True(Global.self.gameover);
    }

    [Fact]
    public void GameOverShowsTheKeyboardTotalsAndStopsScoring()
    {
        NewRound();
        var tentacle = Find("tentacle2").transform;
        var rest = tentacle.localPosition.y;
        Play("12 Alpha2");
        // Keyboard k shows the sum of scores[2k - 2] and scores[2k - 1]: 1 + 2 = 3, 4 + 8 = 12, 16
        // + 32 = 48 and 64 + 128 = 192.
        Global.scores = new float[] { 1, 2, 4, 8, 16, 32, 64, 128 };
        Spawn(Global.self.Bomb);
        Play("hit Bomb(Clone) wave1");
        Assert.Equal("TENTACLES\nEXPLODED", Text("mainmenu"));
        Assert.Equal(new[] { "PRESS ESCAPE TO RESTART", "KEYBOARD 1: 3", "KEYBOARD 2: 12", "KEYBOARD 3: 48", "KEYBOARD 4: 192" },
            new[] { "hint", "keyboard1", "keyboard2", "keyboard3", "keyboard4" }.Select(Text));
        Assert.Null(Find("factcaption"));
        Assert.Null(Find("scorecaption"));
        Spawn(Global.self.Seagull);
        Play("hit Seagull(Clone) wave1");
        Assert.Equal(0, Global.score);
        // After game over, thirty frames holding Alpha2 leave the tentacle at rest, and a further
        // press does not flip its x scale.
        Play("30 Alpha2");
        Assert.InRange(tentacle.localPosition.y, rest - 0.2f, rest);
        var flip = tentacle.localScale.x;
        Play("1 Alpha2");
        Assert.Equal(flip, tentacle.localScale.x);
    }

    [Fact]
    public void EscapeThrowsABombInARoundAndRestartsFromZeroAfterIt()
    {
        NewRound();
        var first = Global.self;
        // Escape in a round throws a bomb; once a bomb ends the round, Escape loads a new scene
        // with a new Global, and the next round's totals start from zero.
        Play("1 Escape");
        Assert.NotNull(Find("Bomb(Clone)"));
        Spawn(Global.self.Seagull);
        Play("hit Seagull(Clone) wave1", "hit Bomb(Clone) wave1", "1 Escape");
        Assert.NotSame(first, Global.self);
        Play("1", "1 Return");
        Assert.Equal("SCORE: 0", Text("score"));
        Spawn(Global.self.Bomb);
        Play("hit Bomb(Clone) wave1");
        Assert.All(new[] { "keyboard1", "keyboard2", "keyboard3", "keyboard4" }, k => Assert.EndsWith(": 0", Text(k)));
    }

    [Fact]
    public void ShownCaptionClearsAfterItsTimeAndOnlyAForcedCallReplacesIt()
    {
        Program.Start();
        Play("1");
        // A second call while a caption is showing is dropped; a forced one replaces it, still
        // shows 90 frames later and is gone after 36 more, so it lasts between 1.5 and 2.1 s.
        Global.self.caption.ChangeText("FIRST");
        Global.self.caption.ChangeText("DROPPED");
        Assert.Equal("FIRST", Text("caption"));
        Play("90");
        Global.self.caption.ChangeText("FORCED", force: true);
        Play("90");
        Assert.Equal("FORCED", Text("caption"));
        Play("36");
        Assert.Equal(string.Empty, Text("caption"));
    }

    [Fact]
    public void CloudsWrapAroundTheSideTheyFace()
    {
        Program.Start();
        var right = Find("cloud1").transform;
        var left = Find("cloud2").transform;
        // Both clouds start just inside x = ±15; one frame at speed 1 moves each 1/60 outward past
        // that edge, and each reappears 30 units away on the other side.
        right.localPosition = new UnityEngine.Vector3(14.99f, 7, 0);
        left.localPosition = new UnityEngine.Vector3(-14.99f, 7, 0);
        Play("1");
        Assert.Equal(14.99f + 1 / 60f - 30, right.position.x, 3);
        Assert.Equal(-14.99f - 1 / 60f + 30, left.position.x, 3);
    }

    [Fact]
    public void PartyLightStartsOffAndToggles()
    {
        Program.Start();
        Play("1");
        var light = Find("light").GetComponent<UnityEngine.Light>();
        Assert.False(light.enabled);
        // The light is off after the first frame and must turn on within 2000 frames.
        Until(() => light.enabled, "1");
    }

    [Fact]
    public void CameraSortsOrthographically()
    {
        Program.Start();
        Play("1");
        Assert.Equal(UnityEngine.TransparencySortMode.Orthographic, Find("camera").GetComponent<UnityEngine.Camera>().transparencySortMode);
    }
}
