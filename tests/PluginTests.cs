/*
 * xUnit tests of the plugin on Host's scene, rebuilt for each test by the field initializer since
 * xUnit makes one instance per test; checks go by body index.
 */
using EntityStates.BeetleQueenMonster;
using RoR2;
using System.Linq;
using UnityEngine;
using UnityEngine.Networking;
using Xunit;

public class PluginTests
{
    private readonly SummonEggs queen = Host.Load();

    [Fact]
    public void Load() => Assert.Equal(6, SummonEggs.maxSummonCount);

    [Fact]
    public void BeetleTuning()
    {
        Assert.StartsWith("Beetle speed 8, attack speed 1.5;", Host.Tuning());
        Host.Load("SpeedyBeetles");
        Assert.StartsWith("Beetle speed 0,", Host.Tuning());
    }

    [Fact]
    public void SpitAndAcidTuning() => Assert.Contains("spit radius 6, children damage 0.1; acid scale (2.5, 2.5, 2.5), proc 0.5, reset 5;", Host.Tuning());

    [Fact]
    public void ArmorShred()
    {
        CharacterBody body = Host.Bodies()[1];
        body.baseArmor = 20;
        body.AddTimedBuff((BuffIndex)18, 8);
        body.AddTimedBuff((BuffIndex)18, 8);
        body.RecalculateStats();
        Assert.Equal(10, body.armor);
    }

    [Fact]
    public void GuardSummon()
    {
        Host.LayEggs(queen, 2);
        // Two eggs add no body, so the guard from the third egg is index 7.
        Assert.Equal(7, Host.Bodies().Length);
        queen.SummonEgg();
        CharacterBody guard = Host.Bodies()[7];
        Assert.InRange(Vector3.Distance(guard.transform.position, Host.Bodies()[1].transform.position), 3, 20);
        // The prefab is Player-team, so Monster here comes from the queen, as does equipment 4.
        Assert.Equal((TeamIndex.Monster, 4), (guard.teamComponent.teamIndex, guard.inventory.currentEquipmentIndex));
    }

    [Fact]
    public void RallyOnTheServerAndNoGuardAboveHalfHealth()
    {
        NetworkServer.active = false;
        Host.LayEggs(queen, 3);
        // With the server off nobody is rallied; index 4 keeps only Load's buff.
        Assert.Equal(new[] { "", "", "", "", "(5, 3)", "", "" }, Buffs());
        NetworkServer.active = true;
        queen.characterBody.healthComponent.health = 51;
        Host.LayEggs(queen, 6);
        // Health 51 spawns no guard; allies in reach at x 100 and -50 get buff 5 for 15, but not
        // the already-buffed one or the one at 130.
        Assert.Equal(new[] { "", "", "", "(5, 15)", "(5, 3)", "(5, 15)", "" }, Buffs());
    }

    private static string[] Buffs() => Host.Bodies().Select(body => string.Join(" ", body.timedBuffs)).ToArray();
}
