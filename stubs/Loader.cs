// Stand-in for BepInEx, R2API and the MonoMod hooks (a hooked method runs its hook instead).
using System;
using System.Collections.Generic;
using Body = RoR2.CharacterBody;
using State = EntityStates.BeetleQueenMonster.SummonEggs;

namespace BepInEx
{
    public class BaseUnityPlugin : UnityEngine.Component
    {
    }

    public class PluginInfo
    {
    }

    public class BepInPlugin : Attribute
    {
        public BepInPlugin(string GUID, string Name, string Version)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class BepInDependency : Attribute
    {
        public enum DependencyFlags
        {
            HardDependency,
            SoftDependency
        }

        public BepInDependency(string DependencyGUID, DependencyFlags Flags)
        {
        }
    }
}

namespace BepInEx.Bootstrap
{
    public static class Chainloader
    {
        public static Dictionary<string, PluginInfo> PluginInfos;
    }
}

namespace R2API.Utils
{
    public enum CompatibilityLevel
    {
        EveryoneMustHaveMod
    }

    public enum VersionStrictness
    {
        EveryoneNeedSameModVersion
    }

    public class NetworkCompatibility : Attribute
    {
        public NetworkCompatibility(CompatibilityLevel compatibility, VersionStrictness versionStrictness)
        {
        }
    }
}

namespace On.RoR2
{
    public static class CharacterBody
    {
        public delegate void orig_RecalculateStats(Body self);
        public delegate void hook_RecalculateStats(orig_RecalculateStats orig, Body self);
        /// <summary>
        /// A plain field here, so Host can reset it to null; MonoMod's generated On hooks are
        /// events that take only += and -=.
        /// </summary>
        public static hook_RecalculateStats RecalculateStats;
    }
}

namespace On.EntityStates.BeetleQueenMonster
{
    public static class SummonEggs
    {
        public delegate void orig_SummonEgg(State self);
        public delegate void hook_SummonEgg(orig_SummonEgg orig, State self);
        public static hook_SummonEgg SummonEgg;
    }
}
