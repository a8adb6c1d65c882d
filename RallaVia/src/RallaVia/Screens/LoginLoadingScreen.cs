/*
 * Holds an empty class with only a default constructor and no state or behavior.
 */
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;

namespace RallaVia.Screens
{
    public class LoginLoadingScreen
    {
       public LoginLoadingScreen()
        {
        }
    }
}
