// Stand-in for the game (RoR2, EntityStates).
using System;
using System.Linq;
using RoR2;
using UnityEngine;

namespace RoR2
{
    public enum BuffIndex
    {
    }

    public enum TeamIndex
    {
        Monster,
        Player
    }

    public class CharacterBody : Component
    {
        public string baseNameToken;
        public float baseMoveSpeed, baseAttackSpeed, baseArmor, armor;
        public (BuffIndex buffIndex, float timer)[] timedBuffs = { };
        public HealthComponent healthComponent => GetComponent<HealthComponent>();
        public TeamComponent teamComponent => GetComponent<TeamComponent>();
        public Inventory inventory => GetComponent<Inventory>();
        public Transform coreTransform => transform;

        public int GetBuffCount(BuffIndex buffType) => timedBuffs.Count(buff => buff.buffIndex == buffType);

        public void AddTimedBuff(BuffIndex buffType, float duration) => timedBuffs = timedBuffs.Append((buffType, duration)).ToArray();

        /// <summary>
        /// Unhooked, this only copies baseArmor into armor, unlike the game, which recomputes every
        /// stat.
        /// </summary>
        public void RecalculateStats() => (On.RoR2.CharacterBody.RecalculateStats ?? ((orig, self) => orig(self)))(self => self.armor = self.baseArmor, this);
    }

    public class HealthComponent : Component
    {
        public float health;
        /// <summary>
        /// Full health is a fixed 100 here, so health 50 gives 0.5; the game divides by the body's
        /// full combined health.
        /// </summary>
        public float combinedHealthFraction => health / 100;
        public CharacterBody body => GetComponent<CharacterBody>();
    }

    public class HurtBox : Collider
    {
        public HealthComponent healthComponent => GetComponent<HealthComponent>();
    }

    public class TeamComponent : Component
    {
        public TeamIndex teamIndex;
    }

    public class Inventory : Component
    {
        public int currentEquipmentIndex;

        public void CopyEquipmentFrom(Inventory other) => currentEquipmentIndex = other.currentEquipmentIndex;
    }

    public struct LayerIndex
    {
        public static LayerIndex entityPrecise;
        public int mask;
    }

    public class BullseyeSearch
    {
        public CharacterBody viewer;
        public Vector3 searchOrigin;
        private HurtBox[] candidates;

        /// <summary>
        /// Only drops the viewer's team and sorts by distance, ignoring the range and angle filters
        /// of the game's search.
        /// </summary>
        public void RefreshCandidates() => candidates = UnityEngine.Object.FindObjectsOfType<HurtBox>()
            .Where(hurtBox => hurtBox.healthComponent.body.teamComponent.teamIndex != viewer.teamComponent.teamIndex)
            .OrderBy(hurtBox => Vector3.Distance(hurtBox.transform.position, searchOrigin)).ToArray();

        public HurtBox[] GetResults() => candidates;
    }

    public class InputBankTest : Component
    {
        public Vector3? aimHit;

        /// <summary>
        /// maxDistance is ignored: any set aimHit counts as a hit.
        /// </summary>
        public bool GetAimRaycast(float maxDistance, out RaycastHit hitInfo)
        {
            hitInfo = new RaycastHit { point = aimHit ?? default(Vector3) };
            return aimHit != null;
        }
    }

    public class SpawnCard : UnityEngine.Object
    {
        public GameObject prefab;

        public struct SpawnResult
        {
            public GameObject spawnedInstance;
        }
    }

    public class DirectorPlacementRule
    {
        public enum PlacementMode
        {
            Approximate
        }

        public PlacementMode placementMode;
        public float minDistance, maxDistance;
        public Transform spawnOnTarget;
    }

    public class DirectorSpawnRequest
    {
        public SpawnCard spawnCard;
        public DirectorPlacementRule placementRule;
        public Random rng;
        public GameObject summonerBodyObject;
        public Action<SpawnCard.SpawnResult> onSpawnedServer;

        public DirectorSpawnRequest(SpawnCard spawnCard, DirectorPlacementRule placementRule, Random rng)
        {
            this.spawnCard = spawnCard;
            this.placementRule = placementRule;
            this.rng = rng;
        }
    }

    public class DirectorCore
    {
        public static DirectorCore instance = new DirectorCore();

        public void TrySpawnObject(DirectorSpawnRequest request)
        {
            DirectorPlacementRule rule = request.placementRule;
            // Always spawns, offset only along x by a random distance in the rule's range, unlike
            // the game, which places on nodes and can fail.
            float distance = rule.minDistance + (float)request.rng.NextDouble() * (rule.maxDistance - rule.minDistance);
            GameObject spawned = UnityEngine.Object.Instantiate(request.spawnCard.prefab);
            spawned.transform.position = rule.spawnOnTarget.position;
            spawned.transform.position.x += distance;
            spawned.GetComponent<TeamComponent>().teamIndex = request.summonerBodyObject.GetComponent<TeamComponent>().teamIndex;
            request.onSpawnedServer(new SpawnCard.SpawnResult { spawnedInstance = spawned });
        }
    }

    public static class RoR2Application
    {
        public static Random rng = new Random();
    }
}

namespace RoR2.Projectile
{
    public class ProjectileImpactExplosion : Component
    {
        public float blastRadius, childrenDamageCoefficient;
    }

    public class ProjectileDotZone : Component
    {
        public float overlapProcCoefficient, resetFrequency;
    }
}

namespace EntityStates.BeetleQueenMonster
{
    public class SummonEggs
    {
        public static int maxSummonCount;
        public int summonCount;
        public GameObject gameObject;
        public BullseyeSearch enemySearch = new BullseyeSearch();
        public CharacterBody characterBody => gameObject.GetComponent<CharacterBody>();
        public TeamComponent teamComponent => characterBody.teamComponent;
        public InputBankTest inputBank => gameObject.GetComponent<InputBankTest>();

        public Ray GetAimRay() => new Ray { origin = characterBody.transform.position };

        public void SummonEgg() => (On.EntityStates.BeetleQueenMonster.SummonEggs.SummonEgg ?? ((orig, self) => orig(self)))(self => self.summonCount++, this);
    }
}
