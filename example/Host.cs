using BeetleQueenReloaded;
using BepInEx.Bootstrap;
using EntityStates.BeetleQueenMonster;
using RoR2;
using RoR2.Projectile;
using System.Linq;
using UnityEngine;
using UnityEngine.Networking;

// The host's part: what the game and BepInEx do around the plugin.
public static class Host
{
    private static CharacterBody beetle;
    private static ProjectileImpactExplosion spit;
    private static ProjectileDotZone acid;

    // A fresh game, the plugin, then in order: the queen at half health, 1.5 times her size (reach 120), equipment 4,
    // aim hitting by an enemy beetle; allied beetles and a guard in reach, one rallied; a beetle out of reach.
    public static SummonEggs Load(params string[] loadedPlugins)
    {
        beetle = new GameObject().AddComponent<CharacterBody>();
        spit = new GameObject().AddComponent<ProjectileImpactExplosion>();
        acid = new GameObject().AddComponent<ProjectileDotZone>();
        Resources.assets["prefabs/characterbodies/beetlebody"] = beetle.gameObject;
        Resources.assets["prefabs/projectiles/beetlequeenspit"] = spit.gameObject;
        Resources.assets["prefabs/projectiles/beetlequeenacid"] = acid.gameObject;
        Resources.assets["SpawnCards/CharacterSpawnCards/cscBeetleGuard"] = new SpawnCard { prefab = Body("BEETLEGUARD_BODY_NAME", TeamIndex.Player, 0, 0).gameObject };
        GameObject.scene.Clear();
        On.RoR2.CharacterBody.RecalculateStats = null;
        On.EntityStates.BeetleQueenMonster.SummonEggs.SummonEgg = null;
        SummonEggs.maxSummonCount = 3;
        NetworkServer.active = true;
        Chainloader.PluginInfos = loadedPlugins.ToDictionary(guid => guid, guid => new BepInEx.PluginInfo());
        BeetleQueenPlus plugin = new GameObject().AddComponent<BeetleQueenPlus>();
        plugin.Awake();
        plugin.Start();
        CharacterBody queen = Body("BEETLEQUEEN_BODY_NAME", TeamIndex.Monster, 0, 0);
        queen.healthComponent.health = 50;
        queen.inventory.currentEquipmentIndex = 4;
        queen.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
        queen.gameObject.AddComponent<InputBankTest>().aimHit = new Vector3(0, 0, 59);
        Body("BEETLE_BODY_NAME", TeamIndex.Player, 0, 60);
        Body("BEETLE_BODY_NAME", TeamIndex.Monster, 100, 0);
        Body("BEETLE_BODY_NAME", TeamIndex.Monster, -70, 20).AddTimedBuff((BuffIndex)5, 3);
        Body("BEETLEGUARD_BODY_NAME", TeamIndex.Monster, 0, -50);
        Body("BEETLE_BODY_NAME", TeamIndex.Monster, 0, 130);
        return new SummonEggs { gameObject = queen.gameObject, enemySearch = { viewer = queen } };
    }

    public static string Tuning() => $"Beetle speed {beetle.baseMoveSpeed}, attack speed {beetle.baseAttackSpeed}; spit radius {spit.blastRadius}, children damage "
        + $"{spit.childrenDamageCoefficient}; acid scale {acid.transform.localScale}, proc {acid.overlapProcCoefficient}, reset {acid.resetFrequency}; summon cap {SummonEggs.maxSummonCount}";

    private static CharacterBody Body(string nameToken, TeamIndex team, float x, float z)
    {
        GameObject gameObject = new GameObject();
        gameObject.transform.position = new Vector3(x, 0, z);
        gameObject.AddComponent<HealthComponent>();
        gameObject.AddComponent<TeamComponent>().teamIndex = team;
        gameObject.AddComponent<Inventory>();
        gameObject.AddComponent<HurtBox>();
        CharacterBody body = gameObject.AddComponent<CharacterBody>();
        body.baseNameToken = nameToken;
        return body;
    }

    public static CharacterBody[] Bodies() => Object.FindObjectsOfType<CharacterBody>();

    public static void LayEggs(SummonEggs queen, int count)
    {
        for (int egg = 0; egg < count; egg++)
        {
            queen.SummonEgg();
        }
    }
}
