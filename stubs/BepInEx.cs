// Stand-in for BepInEx, the mod loader: the plug-in attribute and base class, the config file and a console log source.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace BepInEx
{
    [AttributeUsage(AttributeTargets.Class)]
    public class BepInPlugin : Attribute
    {
        public BepInPlugin(string GUID, string Name, string Version) { this.GUID = GUID; this.Name = Name; this.Version = Version; }
        public string GUID { get; }
        public string Name { get; }
        public string Version { get; }
    }

    public static class Paths
    {
        public static string ConfigPath { get; set; } = Path.Combine("BepInEx", "config");
    }

    public abstract class BaseUnityPlugin : MonoBehaviour
    {
        protected BaseUnityPlugin() =>
            Config = new Configuration.ConfigFile(Path.Combine(Paths.ConfigPath, GetType().GetCustomAttribute<BepInPlugin>().GUID + ".cfg"));

        public Configuration.ConfigFile Config { get; }
    }
}

namespace BepInEx.Configuration
{
    public class ConfigFile
    {
        private readonly string path;
        private readonly Dictionary<(string section, string key), string> fileValues = new Dictionary<(string, string), string>();
        private readonly List<ConfigEntryBase> entries = new List<ConfigEntryBase>();

        public ConfigFile(string path)
        {
            this.path = path;
            if (!File.Exists(path))
                return;
            string section = "";
            foreach (var line in File.ReadAllLines(path).Select(l => l.Trim()))
            {
                int eq = line.IndexOf('=');
                if (line.StartsWith("[") && line.EndsWith("]"))
                    section = line.Substring(1, line.Length - 2);
                else if (eq > 0 && !line.StartsWith("#"))
                    fileValues[(section, line.Substring(0, eq).Trim())] = line.Substring(eq + 1).Trim();
            }
        }

        public ConfigEntry<T> Bind<T>(string section, string key, T defaultValue, string description) =>
            Bind(section, key, defaultValue, new ConfigDescription(description));

        public ConfigEntry<T> Bind<T>(string section, string key, T defaultValue, ConfigDescription configDescription)
        {
            var entry = entries.OfType<ConfigEntry<T>>().FirstOrDefault(e => e.Section == section && e.Key == key);
            if (entry != null)
                return entry;
            T value = defaultValue;
            if (fileValues.TryGetValue((section, key), out var text))
            {
                // A value that fails to convert silently keeps the default; BepInEx also keeps the
                // default, but it logs a warning.
                try { value = (T)TypeDescriptor.GetConverter(typeof(T)).ConvertFromInvariantString(text); }
                catch (Exception) { }
            }
            entry = new ConfigEntry<T>(this, section, key, value, configDescription);
            entries.Add(entry);
            Save();
            return entry;
        }

        internal void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
            using (var writer = new StreamWriter(path))
            {
                foreach (var group in entries.GroupBy(e => e.Section))
                {
                    writer.WriteLine($"[{group.Key}]");
                    foreach (var e in group)
                        writer.WriteLine($"\n# {e.Description.Description}\n{e.Key} = {e.BoxedValue}");
                    writer.WriteLine();
                }
            }
        }
    }

    public abstract class ConfigEntryBase
    {
        protected ConfigEntryBase(string section, string key, ConfigDescription description) { Section = section; Key = key; Description = description; }
        public string Section { get; }
        public string Key { get; }
        public ConfigDescription Description { get; }
        public abstract object BoxedValue { get; }
        public event EventHandler SettingChanged;
        protected void OnSettingChanged() => SettingChanged?.Invoke(this, EventArgs.Empty);
    }

    public sealed class ConfigEntry<T> : ConfigEntryBase
    {
        private readonly ConfigFile file;
        private T value;

        internal ConfigEntry(ConfigFile file, string section, string key, T value, ConfigDescription description) : base(section, key, description)
        {
            this.file = file;
            this.value = Clamp(value);
        }

        private T Clamp(T candidate) => (T)(Description.AcceptableValues?.Clamp(candidate) ?? candidate);

        public override object BoxedValue => value;

        public T Value
        {
            get => value;
            set
            {
                var clamped = Clamp(value);
                if (Equals(clamped, this.value))
                    return;
                this.value = clamped;
                file.Save();
                OnSettingChanged();
            }
        }
    }

    public class ConfigDescription
    {
        /// <summary>
        /// This stub drops the tags, while BepInEx keeps them in a Tags property.
        /// </summary>
        public ConfigDescription(string description, AcceptableValueBase acceptableValues = null, params object[] tags)
        {
            Description = description;
            AcceptableValues = acceptableValues;
        }

        public string Description { get; }
        public AcceptableValueBase AcceptableValues { get; }
    }

    public abstract class AcceptableValueBase
    {
        public abstract object Clamp(object value);
    }

    public class AcceptableValueRange<T> : AcceptableValueBase where T : IComparable
    {
        private readonly T min, max;
        /// <summary>
        /// BepInEx throws ArgumentException when the minimum is not below the maximum; this stub
        /// accepts any pair.
        /// </summary>
        public AcceptableValueRange(T minValue, T maxValue) { min = minValue; max = maxValue; }
        public override object Clamp(object value) => min.CompareTo(value) > 0 ? min : max.CompareTo(value) < 0 ? max : value;
    }

    public struct KeyboardShortcut
    {
        private readonly KeyCode[] keys;
        public KeyboardShortcut(KeyCode mainKey, params KeyCode[] modifiers) => keys = modifiers.Prepend(mainKey).ToArray();
    }
}

namespace BepInEx.Logging
{
    public static class Logger
    {
        public static ManualLogSource CreateLogSource(string sourceName) => new ManualLogSource(sourceName);
    }

    public class ManualLogSource
    {
        private readonly string sourceName;
        public ManualLogSource(string sourceName) => this.sourceName = sourceName;
        /// <summary>
        /// Writes straight to Console.Out; BepInEx instead hands the message to its registered log
        /// listeners.
        /// </summary>
        public void LogDebug(object data) => Console.WriteLine($"[Debug:{sourceName}] {data}");
        public void LogWarning(object data) => Console.WriteLine($"[Warning:{sourceName}] {data}");
    }
}
