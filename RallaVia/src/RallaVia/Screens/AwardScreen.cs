/*
 * Plays a big-award celebration. A background chosen by type pops in from scale 0.2, overshoots to
 * 1.4 and settles near 1, while 100 icons placed above the layout are set moving one at a time.
 * LoadContent loads the background and the type's icon textures, builds the sprites, and starts
 * the "bigaward" sound effect when the shared "IsPlaySounds" state is true. Update releases the
 * icons and drives the scale animation. After 7 seconds it shrinks the background to 0.1, then
 * exits and stops the sound; the back key does the same immediately.
 */
using System;
using System.ComponentModel;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;
using Microsoft.Xna.Framework.Media;

using AEMobile.Android.GameFramework;
using AEMobile.Android.GameFramework.UI;
using AEMobile.Android.GameFramework.UI.Control;

using RallaVia.Sprites;

namespace RallaVia.Screens
{
    public class AwardScreen : GameScreen
    {
        Layer backgroundLayer = new Layer() { ZIndex = 1 };
        Layer labelLayer = new Layer() { ZIndex = 2 };
        Texture2D background_texture;
        Texture2D[] sprite_texture;

        AwardSprite[] sprite;

        /// <summary>
        /// Chooses the textures: 1 uses three icons, 2 and 3 use four. For any other value
        /// sprite_texture is never assigned and the sprites get no texture or position.
        /// </summary>
        int type = 1;
        int spriteTotalNumber = 100;
        int tolalNumber;
        /// <summary>
        /// Seconds before the closing shrink begins.
        /// </summary>
        float overTime = 7f;
        float yibotime = 0.05f;//切换所有动画间隔时间
        /// <summary>
        /// Starts at -1 so the first icon is released after about 1.05 s (1 s plus yibotime).
        /// </summary>
        float currentTime = -1;
        /// <summary>
        /// Incremented before each release, so the first icon set moving is sprite[2] and the last
        /// is sprite[99]. Since at most one release happens per frame, the 98 releases take at
        /// least about 4.9 s.
        /// </summary>
        int boshu = 1;
        int isBackgroundFangda = 1;//背景的放大
        string machineName = "Classic";
        /// <summary>
        /// Chance threshold for IsXuanZhuan: the flag is set when GetRandomNumber(0, 100) returns
        /// less than this value.
        /// </summary>
        int xuanzhuanGailv = 100;

        int positionMin = 30;
        int positionMax = 450;
        
        bool isAutoCamera = true;
        float autoCameraTime = 5;

        public AwardScreen(int type, string machineName)
        {
            Orientation = DisplayOrientation.Portrait;
            this.type = type;
            this.machineName = machineName;

            // Tap gestures are enabled for this screen.
            EnabledGestures = GestureType.Tap;
        }

        protected override void LoadContent()
        {
            AddChild(backgroundLayer);
            AddChild(labelLayer);

            BackKeyPressed += new EventHandler<CancelEventArgs>(AwardScreen_BackKeyPressed);

            sprite = new AwardSprite[spriteTotalNumber];

            // The background path comes from the type, e.g. type 2 loads
            // "Textures\Award\2_background".
            background_texture = LoadSync<Texture2D>("background_texture", "Textures\\Award\\" + type.ToString() + "_background");

            //加载飘下的图标
            switch (type)
            {
                case 1:
                    sprite_texture = new Texture2D[3];
                    for (int i = 0; i < 3; i++)
                    {
                        sprite_texture[i] = LoadSync<Texture2D>("sprite" + (i + 1).ToString(), "Textures\\Award\\" + type.ToString() + "_sprite_" + (i + 1).ToString());
                    }
                    break;
                case 2:
                    sprite_texture = new Texture2D[4];
                    for (int i = 0; i < 4; i++)
                    {
                        sprite_texture[i] = LoadSync<Texture2D>("sprite" + (i + 1).ToString(), "Textures\\Award\\" + type.ToString() + "_sprite_" + (i + 1).ToString());
                    }
                    break;
                case 3:
                    sprite_texture = new Texture2D[4];
                    // Only type 3 uses machine-specific icons. "vampire" and "magicring" load from
                    // a content folder named after the machine. Any other machine loads from
                    // MobanData.DynamicPath with an explicit .xnb name; for example, the default
                    // "Classic" gives DynamicPath + "Classic/3_sprite_Classic1.xnb" for the first
                    // icon.
                    if (machineName == "vampire" || machineName == "magicring")
                    {
                        for (int i = 0; i < 4; i++)
                        {
                            sprite_texture[i] = LoadSync<Texture2D>("sprite" + (i + 1).ToString(), "Textures/" + machineName + "/" + type.ToString() + "_sprite_" + machineName + (i + 1).ToString());
                        }
                    }
                    else
                    {
                        for (int i = 0; i < 4; i++)
                        {
                            sprite_texture[i] = LoadSync<Texture2D>("sprite" + (i + 1).ToString(), MobanData.DynamicPath + machineName + "/" + type.ToString() + "_sprite_" + machineName + (i + 1).ToString() + ".xnb");
                        }
                    }
                    break;
            }

            //背景动画
            backgroundLayer.AddChild(new Label()
            {
                Name = "background",
                Background = background_texture,
                Scale = 0.2f,
                Origin = new Vector2(background_texture.Width / 2, background_texture.Height / 2),
                Position = new Vector2(240, 300),
            });

            //sprite动画
            int rondomSprite;
            for (int i = 0; i < sprite.Length; i++)
            {
                sprite[i] = new AwardSprite();
                // Each type picks a texture index and a random x between positionMin and
                // positionMax at y -70. Type 2 uses the same weighted split as the jackpot icons:
                // below 50 gives 0, below 70 gives 1, below 90 gives 2, otherwise 3.
                switch (type)
                {
                    case 1:
                        rondomSprite = Config.GetRandomNumber(0, 3);
                        tolalNumber = Config.GetRandomNumber(positionMin, positionMax);
                        sprite[i].Texture = sprite_texture[rondomSprite];
                        sprite[i].Position = new Vector2(tolalNumber, -70f);
                        break;
                    case 2:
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
                        sprite[i].Texture = sprite_texture[rondomSprite];
                        tolalNumber = Config.GetRandomNumber(positionMin, positionMax);
                        sprite[i].Position = new Vector2(tolalNumber, -70f);
                        break;
                    case 3:
                        rondomSprite = Config.GetRandomNumber(0, 4);
                        sprite[i].Texture = sprite_texture[rondomSprite];
                        tolalNumber = Config.GetRandomNumber(positionMin, positionMax);
                        sprite[i].Position = new Vector2(tolalNumber, -70f);
                        break;
                }
                if (Config.GetRandomNumber(0,100) < xuanzhuanGailv)
                {
                    sprite[i].IsXuanZhuan = true;
                }
                
                labelLayer.AddChild(sprite[i]);
            }

            // The sound only starts when the shared "IsPlaySounds" state is true, but both exit
            // paths stop it regardless.
            if (AEMobile.Android.GameFramework.StateManager.Shared.Get<bool>("IsPlaySounds"))
            {
                AudioManager.Current.PlaySoundEffect("bigaward", true);
            }

            // The display transform is set before base.LoadContent runs.
            TransformMatrix = Config.MatrixDisplay;

            base.LoadContent();
        }

        public override void Update(TimeSpan elapsedTime, TimeSpan totalTime)
        {
            overTime -= (float)elapsedTime.TotalSeconds;


            // Seconds since the last release; it is compared with yibotime to pace the icons.
            currentTime += (float)elapsedTime.TotalSeconds;

            if (currentTime >= yibotime)
            {

                if (currentTime >= yibotime)
                {
                    boshu++;
                    // sprite[boshu] is in range only while boshu is below spriteTotalNumber (100).
                    // After the last release currentTime is no longer reset, so this block runs
                    // every frame and only boshu keeps growing.
                    if (boshu < spriteTotalNumber)
                    {
                        tolalNumber = 0;
                        sprite[boshu].IsYidong = true;
                        currentTime = 0;
                    }
                }

            }
            // Intro pulse, stepped per frame: from 0.2 the scale gains 0.06 per frame for about 20
            // frames until it reaches 1.4. It then loses 0.05 per frame until it is no longer
            // above 1, which takes about 8 frames. Phase 2 never ends, so it keeps running during
            // the closing shrink.
            switch (isBackgroundFangda)
            {
                case 1:
                    if (backgroundLayer.GetChild<Label>("background").Scale < 1.4f)
                    {
                        backgroundLayer.GetChild<Label>("background").Scale += 0.06f;
                    }
                    else
                    {
                        isBackgroundFangda = 2;
                    }
                    break;
                case 2:
                    if (backgroundLayer.GetChild<Label>("background").Scale > 1f)
                    {
                        backgroundLayer.GetChild<Label>("background").Scale -= 0.05f;
                    }
                    break;
            }

            if (overTime < 0)
            {
                // After overTime runs out the background shrinks by 0.05 per frame, or 0.1 while
                // the phase 2 branch above also applies. Once the scale is 0.1 or less the screen
                // exits and the sound is stopped.
                if (backgroundLayer.GetChild<Label>("background").Scale > 0.1f)
                {
                    backgroundLayer.GetChild<Label>("background").Scale -= 0.05f;
                }
                else
                {
                    ExitScreen();
                    AudioManager.Current.StopSoundEffect("bigaward");
                }
            }

            base.Update(elapsedTime, totalTime);
        }

        private void AwardScreen_BackKeyPressed(object sender, CancelEventArgs e)
        {
            // Leaves immediately, skipping the closing shrink, and stops the "bigaward" sound.
            ExitScreen();
            AudioManager.Current.StopSoundEffect("bigaward");
        }
    }
}
