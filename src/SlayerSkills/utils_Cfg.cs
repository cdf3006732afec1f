/*
 * Declares the plugin's settings as static entries and binds each one to the BepInEx configuration
 * file, grouped into Utility, Slayer Skills, Slayer Damage, Slayer Points and Tamed Creatures
 * sections. Every entry field stays null until BepInExConfig runs, so that method must be called
 * with the plugin instance before anything reads them. Each entry is first wrapped in a
 * DelegatedConfigEntry and then given the ConfigEntry that Bind returns. Bind supplies the value
 * already stored in the file, or the default when none is stored. In this file, the log level is
 * the only setting pushed anywhere at load time.
 */
using BepInEx.Configuration;
using UnityEngine;

namespace soldavex.ValheimMods
{
    internal class Cfg
    {
        public static DelegatedConfigEntry<Logging.LogLevels> debugLevel = null;
        public static DelegatedConfigEntry<int> trophyCap = null;
        public static DelegatedConfigEntry<int> damageCap = null;
        public static DelegatedConfigEntry<int> trophyDistance = null;
        public static DelegatedConfigEntry<bool> damagePhysical = null;
        public static DelegatedConfigEntry<bool> damageElemental = null;
        public static DelegatedConfigEntry<bool> damageOther = null;
        public static DelegatedConfigEntry<SlayerSkills.Points> assignPoints = null;
        public static DelegatedConfigEntry<bool> lowerSkillsOnDeath = null;
        public static DelegatedConfigEntry<bool> allowCheats = null;
        public static DelegatedConfigEntry<bool> useCreatureLevel = null;
        public static DelegatedConfigEntry<int> bossPoints = null;
        public static DelegatedConfigEntry<bool> tamesSlay = null;
        public static DelegatedConfigEntry<bool> tamesBuff = null;
        /// <summary>
        /// Static initializers run in textual order, so this array must stay above
        /// keyConfigItemDefault or the shortcut would be built from a null array.
        /// </summary>
        private static readonly KeyCode[] keyModifiers = { KeyCode.LeftAlt, KeyCode.LeftShift };
        /// <summary>
        /// The default shortcut is S held together with left Alt and left Shift.
        /// </summary>
        public static KeyboardShortcut keyConfigItemDefault = new KeyboardShortcut(KeyCode.S, keyModifiers);

        /// <summary>
        /// Values already saved in the plugin's config file override the defaults passed to Bind
        /// here.
        /// </summary>
        public static void BepInExConfig(BepInEx.BaseUnityPlugin _instance)
        {
            // Only this entry receives SlayerSkills.ChangeLogging and false, instead of writeable:
            // true.
            debugLevel = new DelegatedConfigEntry<Logging.LogLevels>(SlayerSkills.ChangeLogging, false);
            debugLevel.ConfigEntry = _instance.Config.Bind<Logging.LogLevels>("Utility", "LogLevel", Logging.LogLevels.Info, "Controls the level of information contained in the log");
            // Copies the bound level into SlayerSkills.Log at once, so logging during the rest of
            // setup already uses it.
            SlayerSkills.Log.LogLevel = debugLevel.Value;
            trophyCap = new DelegatedConfigEntry<int>(writeable: true);
            // AcceptableValueRange keeps SkillCap between 1 and 200, with a default of 100.
            trophyCap.ConfigEntry = _instance.Config.Bind<int>("Slayer Skills", "SkillCap", 100, new ConfigDescription("Sets the maximum Slayer level attainable. Every slayer point earned increases the percentage of the damage buff against a specific creature type.", new AcceptableValueRange<int>(1, 200)));
            trophyDistance = new DelegatedConfigEntry<int>(writeable: true);
            // The distance is in meters, limited to 5 to 50, with a default of 30.
            trophyDistance.ConfigEntry = _instance.Config.Bind<int>("Slayer Skills", "TrophyDistance", 30, new ConfigDescription("Sets the maximum distance, in meters, that a player (in multiplayer) can be from the trophy drop to qualify for the trophy point.", new AcceptableValueRange<int>(5, 50)));
            lowerSkillsOnDeath = new DelegatedConfigEntry<bool>(writeable: true);
            lowerSkillsOnDeath.ConfigEntry = _instance.Config.Bind<bool>("Slayer Skills", "LowerSkillsOnDeath", true, "If enabled, will lower slayer skills upon death (same % as standard skills)");
            allowCheats = new DelegatedConfigEntry<bool>(writeable: true);
            allowCheats.ConfigEntry = _instance.Config.Bind<bool>("Slayer Skills", "AllowCheats", false, "If enabled, allows raising and resetting Slayer skills using 'raiseskill' and 'resetskill' commands from the console, If the creature name contains spaces, use an underscore (_) instead of a space, e.g. 'raiseskill Greydwarf_Brute 3'. Note creature name is case sensitive!");
            damageCap = new DelegatedConfigEntry<int>(writeable: true);
            // DamagePercent ranges from 0 to 100 and defaults to 100.
            damageCap.ConfigEntry = _instance.Config.Bind<int>("Slayer Damage", "DamagePercent", 100, new ConfigDescription("Sets the maximum damage buff percent of your normal damage. The applied buff percentage is determined by your current Slayer level.", new AcceptableValueRange<int>(0, 100)));
            damagePhysical = new DelegatedConfigEntry<bool>(writeable: true);
            damagePhysical.ConfigEntry = _instance.Config.Bind<bool>("Slayer Damage", "BuffPhysical", true, "If enabled, applies slayer bonus to physical damage (slash, blunt, pierce)");
            damageElemental = new DelegatedConfigEntry<bool>(writeable: true);
            damageElemental.ConfigEntry = _instance.Config.Bind<bool>("Slayer Damage", "BuffElemental", false, "If enabled, applies slayer bonus to elemental damage (lightning, fire, frost)");
            damageOther = new DelegatedConfigEntry<bool>(writeable: true);
            damageOther.ConfigEntry = _instance.Config.Bind<bool>("Slayer Damage", "BuffOther", false, "If enabled, applies slayer bonus to other damage (poison, spirit)");
            assignPoints = new DelegatedConfigEntry<SlayerSkills.Points>(writeable: true);
            // Random is the default of the three modes in the description.
            assignPoints.ConfigEntry = _instance.Config.Bind<SlayerSkills.Points>("Slayer Points", "MultiplayerPoints", SlayerSkills.Points.Random, "Controls how slayer skills are awarded in multiplayer. Random grants skill points to one player in group. All grants a skill point to every player in group. Distribute grants a fraction of a skill point evenly to every player in group.");
            useCreatureLevel = new DelegatedConfigEntry<bool>(writeable: true);
            useCreatureLevel.ConfigEntry = _instance.Config.Bind<bool>("Slayer Points", "UseCreatureLevel", false, "If enabled, adjusts the Slayer points awarded on trophy drop based on the level (number of 'Stars') of the creature slain");
            bossPoints = new DelegatedConfigEntry<int>(writeable: true);
            // BossAdjustment ranges from 0 to 10 and defaults to 3.
            bossPoints.ConfigEntry = _instance.Config.Bind<int>("Slayer Points", "BossAdjustment", 3, new ConfigDescription("Adjusts Slayer points awarded to account for bosses. Equivalent to treating a boss as an 'X-Star' creature. Applies even if UseCreatureLevel is false (and adds if true).", new AcceptableValueRange<int>(0, 10)));
            tamesSlay = new DelegatedConfigEntry<bool>(writeable: true);
            tamesSlay.ConfigEntry = _instance.Config.Bind<bool>("Tamed Creatures", "TamesCanSlay", true, "If enabled, trophy drops from creatures slain by your tamed creatires count toward your Slayer skill");
            tamesBuff = new DelegatedConfigEntry<bool>(writeable: true);
            tamesBuff.ConfigEntry = _instance.Config.Bind<bool>("Tamed Creatures", "TamesGetBuff", false, "If enabled, your tamed creatures also recieve your Slayer buff");
        }

    }
}
