/*
 * Checks single parts of the game: the sound toggles, the rating notice, card sprites from the
 * sheet, the glow, the card wire format, table copies, UITransition's checks before hosting or
 * joining, the ads, colour strings and the LAN server list. Most tests boot the game, drive it
 * with Commands lines, then compare the `show` printout or read components directly.
 */
using System;
using System.Globalization;
using Unity;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using Xunit;

public class PartsTests : GameTest
{
    string Since(int from) { return output.ToString().Substring(from); }

    [Fact]
    public void SoundUiTogglesMusicAndSoundAndSoundsStaySilentWhileOff()
    {
        Start();
        // Turns both settings off and then visits the Shop and comes back, so the Off state must
        // survive leaving the page.
        Run("tap Music", "tap Sound", "tap Shop", "tap Back");
        string screen = Screen();
        Assert.Contains("MusicOff: text", screen);
        Assert.Contains("SoundOff: text", screen);
        Assert.DoesNotContain("MusicOn", screen);
        Assert.DoesNotContain("SoundOn", screen);
        Assert.False(SoundManager.instance.isMusicEnabled());

        int from = output.GetStringBuilder().Length;
        SoundManager.instance.PlaySound(SoundManager.SoundIds.FLIP_CARD);
        Run("tap Sound", "tap Music");
        SoundManager.instance.PlaySound(SoundManager.SoundIds.FLIP_CARD);
        SoundManager.instance.PlaySound(SoundManager.SoundIds.RETURN_CARD);
        // The flip played while sound was off prints nothing; turning music back on prints 'sound
        // music', and then each later sound prints its own line.
        Assert.Equal("sound music\nsound flip_card\nsound return_card\n", Since(from));
        Assert.Contains("MusicOn: text", Screen());
        Assert.Empty(exceptions);
    }

    [Fact]
    public void RateOpensTheStorePageAndTheNoticeComesAfterSixSeconds()
    {
        Start();
        // Five seconds after Rate the notice is not shown yet; 1.5 more seconds take it past the
        // six-second mark.
        Run("tap Rate", "wait 5");
        Assert.Contains("open market://details?id=com.melsavo.deckofcards\n", output.ToString());
        Assert.DoesNotContain("Notification:", Screen());
        Run("wait 1.5", "tap NotificationOpen");
        string screen = Screen();
        Assert.Contains("PopUp: text \"Thank you!\"", screen);
        Assert.DoesNotContain("Notification:", screen);

        // After a visit to the Shop and back, another 6.5 s wait and closing the notice, neither a
        // notice nor a pop-up may be left on screen.
        Run("tap Shop", "tap Back", "wait 6.5", "tap NotificationClose");
        screen = Screen();
        Assert.DoesNotContain("Notification:", screen);
        Assert.DoesNotContain("PopUp:", screen);
        Assert.Empty(exceptions);
    }

    [Fact]
    public void CardFacesComeFromTheirSheetCellsAndBacksFromTheChosenBack()
    {
        // Boots with cardback_vip saved as the chosen card back, so face-down cards must use that
        // sprite.
        Start("cardback\tstring\tcardback_vip");
        Run("scene Scenes/SpriteMapping");
        Assert.Equal(55, Get<SetupSpriteMapping>("SetupSpriteMapping").cards.Count);
        string screen = Screen();
        Assert.Contains("H12: card up at (11.00, -3.00)", screen);
        Assert.Contains("F0: card up at (2.00, -6.00)", screen);
        Rect h12 = Get<GameCard>("H12").renderer.sprite.rect, c1 = Get<GameCard>("C1").renderer.sprite.rect;
        Rect j1 = Get<GameCard>("J1").renderer.sprite.rect, f0 = Get<GameCard>("F0").renderer.sprite.rect;
        // The expected rects step 100 in x per face value (C1 at 0, H12 at 1100, S13 at 1200) and
        // give each suit its own row, 136 high (S at 136, H at 272, C at 544).
        Assert.Equal(new[] { 1100f, 272f, 0f, 544f, 100f, 0f, 200f, 0f }, new[] { h12.x, h12.y, c1.x, c1.y, j1.x, j1.y, f0.x, f0.y });

        // A card built by the factory outside the mapping scene gets its suit and value from its
        // code once the engine has run.
        GameCard king = GameCardFactory.GetInstance().GetCard("S13").GetComponent<GameCard>();
        Engine.RunUntilIdle();
        Assert.Equal("S", king.suit);
        Assert.Equal(13, king.faceValue);
        Assert.Equal("cardback_vip", king.renderer.sprite.name);
        Assert.Equal(1200f, king.faceUp.rect.x);
        Assert.Equal(136f, king.faceUp.rect.y);
        // Outside a game the card prefab's NetworkLock and HandBehaviour find no local player.
        Assert.DoesNotContain(exceptions, e => e.Contains("GameCard") || e.Contains("SpriteSheetMap") || e.Contains("SetupSpriteMapping"));
    }

    [Fact]
    public void GlowColourAndVisibilityShowOnTheCard()
    {
        Start();
        // Hosts a game as Sam and draws one card with a double tap on the deck.
        Run("tap NewGame", "tap Red", "type NameField Sam", "tap Start", "tap Deck", "tap Deck");
        GameObject card = UnityEngine.Object.FindObjectsOfType<GameCard>()[0].gameObject;
        Player.SetGlowColor(card, new Color(0, 0, 1));
        Player.SetVisibility(card, true);
        Engine.RunUntilIdle();
        Assert.Contains(" glow RGBA(0.000, 0.000, 1.000, 1.000)\n", Screen());
        Run("drag " + Commands.Code(card.GetComponent<GameCard>()) + " 0 -4");
        SpriteRenderer face = card.GetComponent<GameCard>().renderer, glow = card.GetComponent<GlowBehaviour>().glow;
        // Once the card is dragged down to y -4, its glow sits on the Hand layer, one sorting
        // order below the face.
        Assert.Equal("Hand " + (face.sortingOrder - 1), glow.sortingLayerName + " " + glow.sortingOrder);
        Player.SetVisibility(card, false);
        Engine.RunUntilIdle();
        Assert.DoesNotContain(" glow ", Screen());
        Assert.Empty(exceptions);
    }

    [Fact]
    public void CardsReadBackFromTheWireAsWritten()
    {
        // Two cards written one after the other must come back in the same order from a reader
        // over the same writer.
        NetworkWriter writer = new NetworkWriter();
        GeneratedNetworkCode._WriteCard_None(writer, new Card("H", 12));
        GeneratedNetworkCode._WriteCard_None(writer, new Card("J", 1));
        NetworkReader reader = new NetworkReader(writer);
        Card first = GeneratedNetworkCode._ReadCard_None(reader), second = GeneratedNetworkCode._ReadCard_None(reader);
        Assert.Equal("H12 J1", first.suit + first.faceValue + " " + second.suit + second.faceValue);
    }

    [Fact]
    public void TableManagerPlacesCopiesOfItsDeckAndHand()
    {
        Start();
        GameObject hand = new GameObject("TableHand", typeof(Hand));
        // The deck, hand and deckPos are all set before RunUntilIdle lets the table act on them.
        TableManager table = new GameObject("Table").AddComponent<TableManager>();
        table.deck = new Deck();
        table.hand = hand.GetComponent<Hand>();
        table.deckPos = new Vector3(1, 2, 0);
        Engine.RunUntilIdle();
        // The table places a clone named TableHand(Clone), which is a separate object from the
        // given hand and holds no items.
        Hand copy = Get<Hand>("TableHand(Clone)");
        Assert.NotSame(hand, copy.gameObject);
        Assert.Empty(copy.Items());
        Assert.Empty(exceptions);
    }

    /// <summary>
    /// Builds a UITransition over a scene's own fields, with one object serving as both a field and
    /// its section; DontDestroyOnLoad keeps it through the scene changes the tests make.
    /// </summary>
    static UITransition Transition(GameObject nameField, GameObject colours, GameObject noName, GameObject noColour)
    {
        UITransition ui = new GameObject("UITransition").AddComponent<UITransition>();
        ui.nameField = ui.nameSection = nameField;
        ui.pickColourScript = ui.colourSection = colours;
        ui.noNameEntered = noName;
        ui.noColourSelected = noColour;
        UnityEngine.Object.DontDestroyOnLoad(ui.gameObject);
        Engine.RunUntilIdle();
        return ui;
    }

    [Fact]
    public void UITransitionChecksAndHostsFromNewGame()
    {
        Start();
        Run("scene Scenes/New_UI");
        NewGameController game = Get<NewGameController>("NewGameController");
        UITransition ui = Transition(game.nameField, game.pickColourScript, game.noNameEntered, game.noColourSelected);
        ui.unableToStartHost = game.unableToStartHost;
        ui.NextScene("Scenes/physics");
        Engine.RunUntilIdle();
        Assert.True(ui.noNameEntered.activeInHierarchy);
        Assert.True(ui.noColourSelected.activeInHierarchy);

        Run("tap Red", "type NameField Sam");
        GameObject manager = NetworkManager.singleton.gameObject;
        // With the manager's object renamed, hosting fails: the scene stays New_UI and the
        // unable-to-host message shows. With the name restored, hosting loads physics with the
        // server and discovery running.
        manager.name = "Elsewhere";
        ui.NextScene("Scenes/physics");
        Engine.RunUntilIdle();
        Assert.Equal("New_UI", SceneManager.GetActiveScene().name);
        Assert.True(ui.unableToStartHost.activeInHierarchy);
        manager.name = "NetworkManager";
        ui.NextScene("Scenes/physics");
        Engine.RunUntilIdle();
        Assert.Equal("physics", SceneManager.GetActiveScene().name);
        Assert.True(NetworkServer.active);
        Assert.True(NetworkManager.singleton.GetComponent<NetworkDiscovery>().isServer);
        Assert.Empty(exceptions);
    }

    [Fact]
    public void UITransitionChecksAndJoinsFromJoinAndChangesPlainlyElsewhere()
    {
        Start();
        Run("scene Scenes/Join_UI");
        // The script looks for the server list here, though Join_UI holds none of its own.
        new GameObject("ClientNetworkDiscovery", typeof(FindGames));
        JoinGameController join = Get<JoinGameController>("JoinGameController");
        UITransition ui = Transition(join.nameField, join.pickColourScript, join.noNameEntered, join.noColourSelected);
        ui.NextScene("Scenes/physics");
        Engine.RunUntilIdle();
        Assert.True(ui.noNameEntered.activeInHierarchy);
        Assert.True(ui.noColourSelected.activeInHierarchy);

        Run("tap Red", "type NameField Bo");
        // With a name and colour but no game heard on the LAN, the scene stays Join_UI.
        ui.NextScene("Scenes/physics");
        Engine.RunUntilIdle();
        Assert.Equal("Join_UI", SceneManager.GetActiveScene().name);
        Run("lan Ann's Game", "wait 1");
        ui.NextScene("Scenes/physics");
        Engine.RunUntilIdle();
        Assert.Equal("physics", SceneManager.GetActiveScene().name);
        Assert.Equal("127.0.0.2", NetworkManager.singleton.networkAddress);
        Assert.True(NetworkServer.active);

        ui.NextScene("Scenes/Home_UI");
        Engine.RunUntilIdle();
        Assert.Equal("Home_UI", SceneManager.GetActiveScene().name);
        Assert.Empty(exceptions);
    }

    [Fact]
    public void AdsAreLoadedAndGivenUntilAdsAreRemoved()
    {
        Start();
        AdManager ads = AdManager.singleton;
        Assert.NotNull(ads.GetBanner());
        Assert.NotNull(ads.GetInterstitial());
        // Showing the interstitial uses it up until QueueInterstitial loads another.
        ads.GetInterstitial().Show();
        Assert.Null(ads.GetInterstitial());
        ads.QueueInterstitial();
        Assert.NotNull(ads.GetInterstitial());
        // With removeAds set, neither a banner nor an interstitial is given.
        ads.removeAds = true;
        Assert.Null(ads.GetBanner());
        Assert.Null(ads.GetInterstitial());
        Assert.Empty(exceptions);
    }

    [Fact]
    public void ColourRoundTripIsExactInAnyCulture()
    {
        // German culture writes decimals with a comma, yet 1/3 must still come back bit for bit.
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        Color colour = new Color(1 / 3f, 0.1f, 0.7f, 0.45f);
        Assert.Equal(colour, ColorStringConverter.StringToColor(ColorStringConverter.ColorToString(colour)));

        Start();
        // Leaving the colour page and coming back keeps the pick; Purple is entry 5 of
        // Scenes.Colours.
        Run("tap NewGame", "tap Purple", "tap Back", "tap NewGame");
        Assert.Equal(Scenes.Colours[5], Get<GetGlowColour>("ColourPicker").selectedColour);
        Assert.Empty(exceptions);
    }

    [Fact]
    public void TheServerListDropsAGameSilentForMinutesAndKeepsOneStillHeard()
    {
        LocalServer server = new LocalServer("127.0.0.2", "Ann's Game", DateTime.Now);
        // Servers are equal by address alone: the same address with another name and time is
        // equal, and another address is not.
        Assert.True(server.Equals(new LocalServer("127.0.0.2", "Other", DateTime.MinValue)));
        Assert.False(server.Equals(new LocalServer("127.0.0.3", "Ann's Game", DateTime.Now)));

        Start();
        // Two LAN games are announced, and three seconds on the join page let both be listed.
        Run("lan Ann's Game", "lan Bob's Game", "tap JoinGame", "wait 3");
        FindGames games = Get<FindGames>("ClientNetworkDiscovery");
        Assert.Equal(2, games.GetLocalServers().Length);
        // Both entries are backdated five minutes and Ann's device stops; within 1.5 s Ann's game
        // is dropped, while Bob's, still announcing, stays.
        foreach (LocalServer s in games.GetLocalServers()) s.lastContact = DateTime.Now.AddMinutes(-5);
        NetworkDiscovery.StopOtherDevice("127.0.0.2");
        Run("wait 1.5");
        LocalServer[] left = games.GetLocalServers();
        Assert.Single(left);
        Assert.Equal("Bob's Game", left[0].name);
        Assert.DoesNotContain("Ann's Game", Screen());
        Assert.Empty(exceptions);
    }
}
