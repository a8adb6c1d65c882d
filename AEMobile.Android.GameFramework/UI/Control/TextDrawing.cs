/*
 * Works out where a control's text sits inside its box and draws it with the control's position,
 * rotation, scale and opacity. The padding is the default offset, and alignment replaces it on the
 * centred axes.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using AEMobile.Android.GameFramework.XNA.Graphics;

namespace AEMobile.Android.GameFramework.UI.Control
{
    /// <summary>Draws a control's text inside its Width by Height box, by its alignment and padding.</summary>
    internal static class TextDrawing
    {
        internal static void Draw(AESpriteBatch spriteBatch, UIElement control, SpriteFont font, string text, Color color,
            AlignmentType alignment, int paddingLeft, int paddingTop)
        {
            if (font == null || string.IsNullOrEmpty(text))
            {
                return;
            }
            Vector2 size = font.MeasureString(text);
            Vector2 box = new Vector2(control.Width, control.Height);
            Vector2 offset = new Vector2(paddingLeft, paddingTop);
            // Alignments with no case here keep the padding as the offset. For Center with a
            // 200x50 box and 80x20 text, the offset is (60,15) and both paddings are dropped. Text
            // wider than the box gives a negative offset, so it overhangs both sides equally.
            switch (alignment)
            {
                case AlignmentType.CenterTop:
                    offset.X = (box.X - size.X) / 2f;
                    break;
                case AlignmentType.CenterLeft:
                    offset.Y = (box.Y - size.Y) / 2f;
                    break;
                case AlignmentType.Center:
                    offset = (box - size) / 2f;
                    break;
                case AlignmentType.BottomLeft:
                    // Here paddingTop becomes a bottom margin, and X keeps paddingLeft.
                    offset.Y = box.Y - size.Y - paddingTop;
                    break;
            }
            // Subtracting offset from Origin moves the text right and down by offset, scaled and
            // rotated with the control.
            spriteBatch.DrawString(font, text, control.Position, color * control.Opacity, control.Rotation, control.Origin - offset,
                control.Scale, SpriteEffects.None, 0f);
        }
    }
}
