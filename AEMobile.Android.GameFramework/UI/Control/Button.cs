/*
 * Draws Background, swapped for BackgroundOn while Selected, then Text placed by TextDrawing with
 * the alignment and padding. Touch goes through UIElement's Follow, and HandleTouch turns each
 * state it reports into the Selected flag and the Pressed or Released event.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input.Touch;
using AEMobile.Android.GameFramework.XNA.Graphics;

namespace AEMobile.Android.GameFramework.UI.Control
{
    /// <summary>
    /// A picture, with an optional text on it, that raises Pressed when a finger goes down on it and Released
    /// when that finger comes up on it. While Selected (held down) it shows BackgroundOn.
    /// </summary>
    public class Button : UIElement
    {
        public event EventHandler<TouchEventArgs> Pressed;

        public event EventHandler<TouchEventArgs> Released;

        public Texture2D Background { get; set; }

        public Texture2D BackgroundOn { get; set; }

        public string Text { get; set; }

        public SpriteFont Font { get; set; }

        public Color Color { get; set; } = Color.White;

        public AlignmentType Alignment { get; set; }

        public int PaddingLeft { get; set; }

        public int PaddingTop { get; set; }

        public bool Selected { get; set; }

        public override void Draw(AESpriteBatch spriteBatch, TimeSpan elapsedTime, TimeSpan totalTime)
        {
            // With no BackgroundOn a held button keeps showing Background.
            Texture2D picture = Selected && BackgroundOn != null ? BackgroundOn : Background;
            if (picture != null)
            {
                // The picture is drawn untinted; Color tints only the text.
                DrawTexture(spriteBatch, picture, Color.White);
            }
            TextDrawing.Draw(spriteBatch, this, Font, Text, Color, Alignment, PaddingLeft, PaddingTop);
        }

        internal override Vector2 Measure()
        {
            // Layout size comes from Background alone, so a text-only button measures zero.
            return Background == null ? Vector2.Zero : new Vector2(Background.Width, Background.Height);
        }

        internal override bool HandleTouch(TouchLocation touch, Vector2 point, TouchEventArgs args)
        {
            switch (Follow(touch, point))
            {
                case TouchLocationState.Pressed:
                    // Selected is set before Pressed fires, so handlers already see the button as
                    // held.
                    Selected = true;
                    if (Pressed != null)
                    {
                        Pressed(this, args);
                    }
                    return true;
                case TouchLocationState.Released:
                    // Cleared before Released fires, so handlers see the button as let go.
                    Selected = false;
                    if (Released != null)
                    {
                        Released(this, args);
                    }
                    return true;
                case TouchLocationState.Moved:
                    // A move keeps the held look and counts the touch as handled without raising
                    // an event.
                    return true;
                case TouchLocationState.Invalid:
                    // Invalid clears the held look without raising Released and leaves the touch
                    // unhandled.
                    Selected = false;
                    return false;
                default:
                    // Any other state, null included, is not treated as a touch on this button.
                    return false;
            }
        }
    }
}
