/*
 * Adds two timed effects to a numeric label, run from Draw each frame. One pops the scale to 1.3
 * for NumberResumeTime seconds and restores it. The other moves the displayed integer toward a
 * target by at most unitNumber every numberChangeEffectTime seconds until changeNumber is used up.
 * When the text changes and right alignment is on, the label shifts so its right edge stays at
 * rightPosition.
 */
using System;
using AEMobile.Android.GameFramework.UI.Control;
using Microsoft.Xna.Framework;
using AEMobile.Android.GameFramework.XNA.Graphics;

namespace RallaVia.Chongxie
{
	class LabelEffectForNumber:Label
    {
        public float NumberResumeTime = 0.1f;

        public bool isNumberBig;

        public bool isRightPosition = true;
        public Vector2 rightPosition = Vector2.Zero;

        public bool isChangeText;

        public bool isNumberChangeEffect;
        /// <summary>
        /// Seconds gathered since the last counting step; reset to 0 at each step.
        /// </summary>
        private float numberChangeEffectTimeDingzhi;
        public int unitNumber = 1000;
        public int changeNumber = 10000;
        public float numberChangeEffectTime = 0.1f;
        

        public override void Draw(AESpriteBatch spriteBatch, TimeSpan elapsedTime, TimeSpan totalTime)
        {
            if (isNumberBig)
            {
                Scale = 1.3f;
                NumberResumeTime -= (float)elapsedTime.TotalSeconds;
                if (NumberResumeTime <= 0)
                {
                    Scale = 1;
                    NumberResumeTime = 0.1f;
                    isNumberBig = false;
                }
            }

            if (isNumberChangeEffect)
            {
                numberChangeEffectTimeDingzhi += (float)elapsedTime.TotalSeconds;

                if (numberChangeEffectTimeDingzhi >= numberChangeEffectTime)
                {
                    numberChangeEffectTimeDingzhi = 0;

                    if (changeNumber > 0)
                    {
                        int step = Math.Min(unitNumber, changeNumber);
                        // Text must hold an integer, since int.Parse throws otherwise. Example:
                        // changeNumber 2500 with unitNumber 1000 adds 1000, 1000, then 500 over
                        // three ticks.
                        Text = (int.Parse(Text) + step).ToString();
                        // changeNumber is counted down by unitNumber each tick; the last step is
                        // limited to what remains, so it reaches zero and counting stops.
                        changeNumber -= step;
                        isChangeText = true;
                    }
                    else if (changeNumber < 0)
                    {
                        // A negative changeNumber counts down the same way: -1500 with unit 1000
                        // subtracts 1000, then 500.
                        int step = Math.Min(unitNumber, -changeNumber);
                        Text = (int.Parse(Text) - step).ToString();
                        changeNumber += step;
                        isChangeText = true;
                    }
                    if (changeNumber == 0)
                    {
                        isNumberChangeEffect = false;
                    }
                }
            }

            if (isRightPosition && isChangeText)
            {
                
                // Subtracting the measured width makes the text end at rightPosition: x 400 with a
                // 60-wide string puts the label at x 340. It runs only after a counted change, so
                // text set elsewhere needs isChangeText set to be realigned.
                Position = rightPosition - new Vector2(Font.MeasureString(Text).X, 0);
                isChangeText = false;
            }

            

            base.Draw(spriteBatch, elapsedTime, totalTime);
        }
    }
}
