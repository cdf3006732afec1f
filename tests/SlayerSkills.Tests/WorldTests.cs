/*
 * Tests the mod's world helpers against the in-memory UnityEngine and game classes: prefab and
 * network look-ups, searches by component type and distance, ground height from colliders,
 * hierarchy walks and field copies. Each fact builds the objects it needs with Place or new
 * GameObject, and these stay in the static live list for the whole run.
 */
using UnityEngine;
using Xunit;

namespace soldavex.ValheimMods.Tests
{
    public class WorldTests
    {
        /// <summary>
        /// An empty marker type, so a search by type finds just the objects given one; CopyObject
        /// is also handed one as a target of the wrong type.
        /// </summary>
        private class Beacon : MonoBehaviour { }

        private class Stats : MonoBehaviour
        {
            public int m_level;
            public string m_title;
        }

        /// <summary>
        /// The position is set on the transform, which the distance and raycast code read.
        /// </summary>
        private static GameObject Place(string name, float x, float y, params System.Type[] components)
        {
            var gameObject = new GameObject(name);
            foreach (var type in components)
                gameObject.AddComponent(type);
            gameObject.transform.position = new Vector3(x, y, 0f);
            return gameObject;
        }

        [Fact]
        public void PrefabsComeFromObjectDBThenTheScene()
        {
            var db = new ObjectDB();
            var scene = new ZNetScene();
            var sword = Place("SwordIron", 0f, 0f, typeof(ItemDrop));
            var icon = new Sprite();
            ((ItemDrop)sword.GetComponent(typeof(ItemDrop))).m_itemData.m_icon = icon;
            var troll = new GameObject("Troll");
            db.m_items.Add(sword);
            // A second SwordIron sits in the scene, so the Same checks below show that ObjectDB is
            // searched first.
            scene.m_prefabs.Add(new GameObject("SwordIron"));
            scene.m_prefabs.Add(troll);
            Assert.Same(sword, Utils.GetPrefab("SwordIron"));
            Assert.Same(troll, Utils.GetPrefab("Troll"));
            Assert.Null(Utils.GetPrefab("Boar"));
            Assert.Same(sword, Utils.GetPrefabByHash("SwordIron".GetStableHashCode()));
            Assert.Same(troll, Utils.GetPrefabByHash("Troll".GetStableHashCode()));
            Assert.Null(Utils.GetPrefabByHash("Boar".GetStableHashCode()));
            Assert.Same(icon, Utils.GetPrefabIcon("SwordIron"));
            // Troll has no ItemDrop, and its icon comes back null instead of throwing.
            Assert.Null(Utils.GetPrefabIcon("Troll"));
        }

        [Fact]
        public void NetworkLookUpsFindPlayersCharactersAndPeers()
        {
            // AddComponent runs Character.Awake, which registers the character and gives it its
            // ZDOID.
            var player = (Player)new GameObject("Player").AddComponent(typeof(Player));
            var troll = (Character)new GameObject("Troll").AddComponent(typeof(Character));
            Assert.Same(player, Utils.GetPlayerByZDOID(player.GetZDOID()));
            Assert.Null(Utils.GetPlayerByZDOID(troll.GetZDOID()));
            Assert.Same(troll, Utils.GetCharacterByZDOID(troll.GetZDOID()));
            // The string is the UserID:ID form that ZDOID.ToString produces.
            Assert.Same(troll, Utils.GetCharacterByZDOID(troll.GetZDOID().ToString()));
            Assert.Null(Utils.GetCharacterByZDOID(new ZDOID(9, 999)));
            Assert.Null(Utils.GetCharacterByZDOID("9:999"));
            var net = new ZNet();
            var rpc = new ZRpc();
            var peer = new ZNetPeer { m_rpc = rpc };
            // A decoy peer with its own ZRpc comes first, so the match has to be on the rpc
            // reference.
            net.m_peers.Add(new ZNetPeer { m_rpc = new ZRpc() });
            net.m_peers.Add(peer);
            Assert.Same(peer, Utils.GetPeerByRPC(rpc));
            Assert.Null(Utils.GetPeerByRPC(new ZRpc()));
        }

        [Fact]
        public void ObjectsNearAPointComeNearestFirst()
        {
            Place("far", 8f, 0f, typeof(Beacon));
            var behind = Place("behind", -5f, 0f, typeof(Beacon));
            var near = Place("near", 2f, 0f, typeof(Beacon));
            var origin = new Vector3(0f, 0f, 0f);
            Assert.Equal(3, Utils.GetGameObjectsOfType(typeof(Beacon)).Count);
            // Within 6 of the origin, behind (distance 5) and near (distance 2) qualify but far
            // (distance 8) does not; this list keeps creation order, and the next one sorts
            // nearest first.
            Assert.Equal(new[] { behind, near }, Utils.GetGameObjectsOfTypeInRange(typeof(Beacon), origin, 6f));
            Assert.Equal(new[] { near, behind }, Utils.GetGameObjectsOfTypeInRangeByDistance(typeof(Beacon), origin, 6f));
            Assert.Same(near, Utils.GetClosestGameObjectOfType(typeof(Beacon), origin, 6f));
            // With nothing in range, both of these return null, not an empty result.
            Assert.Null(Utils.GetGameObjectsOfTypeInRangeByDistance(typeof(Beacon), new Vector3(100f, 0f, 0f), 1f));
            Assert.Null(Utils.GetClosestGameObjectOfType(typeof(Beacon), new Vector3(100f, 0f, 0f), 1f));
        }

        [Fact]
        public void GroundHeightAndWaterDepthComeFromSolidColliders()
        {
            new ZoneSystem();
            var point = new Vector3(0f, 0f, 0f);
            // No collider exists yet, and the height comes back 0.
            Assert.Equal(0f, Utils.GetSolidHeight(new Vector3(0f, -5000f, 0f)));
            Place("ground", 0f, 12f, typeof(Collider));
            Assert.Equal(12f, Utils.GetSolidHeight(point));
            // 18 is the water level of 30 minus the ground height of 12.
            Assert.Equal(18f, Utils.GetPointDepth(point));
            Place("raft", 0f, 20f, typeof(Collider), typeof(Rigidbody));
            // Adding a raft with a Rigidbody at 20, above the ground, turns the result to 0 rather
            // than 12 or 20.
            Assert.Equal(0f, Utils.GetSolidHeight(point));
        }

        [Fact]
        public void HierarchyIsSearchedDownAndUp()
        {
            var root = new GameObject("root").transform;
            var arm = new GameObject("arm").transform;
            var hand = new GameObject("hand").transform;
            arm.parent = root;
            hand.parent = arm;
            Assert.Same(hand, Utils.FindChild(root, "hand"));
            Assert.Null(Utils.FindChild(root, "foot"));
            // FindParent climbs to the top-most transform, root, rather than to the direct parent,
            // arm.
            Assert.Same(root, Utils.FindParent(hand));
        }

        [Fact]
        public void CopiesCarryEveryField()
        {
            var original = (Stats)new GameObject("Troll").AddComponent(typeof(Stats));
            original.m_level = 3;
            original.m_title = "Troll Slayer";
            var destination = new GameObject("Copy");
            Assert.True(Utils.CopyComponentToGameObject(original, ref destination));
            var copy = (Stats)destination.GetComponent(typeof(Stats));
            Assert.Equal((3, "Troll Slayer"), (copy.m_level, copy.m_title));
            Assert.Same(destination, copy.gameObject);
            // Built with new, so it belongs to no GameObject, and CopyObject still fills its
            // fields.
            var target = new Stats();
            Assert.True(Utils.CopyObject(original, target));
            Assert.Equal((3, "Troll Slayer"), (target.m_level, target.m_title));
            Assert.False(Utils.CopyObject(null, target));
            Assert.False(Utils.CopyObject(original, null));
            Assert.False(Utils.CopyObject(original, new Beacon()));
        }
    }
}
