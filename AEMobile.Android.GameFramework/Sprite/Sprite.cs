/*
 * Draws a Texture as one cell of a grid-shaped sheet and moves to the next cell as time passes;
 * touch goes through UIElement's Follow, whose states become Pressed and Released events. Update
 * walks the cells left to right, then on to the next row, wrapping at the end of the sheet. Draw
 * cuts the current cell out of the texture, using the whole texture when FrameSize is zero, and
 * Measure gives layout that same size.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input.Touch;
using AEMobile.Android.GameFramework.UI;
using AEMobile.Android.GameFramework.XNA.Graphics;

namespace AEMobile.Android.GameFramework.Sprite
{
    /// <summary>
    /// A picture, or one frame of a sprite sheet of SheetSize frames of FrameSize each, that steps to the next
    /// frame every TimeSpanPerFrame. It raises Pressed and Released like a button.
    /// </summary>
    public class Sprite : UIElement
    {
        private Point currentFrame;
        private TimeSpan sinceLastFrame;

        public event EventHandler<TouchEventArgs> Pressed;

        public event EventHandler<TouchEventArgs> Released;

        public Texture2D Texture { get; set; }

        public Color TintColor { get; set; } = Color.White;

        public Point FrameSize { get; set; }

        public Point SheetSize { get; set; } = new Point(1, 1);

        public Point CurrentFrame
        {
            get { return currentFrame; }
            set { currentFrame = value; }
        }

        public TimeSpan TimeSpanPerFrame { get; set; }

        public override void Update(TimeSpan elapsedTime, TimeSpan totalTime)
        {
            // A non-positive frame time or a one-cell sheet means a still picture; the check also
            // keeps the loop below from spinning forever on a zero step.
            if (TimeSpanPerFrame <= TimeSpan.Zero || SheetSize.X * SheetSize.Y <= 1)
            {
                return;
            }
            // Leftover time carries over, so one long frame can pass several cells: with 100 ms
            // per cell and 250 ms elapsed, two cells pass and 50 ms remain.
            for (sinceLastFrame += elapsedTime; sinceLastFrame >= TimeSpanPerFrame; sinceLastFrame -= TimeSpanPerFrame)
            {
                if (++currentFrame.X >= SheetSize.X)
                {
                    currentFrame.X = 0;
                    // For a 4x2 sheet the order is (0,0) to (3,0), then (0,1) to (3,1), then back
                    // to (0,0).
                    currentFrame.Y = (currentFrame.Y + 1) % SheetSize.Y;
                }
            }
        }

        public override void Draw(AESpriteBatch spriteBatch, TimeSpan elapsedTime, TimeSpan totalTime)
        {
            if (Texture == null)
            {
                return;
            }
            // A zero FrameSize treats the texture as one frame, so the source rectangle is the
            // whole texture.
            Point frame = FrameSize == Point.Zero ? new Point(Texture.Width, Texture.Height) : FrameSize;
            Rectangle source = new Rectangle(currentFrame.X * frame.X, currentFrame.Y * frame.Y, frame.X, frame.Y);
            // Opacity is clamped before it scales the tint, so the alpha stays between 0 and 1.
            spriteBatch.Draw(Texture, position, source, TintColor * MathHelper.Clamp(Opacity, 0f, 1f), rotation, Origin, Scale,
                SpriteEffects.None, 0f);
        }

        internal override Vector2 Measure()
        {
            if (FrameSize != Point.Zero)
            {
                return new Vector2(FrameSize.X, FrameSize.Y);
            }
            return Texture == null ? Vector2.Zero : new Vector2(Texture.Width, Texture.Height);
        }

        internal override bool HandleTouch(TouchLocation touch, Vector2 point, TouchEventArgs args)
        {
            TouchLocationState? state = Follow(touch, point);
            if (state == TouchLocationState.Pressed && Pressed != null)
            {
                Pressed(this, args);
            }
            if (state == TouchLocationState.Released && Released != null)
            {
                Released(this, args);
            }
            // Moved also returns true, although no event fires for it.
            return state == TouchLocationState.Pressed || state == TouchLocationState.Released || state == TouchLocationState.Moved;
        }
    }
}
