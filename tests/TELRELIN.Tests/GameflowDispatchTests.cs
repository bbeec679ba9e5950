/*
 * Checks that a server reply passed to GameflowController's private HandleProtocol reaches the
 * player model.
 */
using System.Reflection;
using TELRELIN.Data;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using UnityEngine;
using Xunit;

public class GameflowDispatchTests
{
    [Fact]
    public void ReplyReachesItsHandler()
    {
        GData.PlayerParams = new PlayerParams();
        // GameMainObject and the controller are set up as scene objects first, and
        // GData.PlayerParams is reset so that the reply lands in an empty model.
        new GameObject("GameMainObject").AddComponent<GameMainObject>();
        var flow = new GameObject("GameflowContObject").AddComponent<GameflowController>();
        var items = new M2C_Items { items = new[] { new DB_ITEM_DATA { lUniqueID = 5, ItemID = 3, Num = 4 } } };

        typeof(GameflowController).GetMethod("HandleProtocol", BindingFlags.Instance | BindingFlags.NonPublic)
            .Invoke(flow, new object[] { items });

        // Items are keyed by lUniqueID 5, not by ItemID 3.
        Assert.Equal(4, GData.PlayerParams.m_Items[5].Num);
    }
}
