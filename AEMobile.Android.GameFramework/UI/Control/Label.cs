/*
 * Draws an optional background picture stretched to the element's box, then the text over it
 * through TextDrawing with no padding. Measure gives the natural size that Width and Height fall
 * back to when they are not set.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using AEMobile.Android.GameFramework.XNA.Graphics;

namespace AEMobile.Android.GameFramework.UI.Control
{
    /// <summary>A text, a picture stretched to Width by Height, or both (the text over the picture).</summary>
    public class Label : UIElement
    {
        public string Text { get; set; }

        public SpriteFont Font { get; set; }

        public Color Color { get; set; } = Color.White;

        public Texture2D Background { get; set; }

        public AlignmentType Alignment { get; set; }

        public override void Draw(AESpriteBatch spriteBatch, TimeSpan elapsedTime, TimeSpan totalTime)
        {
            if (Background != null)
            {
                // The picture is always tinted white, so Color tints only the text; DrawTexture
                // still applies Opacity.
                DrawTexture(spriteBatch, Background, Color.White);
            }
            TextDrawing.Draw(spriteBatch, this, Font, Text, Color, Alignment, 0, 0);
        }

        internal override Vector2 Measure()
        {
            if (Background != null)
            {
                // The picture's size wins over the text's, so a label with a background measures
                // to the picture even when its text is wider.
                return new Vector2(Background.Width, Background.Height);
            }
            // With no font or an empty text the size is zero, which matches TextDrawing drawing
            // nothing in that case.
            return Font == null || string.IsNullOrEmpty(Text) ? Vector2.Zero : Font.MeasureString(Text);
        }
    }
}
