/*
 * Starts the plug-in as the loader would, by adding it to a GameObject, against a fresh temporary
 * config folder, then checks the file it writes, how edited values are read back and clamped, and
 * how the log level follows its setting. The tests run one at a time because they all set the
 * static Paths.ConfigPath and read static Cfg fields.
 */
using System;
using System.IO;
using System.Linq;
using BepInEx;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace soldavex.ValheimMods.Tests
{
    public class PluginTests
    {
        private static string Start(string folder)
        {
            Paths.ConfigPath = folder;
            new GameObject("BepInEx_Manager").AddComponent(typeof(SlayerSkills));
            return Path.Combine(folder, "soldavex.SlayerSkills.cfg");
        }

        [Fact]
        public void AwakeBindsSettingsAndReadsEditedValuesBack()
        {
            var folder = Directory.CreateTempSubdirectory().FullName;
            var file = Start(folder);
            var lines = File.ReadAllLines(file);
            Assert.Equal(14, lines.Count(l => l.Contains(" = ")));
            Assert.Contains("SkillCap = 100", lines);
            Assert.Contains("MultiplayerPoints = Random", lines);

            File.WriteAllText(file, "[Utility]\nLogLevel = Debug\n[Slayer Skills]\nSkillCap = 500\n[Slayer Damage]\nBuffElemental = true\n");
            Start(folder);
            // The file asks for SkillCap 500, but the value reads back as 200, the top of its
            // accepted range.
            Assert.Equal(200, Cfg.trophyCap.Value);
            Assert.True(Cfg.damageElemental.Value);
            Assert.Equal(Logging.LogLevels.Debug, SlayerSkills.Log.LogLevel);

            // An unparseable level leaves the default Info, which replaces the Debug level that
            // the previous start had set.
            File.WriteAllText(file, "[Utility]\nLogLevel = Loud\n");
            Start(folder);
            Assert.Equal(Logging.LogLevels.Info, SlayerSkills.Log.LogLevel);
        }

        [Fact]
        public void SettingLogLevelAtRunTimeChangesWhatUtilsLogs()
        {
            Start(Directory.CreateTempSubdirectory().FullName);
            var console = new StringWriter();
            Console.SetOut(console);
            // Setting the entry's value raises SettingChanged, and that is what moves the shared
            // logger's level between the two GetTranslated calls.
            Cfg.debugLevel.ConfigEntry.Value = Logging.LogLevels.Debug;
            Utils.GetTranslated(7);
            Cfg.debugLevel.ConfigEntry.Value = Logging.LogLevels.Info;
            Utils.GetTranslated(8);
            Assert.Contains("[Debug:SlayerSkills] Got translation for id 7", console.ToString());
            Assert.DoesNotContain("id 8", console.ToString());
        }
    }
}
