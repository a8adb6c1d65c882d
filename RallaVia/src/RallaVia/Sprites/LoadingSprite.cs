/*
 * Draws the top-left FrameSize region of its texture at Position in plain white when Visible, with
 * no rotation, scale or tint and without calling the base Draw.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using AEMobile.Android.GameFramework.Sprite;

namespace RallaVia.Sprites
{
    class LoadingSprite : SingleAutomaticSprite
    {
        public override void Draw(AEMobile.Android.GameFramework.XNA.Graphics.AESpriteBatch spriteBatch, TimeSpan elapsedTime, TimeSpan totalTime)
        {
            if (Visible)
            {
                spriteBatch.Draw(this.Texture, this.Position, new Rectangle(0, 0, this.FrameSize.X, this.FrameSize.Y), Color.White);
            }
        }
    }
}
