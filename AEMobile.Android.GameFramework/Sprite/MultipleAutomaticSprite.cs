/*
 * Draws the same sprite once per entry in Positions by setting the inherited position before each
 * base draw and putting the sprite's own position back afterwards.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using AEMobile.Android.GameFramework.XNA.Graphics;

namespace AEMobile.Android.GameFramework.Sprite
{
    /// <summary>One sprite drawn at each of several positions.</summary>
    public class MultipleAutomaticSprite : Sprite
    {
        public List<Vector2> Positions { get; } = new List<Vector2>();

        public override void Draw(AESpriteBatch spriteBatch, TimeSpan elapsedTime, TimeSpan totalTime)
        {
            Vector2 own = position;
            // With an empty Positions list nothing is drawn.
            foreach (Vector2 at in Positions)
            {
                position = at;
                base.Draw(spriteBatch, elapsedTime, totalTime);
            }
            position = own;
        }
    }
}
