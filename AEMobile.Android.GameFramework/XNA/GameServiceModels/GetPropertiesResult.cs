/*
 * Wrapper for the Property list the game service returns.
 */
using System.Collections.Generic;

namespace AEMobile.Android.GameFramework.XNA.GameServiceModels
{
    public class GetPropertiesResult
    {
        public List<Property> Properties { get; set; }
    }
}
