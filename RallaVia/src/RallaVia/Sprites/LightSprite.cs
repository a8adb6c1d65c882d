/*
 * A single-frame sprite covering a whole texture, placed at a point and turned by whole degrees
 * converted to radians, so 90 becomes about 1.571.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using AEMobile.Android.GameFramework.Sprite;

namespace RallaVia.Sprites
{
    class LightSprite:SingleAutomaticSprite
    {
        public LightSprite()
        {

        }
        public LightSprite(Texture2D name, int degree, Vector2 position)
        {
            Texture = name;
            FrameSize = new Point(Texture.Width, Texture.Height);
            CurrentFrame = new Point(0, 0);
            SheetSize = new Point(1, 1);
            Rotation = MathHelper.ToRadians(degree);
            Position = position;
        }

    }
}
