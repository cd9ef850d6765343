/*
 * A scene that fades in from black, sits idle, and on Escape fades back to black before loading
 * the main menu. Update drives a small state machine: Init starts the overlay fade, FadeIn waits
 * for it to finish, FadeOut waits for the reverse fade, and ChangeScene loads the next scene. Init
 * reloads the scene's elements from XML under the scene name and can park the scene in Layout
 * state when F1 is pressed in debug mode. The constructor first puts the scene's textures into the
 * shared texture library.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace ABakingSuccess
{
    public class WindowEditScene : Scene
    {
        /// <summary>
        /// Init leads to FadeIn and then Scene; FadeOut leads to ChangeScene; Layout is reached
        /// only through Init(true). Update has no case for Layout or Scene, so in those states only
        /// the base update runs.
        /// </summary>
        private enum SceneState
        {
            Layout,
            Init, FadeIn,
            Scene,
            FadeOut, ChangeScene
        }

        private SceneState State;
        /// <summary>
        /// Kept outside elementList, so Init's Clear does not remove it; it is updated and drawn by
        /// hand in Update and Draw.
        /// </summary>
        private Sprite blackOverlay;

        /// <summary>
        /// Set only by ChangeTo and read in the ChangeScene state.
        /// </summary>
        private Game1.GameState nextGameState;

        public WindowEditScene(Global globalVariables)
            : base(globalVariables, "WindowEditScene")
        {
            CacheTextures();
            bindSprites();

            blackOverlay = new Sprite(globalVariables);
            blackOverlay.VariableName = "blackOverlay";
            // This key is not added by CacheTextures, so it must already be in TexLib when the
            // scene is built.
            blackOverlay.Image = globalVariables.TexLib.GetTexture("black_1024x768");
            blackOverlay.Position = Vector2.Zero;
            blackOverlay.Z = 0.0f;
            blackOverlay.Visible = false;
            blackOverlay.Selectable = false;

            // Starting in Init makes the first Update begin the fade from black.
            State = SceneState.Init;
        }

        /// <summary>
        /// Rebuilds the scene from its XML layout. With enterLayout true the scene stops in Layout,
        /// where Update runs no fade logic. With false, debug mode is turned off and the state
        /// returns to Init, so the fade from black plays again.
        /// </summary>
        private void Init(bool enterLayout)
        {
            elementList.Clear();
            // Clearing first means the reload replaces the old elements rather than appending
            // duplicates.
            loadSpritesFromXML(sceneName);
            bindSprites();

            // Setting DebugMode off and then on again after the reload lets the property setter
            // act on the freshly loaded elements.
            if (this.DebugMode == true)
            {
                DebugMode = false;
                DebugMode = true;
            }

            if (enterLayout == true)
            {
                State = SceneState.Layout;
            }
            else
            {
                DebugMode = false;
                State = SceneState.Init;
            }
        }

        /// <summary>
        /// Each texture is added only when its key is absent, so building this scene again after
        /// the library is filled does not add the same key twice. Every key matches the resource
        /// name passed to LoadTexture.
        /// </summary>
        private void CacheTextures()
        {
            ResourceManager ResMan = globalVariables.ResMan;

            if (globalVariables.TexLib.Contains("editorBar") == false)
            {
                globalVariables.TexLib.Add("editorBar", ResMan.LoadTexture("editorBar"));
            }
            if (globalVariables.TexLib.Contains("new_item_batter") == false)
            {
                globalVariables.TexLib.Add("new_item_batter", ResMan.LoadTexture("new_item_batter"));
            }
            if (globalVariables.TexLib.Contains("new_item_bg") == false)
            {
                globalVariables.TexLib.Add("new_item_bg", ResMan.LoadTexture("new_item_bg"));
            }
            if (globalVariables.TexLib.Contains("new_item_blue_glaze") == false)
            {
                globalVariables.TexLib.Add("new_item_blue_glaze", ResMan.LoadTexture("new_item_blue_glaze"));
            }
            if (globalVariables.TexLib.Contains("new_item_bread") == false)
            {
                globalVariables.TexLib.Add("new_item_bread", ResMan.LoadTexture("new_item_bread"));
            }
            if (globalVariables.TexLib.Contains("new_item_bun") == false)
            {
                globalVariables.TexLib.Add("new_item_bun", ResMan.LoadTexture("new_item_bun"));
            }
            if (globalVariables.TexLib.Contains("new_item_butter") == false)
            {
                globalVariables.TexLib.Add("new_item_butter", ResMan.LoadTexture("new_item_butter"));
            }
            if (globalVariables.TexLib.Contains("new_item_chocolate-ganache") == false)
            {
                globalVariables.TexLib.Add("new_item_chocolate-ganache", ResMan.LoadTexture("new_item_chocolate-ganache"));
            }
            if (globalVariables.TexLib.Contains("new_item_chocolate_sprinkles") == false)
            {
                globalVariables.TexLib.Add("new_item_chocolate_sprinkles", ResMan.LoadTexture("new_item_chocolate_sprinkles"));
            }
            if (globalVariables.TexLib.Contains("new_item_cinnamon") == false)
            {
                globalVariables.TexLib.Add("new_item_cinnamon", ResMan.LoadTexture("new_item_cinnamon"));
            }
            if (globalVariables.TexLib.Contains("new_item_cone") == false)
            {
                globalVariables.TexLib.Add("new_item_cone", ResMan.LoadTexture("new_item_cone"));
            }
            if (globalVariables.TexLib.Contains("new_item_cookie") == false)
            {
                globalVariables.TexLib.Add("new_item_cookie", ResMan.LoadTexture("new_item_cookie"));
            }
            if (globalVariables.TexLib.Contains("new_item_cooking-pot") == false)
            {
                globalVariables.TexLib.Add("new_item_cooking-pot", ResMan.LoadTexture("new_item_cooking-pot"));
            }
            if (globalVariables.TexLib.Contains("new_item_cream_glaze") == false)
            {
                globalVariables.TexLib.Add("new_item_cream_glaze", ResMan.LoadTexture("new_item_cream_glaze"));
            }
            if (globalVariables.TexLib.Contains("new_item_cutting_board") == false)
            {
                globalVariables.TexLib.Add("new_item_cutting_board", ResMan.LoadTexture("new_item_cutting_board"));
            }
            if (globalVariables.TexLib.Contains("new_item_donut") == false)
            {
                globalVariables.TexLib.Add("new_item_donut", ResMan.LoadTexture("new_item_donut"));
            }
            if (globalVariables.TexLib.Contains("new_item_drink_machine") == false)
            {
                globalVariables.TexLib.Add("new_item_drink_machine", ResMan.LoadTexture("new_item_drink_machine"));
            }
            if (globalVariables.TexLib.Contains("new_item_frying_pan") == false)
            {
                globalVariables.TexLib.Add("new_item_frying_pan", ResMan.LoadTexture("new_item_frying_pan"));
            }
            if (globalVariables.TexLib.Contains("new_item_jam") == false)
            {
                globalVariables.TexLib.Add("new_item_jam", ResMan.LoadTexture("new_item_jam"));
            }
            if (globalVariables.TexLib.Contains("new_item_lemon_curd") == false)
            {
                globalVariables.TexLib.Add("new_item_lemon_curd", ResMan.LoadTexture("new_item_lemon_curd"));
            }
            if (globalVariables.TexLib.Contains("new_item_ok_btn_hl") == false)
            {
                globalVariables.TexLib.Add("new_item_ok_btn_hl", ResMan.LoadTexture("new_item_ok_btn_hl"));
            }
            if (globalVariables.TexLib.Contains("new_item_oven") == false)
            {
                globalVariables.TexLib.Add("new_item_oven", ResMan.LoadTexture("new_item_oven"));
            }
            if (globalVariables.TexLib.Contains("new_item_pancake") == false)
            {
                globalVariables.TexLib.Add("new_item_pancake", ResMan.LoadTexture("new_item_pancake"));
            }
            if (globalVariables.TexLib.Contains("new_item_pink_glaze") == false)
            {
                globalVariables.TexLib.Add("new_item_pink_glaze", ResMan.LoadTexture("new_item_pink_glaze"));
            }
            if (globalVariables.TexLib.Contains("new_item_rainbow_sprinkles") == false)
            {
                globalVariables.TexLib.Add("new_item_rainbow_sprinkles", ResMan.LoadTexture("new_item_rainbow_sprinkles"));
            }
            if (globalVariables.TexLib.Contains("new_item_stove") == false)
            {
                globalVariables.TexLib.Add("new_item_stove", ResMan.LoadTexture("new_item_stove"));
            }
            if (globalVariables.TexLib.Contains("new_item_strawberries") == false)
            {
                globalVariables.TexLib.Add("new_item_strawberries", ResMan.LoadTexture("new_item_strawberries"));
            }
            if (globalVariables.TexLib.Contains("new_item_sugar") == false)
            {
                globalVariables.TexLib.Add("new_item_sugar", ResMan.LoadTexture("new_item_sugar"));
            }
            if (globalVariables.TexLib.Contains("new_item_syrup") == false)
            {
                globalVariables.TexLib.Add("new_item_syrup", ResMan.LoadTexture("new_item_syrup"));
            }
            if (globalVariables.TexLib.Contains("new_item_whip_cream") == false)
            {
                globalVariables.TexLib.Add("new_item_whip_cream", ResMan.LoadTexture("new_item_whip_cream"));
            }
        }

        /// <summary>
        /// Init(false) runs before the base restart, which leaves the state at Init so the fade
        /// from black replays.
        /// </summary>
        public override void Restart()
        {
            Init(false);
            base.Restart();
        }

        /// <summary>
        /// Hides the overlay and sets its Z to 0 before starting the overlay's FadeIn with 500 as
        /// its argument. Update then waits in FadeOut until IsFadedIn is true. Called directly, it
        /// skips ChangeTo's guard and leaves nextGameState at whatever it last held.
        /// </summary>
        public void FadeOut()
        {
            blackOverlay.Visible = false;
            blackOverlay.Z = 0.0f;
            blackOverlay.FadeIn(500);
            State = SceneState.FadeOut;
        }

        private void bindSprites()
        {
            foreach (Sprite s in elementList)
            {

            }
        }

        /// <summary>
        /// The overlay is updated before the switch, so IsFadedOut and IsFadedIn reflect this
        /// frame's progress.
        /// </summary>
        public override void Update(GameTime gameTime)
        {
            blackOverlay.Update(gameTime);

            switch (State)
            {
                case SceneState.Init:
                    // This case runs for one frame only: it shows the overlay at Z 0, starts its
                    // fade-out and moves on to FadeIn.
                    blackOverlay.Visible = true;
                    blackOverlay.Z = 0.0f;
                    blackOverlay.FadeOut(500);

                    State = SceneState.FadeIn;
                    break;
                case SceneState.FadeIn:
                    if (blackOverlay.IsFadedOut == true)
                    {
                        // When the fade from black is done, the overlay is hidden and its Z is set
                        // to 1.0 for the rest of the scene.
                        blackOverlay.Z = 1.0f;
                        blackOverlay.Visible = false;
                        State = SceneState.Scene;
                    }
                    break;
                case SceneState.FadeOut:
                    if (blackOverlay.IsFadedIn == true)
                    {
                        State = SceneState.ChangeScene;
                    }
                    break;
                // Only MainMenu is handled here. For any other target nothing happens and the
                // state stays ChangeScene, so this check repeats every frame.
                case SceneState.ChangeScene:
                    if (nextGameState == Game1.GameState.MainMenu)
                    {
                        globalVariables.game.SceneMan.LoadScene("MainMenu");
                    }
                    break;
            }

            base.Update(gameTime);
        }

        /// <summary>
        /// The guard makes a request made during a fade a no-op. For example, pressing Escape twice
        /// starts one fade, and the second call neither restarts the overlay nor changes
        /// nextGameState. Requests made while in Init, FadeIn, Layout or Scene are accepted.
        /// </summary>
        public void ChangeTo(Game1.GameState nextState)
        {
            if (State != SceneState.FadeOut && State != SceneState.ChangeScene)
            {
                nextGameState = nextState;
                FadeOut();
            }
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            // The overlay is drawn first, and the scene's elements are left out while the state is
            // Init. This keeps them from showing on the frame before the fade begins.
            blackOverlay.Draw(spriteBatch);

            if (State != SceneState.Init)
            {
                base.Draw(spriteBatch);
            }
        }

        /// <summary>
        /// In debug mode F1 toggles between Layout and a restarted scene. Outside debug mode F1
        /// only restarts the scene. Escape is checked after F1 on the same frame, and base input
        /// handling runs last.
        /// </summary>
        protected override void processKeyboardInput()
        {
            if (DebugMode == true)
            {
                if (KeyPressed(Keys.F1) == true)
                {
                    // Any state other than Layout, including Scene or a fade in progress, switches
                    // into Layout. Pressing F1 while in Layout restarts the scene with its fade
                    // from black.
                    if (State != SceneState.Layout)
                    {
                        Init(true);
                        statusText = "Status: Init/Layout";
                    }
                    else
                    {
                        Init(false);
                        statusText = "Status: Scene Restarted";
                    }
                }
            }
            else
            {
                if (KeyPressed(Keys.F1) == true)
                {
                    Init(false);
                    statusText = "Status: Scene Restarted";
                }
            }

            if (KeyPressed(Keys.Escape) == true)
            {
                // Debug mode is turned off before asking to leave, so the fade and the scene
                // change run without it.
                DebugMode = false;
                ChangeTo(Game1.GameState.MainMenu);
            }

            base.processKeyboardInput();
        }
    }
}
