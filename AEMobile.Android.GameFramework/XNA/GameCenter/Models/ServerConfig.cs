using System.Collections.Generic;

namespace AEMobile.Android.GameFramework.XNA.GameCenter.Models
{
    /// <summary>The list of game servers, read with XmlSerializer and kept in the StateManager.</summary>
    public class ServerConfig
    {
        public List<Server> Servers { get; set; }
    }
}
