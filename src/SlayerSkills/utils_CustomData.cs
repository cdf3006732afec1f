/*
 * Presents the entries of a shared string dictionary whose keys start with one prefix, while
 * keeping that shared dictionary in step. The constructor copies matching entries into a private
 * view. Add, Remove and Set write to both dictionaries, while Get and ContainsKey consult only the
 * view.
 */
using System.Collections.Generic;
using System.Linq;

namespace soldavex.ValheimMods
{
    internal class CustomDataWrapper
    {
        /* 
         * Values are per-player and stored as simple strings.
        */
        private Dictionary<string, string> playerData;
        private CustomDataWrapper instance;
        private Dictionary<string, string> Data { get; set; }
        public CustomDataWrapper(Dictionary<string,string> sourceData, string keyPrefix)
        {
            playerData = sourceData;
            Data = new Dictionary<string, string>();
            // Keys are snapshotted into a list first, and only keys with the prefix enter the
            // view; keys later added through this wrapper need not carry it.
            sourceData.Keys.ToList().ForEach((string key) => { if (key.StartsWith(keyPrefix)) { Data.Add(key, sourceData[key]); } });
        }

        public void Add(string key, string value)
        {
            Data.Add(key, value);
            playerData.Add(key, value);
        }

        /// <summary>
        /// The non-short-circuit &amp; runs both removals, and the result is true only if the key
        /// was present in both.
        /// </summary>
        public bool Remove(string key) => Data.Remove(key) & playerData.Remove(key);

        public void Set(string key, string value)
        {
            if (Data.ContainsKey(key))
                Data[key] = value;
            else
                Data.Add(key, value);
            if (playerData.ContainsKey(key))
                playerData[key] = value;
            else
                playerData.Add(key, value);
        }
        public string Get(string key)
        {
            return Data.ContainsKey(key) ? Data[key] : null;
        }
        public bool ContainsKey(string key)
        {
            return Data.ContainsKey(key);
        }

        /// <summary>
        /// Copies view entries that are missing from the shared dictionary back into it, leaving
        /// existing shared values untouched.
        /// </summary>
        public void PreSaveSync()
        {
            foreach (KeyValuePair<string,string> kvp in Data)
            {
                if (!playerData.ContainsKey(kvp.Key))
                    playerData.Add(kvp.Key, kvp.Value);
            }
        }

    }
}
