/*
 * Enumerates three distinct result values that a login outcome can take.
 */
namespace BravaRa
{
    public enum LoginResult
    {
        Success,
        Failed,
        BadAccessToken
    }
}
