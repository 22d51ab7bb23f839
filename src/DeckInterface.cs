/// <summary>
/// Contract for a pile of cards: check if it is empty, draw a card, add a card.
/// </summary>
interface DeckInterface {
    bool IsEmpty();
    Card Draw();
    void Add(Card card);
}
