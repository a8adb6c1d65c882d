using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace AEMobile.Android.GameFramework
{
    public static class GameFrameworkExtensions
    {
        /// <summary>Runs configure on obj and returns obj, so a new object can be set up inside an expression.</summary>
        public static T Set<T>(this T obj, System.Action<T> configure)
        {
            configure(obj);
            return obj;
        }

        /// <summary>A texture of the given size filled with color.</summary>
        public static Texture2D ToTexture2D(this Color color, GraphicsDevice device, int width, int height)
        {
            Color[] data = new Color[width * height];
            for (int i = 0; i < data.Length; i++)
            {
                data[i] = color;
            }
            Texture2D texture = new Texture2D(device, width, height);
            texture.SetData(data);
            return texture;
        }
    }
}
