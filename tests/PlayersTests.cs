/*
 * Checks what players see of each other as simulated players, added by `player` commands, join the
 * host Sam, take cards into their hands and leave. HostAndDraw boots a hosted game and draws cards
 * for the tests on hands, tags, score, menus and leaving. The last two tests join a game instead
 * and watch the connection states and errors GameNetworkManager reports.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using Xunit;

public class PlayersTests : GameTest
{
    /// <summary>
    /// Records each connection state the manager reports, in order.
    /// </summary>
    class Probe : IConnectObserver
    {
        public readonly List<GameNetworkManager.States> states = new List<GameNetworkManager.States>();
        public void OnConnectionStateChange(GameNetworkManager.States state) { states.Add(state); }
    }

    /// <summary>
    /// The NetworkManager singleton, read as the game's own subclass.
    /// </summary>
    static GameNetworkManager Manager { get { return (GameNetworkManager)NetworkManager.singleton; } }

    /// <summary>Hosts as Sam and draws cards with double taps on the deck; gives their codes.</summary>
    string[] HostAndDraw(int cards)
    {
        Start();
        Run("tap NewGame", "tap Red", "type NameField Sam", "tap Start");
        // Each card takes two taps on the deck.
        for (int i = 0; i < cards; i++) Run("tap Deck", "tap Deck");
        List<string> codes = new List<string>();
        foreach (GameCard card in Object.FindObjectsOfType<GameCard>()) codes.Add(Commands.Code(card));
        // Every GameCard in the scene must be one just drawn, so with 0 cards there are none.
        Assert.Equal(cards, codes.Count);
        return codes.ToArray();
    }

    static NetworkIdentity Id(string name) { return Commands.Find(name).GetComponent<NetworkIdentity>(); }

    [Fact]
    public void CardsInAnotherHandAreHiddenAndComeBackToTheTableWhenThatPlayerLeaves()
    {
        string card = HostAndDraw(1)[0];
        NetworkIdentity id = Id(card);
        // Ann joins and takes the card; even when made visible, it doesn't appear on the host's
        // screen, and authority passes to Ann's connection.
        Run("player Ann", "player Ann hand " + card);
        Player.SetVisibility(id.gameObject, true);
        Assert.DoesNotContain(card + ":", Screen());
        Assert.Equal(Id("Ann").connectionToClient, id.clientAuthorityOwner);

        // When Ann leaves, the card comes back face down at (0, -0.40) on the Field layer, with no
        // authority owner and no registered owner.
        Run("player Ann leave");
        Assert.Contains(card + ": card down at (0.00, -0.40) rot 0.0 layer Field order 0\n", Screen());
        Assert.Null(id.clientAuthorityOwner);
        Assert.Null(HandRegistry.GetInstance().GetOwner(id.netId));
        Assert.Empty(exceptions);
    }

    [Fact]
    public void AHandCardIsObservedByItsOwnerOnlyAlsoByLaterJoiners()
    {
        string[] cards = HostAndDraw(2);
        Run("player Ann", "player Ann hand " + cards[0], "player Bob");
        NetworkConnection ann = Id("Ann").connectionToClient, bob = Id("Bob").connectionToClient;
        // The hand card is observed by Ann alone even after Bob joins, while the table card is
        // observed by all three connections, Bob's included.
        Assert.Equal(new[] { ann }, Id(cards[0]).observers);
        Assert.Equal(3, Id(cards[1]).observers.Count);
        Assert.Contains(bob, Id(cards[1]).observers);
        Assert.Empty(exceptions);
    }

    [Fact]
    public void PlayerTagsShowEachPlayerAndTheScoreButtonsChangeIt()
    {
        string card = HostAndDraw(1)[0];
        // Two ups and one down leave Sam's score at 1.
        Run("player Ann", "player Ann hand " + card, "tap PlayersButton", "tap ScoreUp", "tap ScoreUp", "tap ScoreDown");
        string screen = Screen();
        // Sam's tag takes the red picked at the start, and Ann's hand size shows her one card.
        Assert.Contains("NameImage: image RGBA(1.000, 0.000, 0.000, 1.000)", screen);
        Assert.Contains("Name: text \"Sam\"", screen);
        Assert.Contains("Name: text \"Ann\"", screen);
        Assert.Contains("HandSize: text \"1\"", screen);
        Assert.Contains("Score: text \"1\"", screen);
        Assert.Equal(1, Player.localPlayer.score);
        // Only one tag, the local player's, carries score arrows.
        Assert.Single(System.Text.RegularExpressions.Regex.Matches(screen, "Arrows:"));

        // With the local player's object no longer tagged, the tags rebuilt when Bob joins show no
        // arrows at all.
        Player.localPlayer.tag = "Untagged";
        Run("player Bob");
        screen = Screen();
        Assert.Contains("Name: text \"Bob\"", screen);
        Assert.DoesNotContain("Arrows:", screen);
        Assert.Empty(exceptions);
    }

    [Fact]
    public void ScoreStaysWithinItsLimits()
    {
        HostAndDraw(0);
        Run("tap PlayersButton");
        Player.localPlayer.score = 998;
        // From 998, two ups stop at 999; from -98, two downs stop at -99.
        Run("tap ScoreUp", "tap ScoreUp");
        Assert.Equal(999, Player.localPlayer.score);
        Assert.Contains("Score: text \"999\"", Screen());
        Player.localPlayer.score = -98;
        Run("tap ScoreDown", "tap ScoreDown");
        Assert.Equal(-99, Player.localPlayer.score);
        Assert.Contains("Score: text \"-99\"", Screen());
        Assert.Empty(exceptions);
    }

    [Fact]
    public void MenuPanelsOpenOneAtATimeAndTipsClose()
    {
        HostAndDraw(0);
        // Each panel opened replaces the one before, and CloseTips closes both the players panel
        // and the tips.
        Run("tap MenuButton");
        Assert.Contains("HelpButton", Screen());
        Run("tap InstructionsButton");
        string screen = Screen();
        Assert.Contains("Instructions: text", screen);
        Assert.DoesNotContain("HelpButton", screen);
        Run("tap PlayersButton");
        screen = Screen();
        Assert.Contains("Name: text \"Sam\"", screen);
        Assert.DoesNotContain("Instructions: text", screen);
        Run("tap MenuButton", "tap CloseTips");
        screen = Screen();
        Assert.DoesNotContain("Name: text", screen);
        Assert.DoesNotContain("TipsUI", screen);
        Assert.Empty(exceptions);
    }

    [Fact]
    public void AHostConfirmsLeavingAndAPauseLeavesTheGame()
    {
        HostAndDraw(0);
        // A resume while playing changes nothing.
        Run("resume");
        Assert.Equal("physics", SceneManager.GetActiveScene().name);
        // The host's Leave asks for confirmation; even after cancelling, a pause and resume take
        // the game back to Home_UI and stop the server.
        Run("tap LeaveButton");
        Assert.Contains("HostLeaveNotification", Screen());
        Run("tap CancelLeave", "pause", "resume");
        Assert.Equal("Home_UI", SceneManager.GetActiveScene().name);
        Assert.False(NetworkServer.active);
        Assert.Empty(exceptions);
    }

    [Fact]
    public void AJoinedPlayerLeavesAtOnceAndObserversHearEachState()
    {
        Start();
        Probe probe = new Probe();
        Manager.Register(probe);
        // Joins Ann's LAN game as Bo through the join pages.
        Run("lan Ann's Game", "tap JoinGame", "tap Ann's Game", "tap Next", "tap Red", "type NameField Bo", "tap Join");
        Assert.Equal("physics", SceneManager.GetActiveScene().name);
        Run("tap LeaveButton");
        Assert.Equal("Home_UI", SceneManager.GetActiveScene().name);
        // The probe heard exactly Connected then Disconnect, and the leave is recorded as a client
        // disconnect.
        Assert.Equal(new[] { GameNetworkManager.States.Connected, GameNetworkManager.States.Disconnect }, probe.states);
        Assert.Equal(GameNetworkManager.UserErrors.CLIENT_DISCONNECT, Manager.lastUserError);
        Assert.Empty(exceptions);
    }

    [Fact]
    public void AJoinWithNoGameReturnsToTheListAndAClientErrorOpensNetworkError()
    {
        Start();
        Run("lan Ann's Game", "tap JoinGame", "tap Ann's Game", "tap Next", "tap Red", "type NameField Bo");
        // Ann's game stops before Join is tapped, so the join falls back to the server list as a
        // host disconnect.
        NetworkDiscovery.StopOtherDevice("127.0.0.2");
        Run("tap Join");
        Assert.Equal("JoinServer_UI", SceneManager.GetActiveScene().name);
        Assert.Equal(GameNetworkManager.UserErrors.HOST_DISCONNECT, Manager.lastUserError);

        // A client error loads the NetworkError scene and keeps its code.
        Manager.OnClientError(null, 6);
        Engine.RunUntilIdle();
        Assert.Equal("NetworkError", SceneManager.GetActiveScene().name);
        Assert.Equal(6, Manager.lastError);
        Assert.Empty(exceptions);
    }
}
