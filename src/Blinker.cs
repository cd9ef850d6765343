/*
 * Runs a looping eye-blink animation on one sprite as a timed state machine that Update advances
 * once per frame. After a first two-second wait, the sprite is shown with the blink1 texture,
 * switched to blink2, switched back to blink1 and then hidden, each frame lasting about
 * blinkAnimDelayMs. The next wait is a random one to three seconds. Textures are looked up by key
 * in the shared texture library, and Reset restarts the cycle from Init.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ABakingSuccess
{
    public class Blinker
    {
        Global globalVariables;

        public Sprite eyeSprite;
        public string blink1;
        public string blink2;

        /// <summary>
        /// Waiting keeps the sprite hidden. The three later states each hold one frame for the
        /// animation delay before moving on.
        /// </summary>
        private enum BlinkState
        {
            Init,
            Waiting,
            EyeClosing,
            EyeOpening,
            EyeOpening2
        }

        private BlinkState BState;
        private TimeSpan blinkTimer;
        /// <summary>
        /// Delay per blink frame in milliseconds. r_blinkAnimDelayMs is the countdown copy and is
        /// reloaded to this value after every frame change.
        /// </summary>
        private int blinkAnimDelayMs = 100;
        private int r_blinkAnimDelayMs = 100;


        public Blinker(Global globalVariables, Sprite eyeSprite, string blink1, string blink2)
        {
            this.globalVariables = globalVariables;
            this.eyeSprite = eyeSprite;
            this.blink1 = blink1;
            this.blink2 = blink2;
            this.eyeSprite.PixelPerfect = false;
            this.BState = BlinkState.Init;
            
        }

        public void Update(GameTime gameTime)
        {
            switch (this.BState)
            {

                case BlinkState.Init:
                    // The first wait is a fixed two seconds. Later waits are set at the moment a
                    // blink starts.
                    blinkTimer = new TimeSpan(0, 0, 2);
                    r_blinkAnimDelayMs = blinkAnimDelayMs;
                    BState = BlinkState.Waiting;
                    break;

                case BlinkState.Waiting:
                    eyeSprite.Visible = false;
                    blinkTimer -= gameTime.ElapsedGameTime;
                    if (blinkTimer <= TimeSpan.Zero)
                    {
                        eyeSprite.Visible = true;
                        eyeSprite.Image = globalVariables.TexLib[blink1];
                        BState = BlinkState.EyeClosing;
                        // Random.Next excludes its upper bound, so the next wait is 1, 2 or 3
                        // whole seconds. The blink states never touch blinkTimer, so this whole
                        // wait begins once the eye is hidden again.
                        blinkTimer = new TimeSpan(0, 0, globalVariables.rnd.Next(1, 4));
                    }
                    break;

                case BlinkState.EyeClosing:
                    // This subtracts the Milliseconds component of the frame time. At 60 fps about
                    // 16 ms is taken off per frame, so the 100 ms delay ends after about seven
                    // frames.
                    r_blinkAnimDelayMs -= gameTime.ElapsedGameTime.Milliseconds;
                    if (r_blinkAnimDelayMs <= 0)
                    {
                        eyeSprite.Visible = true;
                        eyeSprite.Image = globalVariables.TexLib[blink2];
                        r_blinkAnimDelayMs = blinkAnimDelayMs;
                        BState = BlinkState.EyeOpening;
                    }
                    break;

                case BlinkState.EyeOpening:
                    r_blinkAnimDelayMs -= gameTime.ElapsedGameTime.Milliseconds;
                    if (r_blinkAnimDelayMs <= 0)
                    {
                        eyeSprite.Visible = true;
                        eyeSprite.Image = globalVariables.TexLib[blink1];
                        r_blinkAnimDelayMs = blinkAnimDelayMs;
                        BState = BlinkState.EyeOpening2;
                    }
                    break;

                case BlinkState.EyeOpening2:
                    r_blinkAnimDelayMs -= gameTime.ElapsedGameTime.Milliseconds;
                    if (r_blinkAnimDelayMs <= 0)
                    {
                        eyeSprite.Visible = false;
                        r_blinkAnimDelayMs = blinkAnimDelayMs;
                        BState = BlinkState.Waiting;
                    }
                    break;

            }

        }

        public void Draw(SpriteBatch spriteBatch)
        {
        }

        /// <summary>
        /// The next Update re-enters Init, which restores the two-second wait and the full frame
        /// delay.
        /// </summary>
        public void Reset()
        {
            BState = BlinkState.Init;
        }
    }

}
