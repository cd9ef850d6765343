/*
 * Plays two logos in a row behind a full-screen black overlay, then loads the main menu. Update
 * runs a small state machine: the overlay fades out to reveal a logo, the logo stays for three
 * seconds or until a key is pressed, and then the overlay fades back in. The first time that
 * fade-in completes, the logos are swapped and the cycle starts again. The second time, the
 * MainMenu scene is loaded. The overlay is updated and drawn by this class itself, on top of the
 * scene's own elements.
 */
#region using statements
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using ABakingSuccess;
#endregion

namespace ABakingSuccess
{
    /// <summary>
    /// Shows the splash screen logos one after another
    /// </summary>
    public class SplashScreenScene : Scene
    {
        #region Private/Protected Fields
        private Sprite splashLogo;
        private Sprite lorvozaLogo;

        /// <summary>
        /// Only Update and FadeOut change this, and it decides which fade or timer Update checks
        /// each frame.
        /// </summary>
        private SceneState State;

        private enum SceneState
        {
            Init,
            FadeIn,
            Play,
            FadeOut,
        };

        private Sprite blackOverlay;

        private TimeSpan logoShowTime;
        /// <summary>
        /// Tells the first completed fade-in, which swaps to the second logo, apart from the
        /// second, which leaves the scene.
        /// </summary>
        private bool fadedOnce = false;
        #endregion

        /// <summary>
        /// The splashscreen constructor
        /// </summary>
        public SplashScreenScene(Global globalVariables)
            : base(globalVariables, "SplashScreenScene")
        {
            // The logos are looked up by name among the scene's elements, so those elements must
            // already be loaded when the constructor runs.
            bindSprites();

            blackOverlay = new Sprite(globalVariables);
            blackOverlay.PixelPerfect = false;
            blackOverlay.VariableName = "blackOverlay";
            blackOverlay.Image = globalVariables.TexLib.blackOverlay;
            blackOverlay.Position = Vector2.Zero;
            blackOverlay.Z = 0.0f;
            blackOverlay.Visible = true;
            blackOverlay.Selectable = false;

            logoShowTime = new TimeSpan(0, 0, 3); //show logo for 3 seconds

            State = SceneState.Init;
        }

        private void bindSprites()
        {
            // If no element has a matching name, that field stays null; if a name appears twice,
            // the last match wins.
            foreach (Sprite s in this.elementList)
            {
                if (s.VariableName == "LORVOZALogo") this.lorvozaLogo = s;
                if (s.VariableName == "SplashLogo") this.splashLogo = s;
            }
        }

        //****************************************************
        #region Update
        public override void Update(GameTime gameTime)
        {
            // Runs every frame in every state, so a fade started here keeps moving toward
            // IsFadedIn or IsFadedOut.
            blackOverlay.Update(gameTime);

            switch (State)
            {
                case SceneState.Init:
                    {
                        blackOverlay.Visible = true;
                        blackOverlay.Z = 0; // on screen
                        blackOverlay.FadeOut(500); // take 500 it to be not visible (not hidden)
                        State = SceneState.FadeIn;
                    } break;

                case SceneState.FadeIn:
                    {
                        if (blackOverlay.IsFadedOut)
                        {
                            blackOverlay.Visible = false;
                            State = SceneState.Play;
                        }
                    } break;

                case SceneState.Play:
                    {
                        // Starting from 3 s, each frame subtracts its elapsed time, and the fade
                        // starts on the first frame the total reaches zero or goes below.
                        logoShowTime -= gameTime.ElapsedGameTime;
                        if (logoShowTime <= TimeSpan.Zero)
                        {
                            FadeOut();
                        }
                        // A key press skips the rest of the show time. If it happens in the same
                        // frame the timer expires, FadeOut is called twice and simply starts the
                        // same fade again.
                        if (AnyKeyPressed())
                        {
                            FadeOut();
                        }
                    } break;

                case SceneState.FadeOut:
                    {
                        if (blackOverlay.IsFadedIn)
                        {
                            if (fadedOnce)
                            {
                                //start the game
                                globalVariables.game.SceneMan.LoadScene("MainMenu");
                            }
                            else
                            {
                                // The timer is reset to 3 s so the second logo gets its full show
                                // time.
                                fadedOnce = true;
                                // refresh logo time
                                logoShowTime = new TimeSpan(0, 0, 3);
                                // swap logos ...
                                lorvozaLogo.Visible = false;
                                splashLogo.Visible = true;
                                blackOverlay.Visible = true;
                                blackOverlay.FadeOut(500);
                                State = SceneState.FadeIn;
                            }
                        }
                    } break;
            }

            // Runs after the state logic, so the scene's own elements update with the visibility
            // set in this frame.
            base.Update(gameTime);
        }
        #endregion

        /// <summary>
        /// Fade the stuff out
        /// </summary>
        public void FadeOut()
        {
            blackOverlay.Visible = false;
            blackOverlay.Z = 0; // on screen
            blackOverlay.FadeIn(500); // take 500 it to be visible
            // Update waits in this state until the overlay reports IsFadedIn.
            State = SceneState.FadeOut;
        }

        #region Draw
        /// <summary>
        /// Custom draw for sprites
        /// </summary>
        public override void Draw(SpriteBatch spriteBatch)
        {
            // The overlay is drawn before base.Draw draws the scene's elements.
            blackOverlay.Draw(spriteBatch);

            base.Draw(spriteBatch);
        }
        #endregion

        #region Cleanup
        public override void Dispose()
        {
            base.Dispose();
        }
        #endregion
    }
}
