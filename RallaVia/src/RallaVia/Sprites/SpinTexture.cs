/*
 * A single-frame user sprite covering its whole texture, placed at a position and tagged with a
 * string id kept in a public field.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using AEMobile.Android.GameFramework.Sprite;

namespace RallaVia.Sprites
{
   class SpinTexture:UserSprite
    {
       public String id;
        public SpinTexture(Texture2D texture,Vector2 position,String id)
        {
            this.id = id;
           Texture = texture;
            FrameSize = new Point(Texture.Width, Texture.Height);
            CurrentFrame = new Point(0, 0);
            SheetSize = new Point(1, 1);
            Position = position;
        }
    }
}
