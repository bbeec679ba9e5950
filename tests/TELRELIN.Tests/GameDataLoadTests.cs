/*
 * Feeds table XML to the game data loader from in-memory strings keyed by file name, and checks
 * how rows are turned into lookups by key.
 */
using System.Collections.Generic;
using System.IO;
using System.Xml;
using TELRELIN.GameData;
using Xunit;

namespace TELRELIN.Tests
{
    /// <summary>Loads tables from XML text given by file name, as the game's reader function does.</summary>
    static class GameDataXml
    {
        public static void Load(Dictionary<string, string> files)
        {
            // Names absent from the dictionary give a null reader.
            _GAMEDATA_.LoadDataFromXML1(name =>
                files.ContainsKey(name) ? new XmlTextReader(new StringReader(files[name])) : null);
        }
    }

    public class GameDataLoadTests
    {
        [Fact]
        public void TablesLoadFromXmlByFileNameAndKey()
        {
            GameDataXml.Load(new Dictionary<string, string>
            {
                ["item"] = "<root><row id='7' name='Potion' type='2' stack='99' param1='1,2,3'/><row name='no id'/></root>",
                ["iab"] = "<root><row sku='gem_10' name='10 gems' price='120'/><row sku='' name='skipped'/></root>",
            });

            _ITEMDATA_ item = _GAMEDATA_<uint, _ITEMDATA_>.GetData(7);
            Assert.Equal("Potion", item.pName);
            Assert.Equal(99u, item.Stack);
            // param1 is a comma-separated list read into a uint array.
            Assert.Equal(new uint[] { 1, 2, 3 }, item.uParam1);
            Assert.Equal(7u, item.id);
            // The generic lookup and _ITEMDATA_.GetData return the same instance, not a copy.
            Assert.Same(item, _ITEMDATA_.GetData(7));
            Assert.Equal(1, _ITEMDATA_.GetMaxCount());
            Assert.Null(_ITEMDATA_.GetData(8));

            Assert.Equal(120, _IABDATA_.GetData("gem_10").nPrice);
            Assert.Equal(1, _IABDATA_.GetMaxCount());
        }
    }
}
