/*
 * A single-frame sprite whose texture is loaded by name from the Textures content folder and
 * placed at a given position; the frame covers the whole texture.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using AEMobile.Android.GameFramework.Sprite;

namespace RallaVia.Sprites
{
    class LineTexture : SingleAutomaticSprite
    {
        public LineTexture(ContentManager content, string name, Vector2 position)
        {
            Position = position;
            Texture = content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("Textures\\" + name);
            FrameSize = new Point(Texture.Width, Texture.Height);
            CurrentFrame = new Point(0, 0);
            SheetSize = new Point(1, 1);
        }
    }
}
