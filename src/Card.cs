/// <summary>
/// A playing card: suit "C", "D", "H" or "S", "J" for a joker, "F" for the extra face; faceValue
/// runs 1 to 13 with the ace as 1.
/// </summary>
public class Card {
    public string suit;
    public int faceValue;

    public Card() {
    }

    public Card(string suit, int faceValue) {
        this.suit = suit;
        this.faceValue = faceValue;
    }

    public Card(int faceValue, string suit) : this(suit, faceValue) {
    }
}
