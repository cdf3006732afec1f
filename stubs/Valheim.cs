// Stand-in for Valheim's own classes: only the members the mod calls, plus the lists of prefabs and peers a host fills.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class StringExtensionMethods
{
    public static int GetStableHashCode(this string text)
    {
        unchecked
        {
            int hash = 5381;
            foreach (char c in text)
                hash = hash * 33 ^ c;
            return hash;
        }
    }
}

public class Localization
{
    public static readonly Localization instance = new Localization();
    private readonly Dictionary<string, string> words = new Dictionary<string, string>();

    private void AddWord(string key, string text) => words[key] = text;

    /// <summary>
    /// With no words added, any text comes back unchanged; Valheim's Localization loads its words
    /// for the selected language.
    /// </summary>
    public string Localize(string text) =>
        text.StartsWith("$") && words.TryGetValue(text.Substring(1), out var word) ? word : text;
}

public class ObjectDB
{
    public static ObjectDB instance;
    public List<GameObject> m_items = new List<GameObject>();
    public ObjectDB() => instance = this;
    public GameObject GetItemPrefab(string name) => m_items.FirstOrDefault(p => p.name == name);
    public GameObject GetItemPrefab(int hash) => m_items.FirstOrDefault(p => p.name.GetStableHashCode() == hash);
}

public class ZNetScene
{
    public static ZNetScene instance;
    public List<GameObject> m_prefabs = new List<GameObject>();
    public ZNetScene() => instance = this;
    public GameObject GetPrefab(string name) => m_prefabs.FirstOrDefault(p => p.name == name);
    public GameObject GetPrefab(int hash) => m_prefabs.FirstOrDefault(p => p.name.GetStableHashCode() == hash);
}

public class ItemDrop : MonoBehaviour
{
    public ItemData m_itemData = new ItemData();

    public class ItemData
    {
        public Sprite m_icon;
        public Sprite GetIcon() => m_icon;
    }
}

public struct ZDOID
{
    public ZDOID(long userID, uint id) { UserID = userID; ID = id; }
    public long UserID { get; }
    public uint ID { get; }
    public override string ToString() => $"{UserID}:{ID}";
}

public class Character : MonoBehaviour
{
    private static readonly List<Character> s_characters = new List<Character>();
    private ZDOID m_zdoid;

    protected void Awake()
    {
        s_characters.Add(this);
        // Here the ids count Awake calls under user 1; Valheim takes a character's id from its
        // network object.
        m_zdoid = new ZDOID(1, (uint)s_characters.Count);
    }

    public static List<Character> GetAllCharacters() => s_characters;
    public ZDOID GetZDOID() => m_zdoid;
}

public class Player : Character
{
    public static List<Player> GetAllPlayers() => GetAllCharacters().OfType<Player>().ToList();
}

public class ZRpc { }

public class ZNetPeer
{
    public ZRpc m_rpc;
}

public class ZNet
{
    public static ZNet instance;
    public List<ZNetPeer> m_peers = new List<ZNetPeer>();
    public ZNet() => instance = this;
    public List<ZNetPeer> GetPeers() => m_peers;
}

public class ZoneSystem
{
    public static ZoneSystem instance;
    public float m_waterLevel = 30f;
    public int m_solidRayMask;
    public ZoneSystem() => instance = this;
}
