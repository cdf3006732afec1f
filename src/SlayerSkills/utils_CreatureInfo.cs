/*
 * Immutable record of one creature's name, level and its tamed, tapped and boss flags, all set
 * once through the constructor.
 */
namespace soldavex.ValheimMods
{
    internal class CreatureInfo
    {
        public CreatureInfo(string name, bool tamed, bool tapped, bool boss, int level)
        {
            Name = name;
            Tamed = tamed;
            Tapped = tapped;
            Boss = boss;
            Level = level;
        }

        public string Name { get; }

        public bool Tamed { get; }

        public bool Tapped { get; }

        public bool Boss { get; }

        public int Level { get; }
    }
}
