namespace RallaVia.Tests.Game
{
    using System;
    using Microsoft.Xna.Framework;
    using Xunit;

    public class HitTestTests
    {
        [Fact]
        public void IsPointInRectangle_TakesATouchAtTheCentre_AndKeepsTheSideOfATurnedRectangle()
        {
            Vector2 centre = new Vector2(240, 400);
            Assert.True(Config.isPointInRectangle(centre, 0, 100, 20, centre));
            // A 100 x 20 bar turned 45 degrees: a point down and to the right lies along it, one up and to the right across it.
            float turn = (float)(Math.PI / 4);
            Assert.True(Config.isPointInRectangle(centre, turn, 100, 20, centre + new Vector2(30, 30)));
            Assert.False(Config.isPointInRectangle(centre, turn, 100, 20, centre + new Vector2(30, -30)));
        }
    }
}
