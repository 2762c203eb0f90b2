/*
 * Plays the training scene with Game's Do commands, picking each action from
 * TrainingControls._step until Victory appears, then checks the end state; a second test checks
 * that a new TipsText tip cuts off one being typed.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Game;

public class TrainingTests
{
    /// <summary>Plays the tutorial as a player would: tap through the tips, look and fly where they ask.</summary>
    [Fact]
    public void TrainingRunsFromItsFirstTipToItsVictory()
    {
        Start("TRAINING");
        Do("wait 0.1");
        TrainingControls training = TrainingControls.s_Instance;
        Do("wait 1");
        Assert.Equal("欢迎来到训练关卡!", Find<Text>("Tips").text);

        // Capped at 300 passes so a stuck step fails the assert instead of looping forever.
        for (int i = 0; i < 300 && Find("Victory") == null; i++)
        {
            // Most steps just need a tap; the listed ones wait for the player to aim at an object
            // and drag.
            switch (training._step)
            {
                case 5: Do("look Star"); break;
                case 8: Do("look Star", "drag up", "wait 1"); break;
                case 15: Do("look TrainRole"); break;
                case 17: Do("look TrainRole", "drag up", "wait 0.5"); break;
                case 22:
                    // Once the bite has begun, the points are hidden until the mini-game's tip.
                    if (Find("VampirePoint8") != null) Do("look VampirePoint8", "drag up");
                    Do("wait 0.5");
                    break;
                case 65: Do("look RelaxPoint", "drag up", "wait 0.5"); break;
                default: Do("tap", "wait 1"); break;
            }
        }
        Assert.NotNull(Find("Victory"));
        // The run ends on step 92 with one star saved.
        Assert.Equal(92, training._step);
        Assert.Equal(1, PlayerPrefs.GetInt("Stars"));
        Do("wait 1.1");
        Assert.Equal(0f, Find<Animator>("Victory").speed);
        Assert.Empty(Errors);
    }

    [Fact]
    public void ANewTipReplacesOneStillBeingTyped()
    {
        Start("TRAINING");
        Do("wait 0.2");
        TipsText tips = Find<TipsText>("Tips");
        int ends = 0;
        tips.OnFillEnd += () => ends++;
        tips.ShowTips("ab");
        Do("wait 1");
        Assert.Equal("ab", Find<Text>("Tips").text);
        // The cut-off tip raises no OnFillEnd; only "ab" does.
        Assert.Equal(1, ends);
    }
}
