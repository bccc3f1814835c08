/*
 * Sets up a scene for the plugin: Load registers prefabs, resets the scene and hooks, starts the
 * plugin and places bodies in a fixed order. Tuning reads back what the plugin set on the prefabs,
 * Bodies lists bodies in that order, and LayEggs repeats the queen's summon step through any
 * installed hook.
 */
using BeetleQueenReloaded;
using BepInEx.Bootstrap;
using EntityStates.BeetleQueenMonster;
using RoR2;
using RoR2.Projectile;
using System.Linq;
using UnityEngine;
using UnityEngine.Networking;

public static class Host
{
    private static CharacterBody beetle;
    private static ProjectileImpactExplosion spit;
    private static ProjectileDotZone acid;

    // The host's part: a fresh game, the plugin, then along x the queen (half health, reach 120, equipment 4) aiming
    // at an enemy beetle, a nearer enemy, allied beetles and a guard in reach (one rallied) and a beetle beyond.
    public static SummonEggs Load(params string[] loadedPlugins)
    {
        beetle = new GameObject().AddComponent<CharacterBody>();
        spit = new GameObject().AddComponent<ProjectileImpactExplosion>();
        acid = new GameObject().AddComponent<ProjectileDotZone>();
        // Keys are the paths Resources.Load looks up; assets is never cleared, so each Load
        // overwrites these entries.
        Resources.assets["prefabs/characterbodies/beetlebody"] = beetle.gameObject;
        Resources.assets["prefabs/projectiles/beetlequeenspit"] = spit.gameObject;
        Resources.assets["prefabs/projectiles/beetlequeenacid"] = acid.gameObject;
        // The guard prefab is built on the Player team; the director gives each spawned copy its
        // summoner's team instead.
        Resources.assets["SpawnCards/CharacterSpawnCards/cscBeetleGuard"] = new SpawnCard { prefab = Body("BEETLEGUARD_BODY_NAME", 0, TeamIndex.Player).gameObject };
        // Clearing after the prefabs are made keeps them out of Bodies and every scene search,
        // while Resources still holds them.
        GameObject.scene.Clear();
        // Drops hooks from an earlier Load so only those set by the plugin made below run.
        On.RoR2.CharacterBody.RecalculateStats = null;
        On.EntityStates.BeetleQueenMonster.SummonEggs.SummonEgg = null;
        NetworkServer.active = true;
        // Entries are the GUIDs passed in; the tests show Load("SpeedyBeetles") leaves beetle
        // speed at 0 instead of 8.
        Chainloader.PluginInfos = loadedPlugins.ToDictionary(guid => guid, guid => new BepInEx.PluginInfo());
        BeetleQueenPlus plugin = new GameObject().AddComponent<BeetleQueenPlus>();
        plugin.Awake();
        plugin.Start();
        CharacterBody queen = Body("BEETLEQUEEN_BODY_NAME", 0);
        // Health 50 gives a fraction of exactly 0.5 since full health counts as 100; the tests
        // show 51 already stops the guard.
        queen.healthComponent.health = 50;
        queen.inventory.currentEquipmentIndex = 4;
        queen.transform.localScale.x = 1.5f;
        queen.gameObject.AddComponent<InputBankTest>().aimHit = new Vector3(59, 0, 0);
        Body("BEETLE_BODY_NAME", 60, TeamIndex.Player);
        Body("BEETLE_BODY_NAME", -40, TeamIndex.Player);
        Body("BEETLE_BODY_NAME", 100);
        Body("BEETLE_BODY_NAME", -70).AddTimedBuff((BuffIndex)5, 3);
        Body("BEETLEGUARD_BODY_NAME", -50);
        Body("BEETLE_BODY_NAME", 130);
        // The initializer sets viewer on the search the state already holds, so candidates are
        // bodies off the queen's Monster team.
        return new SummonEggs { gameObject = queen.gameObject, enemySearch = { viewer = queen } };
    }

    public static string Tuning() => $"Beetle speed {beetle.baseMoveSpeed}, attack speed {beetle.baseAttackSpeed}; spit radius {spit.blastRadius}, children damage {spit.childrenDamageCoefficient}"
        + $"; acid scale {acid.transform.localScale}, proc {acid.overlapProcCoefficient}, reset {acid.resetFrequency}; summon cap {SummonEggs.maxSummonCount}";

    private static CharacterBody Body(string nameToken, float x, TeamIndex team = TeamIndex.Monster)
    {
        GameObject gameObject = new GameObject();
        gameObject.transform.position = new Vector3(x, 0, 0);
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
