/*
 * Shows a short portrait-mode win popup. For kind 1 it shows a flashing free-spin banner with the
 * spin count. For kind 2 it shows a flashing jackpot banner plus 100 icons released in pairs from
 * above the layout. LoadContent builds the labels and sprites and sets Config.xianshizhongjiang to
 * true. Update runs a 3-second countdown and swaps the banner between its two textures every 0.5
 * s; once the countdown ends it plays a fade (kind 1) or a grow-then-shrink pulse (kind 2), then
 * calls ExitScreen and clears the flag. The back key skips straight to the exit and also clears
 * the flag.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;
using Microsoft.Xna.Framework.Media;

using AEMobile.Android.GameFramework.UI;
using AEMobile.Android.GameFramework.UI.Control;

using RallaVia.Sprites;

namespace RallaVia.Screens
{
    public class AwardEffectScreen : GameScreen
    {
        /// <summary>
        /// Selects the effect: 1 builds the free-spin banner and count, 2 builds the jackpot banner
        /// and the falling icons. Both LoadContent and Update branch on this value, and any other
        /// value builds no labels at all.
        /// </summary>
        int winningKinds;
        /// <summary>
        /// Tracks which flash texture is showing; false means the first texture, so the first swap
        /// after 0.5 s switches to the second.
        /// </summary>
        bool isOne = false;

        Layer backgroundLayer = new Layer() { ZIndex = 1 };
        Layer fontLayer = new Layer() { ZIndex = 4 };
        Layer laberLayer = new Layer() { ZIndex = 3 };
        Layer spriteLayer = new Layer() { ZIndex = 2 };

        Texture2D freespin_flash_one_texture;
        Texture2D freespin_flash_two_texture;
        Texture2D jackpot_flash_one_texture;
        Texture2D jackpot_flash_two_texture;

        /// <summary>
        /// Seconds left before the exit animation starts; Update counts it down and sets isExit
        /// once it goes below zero.
        /// </summary>
        float time = 3;
        float flashTime = 0.5f;
        /// <summary>
        /// Opacity for the kind 1 fade. Each exit frame SmoothStep(0, n, 0.89) multiplies it by
        /// about 0.966 (3·0.89² − 2·0.89³), so starting from 1 it drops below 0.1 after about 68
        /// frames.
        /// </summary>
        float n = 1f;
        List<AwardSprite> sprite = new List<AwardSprite>();
        Texture2D[] sprite_texture = new Texture2D[4];
        int positionMin = 30;
        int positionMax = 450;
        /// <summary>
        /// Index of the pair of icons to release next. It is incremented before use, so the first
        /// release sets IsYidong on sprites 4 and 5, and the last, at boshu 49, on sprites 98 and
        /// 99.
        /// </summary>
        int boshu = 1;
        float yibotime = 0.02f;
        /// <summary>
        /// Starts equal to yibotime so the first kind 2 Update releases a pair at once.
        /// </summary>
        float currentTime = 0.02f;
        int spriteTolalNumebr = 100;
        int rondomSprite;
        int tolalNumber;
        /// <summary>
        /// Phase of the kind 2 exit pulse: 1 grows the banner, 2 shrinks it and then exits.
        /// </summary>
        int isBackgroundFangda = 1;
        int freespin;

        bool isExit = false;
        bool isAutoCamera = true;
        float autoCameraTime = 2f;

        public AwardEffectScreen(int winingKinds,int freespin)
        {
            Orientation = DisplayOrientation.Portrait;
            this.winningKinds = winingKinds;
            this.freespin = freespin;
        }

        protected override void LoadContent()
        {
            AddLayer(laberLayer);
            AddLayer(fontLayer);
            AddLayer(spriteLayer);

            if (winningKinds == 1)
            {
                time = 3f;
            }
            // Shared flag held true while this screen is up; every exit path in this class sets it
            // back to false.
            Config.xianshizhongjiang = true;
            
            freespin_flash_one_texture = LoadSync<Texture2D>("freespin_flash_one_texture", "Textures\\Win\\flash_freespin");
            freespin_flash_two_texture = LoadSync<Texture2D>("freespin_flash_two_texture", "Textures\\Win\\flash_freespin_two");

            jackpot_flash_one_texture = LoadSync<Texture2D>("jackpot_flash_one_texture", "Textures\\Win\\flash_jackpot");
            jackpot_flash_two_texture = LoadSync<Texture2D>("jackpot_flash_two_textur", "Textures\\Win\\flash_jackpot_two");

            //加载飘下的图标
            if (winningKinds == 2)
            {
                for (int i = 0; i < 4; i++)
                {
                    // Loads icon textures 1 to 4 into slots 0 to 3, e.g. slot 0 from
                    // "Textures\Award\2_sprite_1".
                    sprite_texture[i] = LoadSync<Texture2D>("sprite" + (i + 1).ToString(), "Textures\\Award\\2_sprite_" + (i + 1).ToString());
                }
            }

            BackKeyPressed += new EventHandler<CancelEventArgs>(AwardEffectScreen_BackKeyPressed);

            if (winningKinds == 1)
            {
                // The banner sits at (0, 60); Update finds it again by the name "FreeSpin" to swap
                // textures and fade it.
                laberLayer.AddChild(new Label()
                {
                    Name = "FreeSpin",
                    Position = new Vector2(0, 60),
                    Background = freespin_flash_one_texture
                });

                Vector2 position;
                // Two-digit counts start 9 px further left (213 instead of 222) to make room for
                // the extra digit.
                if (freespin > 9)
                {
                    position = new Vector2(213, 330);
                }
                else
                {
                    position = new Vector2(222, 330);
                }

                fontLayer.AddChild(new Label()
                {
                    Name = "Number",
                    Position = position,
                    Font = LoadSync<SpriteFont>("Font1", "Fonts\\Award_freespin_Font"),
                    Text = string.Format("{0}", freespin),
                    Color = new Color(255, 255, 255)
                });
            }
            else if (winningKinds == 2)
            {
                // Origin is the texture centre and Position adds half the texture size to (0, 60).
                // The banner therefore draws where a top-left-anchored label at (0, 60) would,
                // while the exit pulse scales it around its centre.
                laberLayer.AddChild(new Label() 
                { 
                    Name = "JackPot",
                    Position = new Vector2(jackpot_flash_one_texture.Width / 2, 60 + jackpot_flash_one_texture.Height / 2),
                    Background = jackpot_flash_one_texture,
                    Origin = new Vector2(jackpot_flash_one_texture.Width / 2, jackpot_flash_one_texture.Height / 2)
                });
            }

            //spriteLayer的动画
            #region Sprite的动画
            if (winningKinds == 2)
            {
                for (int i = 0; i < spriteTolalNumebr; i++)
                {
                    AwardSprite s = new AwardSprite();
                    // Weighted pick of one of the four icon textures: a roll below 50 gives 0,
                    // 50–69 gives 1, 70–89 gives 2 and anything else gives 3. For example, a roll
                    // of 75 picks texture 2.
                    rondomSprite = Config.GetRandomNumber(0, 100);

                    if (rondomSprite < 50)
                    {
                        rondomSprite = 0;
                    }
                    else if (rondomSprite < 70)
                    {
                        rondomSprite = 1;
                    }
                    else if (rondomSprite < 90)
                    {
                        rondomSprite = 2;
                    }
                    else
                    {
                        rondomSprite = 3;
                    }

                    s.Texture = sprite_texture[rondomSprite];

                    // Random x between positionMin and positionMax. The y of -70 starts each icon
                    // above the top of the layout until Update releases it.
                    tolalNumber = Config.GetRandomNumber(positionMin, positionMax);
                    s.Position = new Vector2(tolalNumber, -70f);
                    s.IsXuanZhuan = true;
                    sprite.Add(s);
                    spriteLayer.AddChild(sprite[i]);
                }
            }
            #endregion

            // The display transform is set before base.LoadContent runs.
            TransformMatrix = Config.MatrixDisplay;

            base.LoadContent();
        }

        public override void Update(TimeSpan elapsedTime, TimeSpan totalTime)
        {
            // Both timers count down in seconds from the frame's elapsed time.
            time -= (float)elapsedTime.TotalSeconds;

            //决定弹出界面的结束
            #region 决定弹出界面的结束

            flashTime -= (float)elapsedTime.TotalSeconds;
            if (time < 0)
            {
                isExit = true;
            }
            // Every 0.5 s the banner alternates between its two textures. The banner is looked up
            // by the Name given in LoadContent.
            if (flashTime < 0f)
            {
                if (winningKinds == 1)
                {
                    if (isOne)
                    {
                        laberLayer.GetChild<Label>("FreeSpin").Background = freespin_flash_one_texture;
                        flashTime = 0.5f;
                        isOne = false;
                    }
                    else
                    {
                        laberLayer.GetChild<Label>("FreeSpin").Background = freespin_flash_two_texture;
                        flashTime = 0.5f;
                        isOne = true;
                    }
                }
                else if (winningKinds == 2)
                {
                    if (isOne)
                    {
                        laberLayer.GetChild<Label>("JackPot").Background = jackpot_flash_one_texture;
                        flashTime = 0.5f;
                        isOne = false;
                    }
                    else
                    {
                        laberLayer.GetChild<Label>("JackPot").Background = jackpot_flash_two_texture;
                        flashTime = 0.5f;
                        isOne = true;
                    }
                }
            }

            if (isExit)
            {
                if (winningKinds == 1)
                {
                    // The fade is stepped per frame rather than per second, so its length follows
                    // the frame rate.
                    n = MathHelper.SmoothStep(0f, n, 0.89f);
                    laberLayer.GetChild<Label>("FreeSpin").Opacity = n;
                    fontLayer.GetChild<Label>("Number").Opacity = n;
                    // Once n falls below 0.1 the screen exits and the shared flag is cleared.
                    if (n < 0.1)
                    {
                        ExitScreen();
                        Config.xianshizhongjiang = false;
                    }
                }
                else if (winningKinds == 2)
                {
                    switch (isBackgroundFangda)
                    {
                        case 1:
                            // Grows by 0.1 per frame while the scale is at most 1.4, then switches
                            // to phase 2.
                            if (laberLayer.GetChild<Label>("JackPot").Scale <= 1.4f)
                            {
                                laberLayer.GetChild<Label>("JackPot").Scale += 0.1f;
                            }
                            else
                            {
                                isBackgroundFangda = 2;
                            }
                            break;
                        case 2:
                            // Shrinks by 0.1 per frame until the scale drops below 1, then exits
                            // and clears the flag.
                            if (laberLayer.GetChild<Label>("JackPot").Scale >= 1f)
                            {
                                laberLayer.GetChild<Label>("JackPot").Scale -= 0.1f;
                            }
                            else
                            {
                                ExitScreen();
                                Config.xianshizhongjiang = false;
                            }
                            break;
                    }
                }
            }
            #endregion

            if (winningKinds == 2)
            {
                // Only kind 2 has icons to release.
                currentTime += (float)elapsedTime.TotalSeconds;
                if (currentTime >= yibotime)
                {
                    boshu++;
                    // Releases pairs while boshu is below 50 (spriteTolalNumebr / 2). currentTime
                    // resets only on a release, so after the last pair boshu keeps rising each
                    // frame and nothing more is released.
                    if (boshu < spriteTolalNumebr / 2)
                    {
                        tolalNumber = 0;
                        sprite[boshu * 2].IsYidong = true;
                        sprite[boshu * 2 + 1].IsYidong = true;
                        currentTime = 0;
                    }
                }
            }
            base.Update(elapsedTime, totalTime);
        }

        private void AwardEffectScreen_BackKeyPressed(object sender, CancelEventArgs e)
        {
            // Leaves at once without the fade or pulse, but still clears the shared flag.
            ExitScreen();
            Config.xianshizhongjiang = false;
        }

    }
}
