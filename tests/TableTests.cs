/*
 * Exercises the card table after hosting a game: dealing by each setup, drawing, flipping,
 * dragging and rotating cards, the hand area below the border, ownership locks, field sort order
 * and the deck factory. Host seeds saved preferences, such as setup and deck type, then starts a
 * game as Sam with Red. Cards collects every on-screen GameCard, and Draw double taps the deck and
 * returns the new card. Code gives the name used in tap and drag commands, so most tests chain
 * these helpers. The deck factory test works on plain Deck objects without hosting.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Networking;
using Xunit;

public class TableTests : GameTest
{
    void Host(params string[] savedPrefs)
    {
        Start(savedPrefs);
        Run("tap NewGame", "tap Red", "type NameField Sam", "tap Start");
    }

    static List<GameCard> Cards()
    {
        return Commands.Screen().Select(go => go.GetComponent<GameCard>()).Where(c => c != null).ToList();
    }

    /// <summary>Double taps the deck; the card drawn, or null.</summary>
    GameCard Draw()
    {
        // Comparing counts before and after the double tap tells a draw from an empty deck: 24
        // before and 24 after returns null.
        int before = Cards().Count;
        Run("tap Deck", "tap Deck");
        List<GameCard> cards = Cards();
        // The newly drawn card is taken to be the last entry that Cards returns.
        return cards.Count > before ? cards.Last() : null;
    }

    static string Code(GameCard card) { return Commands.Code(card); }

    static Vector3 At(GameCard card) { return card.transform.position; }

    static List<string> DrawAll(Deck deck)
    {
        List<string> codes = new List<string>();
        // Draws until null, recording each card as suit plus face value, such as "H12", and leaves
        // the deck empty.
        for (Card card = deck.Draw(); card != null; card = deck.Draw()) codes.Add(card.suit + card.faceValue);
        return codes;
    }

    [Fact]
    public void KingsCupDealsFiftyTwoFaceDownInACircleOfRadius185()
    {
        // King's Cup with a euchre deck type still deals 52 distinct cards, so the dealt set does
        // not follow the deck type.
        Host("setup\tstring\tsetup_kingscup", "decktype\tstring\tdecktype_euchre");
        List<GameCard> cards = Cards();
        Assert.Equal(52, cards.Select(Code).Distinct().Count());
        Assert.All(cards, c => Assert.False(c.shown));
        // Every card lies 1.85 from the origin, the first straight above at (0, 1.85), and the
        // deck shows its empty sprite afterwards.
        Assert.All(cards, c => Assert.Equal(1.85f, At(c).magnitude, 2));
        Assert.All(cards, c => Assert.Equal("Field", c.sortingLayerName));
        Assert.Equal(new Vector3(0, 1.85f, 0), At(cards[0]));
        Assert.Contains("Deck: sprite deck_empty", Screen());
        Assert.Empty(exceptions);
    }

    [Fact]
    public void RideTheBusDealsFifteenFaceDownIntoThePyramid()
    {
        Host("setup\tstring\tsetup_ridethebus");
        List<GameCard> cards = Cards();
        Assert.Equal(15, cards.Count);
        Assert.All(cards, c => Assert.False(c.shown));
        // Row heights step by 1.35 from -2.5 to 2.9 and hold 5, 4, 3, 2 and 1 cards; distinct x/y
        // pairs show that no two cards share a spot.
        float[] rows = { -2.5f, -1.15f, 0.2f, 1.55f, 2.9f };
        Assert.Equal(new[] { 5, 4, 3, 2, 1 }, rows.Select(y => cards.Count(c => Mathf.Abs(At(c).y - y) < 0.01f)));
        Assert.Equal(15, cards.Select(c => At(c).x + " " + At(c).y).Distinct().Count());
        Assert.Contains("Deck: sprite cardback_default", Screen());
        Assert.Empty(exceptions);
    }

    [Theory]
    [InlineData(true, 52)]
    [InlineData(false, 15)]
    public void ASetupDealsOnceTheDeckHasSpawned(bool kingsCup, int dealt)
    {
        Host();
        GameSetupController setups = Get<GameSetupController>("GameSetupController");
        GameObject deck = Commands.Find("Deck");
        // With the deck inactive, the instantiated setup deals nothing; once the deck is active
        // again, it deals its full count, 52 for King's Cup or 15 for Ride the Bus.
        deck.SetActive(false);
        Object.Instantiate(kingsCup ? setups.kingsCup : setups.ridethebus);
        Run("wait 1");
        Assert.Empty(Cards());
        deck.SetActive(true);
        Run("wait 1");
        Assert.Equal(dealt, Cards().Count);
        Assert.Empty(exceptions);
    }

    [Fact]
    public void DefaultSetupDealsNothingAndAEuchreDeckDrawsOutToTheEmptySpriteUntilACardReturns()
    {
        Host("decktype\tstring\tdecktype_euchre");
        Assert.Empty(Cards());
        // A euchre deck yields exactly 24 draws, all faces 1 and 9 to 13, and the 25th returns
        // null with the empty sprite and no DeckTop.
        for (int i = 0; i < 24; i++) Assert.NotNull(Draw());
        Assert.Null(Draw());
        List<string> codes = Cards().Select(Code).ToList();
        Assert.Equal(24, codes.Distinct().Count());
        Assert.All(Cards(), c => Assert.Contains(c.faceValue, new[] { 1, 9, 10, 11, 12, 13 }));
        string screen = Screen();
        Assert.Contains("Deck: sprite deck_empty", screen);
        Assert.DoesNotContain("DeckTop", screen);

        // Returning the fourth card brings back DeckTop, and the next draw yields that same card.
        GameCard back = Cards()[3];
        Player.ReturnCardToDeck(Commands.Find("Deck"), back.gameObject);
        Run("wait 0.1");
        Assert.Equal(23, Cards().Count);
        Assert.Contains("DeckTop", Screen());
        Assert.Equal(codes[3], Code(Draw()));
        Assert.Empty(exceptions);
    }

    [Fact]
    public void DoubleTapDrawsACardWithTheReturnSoundAndADeckDragCarriesIt()
    {
        Host();
        // Two taps a second apart draw nothing and make no sound; a third tap right after the
        // second draws one face-down card at the deck's position with the return sound.
        Assert.DoesNotContain("sound", Said("tap Deck", "wait 1", "tap Deck"));
        Assert.Empty(Cards());
        string said = Said("tap Deck");
        GameCard card = Assert.Single(Cards());
        Assert.Contains("sound return_card", said);
        Assert.False(card.shown);
        Assert.Equal(Commands.Find("Deck").transform.position, At(card));
        // A further single tap draws nothing, and dragging from the deck carries the drawn card to
        // (1, -1) while the deck stays at (0, 1.5).
        Run("tap Deck");
        Assert.Single(Cards());
        Run("drag Deck 1 -1");
        Assert.Equal(new Vector3(1, -1, 0), At(card));
        Assert.Equal(new Vector3(0, 1.5f, 0), Commands.Find("Deck").transform.position);
        Assert.Empty(exceptions);
    }

    [Fact]
    public void APrivateDrawNeedsTheDeckAndGivesTheDrawerTheCard()
    {
        Host();
        GameDeck deck = Get<GameDeck>("Deck");
        // Before the deck is dragged, the private draw deals nothing; after a drag onto the deck's
        // own spot, the same call deals a card owned by the local player, who holds authority over
        // it.
        deck.PerformDrawPrivateCard();
        Run("wait 0.1");
        Assert.Empty(Cards());
        Run("drag Deck 0 1.5");
        deck.PerformDrawPrivateCard();
        Run("wait 0.1");
        GameCard card = Assert.Single(Cards());
        Assert.Equal(Player.localPlayer.GetComponent<NetworkIdentity>(), card.ownership.owner);
        Assert.True(card.GetComponent<NetworkIdentity>().hasAuthority);
        Assert.True(card.ownership.Owned());
        Assert.Empty(exceptions);
    }

    [Fact]
    public void TappingACardFlipsItWithTheFlipSound()
    {
        Host();
        GameCard card = Draw();
        // Each tap toggles the face and plays the flip sound; the screen line reads "card up"
        // while the card is face up.
        Assert.Contains("sound flip_card", Said("tap " + Code(card)));
        Assert.True(card.shown);
        Assert.Contains(Code(card) + ": card up", Screen());
        Assert.Contains("sound flip_card", Said("tap " + Code(card)));
        Assert.False(card.shown);
        Assert.Empty(exceptions);
    }

    [Fact]
    public void DragMovesACardAndATwoFingerTwistRotatesIt()
    {
        Host();
        GameCard card = Draw();
        // Dragging keeps a field card on the Field layer, and a 30 degree twist changes only its z
        // rotation, not its position or face.
        Run("drag " + Code(card) + " 1 -1");
        Assert.Equal(new Vector3(1, -1, 0), At(card));
        Assert.Equal("Field", card.sortingLayerName);
        Run("rotate " + Code(card) + " 30");
        Assert.Equal(30f, card.transform.eulerAngles.z, 3);
        Assert.Equal(new Vector3(1, -1, 0), At(card));
        Assert.False(card.shown);
        Assert.Empty(exceptions);
    }

    [Fact]
    public void NetworkLockKeepsACardHeldByAnotherPlayerFromBeingTaken()
    {
        Host();
        Run("player Ann");
        GameCard card = Draw();
        NetworkLock hold = card.ownership;
        // Claim and Release switch the lock between claimable and owned for the local player.
        Assert.True(hold.Claimable());
        Assert.True(hold.Claim());
        Assert.True(hold.Owned());
        Assert.False(hold.Claimable());
        hold.Release();
        Assert.True(hold.Claimable());
        Assert.False(hold.Owned());

        Player ann = Get<Player>("Ann");
        NetworkIdentity annId = ann.GetComponent<NetworkIdentity>();
        // With Ann holding authority, locking for this player's own id leaves the card claimable,
        // while locking for Ann's id makes her the owner.
        ann.CmdClaimAuthority(card.GetComponent<NetworkIdentity>().netId, annId);
        hold.CmdLock(hold.myId);
        Assert.True(hold.Claimable());
        hold.CmdLock(annId);
        Assert.Equal(annId, hold.owner);

        // While Ann owns the card, tapping and dragging play no sound and neither flip nor move
        // it, and Claim fails; the claim, lock, unlock and release that follow still leave Ann as
        // owner.
        Assert.DoesNotContain("sound", Said("tap " + Code(card), "drag " + Code(card) + " 1 -1"));
        Assert.False(card.shown);
        Assert.Equal(new Vector3(0, 1.5f, 0), At(card));
        Assert.False(hold.Claim());
        Player.ClaimAuthority(card.gameObject);
        hold.CmdLock(hold.myId);
        hold.CmdUnLock();
        hold.Release();
        Assert.Equal(annId, hold.owner);
        Assert.Empty(exceptions);
    }

    [Fact]
    public void ACardDroppedBelowTheBorderJoinsTheHandFaceUpAndCanBeRearrangedOrDraggedOut()
    {
        Host();
        GameCard[] hand = new GameCard[3];
        for (int i = 0; i < 3; i++)
        {
            hand[i] = Draw();
            // Dropping at y -4 is below the border, so each card joins the hand face up on the
            // Hand layer, the first at (0, -4.2).
            Run("drag " + Code(hand[i]) + " 0 -4");
        }
        Assert.All(hand, c => Assert.True(c.shown));
        Assert.All(hand, c => Assert.Equal("Hand", c.sortingLayerName));
        Assert.Equal(new Vector3(0, -4.2f, 0), At(hand[0]));
        Assert.Equal(3, Player.localPlayer.handCount);

        // Dropping the third hand card on the centre slot gives it order 0 and pushes the first
        // card to -1, while its previous layer stays Hand.
        Run("drag " + Code(hand[2]) + " 0 -4.2");
        Assert.Equal("Hand", hand[2].oldSortingLayer);
        Assert.Equal(0, hand[2].sortingOrder);
        Assert.Equal(new Vector3(0, -4.2f, 0), At(hand[2]));
        Assert.Equal(-1, hand[0].sortingOrder);

        GameCard field = Draw();
        // Dragging a hand card onto the field puts it back on the Field layer above the card
        // already there, and the hand count drops to 2.
        Run("drag " + Code(field) + " 1 1", "drag " + Code(hand[0]) + " -1 1");
        Assert.Equal("Field", hand[0].sortingLayerName);
        Assert.Equal(new Vector3(-1, 1, 0), At(hand[0]));
        Assert.True(hand[0].sortingOrder > field.sortingOrder);
        Assert.Equal(2, Player.localPlayer.handCount);
        Assert.Empty(exceptions);
    }

    [Fact]
    public void HandSlotsAlternate01Minus12Minus2AndRemovingACardClosesTheGap()
    {
        Host();
        List<GameCard> hand = new List<GameCard>();
        for (int i = 0; i < 5; i++)
        {
            hand.Add(Draw());
            Run("drag " + Code(hand[i]) + " 0 -4");
        }
        // Slots fill in the order 0, 1, -1, 2, -2, and a card's x is 0.35 times its order, so slot
        // -2 sits at x -0.7, with y -4.4, z -2 and a 4 degree tilt.
        Assert.Equal(new[] { 0, 1, -1, 2, -2 }, hand.Select(c => c.sortingOrder));
        Assert.Equal(new Vector3(-0.7f, -4.4f, -2), At(hand[4]));
        Assert.Equal(4f, hand[4].transform.eulerAngles.z, 3);

        // Removing the first card closes the gap on the negative side only: orders 1, -1, 2, -2
        // become 1, 0, 2, -1, and each x still follows the 0.35 rule.
        Run("drag " + Code(hand[0]) + " 0 0");
        hand.RemoveAt(0);
        Assert.Equal(new[] { 1, 0, 2, -1 }, hand.Select(c => c.sortingOrder));
        Assert.All(hand, c => Assert.Equal(0.35f * c.sortingOrder, At(c).x, 3));
        Assert.Equal(4, Player.localPlayer.handCount);
    }

    [Fact]
    public void EachFieldOrderReadAdvancesTheCounterByFour()
    {
        Host();
        // Each read of fieldSortingOrder adds 4 and returns the new value, so two reads give 4
        // then 8, while currFieldSortingOrder shows 8 without advancing.
        int first = FieldSort.field.fieldSortingOrder;
        int second = FieldSort.field.fieldSortingOrder;
        Assert.Equal(4, first);
        Assert.Equal(8, second);
        Assert.Equal(8, FieldSort.field.currFieldSortingOrder);
    }

    [Fact]
    public void DeckFactoryBuildsEachDeckAfreshAndDrawEmptiesItThenGivesNull()
    {
        // Each factory call builds a new deck, so a second standard deck again yields 52; suits C,
        // D, H and S each hold faces 1 to 13, and the jokers are coded J0 and J1.
        GameDeckFactory factory = GameDeckFactory.GetInstance();
        List<string> standard = DrawAll(factory.GetStandardDeck());
        Assert.Equal(52, standard.Distinct().Count());
        foreach (string suit in new[] { "C", "D", "H", "S" })
        {
            Assert.Equal(Enumerable.Range(1, 13), standard.Where(c => c.StartsWith(suit)).Select(c => int.Parse(c.Substring(1))).OrderBy(v => v));
        }
        Assert.Equal(52, DrawAll(factory.GetStandardDeck()).Count);
        List<string> euchre = DrawAll(factory.GetEuchreDeck());
        Assert.Equal(24, euchre.Distinct().Count());
        Assert.All(euchre, c => Assert.Contains(int.Parse(c.Substring(1)), new[] { 1, 9, 10, 11, 12, 13 }));
        List<string> jokers = DrawAll(factory.GetStandardDeckWithJokers());
        Assert.Equal(54, jokers.Distinct().Count());
        Assert.Contains("J0", jokers);
        Assert.Contains("J1", jokers);
        Assert.Empty(DrawAll(factory.GetEmptyDeck()));
        Assert.Equal(new[] { "S1" }, DrawAll(factory.GetSingleCardDeck()));
        Assert.Equal(new[] { "H1", "S1" }, DrawAll(factory.GetTwoCardDeck()).OrderBy(c => c));

        // Drawing the single card leaves the deck empty and further draws return null; Add puts a
        // card back, and the next draw returns that same instance.
        Deck deck = factory.GetSingleCardDeck();
        Assert.NotNull(deck.Draw());
        Assert.True(deck.IsEmpty());
        Assert.Null(deck.Draw());
        Card card = new Card("H", 12);
        deck.Add(card);
        Assert.False(deck.IsEmpty());
        Assert.Same(card, deck.Draw());
    }
}
