/*
 * Enumerates the four playing-card suits as plain enumeration values.
 */
namespace RallaVia.Sprites
{
    public enum PokerSuit
    {
        Spades,
        Hearts,
        Club,
        Diamond
    }
}
