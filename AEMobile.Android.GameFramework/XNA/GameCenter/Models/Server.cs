/*
 * A game server entry, holding only its host, listed in ServerConfig.
 */
namespace AEMobile.Android.GameFramework.XNA.GameCenter.Models
{
    public class Server
    {
        public string Host { get; set; }
    }
}
