/*
 * Unit tests for the mod's text and dictionary helpers, run with no game: each fact builds its
 * input in memory, calls one group of helpers and checks the results, including null, malformed
 * and out-of-range input.
 */
using System;
using System.Collections.Generic;
using Xunit;

namespace soldavex.ValheimMods.Tests
{
    public class HelperTests
    {
        [Fact]
        public void PlayerDataKeepsPrefixedKeysInStepWithThePlayer()
        {
            var player = new Dictionary<string, string> { ["Slayer_Troll"] = "3", ["Other"] = "x" };
            var data = new CustomDataWrapper(player, "Slayer_");
            Assert.Equal("3", data.Get("Slayer_Troll"));
            Assert.False(data.ContainsKey("Other"));
            data.Set("Slayer_Troll", "4");
            data.Add("Slayer_Boar", "1");
            // A second Add of a key that already exists throws ArgumentException, as
            // Dictionary.Add does.
            Assert.Throws<ArgumentException>(() => data.Add("Slayer_Boar", "2"));
            Assert.Equal("4", player["Slayer_Troll"]);
            Assert.True(data.Remove("Slayer_Troll"));
            Assert.False(player.ContainsKey("Slayer_Troll"));
            // Once the player's own dictionary is cleared, PreSaveSync writes back what the
            // wrapper still holds, so Slayer_Boar returns and the removed Slayer_Troll stays gone.
            player.Clear();
            data.PreSaveSync();
            Assert.Equal(new Dictionary<string, string> { ["Slayer_Boar"] = "1" }, player);
        }

        [Fact]
        public void GuardrailsKeepValuesInBounds()
        {
            Assert.Equal(SlayerSkills.Points.All, Utils.Guardrails("aLL", SlayerSkills.Points.Random));
            // Text that names no member falls back to the given default, and "aLL" shows that the
            // match ignores case.
            Assert.Equal(SlayerSkills.Points.Distribute, Utils.Guardrails("Most", SlayerSkills.Points.Distribute));
            // Within [1, 5], -2 rises to 1, 9 drops to 5 and 3 passes through unchanged.
            Assert.Equal(new[] { 1, 3, 5 }, new[] { Utils.Guardrails(-2, 1, 5), Utils.Guardrails(3, 1, 5), Utils.Guardrails(9, 1, 5) });
            Assert.Equal(new[] { 0.5f, 0.7f, 1f }, new[] { Utils.Guardrails(0.1f, 0.5f, 1f), Utils.Guardrails(0.7f, 0.5f, 1f), Utils.Guardrails(2f, 0.5f, 1f) });
        }

        [Fact]
        public void NamesAndListsAreCleaned()
        {
            Assert.Equal("Troll", Utils.UnClonifiedName("Troll(Clone)"));
            Assert.Equal("(Clone)", Utils.UnClonifiedName("(Clone)"));
            Assert.Null(Utils.UnClonifiedName(null));
            // Items are trimmed, and the empty item between the doubled commas is dropped.
            Assert.Equal(new[] { "Troll", "Greydwarf Brute", "Neck" }, Utils.GetDelimitedStringAsList(" Troll, Greydwarf Brute,,Neck ", ','));
        }

        [Fact]
        public void DictionaryTextRoundTripsAndSkipsMalformedPairs()
        {
            var kills = new Dictionary<string, int> { ["Troll"] = 3, ["Boar"] = 12 };
            var text = Utils.SerializeFromDictionary(";", ":", kills);
            Assert.Equal("Troll:3;Boar:12", text);
            IDictionary<string, int> read = new Dictionary<string, int> { ["Old"] = 1 };
            // The earlier Old entry does not survive, and Neck, which has no separator, and
            // Deer:x:1 are skipped, leaving exactly the two serialized pairs.
            Utils.DeserializeToDictionary(text + ";Neck;Deer:x:1", ";", ":", ref read);
            Assert.Equal(kills, read);
            Assert.Null(Utils.SerializeFromDictionary<string, int>(";", ":", null));
            IDictionary<string, int> none = null;
            Utils.DeserializeToDictionary(text, ";", ":", ref none);
            Assert.Null(none);
        }

        [Fact]
        public void SkillNamesAreTranslated()
        {
            Utils.SetTranslator(42, "Troll Slayer");
            Assert.Equal("Troll Slayer", Utils.GetTranslated(42));
        }
    }
}
