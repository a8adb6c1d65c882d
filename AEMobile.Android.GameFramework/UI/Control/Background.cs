/*
 * Fills the element's box with Image tinted by Color or, when Image is null, with a shared 1x1
 * white texture stretched over the box and tinted to a solid Color rectangle. Measure reports the
 * image's size, or zero with no image.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using AEMobile.Android.GameFramework.XNA.Graphics;

namespace AEMobile.Android.GameFramework.UI.Control
{
    /// <summary>A picture tinted by Color, or without one a Width by Height rectangle filled with Color.</summary>
    public class Background : UIElement
    {
        /// <summary>
        /// One white pixel shared by every Background, created on first need.
        /// </summary>
        private static Texture2D blank;

        public Texture2D Image { get; set; }

        public Color Color { get; set; } = Color.White;

        public override void Draw(AESpriteBatch spriteBatch, TimeSpan elapsedTime, TimeSpan totalTime)
        {
            Texture2D picture = Image;
            if (picture == null)
            {
                // Rebuilt when it has been disposed or belongs to a different graphics device than
                // the batch being drawn.
                if (blank == null || blank.IsDisposed || blank.GraphicsDevice != spriteBatch.GraphicsDevice)
                {
                    blank = Color.White.ToTexture2D(spriteBatch.GraphicsDevice, 1, 1);
                }
                picture = blank;
            }
            if (Width > 0 && Height > 0)
            {
                DrawTexture(spriteBatch, picture, Color);
            }
        }

        internal override Vector2 Measure()
        {
            return Image == null ? Vector2.Zero : new Vector2(Image.Width, Image.Height);
        }
    }
}
