/*
 * A sprite drawn from its own background texture, Position and Scale, centred on Position; ID and
 * Texture_type are stored but not read by Draw.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using AEMobile.Android.GameFramework.Sprite;
using AEMobile.Android.GameFramework.XNA.Graphics;

namespace RallaVia.Sprites
{
    class JuanZhouSprite : SingleAutomaticSprite
    {
        private int id;

        public int ID
        {
            get { return id; }
            set { id = value; }
        }
        /// <summary>
        /// Declared here, Position and Scale hide the inherited members of the same names, and Draw
        /// reads only these.
        /// </summary>
        private Vector2 position;

        public Vector2 Position
        {
            get { return position; }
            set { position = value; }
        }
        private Texture2D background;

        public Texture2D Background
        {
            get { return background; }
            set { background = value; }
        }
        private float scale;

        public float Scale
        {
            get { return scale; }
            set { scale = value; }
        }
        private string texture_type = "normal";

        public string Texture_type
        {
            get { return texture_type; }
            set { texture_type = value; }
        }

        public override void Draw(AESpriteBatch spriteBatch, TimeSpan elapsedTime, TimeSpan totalTime)
        {
            // Only the height is scaled: a 200-pixel-high background at Scale 0.5 is drawn 100
            // high at full width. Scale starts at 0, so nothing shows until it is set.
            spriteBatch.Draw(background, new Rectangle((int)position.X, (int)position.Y, background.Width, (int)(background.Height*scale)), new Rectangle(0, 0, background.Width, background.Height), Color.White,
              0, new Vector2((float)(background.Width/2), (float)(background.Height/2)), SpriteEffects.None, 1f);
        }
    }
}
