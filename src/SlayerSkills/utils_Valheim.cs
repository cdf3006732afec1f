/*
 * Collects static helpers for a Valheim plugin: parsing and clamping settings, stripping clone
 * suffixes, registering and reading localized skill names, and finding players, characters, peers,
 * prefabs and scene objects. It also measures ground height and water depth, walks transform
 * hierarchies, turns dictionaries into delimited strings and back, and copies fields by
 * reflection. The spatial lookups chain together: GetGameObjectsOfType feeds the range filter, the
 * range filter feeds the distance sort, and GetClosestGameObjectOfType reads the sorted result.
 * GetPointDepth relies on GetSolidHeight, and SetTranslator registers the skill_{id} keys that
 * GetTranslated localizes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace soldavex.ValheimMods
{
    class Utils
    {
        /// <summary>
        /// Parses case-insensitively and falls back to enumDefault for text that cannot be parsed.
        /// </summary>
        public static TEnum Guardrails<TEnum>(string value, TEnum enumDefault) where TEnum : struct
        {
            return Enum.TryParse(value, true, out TEnum enumValue) ? enumValue : enumDefault;
        }
        /// <summary>
        /// Clamps into [lbound, ubound]; e.g. Guardrails(250, 1, 200) gives 200 and Guardrails(0,
        /// 1, 200) gives 1.
        /// </summary>
        public static int Guardrails(int value, int lbound, int ubound) => value < lbound ? lbound : (value > ubound ? ubound : value);
        public static float Guardrails(float value, float lbound, float ubound) => value < lbound ? lbound : (value > ubound ? ubound : value);

        /// <summary>
        /// Cuts the name at the first "(Clone)", e.g. "Boar(Clone)" gives "Boar", but a space
        /// before the marker is kept. Null gives null. A name lacking the marker or starting with
        /// it is returned unchanged, since IndexOf then yields -1 or 0.
        /// </summary>
        public static string UnClonifiedName(string name)
        {
            if (name != null)
            {
                var nAt = name.IndexOf("(Clone)");
                return nAt < 1 ? name : name.Substring(0, nAt);
            }
            else
                return null;
        }

        public static void SetTranslator(int id, string idText)
        {
            // AddWord is non-public, so it is reached by reflection and invoked on the
            // Localization singleton.
            var typeMethodLocalization = typeof(Localization).GetMethod("AddWord", BindingFlags.NonPublic | BindingFlags.Instance);
            _ = typeMethodLocalization.Invoke(Localization.instance, new object[] { $"skill_{id}", idText });
        }

        public static string GetTranslated(int id)
        {
            var log = Logging.GetLogger();
            log.Debug($"Got translation for id {id} to {Localization.instance.Localize($"skill_{id}")}");
            // Localizes the $-prefixed token for the skill_{id} key that SetTranslator registers.
            return Localization.instance.Localize($"$skill_{id}");
        }

        /// <summary>
        /// Returns null when the prefab is not in ObjectDB or has no ItemDrop component.
        /// </summary>
        public static Sprite GetPrefabIcon(string prefabName)
        {
            Sprite icon = null;
            GameObject go = ObjectDB.instance.GetItemPrefab(prefabName);
            if (go != null && go.TryGetComponent<ItemDrop>(out var itemDrop))
                icon = itemDrop.m_itemData.GetIcon();
            return icon;
        }

        /// <summary>
        /// Linear scan of the loaded players; returns null when none matches.
        /// </summary>
        public static Player GetPlayerByZDOID(ZDOID zid)
        {
            foreach (Player p in Player.GetAllPlayers())
            {
                if (p.GetZDOID().Equals(zid))
                    return p;
            }
            return null;
        }

        public static Character GetCharacterByZDOID(string cid)
        {
            foreach (Character c in Character.GetAllCharacters())
            {
                // Matches on the string form of the ZDOID, so cid must be formatted the way
                // ZDOID.ToString produces it.
                if (c.GetZDOID().ToString().Equals(cid))
                    return c;
            }
            return null;
        }
        public static Character GetCharacterByZDOID(ZDOID cid)
        {
            foreach (Character c in Character.GetAllCharacters())
            {
                if (c.GetZDOID().Equals(cid))
                    return c;
            }
            return null;
        }

        public static ZNetPeer GetPeerByRPC(ZRpc rpc)
        {
            var peers = ZNet.instance.GetPeers();
            foreach (ZNetPeer znp in peers)
            {
                if (znp.m_rpc == rpc)
                    return znp;
            }
            return null;
        }


        /// <summary>
        /// Unity's FindObjectsOfType returns only active objects, and t must be a Component type or
        /// the cast below throws.
        /// </summary>
        public static List<GameObject> GetGameObjectsOfType(Type t)
        {
            var gameObjects = new List<GameObject>();
            var foundObjects = UnityEngine.Object.FindObjectsOfType(t);
            foreach (var o in foundObjects)
            {
                gameObjects.Add(((Component)o).gameObject);
            }

            return gameObjects;
        }

        /// <summary>
        /// Takes the first entry of the distance-sorted list, which is the nearest object. Returns
        /// null when nothing lies within radius, because the sorter returns null rather than an
        /// empty list.
        /// </summary>
        public static GameObject GetClosestGameObjectOfType(Type t, Vector3 point, float radius)
        {
            List<GameObject> inRange = GetGameObjectsOfTypeInRangeByDistance(t, point, radius);
            return inRange == null ? null : inRange[0];
        }

        /// <summary>
        /// Pairs each object with its distance to point and sorts the pairs ascending; e.g.
        /// distances 12, 3 and 7 yield the objects at 3, 7, 12.
        /// </summary>
        public static List<GameObject> GetGameObjectsOfTypeInRangeByDistance(Type t, Vector3 point, float radius)
        {
            var pairs = new List<KeyValuePair<GameObject, float>>();
            var go = GetGameObjectsOfTypeInRange(t, point, radius);
            if (go.Count > 0)
            {
                foreach (GameObject g in go)
                {
                    pairs.Add(new KeyValuePair<GameObject, float>(g, Vector3.Distance(g.transform.position, point)));
                }
                pairs.Sort((pair1, pair2) => pair1.Value.CompareTo(pair2.Value));
                return pairs.ConvertAll(x => x.Key);
            }
            return null;
        }

        public static List<GameObject> GetGameObjectsOfTypeInRange(Type t, Vector3 point, float radius)
        {

            // The test is strictly less than radius, so an object exactly radius away is excluded.
            return GetGameObjectsOfType(t)
                    .Where((x) => Vector3.Distance(x.transform.position, point) < radius).ToList<GameObject>();
        }

        /// <summary>
        /// Positive when the ground lies below water level; e.g. a water level of 30 and ground at
        /// 26 give 4. A missed raycast makes the height 0, so the depth then equals the water
        /// level.
        /// </summary>
        public static float GetPointDepth(Vector3 p)
        {
            return ZoneSystem.instance.m_waterLevel - GetSolidHeight(p);
        }


        /// <summary>
        /// Empty pieces are dropped before trimming, so whitespace-only pieces survive as empty
        /// strings; e.g. "a, ,b,,c" split on ',' gives "a", "", "b", "c".
        /// </summary>
        public static List<string> GetDelimitedStringAsList(string delimitedString, char delimiter)
        {
            var substrings = new List<string>();
            string[] ss = delimitedString.Split(new char[] { delimiter }, StringSplitOptions.RemoveEmptyEntries);
            foreach (string s in ss)
            {
                substrings.Add(s.Trim());
            }
            return substrings;
        }

        /// <summary>
        /// Starts the ray 1000 above p and casts down 2000, covering heights within 1000 of p; p is
        /// a struct copy, so the caller's vector is unchanged. A first hit on a collider with an
        /// attached Rigidbody counts as a miss, and every miss returns 0.
        /// </summary>
        public static float GetSolidHeight(Vector3 p)
        {
            var mask = ZoneSystem.instance.m_solidRayMask;
            float result = 0f;
            p.y += 1000f;
            if (Physics.Raycast(p, Vector3.down, out RaycastHit rh, 2000f, mask) && !rh.collider.attachedRigidbody)
            {
                result = rh.point.y;
            }
            return result;
        }

        /// <summary>
        /// Depth-first search that tests each child's name before descending into it. The first
        /// match in that order wins, and aParent's own name is never tested.
        /// </summary>
        public static Transform FindChild(Transform aParent, string aName)
        {
            foreach (Transform it in aParent)
            {
                if (it.name == aName)
                    return it;
                Transform result = FindChild(it, aName);
                if (result != null)
                    return result;
            }
            return null;
        }

        /// <summary>
        /// Climbs to the hierarchy root; a transform without a parent is returned as is.
        /// </summary>
        public static Transform FindParent(Transform transform)
        {
            while (transform.parent != null)
                transform = transform.parent;
            return transform;
        }

        /// <summary>
        /// Looks in ObjectDB's item prefabs first, then in ZNetScene; the ?. yields null when no
        /// scene instance exists.
        /// </summary>
        public static GameObject GetPrefabByHash(int prefabHash)
        {
            var prefab = ObjectDB.instance.GetItemPrefab(prefabHash);
            var log = Logging.GetLogger();
            if (prefab != null)
                log.Debug("Found prefab in ObjectDB");
            else
            {
                prefab = ZNetScene.instance?.GetPrefab(prefabHash);
                if (prefab != null)
                    log.Debug("Found prefab in Scene");
            }
            return prefab;
        }

        /// <summary>
        /// Uses the same ObjectDB-then-ZNetScene order as GetPrefabByHash, keyed by name.
        /// </summary>
        public static GameObject GetPrefab(string prefabName)
        {
            var prefab = ObjectDB.instance.GetItemPrefab(prefabName);
            var log = Logging.GetLogger();
            if (prefab != null)
                log.Debug($"Found {prefabName} in ObjectDB");
            else
            {
                prefab = ZNetScene.instance?.GetPrefab(prefabName);
                if (prefab != null)
                    log.Debug($"Found {prefabName} in Scene");
            }
            return prefab;
        }


        /// <summary>
        /// Writes key, delimc and value for each entry and joins the entries with delimp; e.g.
        /// {a:1, b:2} with ";" and "=" gives "a=1;b=2". A null dictionary gives null, and an empty
        /// one gives an empty string.
        /// </summary>
        public static string SerializeFromDictionary<K, V>(string delimp, string delimc, IDictionary<K, V> dict)
        {
            if (dict == null)
                return null;
            var pairs = dict.Select((KeyValuePair<K, V> kvp) => $"{kvp.Key?.ToString()}{delimc}{kvp.Value?.ToString()}");
            return string.Join(delimp, pairs);
        }

        /// <summary>
        /// Clears dict before filling it, so earlier content is lost, while a null dict is left as
        /// is. Pieces that do not split into exactly two non-empty parts are skipped, so "a=" and
        /// "a=b=c" add nothing. A repeated key makes dict.Add throw.
        /// </summary>
        public static void DeserializeToDictionary<K, V>(string serializedString, string delimp, string delimc, ref IDictionary<K, V> dict)
        {
            if (dict == null)
                return;
            dict.Clear();
            var sa = serializedString.Split(new string[] { delimp }, StringSplitOptions.RemoveEmptyEntries);
            foreach (var p in sa)
            {
                var kvp = p.Split(new string[] { delimc }, StringSplitOptions.RemoveEmptyEntries);
                if (kvp.Length == 2)
                    dict.Add(TypedValue<K>(kvp[0]), TypedValue<V>(kvp[1]));
            }
        }

        /// <summary>
        /// Convert.ChangeType throws when the text cannot become T, as with "x" to int.
        /// </summary>
        public static T TypedValue<T>(object a)
        {
            return (T)Convert.ChangeType(a, typeof(T));
        }


        /// <summary>
        /// Reuses a component of the same type already on destination, or adds one, then copies
        /// every public and non-public field that reflection returns for the type. Properties are
        /// not copied, and GetFields does not return private fields declared in base classes.
        /// </summary>
        public static bool CopyComponentToGameObject(Component original, ref GameObject destination)
        {
            var log = Logging.GetLogger();
            Type type = original.GetType();
            log.Debug($"Original Type is {type}");
            log.Debug("Destination GameObject " + destination?.name);
            var copy = destination.GetComponent(type);
            if (copy == null)
                copy = destination.AddComponent(type);
            if (copy == null)
            {
                log.Debug("Destination component is null");
                return false;
            }

            FieldInfo[] fields = type.GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static);
            foreach (FieldInfo field in fields)
            {
                field.SetValue(copy, field.GetValue(original));
            }

            return true;
        }

        /// <summary>
        /// Copies fields only between objects of the exact same runtime type; null or mismatched
        /// inputs log a warning and return false.
        /// </summary>
        public static bool CopyObject(object original, object target)
        {
            var log = Logging.GetLogger();
            Type sourceType = original?.GetType();
            Type destType = target?.GetType();
            if (sourceType == null)
            {
                log.Warning("Copy Object: Source object is null");
                return false;
            }

            if (destType == null)
            {
                log.Warning("Copy Object: Destination object is null");
                return false;
            }

            if (destType != sourceType)
            {
                log.Warning("Copy Object: Source and destination components are different types");
                return false;
            }

            FieldInfo[] fields = sourceType.GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static);
            foreach (FieldInfo field in fields)
            {
                field.SetValue(target, field.GetValue(original));
            }
            return true;
        }
    }
}
