/*
 * Awake passes the plug-in to Cfg.BepInExConfig, and ChangeLogging, an event handler, copies
 * Cfg.debugLevel into the static Log that Logging.GetLogger shares.
 */
using BepInEx;
using System;

namespace soldavex.ValheimMods
{
    [BepInPlugin("soldavex.SlayerSkills", "Slayer Skills", "1.0.0")]
    internal class SlayerSkills : BaseUnityPlugin
    {
        public enum Points { Random, All, Distribute }

        public static Logging Log = Logging.GetLogger();

        private void Awake()
        {
            Cfg.BepInExConfig(this);
        }

        public static void ChangeLogging(object sender, EventArgs e)
        {
            Log.LogLevel = Cfg.debugLevel.Value;
        }
    }
}
