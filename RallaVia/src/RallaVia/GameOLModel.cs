/*
 * Distinguishes online from local operation using two enumeration values.
 */
namespace RallaVia
{
    public enum GameOLModel
    {
        Online,
        Local
    }
}
