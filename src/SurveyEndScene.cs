/*
 * Shows a closing thank-you screen framed by fades of a full-screen black overlay, driven by a
 * state machine that advances once per frame. The constructor and Init bind the window sprites by
 * name, and Update moves from Init through a fade-in to the interactive Scene state. Clicking the
 * OK button in that state exits the game. ChangeTo starts a fade to black, and when it ends the
 * global game state switches, but only when the requested state is MainMenu.
 */
using System;
using System.Windows;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ABakingSuccess
{
    public class SurveyEndScene : Scene
    {
        private enum SceneState { Layout, Init, FadeIn, Scene, FadeOut, ChangeScene };

        /// <summary>
        /// The constructor and Init(false) set this to Init, and only Init(true) reaches Layout;
        /// Update has no case for Layout or Scene.
        /// </summary>
        private SceneState State;
        private Sprite blackOverlay;
        private Game1.GameState nextGameState;
        private Sprite thanksWindow;
        private Sprite thanksWindowOkButton;

        public SurveyEndScene(Global globalVariables) : base(globalVariables, "SurveyEndScene")
        {
            bindSprites();

            //Prepare the black overlay
            blackOverlay = new Sprite(globalVariables);
            blackOverlay.PixelPerfect = false;
            blackOverlay.VariableName = "blackOverlay";
            blackOverlay.Image = globalVariables.TexLib.blackOverlay;
            blackOverlay.Position = Vector2.Zero;
            blackOverlay.Z = 0.0f;
            blackOverlay.Visible = true;
            blackOverlay.Selectable = false;

            State = SceneState.Init;
        }

        private void Init(Boolean enterLayout)
        {
            // Clear the current sprite list
            elementList.Clear();

            loadSpritesFromXML(sceneName);

            bindSprites();

            if (DebugMode)
            {
                DebugMode = false;
                DebugMode = true;
            }

            if (enterLayout)
            {
                State = SceneState.Layout;
            }
            else
            {
                DebugMode = false;
                State = SceneState.Init;
            }
        }

        public override void Restart()
        {
            // Init runs first so State is back at Init, and the next Update replays the menu song
            // and the fade-in.
            Init(false);
            base.Restart();
        }

        public void FadeOut()
        {
            // The overlay is hidden and put at Z 0 before FadeIn(500) starts; Update then waits
            // for IsFadedIn before moving to ChangeScene.
            blackOverlay.Visible = false;
            blackOverlay.Z = 0.0f;
            blackOverlay.FadeIn(500);
            State = SceneState.FadeOut;
        }

        private void bindSprites()
        {
            foreach (Sprite s in elementList)
            {
                if(s.VariableName == "thanksWindow")
                {
                    thanksWindow = s;
                }
                if (s.VariableName == "thanksWindowOkButton")
                {
                    thanksWindowOkButton = s;
                }
            }
        }

        public override void Update(GameTime gameTime)
        {
            //Update the blackOverlay
            blackOverlay.Update(gameTime);

            switch (State)
            {
                case SceneState.Init:
                    globalVariables.PlaySong("menu");
                    blackOverlay.Visible = true;
                    blackOverlay.Z = 0.0f;
                    blackOverlay.FadeOut(500);
                    State = SceneState.FadeIn;
                    break;

                case SceneState.FadeIn:
                    if (blackOverlay.IsFadedOut)
                    {
                        blackOverlay.Z = 1.0f;
                        blackOverlay.Visible = false;
                        State = SceneState.Scene;
                    }
                    break;

                case SceneState.FadeOut:
                    if (blackOverlay.IsFadedIn)
                    {
                        State = SceneState.ChangeScene;
                    }
                    break;

                case SceneState.ChangeScene:
                    // Any other target leaves the scene in ChangeScene without changing the game
                    // state.
                    if (nextGameState == Game1.GameState.MainMenu)
                    {
                        globalVariables.gameState = nextGameState;
                    }
                    break;

                default:
                    break;
            }

            base.Update(gameTime);
        }

        public void ChangeTo(Game1.GameState nextState)
        {
            // Calls made during a fade-out or after it are ignored, so the first requested state
            // wins.
            if (State != SceneState.FadeOut && State != SceneState.ChangeScene)
            {
                nextGameState = nextState;
                FadeOut();
            }
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            //Draw the blackOverlay
            blackOverlay.Draw(spriteBatch);

            // Draw the scene only once it has been initialized
            if (State != SceneState.Init)
            {
                // Skipped in Init so the loaded sprites are not shown before the first Update
                // starts the fade.
                base.Draw(spriteBatch);
            }
        }

        protected override void processMouseInput()
        {
            assignMouseEvents(elementList);

            switch (State)
            {
                case SceneState.Scene:
                    // Throws NullReferenceException if the loaded layout has no sprite named
                    // thanksWindowOkButton, because bindSprites then leaves this field null.
                    if (thanksWindowOkButton.Clicked)
                    {
                        globalVariables.game.Exit();
                    }
                    break;

                default:
                    break;
            }

            base.processMouseInput();
        }

        protected override void processKeyboardInput()
        {
            base.processKeyboardInput();
        }
    }
}
