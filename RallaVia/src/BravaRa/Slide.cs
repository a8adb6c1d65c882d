/*
 * A plain data holder for one slide: its index, names, starting position, width and height,
 * display text, picture URL and texture, and a selection flag. It has no behavior of its own.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace BravaRa
{
    public class Slide
    {
        public int Index { get; set; }
        public string Name { get; set; }
        public Vector2 IntialPosition { get; set; }
        public int SlideWidth { get; set; }
        public int SlideHeight { get; set; }
        public string DisplayName { get; set; }
        public string DisplayName_Show { get; set; }
        public string Pic_Url { get; set; }
        public LogicTexture2D WebTexture2D_Pic { get; set; }
        public Boolean IsSelected { get; set; }
    }
}
