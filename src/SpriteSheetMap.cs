/*
 * Maps a card's suit and face value to a numbered cell of a sprite sheet and builds each cell's
 * sprite on first request, caching it in a 60-slot array indexed by that number.
 */
using System;
using UnityEngine;

[Serializable]
public class SpriteSheetMap : UnityEngine.Object
{
    public Texture2D sheet;
    public int width;
    public int height;
    public int rows;
    public int columns;

    private Sprite[] loadedSprites;

    public SpriteSheetMap(Texture2D sheet, int width, int height, int columns)
    {
        this.sheet = sheet;
        this.width = width;
        this.height = height;
        this.columns = columns;
        this.loadedSprites = new Sprite[60];
    }

    /// <summary>
    /// Numbers cells from 1: clubs 1 to 13, diamonds 14 to 26, hearts 27 to 39, spades 40 to 52;
    /// suit J gives 53 plus face value, F gives 55, and null or unknown suits fall back to 1.
    /// Hearts 5 is 2*13+4+1 = 31.
    /// </summary>
    private int map(string suit, int faceValue)
    {
        string[] suits = new string[] {"C", "D", "H", "S"};
        int suitLength = 13;

        if (suit == null)
            return 1;

        if (suit.Equals("F"))
            return 55;

        if (suit.Equals("J"))
            return 53 + faceValue;

        int suitIndex = Array.IndexOf(suits, suit);
        if (suitIndex != -1)
        {
            return (suitIndex * suitLength) + (faceValue - 1) + 1;
        }

        return 1; // Something has unexpectedly failed.
    }

    public Sprite GetSprite(Card card)
    {
        return GetSprite(card.suit, card.faceValue);
    }

    /**
     * Checks the loaded sprites to see if the sprite that corresponds to the given suit and face value is stored already.
     */
    public Sprite GetSprite(string suit, int faceValue)
    {
        int index = map(suit, faceValue);
        if (loadedSprites[index] == null)
        {
            Vector2 cords = CoordinateMap(index);
            loadedSprites[index] = Sprite.Create(sheet, new Rect(cords.x, cords.y, width, height), new Vector2(0.5f, 0.5f));
        }

        return loadedSprites[index];
    }

    private Vector2 CoordinateMap(int index)
    {
        // Turns the 1-based cell number into row and column, counting rows down from the texture's
        // top since texture y starts at the bottom; with 13 columns, cell 31 becomes row 2, column
        // 4.
        index -= 1;
        int row = index / columns;
        int column = (index) % columns;
        return new Vector2(column * width, sheet.height - (row + 1) * height);
    }
}
