/*
 * A sprite that falls under constant acceleration, can spin, and is drawn centred on its Position.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using AEMobile.Android.GameFramework.Sprite;
using AEMobile.Android.GameFramework.XNA.Graphics;

namespace RallaVia.Sprites
{
    class AwardSprite : Sprite
    {
        Vector2 speed = new Vector2(0.0f, 10.0f);
        float g = float.MinValue;
        float v0;

        public float G
        {
            get
            {
                // float.MinValue marks g as unset, and the first read makes it 3500.
                if (g.Equals(float.MinValue))
                {
                    g = 3500f;
                }
                return g;
            }
        }
        float kaishiXuanzhuanPosition;
        private bool isYidong;

        public bool IsYidong
        {
            get { return isYidong; }
            set { isYidong = value; }
        }
        private bool isXuanZhuan;

        public bool IsXuanZhuan
        {
            get { return isXuanZhuan; }
            set { isXuanZhuan = value; }
        }

        public override void Update(TimeSpan elapsedTime, TimeSpan totalTime)
        {
            if (isYidong)
            {
                // Velocity, then position, each scaled by the milliseconds component of
                // elapsedTime; a 16 ms step from rest gives v0 = 56 and moves Y by about 0.9. A
                // step of a second or more counts only its remainder.
                v0 += G * elapsedTime.Milliseconds / 1000f;
                Position = new Vector2(Position.X, Position.Y + v0 * elapsedTime.Milliseconds / 1000f);
            }
            if (isXuanZhuan)
            {
                if (Position.Y >= kaishiXuanzhuanPosition)
                {
                    // Adds 0.05 radians per Update, so the spin rate follows the frame rate.
                    Rotation = Rotation + 0.05f;
                }
            }
            base.Update(elapsedTime, totalTime);
        }

        public override void Draw(AESpriteBatch spriteBatch, TimeSpan elapsedTime, TimeSpan totalTime)
        {

            // The destination is the full texture size at Position with the origin at its centre,
            // so Position is the centre and rotation turns about it.
            spriteBatch.Draw(Texture, new Rectangle((int)Position.X, (int)Position.Y, Texture.Width, Texture.Height), new Rectangle(0, 0, Texture.Width, Texture.Height), Color.White,
               Rotation, new Vector2(Texture.Width/2, Texture.Height/2), SpriteEffects.None, 1f);
        }
    }
}
