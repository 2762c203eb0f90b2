/*
 * Checks fixed game rules in the running game: outfit heights and bite points from Utils, the
 * voices each behaviour gets, how BloodPool reuses objects, and which MusicPlayerControls survives
 * a reload.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Game;

/// <summary>The rules that the jobs rest on.</summary>
public class RuleTests
{
    [Fact]
    public void OutfitsSetAnAbsoluteHeightAndTheirOwnBitePoints()
    {
        Transform role = new GameObject("Role").transform;
        role.position = new Vector3(1, 5, 2);
        // The height is set, not added: from Y 5 it becomes 0.068 with X and Z kept, so outfit
        // heights never stack.
        Utils.RepositionY(role, "cloth_Common_JINGCHA_01");
        Assert.Equal(new Vector3(1, 0.068f, 2), role.position);
        Utils.RepositionY(role, "cloth_Common_NEIYI_01");
        Assert.Equal(0.04f, role.position.y, 5);
        Utils.RepositionY(role, "cloth_LOLI_SIFU");
        Assert.Equal(0f, role.position.y);

        Utils.GetVampirePointsByCloth("cloth_Common_XIAOFU", out int[] points);
        Assert.Equal(new[] { 0, 2, 3, 8, 9 }, points);
        Utils.GetVampirePointsByCloth("cloth_LOLI_YUPAO", out points);
        // An outfit with no bite points gives null, not an empty array.
        Assert.Null(points);
        // Every ClothName must give null or indices from 0 to 12.
        foreach (ClothName cloth in System.Enum.GetValues(typeof(ClothName)))
        {
            Utils.GetVampirePointsByCloth(cloth.ToString(), out points);
            Assert.True(points == null || points.All(p => p >= 0 && p <= 12));
        }
    }

    [Fact]
    public void ThePersonsVoicesComeFromFixedClipIndices()
    {
        Bedroom();
        GameController game = Find<GameController>("GameController");
        Assert.Equal(new[] { "Voice0", "Voice1", "Voice2", "Voice3" }, game.GetSoundFromBehaviourName(RoleBehaviour.Call).Select(c => c.name));
        Assert.Equal(new[] { "Voice12", "Voice13", "Voice14" }, game.GetSoundFromBehaviourName(RoleBehaviour.Yoga).Select(c => c.name));
        // A behaviour without voices gives an empty sequence; null would fail here.
        Assert.Empty(game.GetSoundFromBehaviourName(RoleBehaviour.Find));
    }

    [Fact]
    public void TheBloodPoolHandsOutItsObjectsInTurn()
    {
        Bedroom();
        BloodPool pool = BloodPool._Instance;
        GameObject first = pool.GetBloodFromPool();
        // None of the next _bloodAmount minus one calls returns the first object, and the call
        // after does: with 5 objects, the sixth.
        for (int i = 1; i < pool._bloodAmount; i++) Assert.NotSame(first, pool.GetBloodFromPool());
        Assert.Same(first, pool.GetBloodFromPool());
        Assert.Equal("Blood", first.name);
        Assert.Equal(Tags.MiniGame_BloodBall, first.tag);
    }

    [Fact]
    public void TheFirstSingletonWinsAndOnlyItClearsTheInstance()
    {
        Start("WELCOME");
        MusicPlayerControls first = MusicPlayerControls.s_Instance;
        Engine.LoadScene("WELCOME");
        Assert.Same(first, MusicPlayerControls.s_Instance);
        Assert.Single(Engine.objects, g => g.GetComponent<MusicPlayerControls>() != null);

        Object.Destroy(first.gameObject);
        // Destroy takes effect at the frame's end, so a frame must run before the flag is checked.
        Engine.Frame();
        Assert.False(MusicPlayerControls.s_InstanceExists);
    }
}
