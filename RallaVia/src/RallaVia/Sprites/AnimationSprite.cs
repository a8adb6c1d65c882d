/*
 * Plays a sprite-sheet animation: Update advances a 1-based frame counter on a timer, and Draw
 * cuts that frame from the texture, with cells read left to right, then top to bottom, in rows of
 * column cells.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using AEMobile.Android.GameFramework.XNA.Graphics;
using AEMobile.Android.GameFramework.Sprite;

namespace RallaVia.Sprites
{
    class AnimationSprite : SingleAutomaticSprite
    {
        private int currentIndex = 1;
        private int currentIndexTexture;
        public int CurrentIndex
        {
            get { return currentIndex; }
            set { currentIndex = value; }
        }
        public bool isReqChongFangIndex;
        public TimeSpan TimeSpanPerFrame { get; set; }

        private long timeSinceLastFrame = 0;
        public int maxIndex = 1;
        public int row = 1;
        public int column = 1;
        public bool isCircle = true;
        public bool isOver = false;
        public bool isIndex = true;
        public override void Update(TimeSpan elapsedTime, TimeSpan totalTime)
        {
            // Leftover ticks carry over instead of being reset, but at most one frame advances per
            // Update even when elapsedTime covers several.
            this.timeSinceLastFrame += elapsedTime.Ticks;
            if (this.timeSinceLastFrame >= TimeSpanPerFrame.Ticks)
            {
                this.timeSinceLastFrame -= TimeSpanPerFrame.Ticks;

                // After maxIndex, a looping animation restarts at 1; otherwise it stays on
                // maxIndex and isOver is set.
                if (currentIndex == maxIndex)
                {
                    if (isCircle)
                    {
                        currentIndex = 1;
                    }
                    else
                    {
                        isOver = true;
                    }
                }
                else
                {
                    this.currentIndex++;
                }
            }

            base.Update(elapsedTime, totalTime);
        }
        public override void Draw(AESpriteBatch spriteBatch, TimeSpan elapsedTime, TimeSpan totalTime)
        {
            if (Visible)
            {
                // While isReqChongFangIndex is true, the drawn frame stays at the last one copied,
                // although Update keeps advancing currentIndex.
                if (!isReqChongFangIndex)
                {
                    currentIndexTexture = currentIndex;
                }
                // Example: column 4 and frame 6 give cell (5 % 4, 5 / 4) = (1, 1), so the source
                // rectangle starts at (Width, Height).
                spriteBatch.Draw(Texture, Position, new Rectangle(Width * ((currentIndexTexture - 1) % column), Height*((currentIndexTexture - 1) / column), Width, Height), TintColor * MathHelper.Clamp(Opacity, 0, 1), Rotation, Origin, Scale, SpriteEffects.None, ZIndex * .01f);
            }
        }
    }
}
