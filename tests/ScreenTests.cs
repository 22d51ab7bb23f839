/*
 * Drives the home, new game, join and game-list screens through scripted taps, typing and waits,
 * then checks the screen text, log output, saved preferences, active scene and network state. Each
 * test starts the app through the shared base, sometimes with saved preferences given as
 * tab-separated key, type and value. Each test ends by asserting that no exceptions were recorded.
 * FindGames advertises LAN games before opening the join list, and the list and join tests share
 * that setup. A nested discovery listener checks what a hosted game actually broadcasts.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using Xunit;

public class ScreenTests : GameTest
{
    /// <summary>
    /// Discovery client that stores each broadcast payload it receives, in arrival order, so a test
    /// can compare the full list of heard game names.
    /// </summary>
    class Listener : NetworkDiscovery
    {
        public readonly List<string> heard = new List<string>();
        public override void OnReceivedBroadcast(string fromAddress, string data) { heard.Add(data); }
    }

    /// <summary>
    /// Looks the object up by name on each call, so positions read before and after an action
    /// reflect any move.
    /// </summary>
    static Vector3 At(string name) { return Commands.Find(name).transform.position; }

    static string SceneName() { return SceneManager.GetActiveScene().name; }

    /// <summary>Opens the join screen with these games advertised and heard.</summary>
    void FindGames(params string[] games)
    {
        Start();
        // Each name becomes its own advertised game; the one-second wait after tapping JoinGame
        // comes before the callers read the list, which they expect to already hold every name.
        foreach (string game in games) Run("lan " + game);
        Run("tap JoinGame", "wait 1");
    }

    [Fact]
    public void HomeShowsVersionAndBannerAndAnInterstitialOnlyOnTheFirstReturnFromAGame()
    {
        Start();
        Assert.Contains("Version: text \"" + Application.version + "\"", Screen());
        Assert.Contains("ad banner shown", output.ToString());
        // Leaving for the new game screen hides the banner; leaving a game afterwards needs the
        // menu, leave and confirm taps in that order.
        Assert.Contains("ad banner hidden", Said("tap NewGame"));
        Run("tap Red", "type NameField Sam", "tap Start");
        string back = Said("tap MenuButton", "tap LeaveButton", "tap ConfirmLeave");
        Assert.Equal("Home_UI", SceneName());
        // The first return home from a game must show both the banner and an interstitial.
        Assert.Contains("ad banner shown", back);
        Assert.Contains("ad interstitial shown", back);
        // A second return home, here from the shop, brings back the banner but no interstitial.
        string again = Said("tap Shop", "tap Back");
        Assert.Contains("ad banner shown", again);
        Assert.DoesNotContain("ad interstitial shown", again);
        Assert.Empty(exceptions);
    }

    [Fact]
    public void GlowFollowsTheTappedColourASavedColourIsPreselectedAndTheNameFieldSlidesAboveTheKeyboard()
    {
        // Blue, the second colour, is saved beforehand, so the picker opens with it selected and
        // the glow already over the Blue button.
        Start("playerColor\tstring\t" + ColorStringConverter.ColorToString(Scenes.Colours[1]));
        Run("tap NewGame");
        GetGlowColour picker = Get<GetGlowColour>("ColourPicker");
        Assert.Equal(At("Blue"), At("Glow"));
        Assert.Equal(Scenes.Colours[1], picker.selectedColour);
        Run("tap Red");
        Assert.Equal(At("Red"), At("Glow"));
        Assert.Equal(Scenes.Colours[0], picker.selectedColour);

        // The resting height is kept so the test can check that finishing the typing brings the
        // panel back; the precision argument compares to three decimal places.
        float down = At("Panel").y;
        Run("tap NameField");
        Assert.True(TouchScreenKeyboard.visible);
        // While the keyboard is up, the panel sits 1.3 units above the keyboard's top edge and the
        // name field clears that edge.
        Assert.Equal(TouchScreenKeyboard.area.yMax + 1.3f, At("Panel").y, 3);
        Assert.True(At("NameField").y > TouchScreenKeyboard.area.yMax);
        Run("type NameField Sam");
        Assert.Equal(down, At("Panel").y, 3);
        Assert.Empty(exceptions);
    }

    [Fact]
    public void StartHostsTheTableAndAdvertisesItAsTheNamesGame()
    {
        Start();
        Run("tap NewGame", "tap Red", "type NameField Sam", "tap Start");
        Assert.Equal("physics", SceneName());
        // Starting hosts a server and advertises on discovery; the payload is the typed name plus
        // "'s Game", so Sam gives "Sam's Game".
        Assert.True(NetworkServer.active);
        NetworkDiscovery discovery = Get<NetworkDiscovery>("NetworkManager");
        Assert.True(discovery.isServer);
        Assert.Equal("Sam's Game", discovery.broadcastData);
        // A separate listener started as a client must hear that payload exactly once.
        Listener listener = new GameObject("Listener").AddComponent<Listener>();
        listener.StartAsClient();
        Assert.Equal(new[] { "Sam's Game" }, listener.heard);
        Assert.Equal("Sam", Player.localPlayer.username);
        Assert.Equal(Scenes.Colours[0], Player.localPlayer.color);
        Assert.NotNull(Commands.Find("Deck"));
        Assert.Empty(exceptions);
    }

    [Fact]
    public void NewGameRefusesAMissingNameOrColourForSixSecondsAndBackSavesOnlyWhatIsGiven()
    {
        // A saved name prefills the field; clearing it and tapping Start with no colour shows both
        // warnings and stays on the new game scene without hosting.
        Start("playerName\tstring\tOld");
        Run("tap NewGame");
        Assert.Contains("NameField: input \"Old\"", Screen());
        Run("type NameField ", "tap Start");
        string screen = Screen();
        Assert.Contains("NoNameEntered", screen);
        Assert.Contains("NoColourSelected", screen);
        Assert.Equal("New_UI", SceneName());
        Assert.False(NetworkServer.active);
        // After six seconds the warnings are gone; choosing Blue and pressing Start again brings
        // back only the name warning.
        Run("wait 6");
        Assert.DoesNotContain("NoNameEntered", Screen());
        Run("tap Blue", "tap Start");
        Assert.DoesNotContain("NoColourSelected", Screen());
        Assert.Contains("NoNameEntered", Screen());
        // Back saves the chosen colour but leaves the saved name as Old, because the field was
        // empty.
        Run("tap Back");
        Assert.Equal("Home_UI", SceneName());
        Assert.Equal("Old", PlayerPrefs.GetString("playerName"));
        Assert.Equal(Scenes.Colours[1], ColorStringConverter.StringToColor(PlayerPrefs.GetString("playerColor")));
        Assert.Empty(exceptions);
    }

    [Fact]
    public void JoinScreenListsAdvertisedGamesHighlightsTheChosenOneAndTogglesAdvanced()
    {
        FindGames("Ann's Game", "Bob's Game");
        string screen = Screen();
        Assert.Contains("Ann's Game: button at", screen);
        Assert.Contains("Bob's Game: button at", screen);
        // The ActiveGames text lists every heard name, each followed by a newline, and the
        // searching message is gone once games exist.
        Assert.Contains("ActiveGames: text \"Ann's Game\\nBob's Game\\n\"", screen);
        Assert.DoesNotContain("LookingForGames", screen);
        Run("tap Advanced");
        Assert.Contains("AdvancedInfo", Screen());
        // Choosing a game closes the advanced panel and tints that game's button; choosing another
        // returns the first to its plain button line.
        Run("tap Bob's Game");
        Assert.DoesNotContain("AdvancedInfo", Screen());
        Assert.Contains("Bob's Game: button image RGBA(0.500, 1.000, 0.500, 1.000)", Screen());
        Run("tap Ann's Game");
        Assert.Contains("Ann's Game: button image RGBA(0.500, 1.000, 0.500, 1.000)", Screen());
        Assert.Contains("Bob's Game: button at", Screen());
        // Two Advanced taps open and then shut the panel again.
        Run("tap Advanced", "tap Advanced");
        Assert.DoesNotContain("AdvancedInfo", Screen());
        Assert.Empty(exceptions);
    }

    [Fact]
    public void AGameSilentForOverAMinuteLeavesTheListAndOneStillHeardStaysOnce()
    {
        FindGames("Ann's Game", "Bob's Game");
        // Bob's game goes silent when its advertising device is stopped; every stored server's
        // last contact is then set two minutes back, and after the wait only the game still
        // advertising is heard again and kept.
        NetworkDiscovery.StopOtherDevice("127.0.0.3");
        foreach (LocalServer server in Get<FindGames>("ClientNetworkDiscovery").GetLocalServers())
        {
            server.lastContact = DateTime.Now.AddMinutes(-2);
        }
        Run("wait 3");
        string screen = Screen();
        Assert.DoesNotContain("Bob's Game", screen);
        Assert.Contains("ActiveGames: text \"Ann's Game\\n\"", screen);
        // Splitting on the button text gives two parts only when Ann's button occurs exactly once,
        // so the game heard again is not listed twice.
        Assert.Equal(2, screen.Split("Ann's Game: button").Length);
        Assert.Single(Get<FindGames>("ClientNetworkDiscovery").GetLocalServers());
        Assert.Empty(exceptions);
    }

    [Fact]
    public void NextNeedsAChosenGameKeepsItsAddressAndBackGoesHome()
    {
        FindGames("Ann's Game");
        // Next with no game chosen shows the address error and stays on the list scene.
        Run("tap Next");
        Assert.Contains("NoAddressError", Screen());
        Assert.Equal("JoinServer_UI", SceneName());
        Run("tap Ann's Game", "tap Next");
        Assert.Equal("Join_UI", SceneName());
        // The chosen game's address is copied into GameSettings for the join scene.
        Assert.Equal("127.0.0.2", Get<GameSettings>("NetworkManager").address);
        // Going back to the list and returning clears the choice, so Next shows the error again.
        Run("tap Back", "wait 1", "tap Next");
        Assert.Contains("NoAddressError", Screen());
        Run("tap Back");
        Assert.Equal("Home_UI", SceneName());
        Assert.Empty(exceptions);
    }

    [Fact]
    public void JoinConnectsToTheChosenGameAndOpensTheTable()
    {
        FindGames("Ann's Game");
        Run("tap Ann's Game", "tap Next", "tap Green", "type NameField Kim", "tap Join");
        Assert.Equal("physics", SceneName());
        // The network manager connects to the chosen game's address as a client, not a discovery
        // server; Green is the third colour.
        Assert.Equal("127.0.0.2", NetworkManager.singleton.networkAddress);
        Assert.False(Get<NetworkDiscovery>("NetworkManager").isServer);
        Assert.Equal("Kim", Player.localPlayer.username);
        Assert.Equal(Scenes.Colours[2], Player.localPlayer.color);
        Assert.Empty(exceptions);
    }

    [Fact]
    public void JoinRefusesAMissingNameOrColourAndBackSavesThem()
    {
        FindGames("Ann's Game");
        // Join with no name or colour shows both warnings and stays put; Back then still saves
        // what was entered before returning to the list.
        Run("tap Ann's Game", "tap Next", "tap Join");
        string screen = Screen();
        Assert.Contains("NoNameEntered", screen);
        Assert.Contains("NoColourSelected", screen);
        Assert.Equal("Join_UI", SceneName());
        Run("tap Green", "type NameField Kim", "tap Back");
        Assert.Equal("JoinServer_UI", SceneName());
        Assert.Equal("Kim", PlayerPrefs.GetString("playerName"));
        Assert.Equal(Scenes.Colours[2], ColorStringConverter.StringToColor(PlayerPrefs.GetString("playerColor")));
        Assert.Empty(exceptions);
    }

    [Fact]
    public void JoiningAGameThatHasGoneReturnsToTheList()
    {
        FindGames("Ann's Game");
        Run("tap Ann's Game", "tap Next", "tap Green", "type NameField Kim");
        // The advertised game stops between choosing it and joining, so joining falls back to the
        // list with no local player and the empty-list message.
        NetworkDiscovery.StopOtherDevice("127.0.0.2");
        Run("tap Join");
        Assert.Equal("JoinServer_UI", SceneName());
        Assert.Null(Player.localPlayer);
        Assert.Contains("No active games", Screen());
        Assert.Empty(exceptions);
    }
}
