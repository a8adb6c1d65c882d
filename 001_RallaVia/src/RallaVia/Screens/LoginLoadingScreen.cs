using Android.Content; 
using AEMobile.Android.GameFramework;
using AEMobile.Android.GameFramework.UI;
using AEMobile.Android.GameFramework.UI.Control;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using AEMobile.Android.GameFramework.XNA.Graphics;

namespace RallaVia.Screens
{
    /// <summary>
    /// Holds no state and no behaviour.
    /// </summary>
    public class LoginLoadingScreen
    {
       public LoginLoadingScreen()
        {
        }
    }
}
