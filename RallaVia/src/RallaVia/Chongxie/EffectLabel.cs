/*
 * Animates a label frame by frame from its Draw override, applying each enabled effect before the
 * base label draws. The int starEffect runs a staged sequence: 1 spins and grows toward scale 2, 2
 * keeps spinning through a short hold, and 3 spins faster, shrinks to 1 and glides to finalPositin
 * before setting 0. Separate flags add an ease to effectScale, a gravity fall that can wrap to the
 * top, and a move-and-shrink that hides the label on arrival.
 */
using System;
using AEMobile.Android.GameFramework.UI.Control;
using Microsoft.Xna.Framework;
using AEMobile.Android.GameFramework.XNA.Graphics;

namespace RallaVia.Chongxie
{
    class EffectLabel : Label
    {
        public int starEffect;
        public Vector2 zhongjianPosition;
        public Vector2 finalPositin;
        public float finalRotation;
        public bool isBigToSmall;

        public float zhongjianTiliuTime = 0.2f;

        public float effectScale = 1;

        public bool isluoGold;
        public float a1 = 5000;//重力加速度
        float v0;//下洛初速度

        public bool isXunHuanLuoGold;

        public bool isYidongXiaoShiEffect ;//被点击后，屏幕移动效果
        public Vector2 EndYidongPosition = new Vector2(0,0);//最后的终点位置，用于判断是否达到目标
        public float endYidongScale = 0.2f;

        public override void Draw(AESpriteBatch spriteBatch, TimeSpan elapsedTime, TimeSpan totalTime)
        {
            switch (starEffect)
            {
                case 1: 
                    Rotation += 0.1f;
                    // SmoothStep with amount 0.2 weights the target by 0.2²·(3−2·0.2) = 0.104, so
                    // each frame closes about 10% of the gap: scale 1 becomes 1.104. The stage
                    // ends once within 0.1 of 2.
                    Scale = MathHelper.SmoothStep(Scale, 2f, 0.2f);
                    if (Math.Abs(Scale - 2f) < 0.1)
                    {
                        starEffect = 2;
                    }
                    break;
                case 2: 
					Rotation += 0.1f;
					// Counts the hold down in elapsed seconds; it is reset to 0.2 so a later run
					// holds again.
					zhongjianTiliuTime -= (float)elapsedTime.TotalSeconds;
					if (zhongjianTiliuTime <= 0)
					{
						starEffect = 3;
						zhongjianTiliuTime = 0.2f;
					}
					break;
				case 3:
					Rotation += 0.2f;//用于消失上浮的旋转速度
					Scale = MathHelper.SmoothStep(Scale, 1f, 0.2f);
					// Dividing by 0.2 moves the label at five times the remaining gap per second;
					// a 0.02 s frame covers 10% of the gap.
					Position += (finalPositin - Position) / 0.2f * (float)elapsedTime.TotalSeconds;
					if (Math.Pow(Math.Pow(finalPositin.Y - Position.Y, 2) + Math.Pow((double)(finalPositin.X - Position.X), 2), 0.5) < 10)
					{
						Position = finalPositin;
						starEffect = 2;
						Rotation = finalRotation;
						Scale = 1;
						starEffect = 0;

					}
					break;
            }
            if (isBigToSmall)
            {
                Scale = MathHelper.SmoothStep(Scale, effectScale, 0.2f);
                if (Math.Abs(Scale - effectScale) < 0.05f)
                {
                    this.Scale = effectScale;
                    isBigToSmall = false;
                }
            }
            if (isluoGold)
            {
                // Speed grows by a1 per second and position by speed times frame time: one 0.02 s
                // frame from rest gives speed 100 and a 2-unit drop.
                v0 += (float)elapsedTime.TotalSeconds * a1;
                Position += new Vector2(0, v0 * (float)elapsedTime.TotalSeconds);
                if (Position.Y > 900)
                {
                    if (isXunHuanLuoGold == true)
                    {
                        v0 = 0f;
                        Position = new Vector2(Position.X, -50);
                    }
                    else
                    {
                        isluoGold = false;
                        v0 = 0f;
                        Position = new Vector2(Position.X, -50);
                    }
                }

            }

            if (isYidongXiaoShiEffect)
            {
                Scale = MathHelper.SmoothStep(Scale, endYidongScale, 0.2f);
                // Uses a fixed 0.033 instead of elapsedTime, so each call closes 16.5% of the gap
                // however long the frame took.
                Position += (EndYidongPosition - Position) / 0.2f * 0.033f;
                if (Math.Pow(Math.Pow(EndYidongPosition.Y - Position.Y, 2) + Math.Pow((double)(EndYidongPosition.X - Position.X), 2), 0.5) < 10)
                {
                    Position = EndYidongPosition;
                    this.Visible = false;
                }
            }

           
        
            base.Draw(spriteBatch, elapsedTime, totalTime);
        }
    }
}
