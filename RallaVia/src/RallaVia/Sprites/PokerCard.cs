using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using AEMobile.Android.GameFramework.XNA.Graphics;
using AEMobile.Android.GameFramework.Sprite;


namespace RallaVia.Sprites
{
    /// <summary>
    /// A card with a number and a suit, drawn at its texture's full size.
    /// </summary>
    public class PokerCard : SingleAutomaticSprite
    {
        private int number;

        public int Number
        {
            get { return number; }
            set { number = value; }
        }
        private PokerSuit suit;

        public PokerSuit Suit
        {
            get { return suit; }
            set { suit = value; }
        }
       /// <summary>
       /// Initializes a new instance of the <see cref="PokerCard"/> class.
       /// </summary>
       /// <param name="background">The background.</param>
        public PokerCard(Texture2D background)
        {
            this.Texture = background;
        }

        /// <summary>
        /// Updates this instance.
        /// </summary>
        public override void Update(TimeSpan elapsedTime, TimeSpan totalTime)
        {
            base.Update(elapsedTime, totalTime);
        }

        /// <summary>
        /// Draws the specified sprite batch.
        /// </summary>
        /// <param name="spriteBatch">The sprite batch.</param>
        /// <param name="elapsedTime">The elapsed time.</param>
        /// <param name="totalTime">The total time.</param>
        public override void Draw(AESpriteBatch spriteBatch, TimeSpan elapsedTime, TimeSpan totalTime)
        {
            if (Visible)
            {
                // Uses the position field, not the Position property. It draws at the top-left
                // with no rotation, scale or tint.
                spriteBatch.Draw(Texture, new Rectangle((int)position.X, (int)position.Y, Texture.Width, Texture.Height), new Rectangle(0, 0, Texture.Width, Texture.Height), Color.White, 0, Vector2.Zero, SpriteEffects.None, 1);
            }
        }
    }
}
