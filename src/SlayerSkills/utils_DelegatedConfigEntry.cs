/*
 * Holds a BepInEx ConfigEntry and a handler given at construction: assigning ConfigEntry
 * subscribes that handler to the entry's SettingChanged, and Value reads straight through to the
 * current entry.
 */
using BepInEx.Configuration;
using System;

namespace soldavex.ValheimMods
{
    internal class DelegatedConfigEntry<T>
    {
        private readonly EventHandler delegatedHandler;
        private ConfigEntry<T> configEntry;

        public DelegatedConfigEntry(EventHandler delegatedHandler = null, bool writeable = false)
        {
            this.delegatedHandler = delegatedHandler;
            Writeable = writeable;
        }

        public bool Writeable { get; }

        public ConfigEntry<T> ConfigEntry
        {
            get => configEntry;
            set
            {
                configEntry = value;
                if (delegatedHandler != null)
                    configEntry.SettingChanged += delegatedHandler;
            }
        }

        /// <summary>
        /// Reading this before ConfigEntry is assigned throws NullReferenceException.
        /// </summary>
        public T Value => configEntry.Value;
    }
}
