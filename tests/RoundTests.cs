using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;
using Xunit;
using static Game;

/// <summary>A round in the bedroom: timer, the person's routine, flight, the bite's mini-game, the warning,
/// the chase, and how the round ends.</summary>
public class RoundTests
{
    private static GameObject Point()
    {
        // Gives the first active bite point, or null while none is shown.
        return Engine.objects.FirstOrDefault(g => g.activeInHierarchy && g.name.StartsWith("VampirePoint"));
    }

    private static float Alpha(string name) { return Find<CanvasGroup>(name).alpha; }

    /// <summary>Flies to a shown bite point until the mini-game opens.</summary>
    private static void Bite()
    {
        Do("wait 0.1");
        // Up to 12 tries, each time looking at the point shown, flying up to it and waiting 0.6 s,
        // until the mini-game's group is visible.
        for (int i = 0; i < 12 && Alpha("MiniGame") == 0; i++)
        {
            Assert.True(RunUntil(() => Point() != null, 15));
            Do("look " + Point().name, "drag up", "wait 0.6");
        }
        Assert.Equal(1f, Alpha("MiniGame"));
    }

    private static BloodCollimation Zone() { return Find<BloodCollimation>("BloodCollimation"); }

    private static void MiniGameReady()
    {
        // The mini-game takes its first taps only once the life bar has filled.
        Assert.True(RunUntil(() => Find<Image>("LifeFill").fillAmount == 1, 4));
    }

    private static void Hit()
    {
        // Taps only when a ball is in the aiming zone, so it counts as a catch.
        Assert.True(RunUntil(() => Zone()._curBlood != null, 10));
        Do("tap");
    }

    private static void Escape()
    {
        Bite();
        MiniGameReady();
        // The warning comes once the life bar has run out; a drag up escapes it.
        Assert.True(RunUntil(() => Find("Warning") != null, 40));
        Do("drag up");
    }

    [Fact]
    public void TheRoundTimerRunsPausesWhileFeedingAndEndsInDefeat()
    {
        Bedroom();
        Image time = Find<Image>("TimeFill");
        Do("wait 9");
        // The round is 180 s, so after 9 s the bar is at 1 - 9/180 = 0.95.
        Assert.Equal(1 - 9f / 180, time.fillAmount, 2);
        Bite();
        // While feeding, the time bar is hidden and its fill stays frozen.
        Assert.False(time.enabled);
        float paused = time.fillAmount;
        Do("wait 2");
        Assert.Equal(paused, time.fillAmount);

        // The countdown follows game time, not the frame count.
        Engine.frameTime = 1 / 90f;
        try
        {
            Bedroom();
            Do("wait 9");
            Assert.Equal(1 - 9f / 180, Find<Image>("TimeFill").fillAmount, 2);
        }
        finally
        {
            // Restores the frame time the other tests use.
            Engine.frameTime = 0.02f;
        }

        Bedroom();
        // With 3 s left, defeat comes between 2.9 s and 3.1 s, the bar is empty, and the mosquito
        // is sent to z = 2000.
        Find<GameController>("GameController").Set("_gameTime", 3f);
        Do("wait 2.9");
        Assert.Null(Find("Defeat"));
        Do("wait 0.2");
        Assert.NotNull(Find("Defeat"));
        Assert.Equal(0f, Find<Image>("TimeFill").fillAmount);
        Assert.Equal(2000f, Find("Mosquito").transform.position.z);
    }

    [Fact]
    public void ThePersonPlaysHerShuffledActionsInTurnAndShowsHerOutfitsBitePoints()
    {
        Bedroom();
        RoleAction[] actions = Get<RoleAction[]>(Find<GameRoleBehaviour>("GameRole"), "_allActions");
        // Every RoleBehaviour value appears exactly once among the actions.
        Assert.Equal(System.Enum.GetValues(typeof(RoleBehaviour)).Cast<RoleBehaviour>().OrderBy(b => b), actions.Select(a => a.behaviour).OrderBy(b => b));

        List<string> played = new List<string>();
        HashSet<string> shown = new HashSet<string>();
        int windows = 0;
        bool wasShown = false;
        // 3000 frames at 0.02 s is 60 s of the routine.
        for (int frame = 0; frame < 3000; frame++)
        {
            Engine.Frame();
            GameRoleVampireControls controls = Find<GameRoleVampireControls>("GameRole");
            string name = controls == null ? null : controls.GetType().Name.Replace("VampireControls_", "");
            if (name != null && (played.Count == 0 || played.Last() != name)) played.Add(name);
            List<string> points = Engine.objects.Where(g => g.activeInHierarchy && g.name.StartsWith("VampirePoint")).Select(g => g.name).ToList();
            shown.UnionWith(points);
            if (points.Count > 0 && !wasShown) windows++;
            wasShown = points.Count > 0;
        }
        Assert.True(played.Count >= 3);
        // The routines play in the order of the shuffled array.
        Assert.Equal(actions.Take(played.Count).Select(a => a.behaviour.ToString()), played);
        Assert.Equal(new[] { "VampirePoint0", "VampirePoint2", "VampirePoint3", "VampirePoint8", "VampirePoint9" }, shown.OrderBy(n => n.Length).ThenBy(n => n));
        Assert.True(windows >= 4);
        Assert.Empty(Errors);
    }

    [Fact]
    public void TheMosquitoFliesWhereTheHeadLooksButNotWhileFeeding()
    {
        Bedroom();
        Transform mos = Find("Mosquito").transform;
        Transform head = Find("Camera").transform;
        Do("wait 1", "look Wall");
        Vector3 from = mos.position, forward = head.forward;
        Do("drag up", "wait 1");
        Vector3 moved = mos.position - from;
        Assert.True(moved.magnitude > 0.3f);
        // Dragging up moves the mosquito along the gaze, and dragging down moves it back along the
        // same line.
        Assert.True(Vector3.Dot(moved.normalized, forward) > 0.99f);
        from = mos.position;
        Do("drag down", "wait 1");
        Assert.True(Vector3.Dot((mos.position - from).normalized, -forward) > 0.99f);

        Bite();
        Do("wait 2");
        from = mos.position;
        Do("look Wall", "drag up", "wait 0.5");
        // While feeding the drag does nothing, and the head is held at the feeding position.
        Assert.True(Vector3.Distance(from, mos.position) < 0.01f);
        Assert.True(Vector3.Distance(head.position, Find("HeadVampirePos").transform.position) < 0.05f);
    }

    [Fact]
    public void TapsOnBallsInTheAimingZoneFillTheBottleUntilVictory()
    {
        Bedroom();
        Bite();
        Assert.True(RunUntil(() => Find("Blood") != null, 2));
        MiniGameReady();
        Image bottle = Find<Image>("BottleFill"), life = Find<Image>("LifeFill");
        Hit();
        // One catch fills the bottle by 0.39; the combo text appears only from the second catch in
        // a row.
        Assert.Equal(0.39f, bottle.fillAmount, 3);
        Assert.Null(Find("Combo"));
        Hit();
        Assert.Equal("2", Find<Text>("Combo").text);

        Assert.True(RunUntil(() => Zone()._curBlood == null, 5));
        // A tap with no ball in the zone is a miss: life drops from 1 to 0.9 and the combo ends.
        Do("tap");
        Assert.Equal(0.9f, life.fillAmount, 3);
        Assert.Null(Find("Combo"));

        Hit();
        // A third catch takes the bottle to 3 × 0.39 = 1.17, which is a victory; the best combo
        // stays 2 because the miss broke the run.
        Assert.Null(Find("MiniGame"));
        Assert.NotNull(Find("Victory"));
        Assert.Equal(2, Get<MiniGame>(Find<GameController>("GameController"), "_miniGame")._maxCombo);

        // Taps after the victory count neither as catches nor as misses.
        for (int i = 0; i < 11; i++) Do("tap", "wait 0.1");
        Do("wait 2.5");
        // Two and a half seconds later, the eleven taps have brought neither a warning nor a
        // defeat.
        Assert.Null(Find("Warning"));
        Assert.Null(Find("Defeat"));
    }

    [Fact]
    public void TheWarningIsEscapedByADragOrEndsInDefeat()
    {
        Bedroom();
        Escape();
        // After the escape, the flight life shows full and the head goes back to its default
        // position.
        Assert.Equal(1f, Alpha("FlyLife"));
        Assert.Equal(1f, Find<Image>("FlyLifeMain").fillAmount);
        Do("wait 3");
        Assert.Null(Find("Defeat"));
        Assert.True(Vector3.Distance(Find("Camera").transform.position, Find("HeadDefaultPos").transform.position) < 0.05f);

        Bedroom();
        Bite();
        MiniGameReady();
        Assert.True(RunUntil(() => Find("Warning") != null, 40));
        // Without a drag the warning turns into a defeat within 2.1 s.
        Assert.Equal(0f, Find<Image>("LifeFill").fillAmount);
        Do("wait 2.1");
        Assert.NotNull(Find("Defeat"));

        // A round with no time bar has no countdown, and bites still begin and end.
        Bedroom();
        Find<GameController>("GameController").Set("_timeFill", null);
        Escape();
        Do("wait 1");
        Assert.Equal(1f, Alpha("FlyLife"));
        Assert.Empty(Errors);
    }

    [Fact]
    public void TheFogCostsLifeOncePerCooldownAndLifeAtZeroIsDefeat()
    {
        Bedroom();
        Escape();
        Transform mos = Find("Mosquito").transform;
        Assert.True(RunUntil(() => Find("InsecticideFog") != null, 10));
        Image life = Find<Image>("FlyLifeMain");
        NoiseAndScratches noise = Find<NoiseAndScratches>("LeftCamObj");
        Vector3 outside = mos.position;

        mos.position = Find("InsecticideFog").transform.position;
        Do("wait 0.1");
        // One entry into the fog costs 0.3 life, and the screen grain equals the life lost (1 -
        // 0.7).
        Assert.Equal(0.7f, life.fillAmount, 2);
        Assert.True(noise.enabled);
        Assert.Equal(1 - life.fillAmount, noise.grainIntensityMax, 3);
        mos.position = outside;
        Do("wait 0.1");
        mos.position = Find("InsecticideFog").transform.position;
        Do("wait 1");
        // Coming back 0.1 s later costs nothing within the cooldown; the fill has only crept up
        // from 0.7.
        Assert.InRange(life.fillAmount, 0.72f, 0.76f);

        // At most 8 cycles of 3 s outside and 0.5 s in the fog, which is enough to drain the life.
        for (int i = 0; i < 8 && Find("Defeat") == null; i++)
        {
            mos.position = outside;
            Do("wait 3");
            if (Find("InsecticideFog") != null) mos.position = Find("InsecticideFog").transform.position;
            Do("wait 0.5");
        }
        Assert.NotNull(Find("Defeat"));
        Assert.Equal(0f, Alpha("FlyLife"));
    }

    [Fact]
    public void HitsOnTheRelaxPointMakeThePersonGiveUpTheChase()
    {
        Bedroom();
        Escape();
        Transform mos = Find("Mosquito").transform;
        GameRoleSpray spray = Find<GameRoleSpray>("GameRole");
        int hits = 0;
        while (spray.enabled && hits < 5)
        {
            Assert.True(RunUntil(() => Find("RelaxPoint") != null, 10));
            mos.position = Find("RelaxPoint").transform.position;
            Do("wait 0.1");
            Assert.Null(Find("RelaxPoint"));
            hits++;
        }
        // Two to four hits on the relax point end the spraying, hide the flight life and take the
        // insecticide away.
        Assert.InRange(hits, 2, 4);
        Assert.Equal(0f, Alpha("FlyLife"));
        Assert.Null(Find("Insecticide"));
        // After the chase the person goes back to her routine.
        Assert.True(RunUntil(() => Find<GameRoleVampireControls>("GameRole") != null, 15));
        Assert.Empty(Errors);
    }

    [Fact]
    public void VictoryAddsTheEarnedStarsAndDefeatLeadsBackThroughLoading()
    {
        Bedroom(fromWelcome: true);
        PlayerPrefs.SetInt("Stars", 4);
        Bite();
        MiniGameReady();
        Hit();
        Hit();
        Hit();
        Assert.NotNull(Find("Victory"));
        Do("wait 0.1");
        // Three catches in a row earn 3 stars on top of the 4 saved.
        Assert.Equal(4 + 3, PlayerPrefs.GetInt("Stars"));
        Do("wait 2");
        // Two seconds after the victory its animator runs at normal speed, and then the round
        // returns to MENU through LOADING.
        Assert.Equal(1f, Find<Animator>("Victory").speed);
        Assert.True(RunUntil(() => Scene == "LOADING", 3));
        Assert.True(RunUntil(() => Scene == "MENU", 10));

        Bedroom(fromWelcome: true);
        Find<GameController>("GameController").Set("_gameTime", 1f);
        Assert.True(RunUntil(() => Find("Defeat") != null, 2));
        Assert.True(RunUntil(() => Scene == "LOADING", 4));
        Assert.True(RunUntil(() => Scene == "MENU", 10));
    }

    [Fact]
    public void CameraArmPullsItsTargetInFrontOfTheWallAndLetsItOut()
    {
        Bedroom();
        Transform mos = Find("Mosquito").transform, target = Find("CameraTarget").transform;
        Do("wait 0.1");
        // The camera target rests at z = -1.5; a mosquito at z = -1 pulls it in to -1.4, and at z
        // = 0 it goes back out.
        Assert.Equal(-1.5f, target.localPosition.z, 3);
        mos.position = new Vector3(0, 1.2f, -1);
        Do("wait 0.1");
        Assert.Equal(-1.4f, target.localPosition.z, 2);
        mos.position = new Vector3(0, 1.2f, 0);
        Do("wait 0.1");
        Assert.Equal(-1.5f, target.localPosition.z, 3);
    }
}
