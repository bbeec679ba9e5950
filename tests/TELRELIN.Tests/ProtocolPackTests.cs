/*
 * Packs a tutorial-finish protocol with nested hero and resource data, rebuilds it from its bytes
 * and compares the fields, then checks that its debug text survives a parse.
 */
using TELRELIN.Network;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using Xunit;

namespace TELRELIN.Tests
{
    public class ProtocolPackTests
    {
        [Fact]
        public void PackedProtocolComesBackAsItsClassWithEqualFields()
        {
            M2C_FinishTutorial sent = new M2C_FinishTutorial();
            sent.heros = new[] { new DB_HERO_DATA { lUniqueID = 5, heroID = 101, level = 3, acParty = new[] { 1, -1 } }, new DB_HERO_DATA { heroID = 102 } };
            sent.resources = new M2C_Resources { level = 4, money = -20 };
            sent.Pack(true);

            // UnpackedIndex equal to Data.Length means reading the protocol back consumed every
            // packed byte, with none left over.
            M2C_FinishTutorial got = Assert.IsType<M2C_FinishTutorial>(ProtocolBaseUtillity.CreateProtocolByBinary(sent.Data));
            Assert.Equal(ProtocolID.M2C_FinishTutorial, got.ID);
            Assert.Equal(sent.Data.Length, got.UnpackedIndex);
            Assert.Equal(2, got.heros.Length);
            Assert.Equal(101u, got.heros[0].heroID);
            Assert.Equal(new[] { 1, -1 }, got.heros[0].acParty);
            Assert.Equal(102u, got.heros[1].heroID);
            Assert.Equal(-20, got.resources.money);

            // The debug text form parses back to the same text.
            Assert.Equal(sent.ToString(), Parsed(sent.ToString()));
        }

        /// <summary>
        /// Parses the text into a fresh protocol and prints it again, so equal output means Parse
        /// and ToString agree.
        /// </summary>
        static string Parsed(string text)
        {
            M2C_FinishTutorial p = new M2C_FinishTutorial();
            p.Parse(text);
            return p.ToString();
        }
    }
}
