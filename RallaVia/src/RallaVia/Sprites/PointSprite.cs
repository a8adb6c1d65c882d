/*
 * A disabled 5x5 single-frame sprite with no texture, placed at a position; collisionPictureID
 * starts as the text "null", not as a null reference.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using AEMobile.Android.GameFramework;
using AEMobile.Android.GameFramework.Sprite;

namespace RallaVia.Sprites
{
    class PointSprite:SingleAutomaticSprite
    {
        public string collisionPictureID="null";
        public PointSprite(BackgroundContentManager backgroundContentManager, Vector2 position)
        {
            Position = position;
            FrameSize = new Point(5, 5);
            CurrentFrame = new Point(0, 0);
            SheetSize = new Point(1, 1);
            Enabled = false;
            
        }
    }
}
