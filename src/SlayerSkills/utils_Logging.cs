/*
 * One shared logger over one BepInEx log source, handed out by GetLogger; a message goes out only
 * when LogLevel is at or above its call's level.
 */
using BepInEx.Logging;

namespace soldavex.ValheimMods
{
    internal class Logging
    {
        /// <summary>
        /// Ordered from least to most verbose, because the &gt;= checks depend on this order.
        /// </summary>
        public enum LogLevels { Warning, Info, Debug }

        private static readonly Logging instance = new Logging();
        private readonly ManualLogSource logSource = Logger.CreateLogSource("SlayerSkills");

        public LogLevels LogLevel { get; set; } = LogLevels.Info;

        public static Logging GetLogger() => instance;

        public void Debug(string message)
        {
            if (LogLevel >= LogLevels.Debug)
                logSource.LogDebug(message);
        }

        public void Warning(string message)
        {
            if (LogLevel >= LogLevels.Warning)
                logSource.LogWarning(message);
        }
    }
}
