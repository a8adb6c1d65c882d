/*
 * Wraps a texture as a one-frame 1x1 sheet whose frame is the whole texture, and adds the given
 * point to the inherited Positions list.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using AEMobile.Android.GameFramework.Sprite;

namespace RallaVia.Sprites
{
    class ButtonCoverLayer : MultipleAutomaticSprite
    {
        public ButtonCoverLayer(Texture2D tt, Vector2 position1)
        {
            Texture = tt;
            Positions.Add(position1);
            FrameSize = new Point(Texture.Width, Texture.Height);
            CurrentFrame = new Point(0, 0);
            SheetSize = new Point(1, 1);
        }
    }
}
