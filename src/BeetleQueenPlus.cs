/*
 * Beetle Queen Plus changes Beetle Queen fights through BepInEx and R2API hooks. On load it edits
 * the beetle body and queen spit prefabs, hooks stat recalculation so that stacks of one buff
 * lower armor, and hooks the egg summon. On the server, each egg summon can also spawn a Beetle
 * Guard near the queen's target. It then gives a timed buff to nearby same-team beetles and
 * guards. Start raises the static egg cap, and the summon hook's modulo check reads that cap on
 * each call.
 */
using BepInEx;
using BepInEx.Bootstrap;
using EntityStates.BeetleQueenMonster;
using R2API.Utils;
using RoR2;
using RoR2.Projectile;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Networking;

namespace BeetleQueenReloaded
{
    [BepInDependency("com.bepis.r2api", BepInDependency.DependencyFlags.HardDependency)]
    [BepInDependency("SpeedyBeetles", BepInDependency.DependencyFlags.SoftDependency)]
    [BepInPlugin("com.Torrovio.BeetleQueenPlus", "Beetle Queen Plus", "1.0.2")]
    [NetworkCompatibility(CompatibilityLevel.EveryoneMustHaveMod, VersionStrictness.EveryoneNeedSameModVersion)]
    public class BeetleQueenPlus : BaseUnityPlugin
    {
        public void Start()
        {
            // The cap is static, so it applies to every queen. It also sets the divisor used in
            // the summon hook's modulo test.
            SummonEggs.maxSummonCount = 6;
        }

        public void Awake()
        {
            // If the SpeedyBeetles plugin is loaded, the beetle body stats are left as that plugin
            // sets them.
            if (!Chainloader.PluginInfos.ContainsKey("SpeedyBeetles"))
            {
                ModifyBeetles();
            }
            ModifyProjectile();

            On.RoR2.CharacterBody.RecalculateStats += CharacterBody_RecalculateStats;
            On.EntityStates.BeetleQueenMonster.SummonEggs.SummonEgg += SummonEggs_SummonEgg;
        }

        /// <summary>
        /// Edits the shared beetle body prefab, so the new speed values apply to beetles spawned
        /// from it after this runs.
        /// </summary>
        private void ModifyBeetles()
        {
            GameObject beetle = Resources.Load<GameObject>("prefabs/characterbodies/beetlebody");
            CharacterBody cb = beetle.GetComponent<CharacterBody>();
            cb.baseMoveSpeed = 8;
            cb.baseAttackSpeed = 1.5f;
        }

        /// <summary>
        /// Widens the spit blast and weakens its child damage. It also scales the acid pool prefab
        /// by 2.5 on every axis, so its ground area grows by 6.25 times.
        /// </summary>
        private void ModifyProjectile()
        {
            GameObject projectile = Resources.Load<GameObject>("prefabs/projectiles/beetlequeenspit");
            ProjectileImpactExplosion pie = projectile.GetComponent<ProjectileImpactExplosion>();
            pie.blastRadius = 6f;
            pie.childrenDamageCoefficient = 0.1f;

            GameObject dot = Resources.Load<GameObject>("prefabs/projectiles/beetlequeenacid");
            // The scale is multiplied onto the current value, so a second call would compound it.
            dot.transform.localScale *= 2.5f;
            ProjectileDotZone pdz = dot.GetComponent<ProjectileDotZone>();
            pdz.overlapProcCoefficient = 0.5f;
            pdz.resetFrequency = 5f;
        }

        private void CharacterBody_RecalculateStats(On.RoR2.CharacterBody.orig_RecalculateStats orig, CharacterBody self)
        {
            // The original stat calculation runs first, so the armor cut is applied on top of its
            // result rather than being overwritten. For example, 3 stacks of buff index 18 lower
            // armor by 15.
            orig(self);
            self.armor -= 5 * self.GetBuffCount((BuffIndex)18);
        }

        private void SummonEggs_SummonEgg(On.EntityStates.BeetleQueenMonster.SummonEggs.orig_SummonEgg orig, SummonEggs self)
        {
            orig(self);
            // Clients run only the original egg summon. The guard spawn and the buffs happen on
            // the server alone.
            if (!NetworkServer.active) return;

            if (self.characterBody && self.teamComponent)
            {
                // With a cap of 6, this matches summon counts 3, 9, 15 and so on, and only while
                // the queen's combined health is at or below half.
                if (self.summonCount % SummonEggs.maxSummonCount == (SummonEggs.maxSummonCount / 2) && self.characterBody.healthComponent.combinedHealthFraction <= 0.5f)
                {
                    // The search starts at the aim ray origin, but moves to the aimed surface
                    // point when the raycast hits something.
                    Vector3 searchPosition = self.GetAimRay().origin;
                    if (self.inputBank.GetAimRaycast(float.PositiveInfinity, out RaycastHit raycastHit))
                    {
                        searchPosition = raycastHit.point;
                    }
                    self.enemySearch.searchOrigin = searchPosition;
                    self.enemySearch.RefreshCandidates();
                    HurtBox target = self.enemySearch.GetResults().FirstOrDefault();
                    // Uses the core of the first enemy found. If no result has a health component,
                    // it falls back to the queen's own core.
                    Transform spawnOnTarget = (target && target.healthComponent) ? target.healthComponent.body.coreTransform : self.characterBody.coreTransform;
                    if (spawnOnTarget)
                    {
                        DirectorSpawnRequest directorSpawnRequest = new DirectorSpawnRequest((SpawnCard)Resources.Load("SpawnCards/CharacterSpawnCards/cscBeetleGuard"),
                            new DirectorPlacementRule
                            {
                                placementMode = DirectorPlacementRule.PlacementMode.Approximate,
                                minDistance = 3f,
                                maxDistance = 20f,
                                spawnOnTarget = spawnOnTarget
                            }, RoR2Application.rng);
                        // Marks the queen as summoner. Once the guard spawns on the server, it
                        // copies the queen's equipment.
                        directorSpawnRequest.summonerBodyObject = self.gameObject;
                        directorSpawnRequest.onSpawnedServer += delegate (SpawnCard.SpawnResult spawnResult)
                        {
                            spawnResult.spawnedInstance.GetComponent<Inventory>().CopyEquipmentFrom(self.characterBody.inventory);
                        };
                        DirectorCore.instance.TrySpawnObject(directorSpawnRequest);
                    }
                }

                //Apply a timed buff to every nearby allied beetle variant.
                List<CharacterBody> beetlesTargeted = new List<CharacterBody>();

                // The radius scales with the queen's x scale, so a queen at scale 1 checks 80
                // units around her position.
                Collider[] beetlecolliders = Physics.OverlapSphere(self.characterBody.gameObject.transform.position, 80f * self.characterBody.gameObject.transform.localScale.x, LayerIndex.entityPrecise.mask);
                for (int i = 0; i < beetlecolliders.Length; i++)
                {
                    HurtBox hurtBox = beetlecolliders[i].GetComponent<HurtBox>();
                    if (hurtBox && hurtBox.healthComponent && hurtBox.healthComponent.body)
                    {
                        if (hurtBox.healthComponent.body && hurtBox.healthComponent.body.teamComponent && hurtBox.healthComponent.body.teamComponent.teamIndex == self.teamComponent.teamIndex)
                        {
                            switch (hurtBox.healthComponent.body.baseNameToken)
                            {
                                case "BEETLE_BODY_NAME":
                                    {
                                        // A body with several hurtboxes can be hit more than once,
                                        // so the list check keeps each body to one entry.
                                        if (!beetlesTargeted.Contains(hurtBox.healthComponent.body))
                                        {
                                            beetlesTargeted.Add(hurtBox.healthComponent.body);
                                        }
                                        break;
                                    }
                                case "BEETLEGUARD_BODY_NAME":
                                    {
                                        if (!beetlesTargeted.Contains(hurtBox.healthComponent.body))
                                        {
                                            beetlesTargeted.Add(hurtBox.healthComponent.body);
                                        }
                                        break;
                                    }
                            }
                        }
                    }
                }
                if (beetlesTargeted.Count > 0)
                {
                    for (int k = 0; k < beetlesTargeted.Count; k++)
                    {
                        // The buff is added only to bodies with no stack of buff index 5 yet, so
                        // an active buff is never refreshed or stacked by later summons.
                        if (!(beetlesTargeted[k].GetBuffCount((BuffIndex)5) > 0))
                        {
                            beetlesTargeted[k].AddTimedBuff((BuffIndex)5, 15);
                        }
                    }
                }
            }
        }
    }
}
