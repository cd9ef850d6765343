/*
 * Runs the game's scene transitions and the loading screen shown between scenes. A call to
 * LoadScene or LoadCutscene records the target and starts fading a black overlay. Each Update call
 * then steps through a state machine: it disposes the old scene, builds the new one on a
 * background thread, waits for that thread to raise a flag, and fades back. While State is not
 * Ready, Draw shows a loading screen with an animated caption and drifting clouds instead of the
 * scene. The main loop and the loading thread share nextSceneName, the cutscene arguments,
 * currentScene and loadingReady, and the thread starts only after all of them are set. One bakery
 * scene is kept across loads rather than rebuilt, and the first MainMenu load fills the shared
 * texture library with the bakery textures and animations.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ABakingSuccess{
    /// <summary>
    /// Holds at most one active scene, plus a retained bakery scene that survives unloading. Scene
    /// switches go through the ManagerState cycle driven by Update. Only SetScene changes the
    /// active scene without a fade and without a loading thread. Every scene it creates receives
    /// the same Global instance that was handed to the constructor, so ResMan and TexLib are shared
    /// by the manager, the loader thread and all scenes.
    /// </summary>
    public class SceneManager {
        /// <summary>
        /// Written in three places: SetScene, the background thread in loadSceneThread, and the
        /// UnloadScene step, which sets it to null. Update and Draw test it for null before use. It
        /// is null before the first load and stays null after a load whose name matched no case in
        /// loadSceneThread, because UnloadScene cleared it and the default branch assigns nothing.
        /// </summary>
        private Scene currentScene;
        /// <summary>
        /// Read-only view of the active scene for other code. Callers cannot replace the scene
        /// through it and must go through SetScene or a load request.
        /// </summary>
        public Scene CurrentScene{
            get { return currentScene; }
        }
        /// <summary>
        /// Receives a new Thread for every load in the BeginLoad step, replacing the previous
        /// reference. The manager never joins or checks this thread. It learns that the load has
        /// finished only by polling loadingReady in the LoadScene step.
        /// </summary>
        private Thread loadingThread;
        /// <summary>
        /// Set by LoadScene or LoadCutscene before the thread starts and read by the string switch
        /// in loadSceneThread, which matches names exactly and case-sensitively. For example,
        /// "mainmenu" would fall to the default branch and leave no scene. The thread resets it to
        /// an empty string once it has finished.
        /// </summary>
        private string nextSceneName;
        /// <summary>
        /// The order of the values is the order of one transition. Ready moves to FadeIn on a
        /// request. FadeIn goes to UnloadScene, or straight to BeginLoad when there is no scene.
        /// Then come BeginLoad, LoadScene and FadeOut, and the cycle ends back at Ready. Update
        /// reacts only to the value in State and Draw checks only for Ready, so a new value needs a
        /// case in both switches.
        /// </summary>
        public enum ManagerState { Ready, FadeIn, UnloadScene, BeginLoad, LoadScene, FadeOut };
        /// <summary>
        /// A public field, so any code can overwrite it. LoadScene and LoadCutscene ignore requests
        /// unless it is Ready, which means a request made during a transition is dropped rather
        /// than queued.
        /// </summary>
        public ManagerState State;
        /// <summary>
        /// Gives access to ResMan for loading assets and TexLib for the shared texture cache. It is
        /// also passed to every scene constructor in loadSceneThread.
        /// </summary>
        private Global globalVariables;
        /// <summary>
        /// Loaded once in the constructor straight from ResMan rather than through TexLib. Draw
        /// paints it at the origin with depth 0.11 during every non-Ready state.
        /// </summary>
        private Texture2D loadingScreenBg;
        /// <summary>
        /// Loaded once in the constructor straight from ResMan. Draw places it at y = 671 with
        /// depth 0.1, behind the caption at 0.09 and in front of the background at 0.11 when depth
        /// sorting is used.
        /// </summary>
        private Texture2D loadingScreenBar;
        /// <summary>
        /// The handshake flag between the two threads. A request sets it to false before any thread
        /// exists. The loading thread sets it to true as its last statement, after currentScene has
        /// been assigned, and the LoadScene step waits for that before starting the final fade.
        /// </summary>
        bool loadingReady;
        /// <summary>
        /// Full-screen overlay whose fades frame each transition. A request makes it visible and
        /// calls FadeOut(300), and FadeIn waits for IsFadedOut. Once the scene is loaded,
        /// FadeIn(300) is called and FadeOut waits for IsFadedIn before returning to Ready.
        /// </summary>
        private Sprite blackOverlay;
        /// <summary>
        /// Animated caption of the loading screen. Its text is reset to "Loading" on every request.
        /// It is drawn and updated through loadingSprites.
        /// </summary>
        private Sprite loadText;
        /// <summary>
        /// The four clouds scroll left across the loading screen and wrap back to the right. Their
        /// speed in updateClouds comes from their Tag string, not from which field holds them. The
        /// fields are only used in the constructor; after that they are reached through
        /// loadingSprites.
        /// </summary>
        private Sprite largeCloud;
        private Sprite largeCloud2;
        private Sprite mediumCloud;
        private Sprite smallCloud;
        private TimeSpan loadTimer;
        /// <summary>
        /// The one bakery scene the manager keeps alive. UnloadScene skips Dispose when the active
        /// scene is this object, and a "Bakery" load calls Restart on it instead of constructing a
        /// new one. It is set by SetBakeryScene, by the MainMenu and Bakery cases, and set back to
        /// null by the WindowEditor case.
        /// </summary>
        private Scene bakeryScene;
        /// <summary>
        /// Holds the loading-screen sprites in insertion order: caption, large cloud, second large
        /// cloud, medium cloud, small cloud. Update and Draw walk this list in that order every
        /// frame, and updateClouds walks it to move the tagged clouds.
        /// </summary>
        private List<Sprite> loadingSprites;
        /// <summary>
        /// Copied from LoadCutscene before the thread starts and read only when the "Cutscene" case
        /// builds CutsceneScene. It keeps its old value on other loads.
        /// </summary>
        private int cutsceneNumber;
        /// <summary>
        /// The game state handed to CutsceneScene along with the cutscene number. Like
        /// cutsceneNumber, it is captured at request time and only read by the "Cutscene" branch of
        /// the loading thread.
        /// </summary>
        private Game1.GameState cutsceneNextGameState;

        /// <summary>
        /// Scene Manager constructor
        /// </summary>
        /// <param name="globalVariables">Reference to global variable instance</param>
        public SceneManager(Global globalVariables)
        {
            // The manager starts in Ready with no scene. Update and Draw therefore do nothing for
            // the scene until SetScene or a load provides one.
            State = ManagerState.Ready;
            this.globalVariables = globalVariables;
            // Both loading-screen textures are fetched here, once, so Draw never has to load
            // anything while a transition runs.
            loadingScreenBg = globalVariables.ResMan.LoadTexture("main_menu_bg");
            loadingScreenBar = globalVariables.ResMan.LoadTexture("loading_screen_bar");
            loadingSprites = new List<Sprite>();
            // The overlay takes its image from the TexLib field blackOverlay rather than from
            // ResMan. TexLib must therefore already hold that texture when the manager is
            // constructed.
            blackOverlay = new Sprite(globalVariables);
            blackOverlay.PixelPerfect = false;
            blackOverlay.VariableName = "blackOverlay";
            blackOverlay.Image = globalVariables.TexLib.blackOverlay;
            blackOverlay.Position = Vector2.Zero;
            // Depth 0 is the lowest depth value of anything on the loading screen. LoadScene and
            // LoadCutscene set it to 0 again on each request.
            blackOverlay.Z = 0;
            // Kept hidden until a load request. The FadeIn step hides it again once its fade-out
            // has finished.
            blackOverlay.Visible = false;
            blackOverlay.Selectable = false;
            loadText = new Sprite(globalVariables);
            // The caption plays the "loading_screen" animation from ResMan in a loop with a 500
            // frame-time value. Update advances it every frame through loadingSprites, in all
            // states.
            loadText.Animation = globalVariables.ResMan.LoadAnimation("loading_screen");
            loadText.AnimationFrameTimeMs = 500;
            loadText.AnimationMode = Sprite.AnimationModes.Looping;
            loadText.Animating = true;
            // Depth 0.09 lies between the clouds (0.084 to about 0.0871) and the bar (0.1), so
            // depth sorting layers the caption over the clouds and under the bar.
            loadText.Z = 0.09f;
            // Center places the sprite first, then only Y is replaced with 700. The horizontal
            // position Center computed is kept, so the caption stays horizontally centered and
            // sits just below the bar's top at 671.
            loadText.Center();
            loadText.Position = new Vector2(loadText.Position.X, 700);
            loadingSprites.Add(loadText);
            loadTimer = new TimeSpan(0, 0, 0, 0, 500);
            largeCloud = new Sprite(globalVariables);
            largeCloud.Image = globalVariables.ResMan.LoadTexture("main_menu_bg_cloud_1");
            // Starts at x = -210, partly past the left edge. updateClouds keeps moving it left
            // until x reaches minus its own width, then puts it back at x = 1024.
            largeCloud.Position = new Vector2(-210, 125);
            // updateClouds matches this exact string to pick the largest speed value, 10. Changing
            // the tag without changing the string there would leave the cloud static.
            largeCloud.Tag = "LargeClouds";
            largeCloud.Z = 0.08400001f;
            loadingSprites.Add(largeCloud);
            largeCloud2 = new Sprite(globalVariables);
            // Reuses the first large cloud's texture object instead of loading it again. The two
            // large clouds show the same image at different positions.
            largeCloud2.Image = largeCloud.Image;
            // Placed at x = 801, so on a 1024-wide screen the two large clouds start about a
            // screen-width apart and wrap independently.
            largeCloud2.Position = new Vector2(801, 119);
            largeCloud2.Z = 0.08400001f;
            largeCloud2.Tag = "LargeClouds";
            loadingSprites.Add(largeCloud2);
            mediumCloud = new Sprite(globalVariables);
            mediumCloud.Image = globalVariables.ResMan.LoadTexture("main_menu_bg_cloud_2");
            mediumCloud.Position = new Vector2(405, 81);
            // Medium clouds get speed 7 in updateClouds and depth 0.0861, slightly above the large
            // clouds' 0.084.
            mediumCloud.Z = 0.086099981f;
            mediumCloud.Tag = "MediumClouds";
            loadingSprites.Add(mediumCloud);
            smallCloud = new Sprite(globalVariables);
            smallCloud.Image = globalVariables.ResMan.LoadTexture("main_menu_bg_cloud_3");
            smallCloud.Position = new Vector2(131,78);
            // The small cloud is the slowest, with speed 4, and has the highest cloud depth,
            // 0.0871. It is added last, so it is also updated and drawn last among the loading
            // sprites.
            smallCloud.Z = 0.087099969f;
            smallCloud.Tag = "SmallClouds";
            loadingSprites.Add(smallCloud);
        }

        /// <summary>
        /// Caches the textures used by the bakery scenes
        /// </summary>
        private void CacheBakeryTextures() {
            // Loads the bakery assets into TexLib's base set; loadSceneThread calls it only on the
            // loading thread during a MainMenu load while bakeryScene is still null. Each block
            // passes the same string to Contains, AddBase and ResMan.LoadTexture, so renaming an
            // asset means changing all three occurrences in its block. A key TexLib already
            // reports as present is not loaded again, so repeated calls only load what is missing.
            // These first eight blocks are help_01 through help_08.
            if (!globalVariables.TexLib.Contains("help_01")) {
                globalVariables.TexLib.AddBase("help_01", globalVariables.ResMan.LoadTexture("help_01"));
            }
            if (!globalVariables.TexLib.Contains("help_02")) {
                globalVariables.TexLib.AddBase("help_02", globalVariables.ResMan.LoadTexture("help_02"));
            }
            if (!globalVariables.TexLib.Contains("help_03")) {
                globalVariables.TexLib.AddBase("help_03", globalVariables.ResMan.LoadTexture("help_03"));
            }
            if (!globalVariables.TexLib.Contains("help_04")) {
                globalVariables.TexLib.AddBase("help_04", globalVariables.ResMan.LoadTexture("help_04"));
            }
            if (!globalVariables.TexLib.Contains("help_05")) {
                globalVariables.TexLib.AddBase("help_05", globalVariables.ResMan.LoadTexture("help_05"));
            }
            if (!globalVariables.TexLib.Contains("help_06")) {
                globalVariables.TexLib.AddBase("help_06", globalVariables.ResMan.LoadTexture("help_06"));
            }
            if (!globalVariables.TexLib.Contains("help_07")) {
                globalVariables.TexLib.AddBase("help_07", globalVariables.ResMan.LoadTexture("help_07"));
            }
            if (!globalVariables.TexLib.Contains("help_08")) {
                globalVariables.TexLib.AddBase("help_08", globalVariables.ResMan.LoadTexture("help_08"));
            }
            // The help screen's arrow buttons, background and done button follow the page images.
            // The guard on each key means a key already present in TexLib, whether added here or
            // elsewhere, costs only one Contains lookup.
            if (!globalVariables.TexLib.Contains("help_arrow_left_btn")) {
                globalVariables.TexLib.AddBase("help_arrow_left_btn", globalVariables.ResMan.LoadTexture("help_arrow_left_btn"));
            }
            if (!globalVariables.TexLib.Contains("help_arrow_right_btn")) {
                globalVariables.TexLib.AddBase("help_arrow_right_btn", globalVariables.ResMan.LoadTexture("help_arrow_right_btn"));
            }
            if (!globalVariables.TexLib.Contains("help_bg")) {
                globalVariables.TexLib.AddBase("help_bg", globalVariables.ResMan.LoadTexture("help_bg"));
            }
            if (!globalVariables.TexLib.Contains("help_done_btn")) {
                globalVariables.TexLib.AddBase("help_done_btn", globalVariables.ResMan.LoadTexture("help_done_btn"));
            }
            // editorBar is cached in the same base set as the gameplay textures. It is kept there
            // until ClearBase runs, and in the code shown only the WindowEditor branch of
            // loadSceneThread calls ClearBase.
            if (!globalVariables.TexLib.Contains("editorBar")) {
                globalVariables.TexLib.AddBase("editorBar", globalVariables.ResMan.LoadTexture("editorBar"));
            }
            // Twelve confetti textures come next: blue, green, red and yellow, three numbered
            // variants each, from 01 to 03. Code that picks one by colour and index must stay
            // within that range, because no confetti_*_04 key is added.
            if (!globalVariables.TexLib.Contains("confetti_blue_01")) {
                globalVariables.TexLib.AddBase("confetti_blue_01", globalVariables.ResMan.LoadTexture("confetti_blue_01"));
            }
            if (!globalVariables.TexLib.Contains("confetti_blue_02")) {
                globalVariables.TexLib.AddBase("confetti_blue_02", globalVariables.ResMan.LoadTexture("confetti_blue_02"));
            }
            if (!globalVariables.TexLib.Contains("confetti_blue_03")) {
                globalVariables.TexLib.AddBase("confetti_blue_03", globalVariables.ResMan.LoadTexture("confetti_blue_03"));
            }
            if (!globalVariables.TexLib.Contains("confetti_green_01")) {
                globalVariables.TexLib.AddBase("confetti_green_01", globalVariables.ResMan.LoadTexture("confetti_green_01"));
            }
            if (!globalVariables.TexLib.Contains("confetti_green_02")) {
                globalVariables.TexLib.AddBase("confetti_green_02", globalVariables.ResMan.LoadTexture("confetti_green_02"));
            }
            if (!globalVariables.TexLib.Contains("confetti_green_03")) {
                globalVariables.TexLib.AddBase("confetti_green_03", globalVariables.ResMan.LoadTexture("confetti_green_03"));
            }
            if (!globalVariables.TexLib.Contains("confetti_red_01")) {
                globalVariables.TexLib.AddBase("confetti_red_01", globalVariables.ResMan.LoadTexture("confetti_red_01"));
            }
            if (!globalVariables.TexLib.Contains("confetti_red_02")) {
                globalVariables.TexLib.AddBase("confetti_red_02", globalVariables.ResMan.LoadTexture("confetti_red_02"));
            }
            if (!globalVariables.TexLib.Contains("confetti_red_03")) {
                globalVariables.TexLib.AddBase("confetti_red_03", globalVariables.ResMan.LoadTexture("confetti_red_03"));
            }
            if (!globalVariables.TexLib.Contains("confetti_yellow_01")) {
                globalVariables.TexLib.AddBase("confetti_yellow_01", globalVariables.ResMan.LoadTexture("confetti_yellow_01"));
            }
            if (!globalVariables.TexLib.Contains("confetti_yellow_02")) {
                globalVariables.TexLib.AddBase("confetti_yellow_02", globalVariables.ResMan.LoadTexture("confetti_yellow_02"));
            }
            if (!globalVariables.TexLib.Contains("confetti_yellow_03")) {
                globalVariables.TexLib.AddBase("confetti_yellow_03", globalVariables.ResMan.LoadTexture("confetti_yellow_03"));
            }
            // bky_overline is a single texture between the confetti and coin groups. The order of
            // blocks only decides load order and has no effect on lookups.
            if (!globalVariables.TexLib.Contains("bky_overline")) {
                globalVariables.TexLib.AddBase("bky_overline", globalVariables.ResMan.LoadTexture("bky_overline"));
            }
            // Coins 01 to 06 each come with a second key carrying a b suffix, for example coin_03
            // and coin_03b. Coins 07 to 18 below have no b variant, so any code building a b key
            // for a higher number would find nothing in TexLib.
            if (!globalVariables.TexLib.Contains("coin_01")) {
                globalVariables.TexLib.AddBase("coin_01", globalVariables.ResMan.LoadTexture("coin_01"));
            }
            if (!globalVariables.TexLib.Contains("coin_01b")) {
                globalVariables.TexLib.AddBase("coin_01b", globalVariables.ResMan.LoadTexture("coin_01b"));
            }
            if (!globalVariables.TexLib.Contains("coin_02")) {
                globalVariables.TexLib.AddBase("coin_02", globalVariables.ResMan.LoadTexture("coin_02"));
            }
            if (!globalVariables.TexLib.Contains("coin_02b")) {
                globalVariables.TexLib.AddBase("coin_02b", globalVariables.ResMan.LoadTexture("coin_02b"));
            }
            if (!globalVariables.TexLib.Contains("coin_03")) {
                globalVariables.TexLib.AddBase("coin_03", globalVariables.ResMan.LoadTexture("coin_03"));
            }
            if (!globalVariables.TexLib.Contains("coin_03b")) {
                globalVariables.TexLib.AddBase("coin_03b", globalVariables.ResMan.LoadTexture("coin_03b"));
            }
            if (!globalVariables.TexLib.Contains("coin_04")) {
                globalVariables.TexLib.AddBase("coin_04", globalVariables.ResMan.LoadTexture("coin_04"));
            }
            if (!globalVariables.TexLib.Contains("coin_04b")) {
                globalVariables.TexLib.AddBase("coin_04b", globalVariables.ResMan.LoadTexture("coin_04b"));
            }
            if (!globalVariables.TexLib.Contains("coin_05")) {
                globalVariables.TexLib.AddBase("coin_05", globalVariables.ResMan.LoadTexture("coin_05"));
            }
            if (!globalVariables.TexLib.Contains("coin_05b")) {
                globalVariables.TexLib.AddBase("coin_05b", globalVariables.ResMan.LoadTexture("coin_05b"));
            }
            if (!globalVariables.TexLib.Contains("coin_06")) {
                globalVariables.TexLib.AddBase("coin_06", globalVariables.ResMan.LoadTexture("coin_06"));
            }
            if (!globalVariables.TexLib.Contains("coin_06b")) {
                globalVariables.TexLib.AddBase("coin_06b", globalVariables.ResMan.LoadTexture("coin_06b"));
            }
            // Plain coin textures 07 through 18 complete the set. With the earlier blocks this
            // makes 18 numbered coin keys and 6 b keys, 24 coin textures in all.
            if (!globalVariables.TexLib.Contains("coin_07")) {
                globalVariables.TexLib.AddBase("coin_07", globalVariables.ResMan.LoadTexture("coin_07"));
            }
            if (!globalVariables.TexLib.Contains("coin_08")) {
                globalVariables.TexLib.AddBase("coin_08", globalVariables.ResMan.LoadTexture("coin_08"));
            }
            if (!globalVariables.TexLib.Contains("coin_09")) {
                globalVariables.TexLib.AddBase("coin_09", globalVariables.ResMan.LoadTexture("coin_09"));
            }
            if (!globalVariables.TexLib.Contains("coin_10")) {
                globalVariables.TexLib.AddBase("coin_10", globalVariables.ResMan.LoadTexture("coin_10"));
            }
            if (!globalVariables.TexLib.Contains("coin_11")) {
                globalVariables.TexLib.AddBase("coin_11", globalVariables.ResMan.LoadTexture("coin_11"));
            }
            if (!globalVariables.TexLib.Contains("coin_12")) {
                globalVariables.TexLib.AddBase("coin_12", globalVariables.ResMan.LoadTexture("coin_12"));
            }
            if (!globalVariables.TexLib.Contains("coin_13")) {
                globalVariables.TexLib.AddBase("coin_13", globalVariables.ResMan.LoadTexture("coin_13"));
            }
            if (!globalVariables.TexLib.Contains("coin_14")) {
                globalVariables.TexLib.AddBase("coin_14", globalVariables.ResMan.LoadTexture("coin_14"));
            }
            if (!globalVariables.TexLib.Contains("coin_15")) {
                globalVariables.TexLib.AddBase("coin_15", globalVariables.ResMan.LoadTexture("coin_15"));
            }
            if (!globalVariables.TexLib.Contains("coin_16")) {
                globalVariables.TexLib.AddBase("coin_16", globalVariables.ResMan.LoadTexture("coin_16"));
            }
            if (!globalVariables.TexLib.Contains("coin_17")) {
                globalVariables.TexLib.AddBase("coin_17", globalVariables.ResMan.LoadTexture("coin_17"));
            }
            if (!globalVariables.TexLib.Contains("coin_18")) {
                globalVariables.TexLib.AddBase("coin_18", globalVariables.ResMan.LoadTexture("coin_18"));
            }
            // egr_clock_hand is cached as a still texture. The egr_clock entry is loaded
            // separately by CacheBakeryAnimations as an animation and checked with
            // ContainsAnimation.
            if (!globalVariables.TexLib.Contains("egr_clock_hand")) {
                globalVariables.TexLib.AddBase("egr_clock_hand", globalVariables.ResMan.LoadTexture("egr_clock_hand"));
            }
            // Starts the new_item_ group of textures, loaded in the same guarded way. The key
            // names keep their mixed separators exactly, for example hyphens in
            // new_item_chocolate-ganache and new_item_cooking-pot but underscores elsewhere, and
            // any lookup must spell them identically.
            if (!globalVariables.TexLib.Contains("new_item_cookies")) {
                globalVariables.TexLib.AddBase("new_item_cookies", globalVariables.ResMan.LoadTexture("new_item_cookies"));
            }
            if (!globalVariables.TexLib.Contains("new_item_batter")) {
                globalVariables.TexLib.AddBase("new_item_batter", globalVariables.ResMan.LoadTexture("new_item_batter"));
            }
            if (!globalVariables.TexLib.Contains("new_item_bg")) {
                globalVariables.TexLib.AddBase("new_item_bg", globalVariables.ResMan.LoadTexture("new_item_bg"));
            }
            if (!globalVariables.TexLib.Contains("new_item_blue_glaze")) {
                globalVariables.TexLib.AddBase("new_item_blue_glaze", globalVariables.ResMan.LoadTexture("new_item_blue_glaze"));
            }
            if (!globalVariables.TexLib.Contains("new_item_bread")) {
                globalVariables.TexLib.AddBase("new_item_bread", globalVariables.ResMan.LoadTexture("new_item_bread"));
            }
            if (!globalVariables.TexLib.Contains("new_item_bun")) {
                globalVariables.TexLib.AddBase("new_item_bun", globalVariables.ResMan.LoadTexture("new_item_bun"));
            }
            if (!globalVariables.TexLib.Contains("new_item_butter")) {
                globalVariables.TexLib.AddBase("new_item_butter", globalVariables.ResMan.LoadTexture("new_item_butter"));
            }
            if (!globalVariables.TexLib.Contains("new_item_cake")) {
                globalVariables.TexLib.AddBase("new_item_cake", globalVariables.ResMan.LoadTexture("new_item_cake"));
            }
            if (!globalVariables.TexLib.Contains("new_item_caravaner")) {
                globalVariables.TexLib.AddBase("new_item_caravaner", globalVariables.ResMan.LoadTexture("new_item_caravaner"));
            }
            if (!globalVariables.TexLib.Contains("new_item_caretaker")) {
                globalVariables.TexLib.AddBase("new_item_caretaker", globalVariables.ResMan.LoadTexture("new_item_caretaker"));
            }
            // One of the two hyphenated keys in this group. Contains, AddBase and LoadTexture all
            // receive the same literal, so the content asset name must use the hyphen too.
            if (!globalVariables.TexLib.Contains("new_item_chocolate-ganache")) {
                globalVariables.TexLib.AddBase("new_item_chocolate-ganache", globalVariables.ResMan.LoadTexture("new_item_chocolate-ganache"));
            }
            if (!globalVariables.TexLib.Contains("new_item_chocolate_sprinkles")) {
                globalVariables.TexLib.AddBase("new_item_chocolate_sprinkles", globalVariables.ResMan.LoadTexture("new_item_chocolate_sprinkles"));
            }
            if (!globalVariables.TexLib.Contains("new_item_cinnamon")) {
                globalVariables.TexLib.AddBase("new_item_cinnamon", globalVariables.ResMan.LoadTexture("new_item_cinnamon"));
            }
            if (!globalVariables.TexLib.Contains("new_item_climber")) {
                globalVariables.TexLib.AddBase("new_item_climber", globalVariables.ResMan.LoadTexture("new_item_climber"));
            }
            if (!globalVariables.TexLib.Contains("new_item_cocoa")) {
                globalVariables.TexLib.AddBase("new_item_cocoa", globalVariables.ResMan.LoadTexture("new_item_cocoa"));
            }
            if (!globalVariables.TexLib.Contains("new_item_coffee")) {
                globalVariables.TexLib.AddBase("new_item_coffee", globalVariables.ResMan.LoadTexture("new_item_coffee"));
            }
            if (!globalVariables.TexLib.Contains("new_item_cone")) {
                globalVariables.TexLib.AddBase("new_item_cone", globalVariables.ResMan.LoadTexture("new_item_cone"));
            }
            if (!globalVariables.TexLib.Contains("new_item_cookie")) {
                globalVariables.TexLib.AddBase("new_item_cookie", globalVariables.ResMan.LoadTexture("new_item_cookie"));
            }
            // The second hyphenated key, new_item_cooking-pot. The remaining new_item_ keys up to
            // whip_cream use underscores only.
            if (!globalVariables.TexLib.Contains("new_item_cooking-pot")) {
                globalVariables.TexLib.AddBase("new_item_cooking-pot", globalVariables.ResMan.LoadTexture("new_item_cooking-pot"));
            }
            if (!globalVariables.TexLib.Contains("new_item_cream_glaze")) {
                globalVariables.TexLib.AddBase("new_item_cream_glaze", globalVariables.ResMan.LoadTexture("new_item_cream_glaze"));
            }
            if (!globalVariables.TexLib.Contains("new_item_cutting_board")) {
                globalVariables.TexLib.AddBase("new_item_cutting_board", globalVariables.ResMan.LoadTexture("new_item_cutting_board"));
            }
            if (!globalVariables.TexLib.Contains("new_item_donut")) {
                globalVariables.TexLib.AddBase("new_item_donut", globalVariables.ResMan.LoadTexture("new_item_donut"));
            }
            if (!globalVariables.TexLib.Contains("new_item_drink_machine")) {
                globalVariables.TexLib.AddBase("new_item_drink_machine", globalVariables.ResMan.LoadTexture("new_item_drink_machine"));
            }
            if (!globalVariables.TexLib.Contains("new_item_dude")) {
                globalVariables.TexLib.AddBase("new_item_dude", globalVariables.ResMan.LoadTexture("new_item_dude"));
            }
            if (!globalVariables.TexLib.Contains("new_item_frying_pan")) {
                globalVariables.TexLib.AddBase("new_item_frying_pan", globalVariables.ResMan.LoadTexture("new_item_frying_pan"));
            }
            if (!globalVariables.TexLib.Contains("new_item_guardian")) {
                globalVariables.TexLib.AddBase("new_item_guardian", globalVariables.ResMan.LoadTexture("new_item_guardian"));
            }
            if (!globalVariables.TexLib.Contains("new_item_herder")) {
                globalVariables.TexLib.AddBase("new_item_herder", globalVariables.ResMan.LoadTexture("new_item_herder"));
            }
            if (!globalVariables.TexLib.Contains("new_item_hermit")) {
                globalVariables.TexLib.AddBase("new_item_hermit", globalVariables.ResMan.LoadTexture("new_item_hermit"));
            }
            if (!globalVariables.TexLib.Contains("new_item_hunter")) {
                globalVariables.TexLib.AddBase("new_item_hunter", globalVariables.ResMan.LoadTexture("new_item_hunter"));
            }
            if (!globalVariables.TexLib.Contains("new_item_jam")) {
                globalVariables.TexLib.AddBase("new_item_jam", globalVariables.ResMan.LoadTexture("new_item_jam"));
            }
            if (!globalVariables.TexLib.Contains("new_item_lady")) {
                globalVariables.TexLib.AddBase("new_item_lady", globalVariables.ResMan.LoadTexture("new_item_lady"));
            }
            if (!globalVariables.TexLib.Contains("new_item_lemon_curd")) {
                globalVariables.TexLib.AddBase("new_item_lemon_curd", globalVariables.ResMan.LoadTexture("new_item_lemon_curd"));
            }
            if (!globalVariables.TexLib.Contains("new_item_musician")) {
                globalVariables.TexLib.AddBase("new_item_musician", globalVariables.ResMan.LoadTexture("new_item_musician"));
            }
            // new_item_ok_btn_hl sits in the middle of the alphabetically ordered new_item_
            // entries. It is cached like the others and needs no special handling.
            if (!globalVariables.TexLib.Contains("new_item_ok_btn_hl")) {
                globalVariables.TexLib.AddBase("new_item_ok_btn_hl", globalVariables.ResMan.LoadTexture("new_item_ok_btn_hl"));
            }
            if (!globalVariables.TexLib.Contains("new_item_oven")) {
                globalVariables.TexLib.AddBase("new_item_oven", globalVariables.ResMan.LoadTexture("new_item_oven"));
            }
            if (!globalVariables.TexLib.Contains("new_item_pancake")) {
                globalVariables.TexLib.AddBase("new_item_pancake", globalVariables.ResMan.LoadTexture("new_item_pancake"));
            }
            if (!globalVariables.TexLib.Contains("new_item_pink_glaze")) {
                globalVariables.TexLib.AddBase("new_item_pink_glaze", globalVariables.ResMan.LoadTexture("new_item_pink_glaze"));
            }
            if (!globalVariables.TexLib.Contains("new_item_plates")) {
                globalVariables.TexLib.AddBase("new_item_plates", globalVariables.ResMan.LoadTexture("new_item_plates"));
            }
            if (!globalVariables.TexLib.Contains("new_item_rainbow_sprinkles")) {
                globalVariables.TexLib.AddBase("new_item_rainbow_sprinkles", globalVariables.ResMan.LoadTexture("new_item_rainbow_sprinkles"));
            }
            if (!globalVariables.TexLib.Contains("new_item_rascal")) {
                globalVariables.TexLib.AddBase("new_item_rascal", globalVariables.ResMan.LoadTexture("new_item_rascal"));
            }
            if (!globalVariables.TexLib.Contains("new_item_stove")) {
                globalVariables.TexLib.AddBase("new_item_stove", globalVariables.ResMan.LoadTexture("new_item_stove"));
            }
            if (!globalVariables.TexLib.Contains("new_item_strawberries")) {
                globalVariables.TexLib.AddBase("new_item_strawberries", globalVariables.ResMan.LoadTexture("new_item_strawberries"));
            }
            if (!globalVariables.TexLib.Contains("new_item_sugar")) {
                globalVariables.TexLib.AddBase("new_item_sugar", globalVariables.ResMan.LoadTexture("new_item_sugar"));
            }
            if (!globalVariables.TexLib.Contains("new_item_syrup")) {
                globalVariables.TexLib.AddBase("new_item_syrup", globalVariables.ResMan.LoadTexture("new_item_syrup"));
            }
            if (!globalVariables.TexLib.Contains("new_item_tea")) {
                globalVariables.TexLib.AddBase("new_item_tea", globalVariables.ResMan.LoadTexture("new_item_tea"));
            }
            if (!globalVariables.TexLib.Contains("new_item_traveller")) {
                globalVariables.TexLib.AddBase("new_item_traveller", globalVariables.ResMan.LoadTexture("new_item_traveller"));
            }
            if (!globalVariables.TexLib.Contains("new_item_trekker")) {
                globalVariables.TexLib.AddBase("new_item_trekker", globalVariables.ResMan.LoadTexture("new_item_trekker"));
            }
            if (!globalVariables.TexLib.Contains("new_item_whip_cream")) {
                globalVariables.TexLib.AddBase("new_item_whip_cream", globalVariables.ResMan.LoadTexture("new_item_whip_cream"));
            }
            // The tutorial arrow and backgrounds 01 to 04 are cached next. Code indexing tutorial
            // backgrounds has four numbered keys to choose from.
            if (!globalVariables.TexLib.Contains("tutorial_arrow")) {
                globalVariables.TexLib.AddBase("tutorial_arrow", globalVariables.ResMan.LoadTexture("tutorial_arrow"));
            }
            if (!globalVariables.TexLib.Contains("tutorial_bg_01")) {
                globalVariables.TexLib.AddBase("tutorial_bg_01", globalVariables.ResMan.LoadTexture("tutorial_bg_01"));
            }
            if (!globalVariables.TexLib.Contains("tutorial_bg_02")) {
                globalVariables.TexLib.AddBase("tutorial_bg_02", globalVariables.ResMan.LoadTexture("tutorial_bg_02"));
            }
            if (!globalVariables.TexLib.Contains("tutorial_bg_03")) {
                globalVariables.TexLib.AddBase("tutorial_bg_03", globalVariables.ResMan.LoadTexture("tutorial_bg_03"));
            }
            if (!globalVariables.TexLib.Contains("tutorial_bg_04")) {
                globalVariables.TexLib.AddBase("tutorial_bg_04", globalVariables.ResMan.LoadTexture("tutorial_bg_04"));
            }
            // Three tutorial button textures with the _mo suffix: ok, play and skip. They are
            // loaded under exactly these keys.
            if (!globalVariables.TexLib.Contains("tutorial_btn_ok_mo")) {
                globalVariables.TexLib.AddBase("tutorial_btn_ok_mo", globalVariables.ResMan.LoadTexture("tutorial_btn_ok_mo"));
            }
            if (!globalVariables.TexLib.Contains("tutorial_btn_play_mo")) {
                globalVariables.TexLib.AddBase("tutorial_btn_play_mo", globalVariables.ResMan.LoadTexture("tutorial_btn_play_mo"));
            }
            if (!globalVariables.TexLib.Contains("tutorial_btn_skip_mo")) {
                globalVariables.TexLib.AddBase("tutorial_btn_skip_mo", globalVariables.ResMan.LoadTexture("tutorial_btn_skip_mo"));
            }
            // Starts the cus_ character groups. Each character gets a base key, _1 to _3, and
            // eyes_1 and eyes_2. Some also get a _wa key. For cus_winter_trekker the six keys are
            // the base, _1, _2, _3, eyes_1 and eyes_2, with no _wa.
            if (!globalVariables.TexLib.Contains("cus_winter_trekker")) {
                globalVariables.TexLib.AddBase("cus_winter_trekker", globalVariables.ResMan.LoadTexture("cus_winter_trekker"));
            }
            if (!globalVariables.TexLib.Contains("cus_winter_trekker_1")) {
                globalVariables.TexLib.AddBase("cus_winter_trekker_1", globalVariables.ResMan.LoadTexture("cus_winter_trekker_1"));
            }
            if (!globalVariables.TexLib.Contains("cus_winter_trekker_2")) {
                globalVariables.TexLib.AddBase("cus_winter_trekker_2", globalVariables.ResMan.LoadTexture("cus_winter_trekker_2"));
            }
            if (!globalVariables.TexLib.Contains("cus_winter_trekker_3")) {
                globalVariables.TexLib.AddBase("cus_winter_trekker_3", globalVariables.ResMan.LoadTexture("cus_winter_trekker_3"));
            }
            if (!globalVariables.TexLib.Contains("cus_winter_trekker_eyes_1")) {
                globalVariables.TexLib.AddBase("cus_winter_trekker_eyes_1", globalVariables.ResMan.LoadTexture("cus_winter_trekker_eyes_1"));
            }
            if (!globalVariables.TexLib.Contains("cus_winter_trekker_eyes_2")) {
                globalVariables.TexLib.AddBase("cus_winter_trekker_eyes_2", globalVariables.ResMan.LoadTexture("cus_winter_trekker_eyes_2"));
            }
            // cus_desert_caravaner has all seven keys: base, _1 to _3, eyes_1, eyes_2 and _wa.
            // Code asking TexLib for a _wa key only finds one for characters whose group includes
            // that block.
            if (!globalVariables.TexLib.Contains("cus_desert_caravaner")) {
                globalVariables.TexLib.AddBase("cus_desert_caravaner", globalVariables.ResMan.LoadTexture("cus_desert_caravaner"));
            }
            if (!globalVariables.TexLib.Contains("cus_desert_caravaner_1")) {
                globalVariables.TexLib.AddBase("cus_desert_caravaner_1", globalVariables.ResMan.LoadTexture("cus_desert_caravaner_1"));
            }
            if (!globalVariables.TexLib.Contains("cus_desert_caravaner_2")) {
                globalVariables.TexLib.AddBase("cus_desert_caravaner_2", globalVariables.ResMan.LoadTexture("cus_desert_caravaner_2"));
            }
            if (!globalVariables.TexLib.Contains("cus_desert_caravaner_3")) {
                globalVariables.TexLib.AddBase("cus_desert_caravaner_3", globalVariables.ResMan.LoadTexture("cus_desert_caravaner_3"));
            }
            if (!globalVariables.TexLib.Contains("cus_desert_caravaner_eyes_1")) {
                globalVariables.TexLib.AddBase("cus_desert_caravaner_eyes_1", globalVariables.ResMan.LoadTexture("cus_desert_caravaner_eyes_1"));
            }
            if (!globalVariables.TexLib.Contains("cus_desert_caravaner_eyes_2")) {
                globalVariables.TexLib.AddBase("cus_desert_caravaner_eyes_2", globalVariables.ResMan.LoadTexture("cus_desert_caravaner_eyes_2"));
            }
            if (!globalVariables.TexLib.Contains("cus_desert_caravaner_wa")) {
                globalVariables.TexLib.AddBase("cus_desert_caravaner_wa", globalVariables.ResMan.LoadTexture("cus_desert_caravaner_wa"));
            }
            // cus_desert_musician follows the seven-key pattern, including _wa.
            if (!globalVariables.TexLib.Contains("cus_desert_musician")) {
                globalVariables.TexLib.AddBase("cus_desert_musician", globalVariables.ResMan.LoadTexture("cus_desert_musician"));
            }
            if (!globalVariables.TexLib.Contains("cus_desert_musician_1")) {
                globalVariables.TexLib.AddBase("cus_desert_musician_1", globalVariables.ResMan.LoadTexture("cus_desert_musician_1"));
            }
            if (!globalVariables.TexLib.Contains("cus_desert_musician_2")) {
                globalVariables.TexLib.AddBase("cus_desert_musician_2", globalVariables.ResMan.LoadTexture("cus_desert_musician_2"));
            }
            if (!globalVariables.TexLib.Contains("cus_desert_musician_3")) {
                globalVariables.TexLib.AddBase("cus_desert_musician_3", globalVariables.ResMan.LoadTexture("cus_desert_musician_3"));
            }
            if (!globalVariables.TexLib.Contains("cus_desert_musician_eyes_1")) {
                globalVariables.TexLib.AddBase("cus_desert_musician_eyes_1", globalVariables.ResMan.LoadTexture("cus_desert_musician_eyes_1"));
            }
            if (!globalVariables.TexLib.Contains("cus_desert_musician_eyes_2")) {
                globalVariables.TexLib.AddBase("cus_desert_musician_eyes_2", globalVariables.ResMan.LoadTexture("cus_desert_musician_eyes_2"));
            }
            if (!globalVariables.TexLib.Contains("cus_desert_musician_wa")) {
                globalVariables.TexLib.AddBase("cus_desert_musician_wa", globalVariables.ResMan.LoadTexture("cus_desert_musician_wa"));
            }
            // cus_forest_guardian stops at eyes_2 and has no _wa key, like the winter trekker.
            if (!globalVariables.TexLib.Contains("cus_forest_guardian")) {
                globalVariables.TexLib.AddBase("cus_forest_guardian", globalVariables.ResMan.LoadTexture("cus_forest_guardian"));
            }
            if (!globalVariables.TexLib.Contains("cus_forest_guardian_1")) {
                globalVariables.TexLib.AddBase("cus_forest_guardian_1", globalVariables.ResMan.LoadTexture("cus_forest_guardian_1"));
            }
            if (!globalVariables.TexLib.Contains("cus_forest_guardian_2")) {
                globalVariables.TexLib.AddBase("cus_forest_guardian_2", globalVariables.ResMan.LoadTexture("cus_forest_guardian_2"));
            }
            if (!globalVariables.TexLib.Contains("cus_forest_guardian_3")) {
                globalVariables.TexLib.AddBase("cus_forest_guardian_3", globalVariables.ResMan.LoadTexture("cus_forest_guardian_3"));
            }
            if (!globalVariables.TexLib.Contains("cus_forest_guardian_eyes_1")) {
                globalVariables.TexLib.AddBase("cus_forest_guardian_eyes_1", globalVariables.ResMan.LoadTexture("cus_forest_guardian_eyes_1"));
            }
            if (!globalVariables.TexLib.Contains("cus_forest_guardian_eyes_2")) {
                globalVariables.TexLib.AddBase("cus_forest_guardian_eyes_2", globalVariables.ResMan.LoadTexture("cus_forest_guardian_eyes_2"));
            }
            // cus_forest_lady has the full seven keys, including _wa.
            if (!globalVariables.TexLib.Contains("cus_forest_lady")) {
                globalVariables.TexLib.AddBase("cus_forest_lady", globalVariables.ResMan.LoadTexture("cus_forest_lady"));
            }
            if (!globalVariables.TexLib.Contains("cus_forest_lady_1")) {
                globalVariables.TexLib.AddBase("cus_forest_lady_1", globalVariables.ResMan.LoadTexture("cus_forest_lady_1"));
            }
            if (!globalVariables.TexLib.Contains("cus_forest_lady_2")) {
                globalVariables.TexLib.AddBase("cus_forest_lady_2", globalVariables.ResMan.LoadTexture("cus_forest_lady_2"));
            }
            if (!globalVariables.TexLib.Contains("cus_forest_lady_3")) {
                globalVariables.TexLib.AddBase("cus_forest_lady_3", globalVariables.ResMan.LoadTexture("cus_forest_lady_3"));
            }
            if (!globalVariables.TexLib.Contains("cus_forest_lady_eyes_1")) {
                globalVariables.TexLib.AddBase("cus_forest_lady_eyes_1", globalVariables.ResMan.LoadTexture("cus_forest_lady_eyes_1"));
            }
            if (!globalVariables.TexLib.Contains("cus_forest_lady_eyes_2")) {
                globalVariables.TexLib.AddBase("cus_forest_lady_eyes_2", globalVariables.ResMan.LoadTexture("cus_forest_lady_eyes_2"));
            }
            if (!globalVariables.TexLib.Contains("cus_forest_lady_wa")) {
                globalVariables.TexLib.AddBase("cus_forest_lady_wa", globalVariables.ResMan.LoadTexture("cus_forest_lady_wa"));
            }
            // cus_general_caretaker has the full seven keys, including _wa.
            if (!globalVariables.TexLib.Contains("cus_general_caretaker")) {
                globalVariables.TexLib.AddBase("cus_general_caretaker", globalVariables.ResMan.LoadTexture("cus_general_caretaker"));
            }
            if (!globalVariables.TexLib.Contains("cus_general_caretaker_1")) {
                globalVariables.TexLib.AddBase("cus_general_caretaker_1", globalVariables.ResMan.LoadTexture("cus_general_caretaker_1"));
            }
            if (!globalVariables.TexLib.Contains("cus_general_caretaker_2")) {
                globalVariables.TexLib.AddBase("cus_general_caretaker_2", globalVariables.ResMan.LoadTexture("cus_general_caretaker_2"));
            }
            if (!globalVariables.TexLib.Contains("cus_general_caretaker_3")) {
                globalVariables.TexLib.AddBase("cus_general_caretaker_3", globalVariables.ResMan.LoadTexture("cus_general_caretaker_3"));
            }
            if (!globalVariables.TexLib.Contains("cus_general_caretaker_eyes_1")) {
                globalVariables.TexLib.AddBase("cus_general_caretaker_eyes_1", globalVariables.ResMan.LoadTexture("cus_general_caretaker_eyes_1"));
            }
            if (!globalVariables.TexLib.Contains("cus_general_caretaker_eyes_2")) {
                globalVariables.TexLib.AddBase("cus_general_caretaker_eyes_2", globalVariables.ResMan.LoadTexture("cus_general_caretaker_eyes_2"));
            }
            if (!globalVariables.TexLib.Contains("cus_general_caretaker_wa")) {
                globalVariables.TexLib.AddBase("cus_general_caretaker_wa", globalVariables.ResMan.LoadTexture("cus_general_caretaker_wa"));
            }
            // cus_general_hermit has the full seven keys, including _wa.
            if (!globalVariables.TexLib.Contains("cus_general_hermit")) {
                globalVariables.TexLib.AddBase("cus_general_hermit", globalVariables.ResMan.LoadTexture("cus_general_hermit"));
            }
            if (!globalVariables.TexLib.Contains("cus_general_hermit_1")) {
                globalVariables.TexLib.AddBase("cus_general_hermit_1", globalVariables.ResMan.LoadTexture("cus_general_hermit_1"));
            }
            if (!globalVariables.TexLib.Contains("cus_general_hermit_2")) {
                globalVariables.TexLib.AddBase("cus_general_hermit_2", globalVariables.ResMan.LoadTexture("cus_general_hermit_2"));
            }
            if (!globalVariables.TexLib.Contains("cus_general_hermit_3")) {
                globalVariables.TexLib.AddBase("cus_general_hermit_3", globalVariables.ResMan.LoadTexture("cus_general_hermit_3"));
            }
            if (!globalVariables.TexLib.Contains("cus_general_hermit_eyes_1")) {
                globalVariables.TexLib.AddBase("cus_general_hermit_eyes_1", globalVariables.ResMan.LoadTexture("cus_general_hermit_eyes_1"));
            }
            if (!globalVariables.TexLib.Contains("cus_general_hermit_eyes_2")) {
                globalVariables.TexLib.AddBase("cus_general_hermit_eyes_2", globalVariables.ResMan.LoadTexture("cus_general_hermit_eyes_2"));
            }
            if (!globalVariables.TexLib.Contains("cus_general_hermit_wa")) {
                globalVariables.TexLib.AddBase("cus_general_hermit_wa", globalVariables.ResMan.LoadTexture("cus_general_hermit_wa"));
            }
            // cus_general_rascal has the full seven keys, including _wa.
            if (!globalVariables.TexLib.Contains("cus_general_rascal")) {
                globalVariables.TexLib.AddBase("cus_general_rascal", globalVariables.ResMan.LoadTexture("cus_general_rascal"));
            }
            if (!globalVariables.TexLib.Contains("cus_general_rascal_1")) {
                globalVariables.TexLib.AddBase("cus_general_rascal_1", globalVariables.ResMan.LoadTexture("cus_general_rascal_1"));
            }
            if (!globalVariables.TexLib.Contains("cus_general_rascal_2")) {
                globalVariables.TexLib.AddBase("cus_general_rascal_2", globalVariables.ResMan.LoadTexture("cus_general_rascal_2"));
            }
            if (!globalVariables.TexLib.Contains("cus_general_rascal_3")) {
                globalVariables.TexLib.AddBase("cus_general_rascal_3", globalVariables.ResMan.LoadTexture("cus_general_rascal_3"));
            }
            if (!globalVariables.TexLib.Contains("cus_general_rascal_eyes_1")) {
                globalVariables.TexLib.AddBase("cus_general_rascal_eyes_1", globalVariables.ResMan.LoadTexture("cus_general_rascal_eyes_1"));
            }
            if (!globalVariables.TexLib.Contains("cus_general_rascal_eyes_2")) {
                globalVariables.TexLib.AddBase("cus_general_rascal_eyes_2", globalVariables.ResMan.LoadTexture("cus_general_rascal_eyes_2"));
            }
            if (!globalVariables.TexLib.Contains("cus_general_rascal_wa")) {
                globalVariables.TexLib.AddBase("cus_general_rascal_wa", globalVariables.ResMan.LoadTexture("cus_general_rascal_wa"));
            }
            // cus_mountain_climber has six keys and no _wa block.
            if (!globalVariables.TexLib.Contains("cus_mountain_climber")) {
                globalVariables.TexLib.AddBase("cus_mountain_climber", globalVariables.ResMan.LoadTexture("cus_mountain_climber"));
            }
            if (!globalVariables.TexLib.Contains("cus_mountain_climber_1")) {
                globalVariables.TexLib.AddBase("cus_mountain_climber_1", globalVariables.ResMan.LoadTexture("cus_mountain_climber_1"));
            }
            if (!globalVariables.TexLib.Contains("cus_mountain_climber_2")) {
                globalVariables.TexLib.AddBase("cus_mountain_climber_2", globalVariables.ResMan.LoadTexture("cus_mountain_climber_2"));
            }
            if (!globalVariables.TexLib.Contains("cus_mountain_climber_3")) {
                globalVariables.TexLib.AddBase("cus_mountain_climber_3", globalVariables.ResMan.LoadTexture("cus_mountain_climber_3"));
            }
            if (!globalVariables.TexLib.Contains("cus_mountain_climber_eyes_1")) {
                globalVariables.TexLib.AddBase("cus_mountain_climber_eyes_1", globalVariables.ResMan.LoadTexture("cus_mountain_climber_eyes_1"));
            }
            if (!globalVariables.TexLib.Contains("cus_mountain_climber_eyes_2")) {
                globalVariables.TexLib.AddBase("cus_mountain_climber_eyes_2", globalVariables.ResMan.LoadTexture("cus_mountain_climber_eyes_2"));
            }
            // cus_mountain_herder likewise has six keys and no _wa block.
            if (!globalVariables.TexLib.Contains("cus_mountain_herder")) {
                globalVariables.TexLib.AddBase("cus_mountain_herder", globalVariables.ResMan.LoadTexture("cus_mountain_herder"));
            }
            if (!globalVariables.TexLib.Contains("cus_mountain_herder_1")) {
                globalVariables.TexLib.AddBase("cus_mountain_herder_1", globalVariables.ResMan.LoadTexture("cus_mountain_herder_1"));
            }
            if (!globalVariables.TexLib.Contains("cus_mountain_herder_2")) {
                globalVariables.TexLib.AddBase("cus_mountain_herder_2", globalVariables.ResMan.LoadTexture("cus_mountain_herder_2"));
            }
            if (!globalVariables.TexLib.Contains("cus_mountain_herder_3")) {
                globalVariables.TexLib.AddBase("cus_mountain_herder_3", globalVariables.ResMan.LoadTexture("cus_mountain_herder_3"));
            }
            if (!globalVariables.TexLib.Contains("cus_mountain_herder_eyes_1")) {
                globalVariables.TexLib.AddBase("cus_mountain_herder_eyes_1", globalVariables.ResMan.LoadTexture("cus_mountain_herder_eyes_1"));
            }
            if (!globalVariables.TexLib.Contains("cus_mountain_herder_eyes_2")) {
                globalVariables.TexLib.AddBase("cus_mountain_herder_eyes_2", globalVariables.ResMan.LoadTexture("cus_mountain_herder_eyes_2"));
            }
            // cus_water_dude has the full seven keys, including _wa.
            if (!globalVariables.TexLib.Contains("cus_water_dude")) {
                globalVariables.TexLib.AddBase("cus_water_dude", globalVariables.ResMan.LoadTexture("cus_water_dude"));
            }
            if (!globalVariables.TexLib.Contains("cus_water_dude_1")) {
                globalVariables.TexLib.AddBase("cus_water_dude_1", globalVariables.ResMan.LoadTexture("cus_water_dude_1"));
            }
            if (!globalVariables.TexLib.Contains("cus_water_dude_2")) {
                globalVariables.TexLib.AddBase("cus_water_dude_2", globalVariables.ResMan.LoadTexture("cus_water_dude_2"));
            }
            if (!globalVariables.TexLib.Contains("cus_water_dude_3")) {
                globalVariables.TexLib.AddBase("cus_water_dude_3", globalVariables.ResMan.LoadTexture("cus_water_dude_3"));
            }
            if (!globalVariables.TexLib.Contains("cus_water_dude_eyes_1")) {
                globalVariables.TexLib.AddBase("cus_water_dude_eyes_1", globalVariables.ResMan.LoadTexture("cus_water_dude_eyes_1"));
            }
            if (!globalVariables.TexLib.Contains("cus_water_dude_eyes_2")) {
                globalVariables.TexLib.AddBase("cus_water_dude_eyes_2", globalVariables.ResMan.LoadTexture("cus_water_dude_eyes_2"));
            }
            if (!globalVariables.TexLib.Contains("cus_water_dude_wa")) {
                globalVariables.TexLib.AddBase("cus_water_dude_wa", globalVariables.ResMan.LoadTexture("cus_water_dude_wa"));
            }
            // cus_water_traveller has the full seven keys, including _wa.
            if (!globalVariables.TexLib.Contains("cus_water_traveller")) {
                globalVariables.TexLib.AddBase("cus_water_traveller", globalVariables.ResMan.LoadTexture("cus_water_traveller"));
            }
            if (!globalVariables.TexLib.Contains("cus_water_traveller_1")) {
                globalVariables.TexLib.AddBase("cus_water_traveller_1", globalVariables.ResMan.LoadTexture("cus_water_traveller_1"));
            }
            if (!globalVariables.TexLib.Contains("cus_water_traveller_2")) {
                globalVariables.TexLib.AddBase("cus_water_traveller_2", globalVariables.ResMan.LoadTexture("cus_water_traveller_2"));
            }
            if (!globalVariables.TexLib.Contains("cus_water_traveller_3")) {
                globalVariables.TexLib.AddBase("cus_water_traveller_3", globalVariables.ResMan.LoadTexture("cus_water_traveller_3"));
            }
            if (!globalVariables.TexLib.Contains("cus_water_traveller_eyes_1")) {
                globalVariables.TexLib.AddBase("cus_water_traveller_eyes_1", globalVariables.ResMan.LoadTexture("cus_water_traveller_eyes_1"));
            }
            if (!globalVariables.TexLib.Contains("cus_water_traveller_eyes_2")) {
                globalVariables.TexLib.AddBase("cus_water_traveller_eyes_2", globalVariables.ResMan.LoadTexture("cus_water_traveller_eyes_2"));
            }
            if (!globalVariables.TexLib.Contains("cus_water_traveller_wa")) {
                globalVariables.TexLib.AddBase("cus_water_traveller_wa", globalVariables.ResMan.LoadTexture("cus_water_traveller_wa"));
            }
            // cus_winter_hunter closes the cus_ groups with six keys and no _wa. Across all 13
            // characters, 8 carry a _wa key and 5 do not.
            if (!globalVariables.TexLib.Contains("cus_winter_hunter")) {
                globalVariables.TexLib.AddBase("cus_winter_hunter", globalVariables.ResMan.LoadTexture("cus_winter_hunter"));
            }
            if (!globalVariables.TexLib.Contains("cus_winter_hunter_1")) {
                globalVariables.TexLib.AddBase("cus_winter_hunter_1", globalVariables.ResMan.LoadTexture("cus_winter_hunter_1"));
            }
            if (!globalVariables.TexLib.Contains("cus_winter_hunter_2")) {
                globalVariables.TexLib.AddBase("cus_winter_hunter_2", globalVariables.ResMan.LoadTexture("cus_winter_hunter_2"));
            }
            if (!globalVariables.TexLib.Contains("cus_winter_hunter_3")) {
                globalVariables.TexLib.AddBase("cus_winter_hunter_3", globalVariables.ResMan.LoadTexture("cus_winter_hunter_3"));
            }
            if (!globalVariables.TexLib.Contains("cus_winter_hunter_eyes_1")) {
                globalVariables.TexLib.AddBase("cus_winter_hunter_eyes_1", globalVariables.ResMan.LoadTexture("cus_winter_hunter_eyes_1"));
            }
            if (!globalVariables.TexLib.Contains("cus_winter_hunter_eyes_2")) {
                globalVariables.TexLib.AddBase("cus_winter_hunter_eyes_2", globalVariables.ResMan.LoadTexture("cus_winter_hunter_eyes_2"));
            }
            // A separate customer_ prefix group follows, with its own naming. Some entries have _2
            // and _3 variants, but there is no _1 or eyes key. These keys are distinct from the
            // cus_ keys above, and looking one up under the other prefix finds nothing.
            if (!globalVariables.TexLib.Contains("customer_forest_caretaker")) {
                globalVariables.TexLib.AddBase("customer_forest_caretaker", globalVariables.ResMan.LoadTexture("customer_forest_caretaker"));
            }
            if (!globalVariables.TexLib.Contains("customer_forest_hermit")) {
                globalVariables.TexLib.AddBase("customer_forest_hermit", globalVariables.ResMan.LoadTexture("customer_forest_hermit"));
            }
            if (!globalVariables.TexLib.Contains("customer_forest_lady")) {
                globalVariables.TexLib.AddBase("customer_forest_lady", globalVariables.ResMan.LoadTexture("customer_forest_lady"));
            }
            if (!globalVariables.TexLib.Contains("customer_forest_lady_2")) {
                globalVariables.TexLib.AddBase("customer_forest_lady_2", globalVariables.ResMan.LoadTexture("customer_forest_lady_2"));
            }
            if (!globalVariables.TexLib.Contains("customer_forest_lady_3")) {
                globalVariables.TexLib.AddBase("customer_forest_lady_3", globalVariables.ResMan.LoadTexture("customer_forest_lady_3"));
            }
            if (!globalVariables.TexLib.Contains("customer_forest_quardian")) {
                globalVariables.TexLib.AddBase("customer_forest_quardian", globalVariables.ResMan.LoadTexture("customer_forest_quardian"));
            }
            if (!globalVariables.TexLib.Contains("customer_forest_quardian_2")) {
                globalVariables.TexLib.AddBase("customer_forest_quardian_2", globalVariables.ResMan.LoadTexture("customer_forest_quardian_2"));
            }
            if (!globalVariables.TexLib.Contains("customer_forest_quardian_3")) {
                globalVariables.TexLib.AddBase("customer_forest_quardian_3", globalVariables.ResMan.LoadTexture("customer_forest_quardian_3"));
            }
            if (!globalVariables.TexLib.Contains("customer_forest_rascal")) {
                globalVariables.TexLib.AddBase("customer_forest_rascal", globalVariables.ResMan.LoadTexture("customer_forest_rascal"));
            }
            // Three bky_cloud textures, 01 to 03, for bakery use. They are separate from the
            // loading-screen clouds, which the constructor loads through ResMan into
            // loadingSprites.
            if (!globalVariables.TexLib.Contains("bky_cloud_01")) {
                globalVariables.TexLib.AddBase("bky_cloud_01", globalVariables.ResMan.LoadTexture("bky_cloud_01"));
            }
            if (!globalVariables.TexLib.Contains("bky_cloud_02")) {
                globalVariables.TexLib.AddBase("bky_cloud_02", globalVariables.ResMan.LoadTexture("bky_cloud_02"));
            }
            if (!globalVariables.TexLib.Contains("bky_cloud_03")) {
                globalVariables.TexLib.AddBase("bky_cloud_03", globalVariables.ResMan.LoadTexture("bky_cloud_03"));
            }
            // The bky_app_ group holds sixteen equipment textures. Pans and pots are split into
            // separate back and front keys, and there are three plate keys, 02, 03 and 04, with no
            // 01.
            if (!globalVariables.TexLib.Contains("bky_app_cutting_board")) {
                globalVariables.TexLib.AddBase("bky_app_cutting_board", globalVariables.ResMan.LoadTexture("bky_app_cutting_board"));
            }
            if (!globalVariables.TexLib.Contains("bky_app_cutting_knife")) {
                globalVariables.TexLib.AddBase("bky_app_cutting_knife", globalVariables.ResMan.LoadTexture("bky_app_cutting_knife"));
            }
            if (!globalVariables.TexLib.Contains("bky_app_drinkmaster")) {
                globalVariables.TexLib.AddBase("bky_app_drinkmaster", globalVariables.ResMan.LoadTexture("bky_app_drinkmaster"));
            }
            if (!globalVariables.TexLib.Contains("bky_app_glaze_brush")) {
                globalVariables.TexLib.AddBase("bky_app_glaze_brush", globalVariables.ResMan.LoadTexture("bky_app_glaze_brush"));
            }
            // bky_app_lower_oven_grid is cached here. bky_app_upper_oven and
            // bky_app_upper_oven_grid follow later in the same group, so lower and upper are not
            // adjacent in load order.
            if (!globalVariables.TexLib.Contains("bky_app_lower_oven_grid")) {
                globalVariables.TexLib.AddBase("bky_app_lower_oven_grid", globalVariables.ResMan.LoadTexture("bky_app_lower_oven_grid"));
            }
            if (!globalVariables.TexLib.Contains("bky_app_pan_back")) {
                globalVariables.TexLib.AddBase("bky_app_pan_back", globalVariables.ResMan.LoadTexture("bky_app_pan_back"));
            }
            if (!globalVariables.TexLib.Contains("bky_app_pan_flame")) {
                globalVariables.TexLib.AddBase("bky_app_pan_flame", globalVariables.ResMan.LoadTexture("bky_app_pan_flame"));
            }
            if (!globalVariables.TexLib.Contains("bky_app_pan_front")) {
                globalVariables.TexLib.AddBase("bky_app_pan_front", globalVariables.ResMan.LoadTexture("bky_app_pan_front"));
            }
            if (!globalVariables.TexLib.Contains("bky_app_plate_02")) {
                globalVariables.TexLib.AddBase("bky_app_plate_02", globalVariables.ResMan.LoadTexture("bky_app_plate_02"));
            }
            if (!globalVariables.TexLib.Contains("bky_app_plate_03")) {
                globalVariables.TexLib.AddBase("bky_app_plate_03", globalVariables.ResMan.LoadTexture("bky_app_plate_03"));
            }
            if (!globalVariables.TexLib.Contains("bky_app_plate_04")) {
                globalVariables.TexLib.AddBase("bky_app_plate_04", globalVariables.ResMan.LoadTexture("bky_app_plate_04"));
            }
            if (!globalVariables.TexLib.Contains("bky_app_pot_back")) {
                globalVariables.TexLib.AddBase("bky_app_pot_back", globalVariables.ResMan.LoadTexture("bky_app_pot_back"));
            }
            if (!globalVariables.TexLib.Contains("bky_app_pot_front")) {
                globalVariables.TexLib.AddBase("bky_app_pot_front", globalVariables.ResMan.LoadTexture("bky_app_pot_front"));
            }
            if (!globalVariables.TexLib.Contains("bky_app_stove")) {
                globalVariables.TexLib.AddBase("bky_app_stove", globalVariables.ResMan.LoadTexture("bky_app_stove"));
            }
            if (!globalVariables.TexLib.Contains("bky_app_upper_oven")) {
                globalVariables.TexLib.AddBase("bky_app_upper_oven", globalVariables.ResMan.LoadTexture("bky_app_upper_oven"));
            }
            if (!globalVariables.TexLib.Contains("bky_app_upper_oven_grid")) {
                globalVariables.TexLib.AddBase("bky_app_upper_oven_grid", globalVariables.ResMan.LoadTexture("bky_app_upper_oven_grid"));
            }
            // The bky_bg_in_ group pairs baked and raw states for bread, bun, cake and cookie,
            // eight keys in all. Other items have no bky_bg_in_ key.
            if (!globalVariables.TexLib.Contains("bky_bg_in_bread_baked")) {
                globalVariables.TexLib.AddBase("bky_bg_in_bread_baked", globalVariables.ResMan.LoadTexture("bky_bg_in_bread_baked"));
            }
            if (!globalVariables.TexLib.Contains("bky_bg_in_bread_raw")) {
                globalVariables.TexLib.AddBase("bky_bg_in_bread_raw", globalVariables.ResMan.LoadTexture("bky_bg_in_bread_raw"));
            }
            if (!globalVariables.TexLib.Contains("bky_bg_in_bun_baked")) {
                globalVariables.TexLib.AddBase("bky_bg_in_bun_baked", globalVariables.ResMan.LoadTexture("bky_bg_in_bun_baked"));
            }
            if (!globalVariables.TexLib.Contains("bky_bg_in_bun_raw")) {
                globalVariables.TexLib.AddBase("bky_bg_in_bun_raw", globalVariables.ResMan.LoadTexture("bky_bg_in_bun_raw"));
            }
            if (!globalVariables.TexLib.Contains("bky_bg_in_cake_baked")) {
                globalVariables.TexLib.AddBase("bky_bg_in_cake_baked", globalVariables.ResMan.LoadTexture("bky_bg_in_cake_baked"));
            }
            if (!globalVariables.TexLib.Contains("bky_bg_in_cake_raw")) {
                globalVariables.TexLib.AddBase("bky_bg_in_cake_raw", globalVariables.ResMan.LoadTexture("bky_bg_in_cake_raw"));
            }
            if (!globalVariables.TexLib.Contains("bky_bg_in_cookie_baked")) {
                globalVariables.TexLib.AddBase("bky_bg_in_cookie_baked", globalVariables.ResMan.LoadTexture("bky_bg_in_cookie_baked"));
            }
            if (!globalVariables.TexLib.Contains("bky_bg_in_cookie_raw")) {
                globalVariables.TexLib.AddBase("bky_bg_in_cookie_raw", globalVariables.ResMan.LoadTexture("bky_bg_in_cookie_raw"));
            }
            // bky_bg_on_board_bread has a base key plus numbered variants 01 to 04, five keys in
            // all.
            if (!globalVariables.TexLib.Contains("bky_bg_on_board_bread")) {
                globalVariables.TexLib.AddBase("bky_bg_on_board_bread", globalVariables.ResMan.LoadTexture("bky_bg_on_board_bread"));
            }
            if (!globalVariables.TexLib.Contains("bky_bg_on_board_bread_01")) {
                globalVariables.TexLib.AddBase("bky_bg_on_board_bread_01", globalVariables.ResMan.LoadTexture("bky_bg_on_board_bread_01"));
            }
            if (!globalVariables.TexLib.Contains("bky_bg_on_board_bread_02")) {
                globalVariables.TexLib.AddBase("bky_bg_on_board_bread_02", globalVariables.ResMan.LoadTexture("bky_bg_on_board_bread_02"));
            }
            if (!globalVariables.TexLib.Contains("bky_bg_on_board_bread_03")) {
                globalVariables.TexLib.AddBase("bky_bg_on_board_bread_03", globalVariables.ResMan.LoadTexture("bky_bg_on_board_bread_03"));
            }
            if (!globalVariables.TexLib.Contains("bky_bg_on_board_bread_04")) {
                globalVariables.TexLib.AddBase("bky_bg_on_board_bread_04", globalVariables.ResMan.LoadTexture("bky_bg_on_board_bread_04"));
            }
            // Two bun sprinkle textures, choco and rainbow, are cached as still textures under the
            // bky_bg_ prefix.
            if (!globalVariables.TexLib.Contains("bky_bg_bun_choco_sprinkle")) {
                globalVariables.TexLib.AddBase("bky_bg_bun_choco_sprinkle", globalVariables.ResMan.LoadTexture("bky_bg_bun_choco_sprinkle"));
            }
            if (!globalVariables.TexLib.Contains("bky_bg_bun_rainbow_sprinkle")) {
                globalVariables.TexLib.AddBase("bky_bg_bun_rainbow_sprinkle", globalVariables.ResMan.LoadTexture("bky_bg_bun_rainbow_sprinkle"));
            }
            // These bky_anim_ keys are loaded with LoadTexture and checked with Contains, so they
            // become still textures even though most bky_anim_ keys are loaded as animations by
            // CacheBakeryAnimations. Which loader applies depends on the method a key is listed
            // in, not on its prefix.
            if (!globalVariables.TexLib.Contains("bky_anim_cake_choco_sprinkle")) {
                globalVariables.TexLib.AddBase("bky_anim_cake_choco_sprinkle", globalVariables.ResMan.LoadTexture("bky_anim_cake_choco_sprinkle"));
            }
            if (!globalVariables.TexLib.Contains("bky_anim_cake_rainbow_sprinkle")) {
                globalVariables.TexLib.AddBase("bky_anim_cake_rainbow_sprinkle", globalVariables.ResMan.LoadTexture("bky_anim_cake_rainbow_sprinkle"));
            }
            if (!globalVariables.TexLib.Contains("bky_anim_cookie_choco_sprinkle")) {
                globalVariables.TexLib.AddBase("bky_anim_cookie_choco_sprinkle", globalVariables.ResMan.LoadTexture("bky_anim_cookie_choco_sprinkle"));
            }
            if (!globalVariables.TexLib.Contains("bky_anim_cookie_rainbow_sprinkle")) {
                globalVariables.TexLib.AddBase("bky_anim_cookie_rainbow_sprinkle", globalVariables.ResMan.LoadTexture("bky_anim_cookie_rainbow_sprinkle"));
            }
            if (!globalVariables.TexLib.Contains("bky_anim_donut_choco_sprinkle")) {
                globalVariables.TexLib.AddBase("bky_anim_donut_choco_sprinkle", globalVariables.ResMan.LoadTexture("bky_anim_donut_choco_sprinkle"));
            }
            if (!globalVariables.TexLib.Contains("bky_anim_donut_rainbow_sprinkle")) {
                globalVariables.TexLib.AddBase("bky_anim_donut_rainbow_sprinkle", globalVariables.ResMan.LoadTexture("bky_anim_donut_rainbow_sprinkle"));
            }
            if (!globalVariables.TexLib.Contains("bky_anim_ftoast_cinnamon")) {
                globalVariables.TexLib.AddBase("bky_anim_ftoast_cinnamon", globalVariables.ResMan.LoadTexture("bky_anim_ftoast_cinnamon"));
            }
            if (!globalVariables.TexLib.Contains("bky_anim_ftoast_sugar")) {
                globalVariables.TexLib.AddBase("bky_anim_ftoast_sugar", globalVariables.ResMan.LoadTexture("bky_anim_ftoast_sugar"));
            }
            // bky_anim_pancake_butter is loaded here as a texture. CacheBakeryAnimations
            // separately loads bky_anim_pancake_berries, bky_anim_pancake_cream and
            // bky_anim_pancake_syrup as animations.
            if (!globalVariables.TexLib.Contains("bky_anim_pancake_butter")) {
                globalVariables.TexLib.AddBase("bky_anim_pancake_butter", globalVariables.ResMan.LoadTexture("bky_anim_pancake_butter"));
            }
            // The plain bky_bg_ item textures follow, mostly in baked and raw pairs. Cake and
            // cookie also have a baked_b key, and bread has an extra slice key.
            if (!globalVariables.TexLib.Contains("bky_bg_bread_baked")) {
                globalVariables.TexLib.AddBase("bky_bg_bread_baked", globalVariables.ResMan.LoadTexture("bky_bg_bread_baked"));
            }
            if (!globalVariables.TexLib.Contains("bky_bg_bread_raw")) {
                globalVariables.TexLib.AddBase("bky_bg_bread_raw", globalVariables.ResMan.LoadTexture("bky_bg_bread_raw"));
            }
            if (!globalVariables.TexLib.Contains("bky_bg_bread_slice")) {
                globalVariables.TexLib.AddBase("bky_bg_bread_slice", globalVariables.ResMan.LoadTexture("bky_bg_bread_slice"));
            }
            if (!globalVariables.TexLib.Contains("bky_bg_bun_baked")) {
                globalVariables.TexLib.AddBase("bky_bg_bun_baked", globalVariables.ResMan.LoadTexture("bky_bg_bun_baked"));
            }
            if (!globalVariables.TexLib.Contains("bky_bg_bun_raw")) {
                globalVariables.TexLib.AddBase("bky_bg_bun_raw", globalVariables.ResMan.LoadTexture("bky_bg_bun_raw"));
            }
            if (!globalVariables.TexLib.Contains("bky_bg_cake_baked")) {
                globalVariables.TexLib.AddBase("bky_bg_cake_baked", globalVariables.ResMan.LoadTexture("bky_bg_cake_baked"));
            }
            if (!globalVariables.TexLib.Contains("bky_bg_cake_baked_b")) {
                globalVariables.TexLib.AddBase("bky_bg_cake_baked_b", globalVariables.ResMan.LoadTexture("bky_bg_cake_baked_b"));
            }
            if (!globalVariables.TexLib.Contains("bky_bg_cake_raw")) {
                globalVariables.TexLib.AddBase("bky_bg_cake_raw", globalVariables.ResMan.LoadTexture("bky_bg_cake_raw"));
            }
            if (!globalVariables.TexLib.Contains("bky_bg_cone_baked")) {
                globalVariables.TexLib.AddBase("bky_bg_cone_baked", globalVariables.ResMan.LoadTexture("bky_bg_cone_baked"));
            }
            if (!globalVariables.TexLib.Contains("bky_bg_cone_raw")) {
                globalVariables.TexLib.AddBase("bky_bg_cone_raw", globalVariables.ResMan.LoadTexture("bky_bg_cone_raw"));
            }
            if (!globalVariables.TexLib.Contains("bky_bg_cookie_baked")) {
                globalVariables.TexLib.AddBase("bky_bg_cookie_baked", globalVariables.ResMan.LoadTexture("bky_bg_cookie_baked"));
            }
            if (!globalVariables.TexLib.Contains("bky_bg_cookie_baked_b")) {
                globalVariables.TexLib.AddBase("bky_bg_cookie_baked_b", globalVariables.ResMan.LoadTexture("bky_bg_cookie_baked_b"));
            }
            if (!globalVariables.TexLib.Contains("bky_bg_cookie_raw")) {
                globalVariables.TexLib.AddBase("bky_bg_cookie_raw", globalVariables.ResMan.LoadTexture("bky_bg_cookie_raw"));
            }
            if (!globalVariables.TexLib.Contains("bky_bg_donut_baked")) {
                globalVariables.TexLib.AddBase("bky_bg_donut_baked", globalVariables.ResMan.LoadTexture("bky_bg_donut_baked"));
            }
            if (!globalVariables.TexLib.Contains("bky_bg_donut_raw")) {
                globalVariables.TexLib.AddBase("bky_bg_donut_raw", globalVariables.ResMan.LoadTexture("bky_bg_donut_raw"));
            }
            // The three drink textures: cocoa, coffee and tea. The matching bky_anim_drink_
            // animations are loaded by CacheBakeryAnimations under different keys.
            if (!globalVariables.TexLib.Contains("bky_bg_drink_cocoa")) {
                globalVariables.TexLib.AddBase("bky_bg_drink_cocoa", globalVariables.ResMan.LoadTexture("bky_bg_drink_cocoa"));
            }
            if (!globalVariables.TexLib.Contains("bky_bg_drink_coffee")) {
                globalVariables.TexLib.AddBase("bky_bg_drink_coffee", globalVariables.ResMan.LoadTexture("bky_bg_drink_coffee"));
            }
            if (!globalVariables.TexLib.Contains("bky_bg_drink_tea")) {
                globalVariables.TexLib.AddBase("bky_bg_drink_tea", globalVariables.ResMan.LoadTexture("bky_bg_drink_tea"));
            }
            // A bky_bg_french_toast key is followed by four bky_bg_fr_toast_ keys: fried and raw,
            // each with a _cursor variant. The two prefixes are separate keys and both are cached.
            if (!globalVariables.TexLib.Contains("bky_bg_french_toast")) {
                globalVariables.TexLib.AddBase("bky_bg_french_toast", globalVariables.ResMan.LoadTexture("bky_bg_french_toast"));
            }
            if (!globalVariables.TexLib.Contains("bky_bg_fr_toast_fried")) {
                globalVariables.TexLib.AddBase("bky_bg_fr_toast_fried", globalVariables.ResMan.LoadTexture("bky_bg_fr_toast_fried"));
            }
            if (!globalVariables.TexLib.Contains("bky_bg_fr_toast_fried_cursor")) {
                globalVariables.TexLib.AddBase("bky_bg_fr_toast_fried_cursor", globalVariables.ResMan.LoadTexture("bky_bg_fr_toast_fried_cursor"));
            }
            if (!globalVariables.TexLib.Contains("bky_bg_fr_toast_raw")) {
                globalVariables.TexLib.AddBase("bky_bg_fr_toast_raw", globalVariables.ResMan.LoadTexture("bky_bg_fr_toast_raw"));
            }
            if (!globalVariables.TexLib.Contains("bky_bg_fr_toast_raw_cursor")) {
                globalVariables.TexLib.AddBase("bky_bg_fr_toast_raw_cursor", globalVariables.ResMan.LoadTexture("bky_bg_fr_toast_raw_cursor"));
            }
            if (!globalVariables.TexLib.Contains("bky_bg_pancake_baked")) {
                globalVariables.TexLib.AddBase("bky_bg_pancake_baked", globalVariables.ResMan.LoadTexture("bky_bg_pancake_baked"));
            }
            if (!globalVariables.TexLib.Contains("bky_bg_pancake_raw")) {
                globalVariables.TexLib.AddBase("bky_bg_pancake_raw", globalVariables.ResMan.LoadTexture("bky_bg_pancake_raw"));
            }
            // The bky_con_ item-plus-topping combinations, keyed as item then topping, for example
            // bky_con_cake_jam. Only the listed pairs are cached. A lookup for an unlisted pair
            // such as bky_con_bun_jam finds nothing in TexLib.
            if (!globalVariables.TexLib.Contains("bky_con_bun_blue_glaze")) {
                globalVariables.TexLib.AddBase("bky_con_bun_blue_glaze", globalVariables.ResMan.LoadTexture("bky_con_bun_blue_glaze"));
            }
            if (!globalVariables.TexLib.Contains("bky_con_bun_cream_glaze")) {
                globalVariables.TexLib.AddBase("bky_con_bun_cream_glaze", globalVariables.ResMan.LoadTexture("bky_con_bun_cream_glaze"));
            }
            if (!globalVariables.TexLib.Contains("bky_con_bun_pink_glaze")) {
                globalVariables.TexLib.AddBase("bky_con_bun_pink_glaze", globalVariables.ResMan.LoadTexture("bky_con_bun_pink_glaze"));
            }
            if (!globalVariables.TexLib.Contains("bky_con_cake_berries")) {
                globalVariables.TexLib.AddBase("bky_con_cake_berries", globalVariables.ResMan.LoadTexture("bky_con_cake_berries"));
            }
            if (!globalVariables.TexLib.Contains("bky_con_cake_blue_icing")) {
                globalVariables.TexLib.AddBase("bky_con_cake_blue_icing", globalVariables.ResMan.LoadTexture("bky_con_cake_blue_icing"));
            }
            if (!globalVariables.TexLib.Contains("bky_con_cake_choco")) {
                globalVariables.TexLib.AddBase("bky_con_cake_choco", globalVariables.ResMan.LoadTexture("bky_con_cake_choco"));
            }
            if (!globalVariables.TexLib.Contains("bky_con_cake_cream")) {
                globalVariables.TexLib.AddBase("bky_con_cake_cream", globalVariables.ResMan.LoadTexture("bky_con_cake_cream"));
            }
            if (!globalVariables.TexLib.Contains("bky_con_cake_cream_icing")) {
                globalVariables.TexLib.AddBase("bky_con_cake_cream_icing", globalVariables.ResMan.LoadTexture("bky_con_cake_cream_icing"));
            }
            if (!globalVariables.TexLib.Contains("bky_con_cake_jam")) {
                globalVariables.TexLib.AddBase("bky_con_cake_jam", globalVariables.ResMan.LoadTexture("bky_con_cake_jam"));
            }
            if (!globalVariables.TexLib.Contains("bky_con_cake_lemon")) {
                globalVariables.TexLib.AddBase("bky_con_cake_lemon", globalVariables.ResMan.LoadTexture("bky_con_cake_lemon"));
            }
            if (!globalVariables.TexLib.Contains("bky_con_cake_pink_icing")) {
                globalVariables.TexLib.AddBase("bky_con_cake_pink_icing", globalVariables.ResMan.LoadTexture("bky_con_cake_pink_icing"));
            }
            // The cone combinations here are choco, cream and lemon. CacheBakeryAnimations also
            // loads a bky_anim_cone_jam animation, for which no bky_con_cone_jam texture is
            // listed.
            if (!globalVariables.TexLib.Contains("bky_con_cone_choco")) {
                globalVariables.TexLib.AddBase("bky_con_cone_choco", globalVariables.ResMan.LoadTexture("bky_con_cone_choco"));
            }
            if (!globalVariables.TexLib.Contains("bky_con_cone_cream")) {
                globalVariables.TexLib.AddBase("bky_con_cone_cream", globalVariables.ResMan.LoadTexture("bky_con_cone_cream"));
            }
            if (!globalVariables.TexLib.Contains("bky_con_cone_lemon")) {
                globalVariables.TexLib.AddBase("bky_con_cone_lemon", globalVariables.ResMan.LoadTexture("bky_con_cone_lemon"));
            }
            if (!globalVariables.TexLib.Contains("bky_con_cookie_blue_icing")) {
                globalVariables.TexLib.AddBase("bky_con_cookie_blue_icing", globalVariables.ResMan.LoadTexture("bky_con_cookie_blue_icing"));
            }
            if (!globalVariables.TexLib.Contains("bky_con_cookie_choco")) {
                globalVariables.TexLib.AddBase("bky_con_cookie_choco", globalVariables.ResMan.LoadTexture("bky_con_cookie_choco"));
            }
            if (!globalVariables.TexLib.Contains("bky_con_cookie_cream_icing")) {
                globalVariables.TexLib.AddBase("bky_con_cookie_cream_icing", globalVariables.ResMan.LoadTexture("bky_con_cookie_cream_icing"));
            }
            if (!globalVariables.TexLib.Contains("bky_con_cookie_jam")) {
                globalVariables.TexLib.AddBase("bky_con_cookie_jam", globalVariables.ResMan.LoadTexture("bky_con_cookie_jam"));
            }
            if (!globalVariables.TexLib.Contains("bky_con_cookie_lemon")) {
                globalVariables.TexLib.AddBase("bky_con_cookie_lemon", globalVariables.ResMan.LoadTexture("bky_con_cookie_lemon"));
            }
            if (!globalVariables.TexLib.Contains("bky_con_cookie_pink_icing")) {
                globalVariables.TexLib.AddBase("bky_con_cookie_pink_icing", globalVariables.ResMan.LoadTexture("bky_con_cookie_pink_icing"));
            }
            if (!globalVariables.TexLib.Contains("bky_con_donut_blue")) {
                globalVariables.TexLib.AddBase("bky_con_donut_blue", globalVariables.ResMan.LoadTexture("bky_con_donut_blue"));
            }
            if (!globalVariables.TexLib.Contains("bky_con_donut_cream")) {
                globalVariables.TexLib.AddBase("bky_con_donut_cream", globalVariables.ResMan.LoadTexture("bky_con_donut_cream"));
            }
            if (!globalVariables.TexLib.Contains("bky_con_donut_pink")) {
                globalVariables.TexLib.AddBase("bky_con_donut_pink", globalVariables.ResMan.LoadTexture("bky_con_donut_pink"));
            }
            // A single drink combination key and three ftoast combinations (butter, cream, jam),
            // followed by bky_con_pancake_syrup, complete the item-plus-topping keys.
            if (!globalVariables.TexLib.Contains("bky_con_drink_cream")) {
                globalVariables.TexLib.AddBase("bky_con_drink_cream", globalVariables.ResMan.LoadTexture("bky_con_drink_cream"));
            }
            if (!globalVariables.TexLib.Contains("bky_con_ftoast_butter")) {
                globalVariables.TexLib.AddBase("bky_con_ftoast_butter", globalVariables.ResMan.LoadTexture("bky_con_ftoast_butter"));
            }
            if (!globalVariables.TexLib.Contains("bky_con_ftoast_cream")) {
                globalVariables.TexLib.AddBase("bky_con_ftoast_cream", globalVariables.ResMan.LoadTexture("bky_con_ftoast_cream"));
            }
            if (!globalVariables.TexLib.Contains("bky_con_ftoast_jam")) {
                globalVariables.TexLib.AddBase("bky_con_ftoast_jam", globalVariables.ResMan.LoadTexture("bky_con_ftoast_jam"));
            }
            if (!globalVariables.TexLib.Contains("bky_con_pancake_syrup")) {
                globalVariables.TexLib.AddBase("bky_con_pancake_syrup", globalVariables.ResMan.LoadTexture("bky_con_pancake_syrup"));
            }
            // From here the bky_con_ keys name a single ingredient with no item part, such as
            // bky_con_batter and bky_con_jam. They use the same prefix as the combinations above,
            // so the prefix alone does not tell the two kinds apart.
            if (!globalVariables.TexLib.Contains("bky_con_batter")) {
                globalVariables.TexLib.AddBase("bky_con_batter", globalVariables.ResMan.LoadTexture("bky_con_batter"));
            }
            if (!globalVariables.TexLib.Contains("bky_con_blue_glaze")) {
                globalVariables.TexLib.AddBase("bky_con_blue_glaze", globalVariables.ResMan.LoadTexture("bky_con_blue_glaze"));
            }
            if (!globalVariables.TexLib.Contains("bky_con_butter")) {
                globalVariables.TexLib.AddBase("bky_con_butter", globalVariables.ResMan.LoadTexture("bky_con_butter"));
            }
            if (!globalVariables.TexLib.Contains("bky_con_choco_ganache")) {
                globalVariables.TexLib.AddBase("bky_con_choco_ganache", globalVariables.ResMan.LoadTexture("bky_con_choco_ganache"));
            }
            if (!globalVariables.TexLib.Contains("bky_con_choco_sprinkle")) {
                globalVariables.TexLib.AddBase("bky_con_choco_sprinkle", globalVariables.ResMan.LoadTexture("bky_con_choco_sprinkle"));
            }
            if (!globalVariables.TexLib.Contains("bky_con_cinnamon")) {
                globalVariables.TexLib.AddBase("bky_con_cinnamon", globalVariables.ResMan.LoadTexture("bky_con_cinnamon"));
            }
            if (!globalVariables.TexLib.Contains("bky_con_cream_glaze")) {
                globalVariables.TexLib.AddBase("bky_con_cream_glaze", globalVariables.ResMan.LoadTexture("bky_con_cream_glaze"));
            }
            if (!globalVariables.TexLib.Contains("bky_con_jam")) {
                globalVariables.TexLib.AddBase("bky_con_jam", globalVariables.ResMan.LoadTexture("bky_con_jam"));
            }
            if (!globalVariables.TexLib.Contains("bky_con_lemon_curd")) {
                globalVariables.TexLib.AddBase("bky_con_lemon_curd", globalVariables.ResMan.LoadTexture("bky_con_lemon_curd"));
            }
            if (!globalVariables.TexLib.Contains("bky_con_maple_syrup")) {
                globalVariables.TexLib.AddBase("bky_con_maple_syrup", globalVariables.ResMan.LoadTexture("bky_con_maple_syrup"));
            }
            if (!globalVariables.TexLib.Contains("bky_con_pink_glaze")) {
                globalVariables.TexLib.AddBase("bky_con_pink_glaze", globalVariables.ResMan.LoadTexture("bky_con_pink_glaze"));
            }
            if (!globalVariables.TexLib.Contains("bky_con_rainbow_sprinkle")) {
                globalVariables.TexLib.AddBase("bky_con_rainbow_sprinkle", globalVariables.ResMan.LoadTexture("bky_con_rainbow_sprinkle"));
            }
            if (!globalVariables.TexLib.Contains("bky_con_strawberries")) {
                globalVariables.TexLib.AddBase("bky_con_strawberries", globalVariables.ResMan.LoadTexture("bky_con_strawberries"));
            }
            if (!globalVariables.TexLib.Contains("bky_con_sugar")) {
                globalVariables.TexLib.AddBase("bky_con_sugar", globalVariables.ResMan.LoadTexture("bky_con_sugar"));
            }
            if (!globalVariables.TexLib.Contains("bky_con_whipped_cream")) {
                globalVariables.TexLib.AddBase("bky_con_whipped_cream", globalVariables.ResMan.LoadTexture("bky_con_whipped_cream"));
            }
            // Three numbered cookie textures, 01 to 03, and a cookie plate. The plate's _hl
            // variant is cached later in the _hl group.
            if (!globalVariables.TexLib.Contains("bky_cookie_01")) {
                globalVariables.TexLib.AddBase("bky_cookie_01", globalVariables.ResMan.LoadTexture("bky_cookie_01"));
            }
            if (!globalVariables.TexLib.Contains("bky_cookie_02")) {
                globalVariables.TexLib.AddBase("bky_cookie_02", globalVariables.ResMan.LoadTexture("bky_cookie_02"));
            }
            if (!globalVariables.TexLib.Contains("bky_cookie_03")) {
                globalVariables.TexLib.AddBase("bky_cookie_03", globalVariables.ResMan.LoadTexture("bky_cookie_03"));
            }
            if (!globalVariables.TexLib.Contains("bky_cookie_plate")) {
                globalVariables.TexLib.AddBase("bky_cookie_plate", globalVariables.ResMan.LoadTexture("bky_cookie_plate"));
            }
            // The bky_order_list_ group has seven keys, one per item: bread, bun, cake, cone,
            // cookie, donut and pancake. These are the same seven items that get bky_order_*_hl
            // keys and bky_anim_order_ animations.
            if (!globalVariables.TexLib.Contains("bky_order_list_bread")) {
                globalVariables.TexLib.AddBase("bky_order_list_bread", globalVariables.ResMan.LoadTexture("bky_order_list_bread"));
            }
            if (!globalVariables.TexLib.Contains("bky_order_list_bun")) {
                globalVariables.TexLib.AddBase("bky_order_list_bun", globalVariables.ResMan.LoadTexture("bky_order_list_bun"));
            }
            if (!globalVariables.TexLib.Contains("bky_order_list_cake")) {
                globalVariables.TexLib.AddBase("bky_order_list_cake", globalVariables.ResMan.LoadTexture("bky_order_list_cake"));
            }
            if (!globalVariables.TexLib.Contains("bky_order_list_cone")) {
                globalVariables.TexLib.AddBase("bky_order_list_cone", globalVariables.ResMan.LoadTexture("bky_order_list_cone"));
            }
            if (!globalVariables.TexLib.Contains("bky_order_list_cookie")) {
                globalVariables.TexLib.AddBase("bky_order_list_cookie", globalVariables.ResMan.LoadTexture("bky_order_list_cookie"));
            }
            if (!globalVariables.TexLib.Contains("bky_order_list_donut")) {
                globalVariables.TexLib.AddBase("bky_order_list_donut", globalVariables.ResMan.LoadTexture("bky_order_list_donut"));
            }
            if (!globalVariables.TexLib.Contains("bky_order_list_pancake")) {
                globalVariables.TexLib.AddBase("bky_order_list_pancake", globalVariables.ResMan.LoadTexture("bky_order_list_pancake"));
            }
            // Six recipe backgrounds, 01 to 06, followed by the bky_recipes_ ingredient and item
            // keys. Some of those use shortened forms, such as c_sprinkles, r_sprinkles, lemoncurd
            // and whipcream, which differ from the spellings in the bky_con_ group and must be
            // looked up as written here.
            if (!globalVariables.TexLib.Contains("bky_recipes_bg_01")) {
                globalVariables.TexLib.AddBase("bky_recipes_bg_01", globalVariables.ResMan.LoadTexture("bky_recipes_bg_01"));
            }
            if (!globalVariables.TexLib.Contains("bky_recipes_bg_02")) {
                globalVariables.TexLib.AddBase("bky_recipes_bg_02", globalVariables.ResMan.LoadTexture("bky_recipes_bg_02"));
            }
            if (!globalVariables.TexLib.Contains("bky_recipes_bg_03")) {
                globalVariables.TexLib.AddBase("bky_recipes_bg_03", globalVariables.ResMan.LoadTexture("bky_recipes_bg_03"));
            }
            if (!globalVariables.TexLib.Contains("bky_recipes_bg_04")) {
                globalVariables.TexLib.AddBase("bky_recipes_bg_04", globalVariables.ResMan.LoadTexture("bky_recipes_bg_04"));
            }
            if (!globalVariables.TexLib.Contains("bky_recipes_bg_05")) {
                globalVariables.TexLib.AddBase("bky_recipes_bg_05", globalVariables.ResMan.LoadTexture("bky_recipes_bg_05"));
            }
            if (!globalVariables.TexLib.Contains("bky_recipes_bg_06")) {
                globalVariables.TexLib.AddBase("bky_recipes_bg_06", globalVariables.ResMan.LoadTexture("bky_recipes_bg_06"));
            }
            if (!globalVariables.TexLib.Contains("bky_recipes_blue_glaze")) {
                globalVariables.TexLib.AddBase("bky_recipes_blue_glaze", globalVariables.ResMan.LoadTexture("bky_recipes_blue_glaze"));
            }
            if (!globalVariables.TexLib.Contains("bky_recipes_bread")) {
                globalVariables.TexLib.AddBase("bky_recipes_bread", globalVariables.ResMan.LoadTexture("bky_recipes_bread"));
            }
            if (!globalVariables.TexLib.Contains("bky_recipes_bun")) {
                globalVariables.TexLib.AddBase("bky_recipes_bun", globalVariables.ResMan.LoadTexture("bky_recipes_bun"));
            }
            if (!globalVariables.TexLib.Contains("bky_recipes_butter")) {
                globalVariables.TexLib.AddBase("bky_recipes_butter", globalVariables.ResMan.LoadTexture("bky_recipes_butter"));
            }
            if (!globalVariables.TexLib.Contains("bky_recipes_cake")) {
                globalVariables.TexLib.AddBase("bky_recipes_cake", globalVariables.ResMan.LoadTexture("bky_recipes_cake"));
            }
            if (!globalVariables.TexLib.Contains("bky_recipes_cinnamon")) {
                globalVariables.TexLib.AddBase("bky_recipes_cinnamon", globalVariables.ResMan.LoadTexture("bky_recipes_cinnamon"));
            }
            if (!globalVariables.TexLib.Contains("bky_recipes_cocoa")) {
                globalVariables.TexLib.AddBase("bky_recipes_cocoa", globalVariables.ResMan.LoadTexture("bky_recipes_cocoa"));
            }
            if (!globalVariables.TexLib.Contains("bky_recipes_coffee")) {
                globalVariables.TexLib.AddBase("bky_recipes_coffee", globalVariables.ResMan.LoadTexture("bky_recipes_coffee"));
            }
            if (!globalVariables.TexLib.Contains("bky_recipes_cone")) {
                globalVariables.TexLib.AddBase("bky_recipes_cone", globalVariables.ResMan.LoadTexture("bky_recipes_cone"));
            }
            if (!globalVariables.TexLib.Contains("bky_recipes_cookie")) {
                globalVariables.TexLib.AddBase("bky_recipes_cookie", globalVariables.ResMan.LoadTexture("bky_recipes_cookie"));
            }
            if (!globalVariables.TexLib.Contains("bky_recipes_cream_glaze")) {
                globalVariables.TexLib.AddBase("bky_recipes_cream_glaze", globalVariables.ResMan.LoadTexture("bky_recipes_cream_glaze"));
            }
            if (!globalVariables.TexLib.Contains("bky_recipes_c_sprinkles")) {
                globalVariables.TexLib.AddBase("bky_recipes_c_sprinkles", globalVariables.ResMan.LoadTexture("bky_recipes_c_sprinkles"));
            }
            if (!globalVariables.TexLib.Contains("bky_recipes_donut")) {
                globalVariables.TexLib.AddBase("bky_recipes_donut", globalVariables.ResMan.LoadTexture("bky_recipes_donut"));
            }
            if (!globalVariables.TexLib.Contains("bky_recipes_ganache")) {
                globalVariables.TexLib.AddBase("bky_recipes_ganache", globalVariables.ResMan.LoadTexture("bky_recipes_ganache"));
            }
            if (!globalVariables.TexLib.Contains("bky_recipes_jam")) {
                globalVariables.TexLib.AddBase("bky_recipes_jam", globalVariables.ResMan.LoadTexture("bky_recipes_jam"));
            }
            if (!globalVariables.TexLib.Contains("bky_recipes_lemoncurd")) {
                globalVariables.TexLib.AddBase("bky_recipes_lemoncurd", globalVariables.ResMan.LoadTexture("bky_recipes_lemoncurd"));
            }
            if (!globalVariables.TexLib.Contains("bky_recipes_pancake")) {
                globalVariables.TexLib.AddBase("bky_recipes_pancake", globalVariables.ResMan.LoadTexture("bky_recipes_pancake"));
            }
            if (!globalVariables.TexLib.Contains("bky_recipes_pink_glaze")) {
                globalVariables.TexLib.AddBase("bky_recipes_pink_glaze", globalVariables.ResMan.LoadTexture("bky_recipes_pink_glaze"));
            }
            if (!globalVariables.TexLib.Contains("bky_recipes_r_sprinkles")) {
                globalVariables.TexLib.AddBase("bky_recipes_r_sprinkles", globalVariables.ResMan.LoadTexture("bky_recipes_r_sprinkles"));
            }
            if (!globalVariables.TexLib.Contains("bky_recipes_slice")) {
                globalVariables.TexLib.AddBase("bky_recipes_slice", globalVariables.ResMan.LoadTexture("bky_recipes_slice"));
            }
            if (!globalVariables.TexLib.Contains("bky_recipes_strawberries")) {
                globalVariables.TexLib.AddBase("bky_recipes_strawberries", globalVariables.ResMan.LoadTexture("bky_recipes_strawberries"));
            }
            if (!globalVariables.TexLib.Contains("bky_recipes_sugar")) {
                globalVariables.TexLib.AddBase("bky_recipes_sugar", globalVariables.ResMan.LoadTexture("bky_recipes_sugar"));
            }
            if (!globalVariables.TexLib.Contains("bky_recipes_syrup")) {
                globalVariables.TexLib.AddBase("bky_recipes_syrup", globalVariables.ResMan.LoadTexture("bky_recipes_syrup"));
            }
            if (!globalVariables.TexLib.Contains("bky_recipes_tea")) {
                globalVariables.TexLib.AddBase("bky_recipes_tea", globalVariables.ResMan.LoadTexture("bky_recipes_tea"));
            }
            if (!globalVariables.TexLib.Contains("bky_recipes_toast")) {
                globalVariables.TexLib.AddBase("bky_recipes_toast", globalVariables.ResMan.LoadTexture("bky_recipes_toast"));
            }
            if (!globalVariables.TexLib.Contains("bky_recipes_whipcream")) {
                globalVariables.TexLib.AddBase("bky_recipes_whipcream", globalVariables.ResMan.LoadTexture("bky_recipes_whipcream"));
            }
            // The sixteen bky_cursor_ textures are keyed by ingredient or tool. Some spellings
            // differ from the bky_con_ keys, for example bky_cursor_lemon against
            // bky_con_lemon_curd and bky_cursor_strawberry against bky_con_strawberries.
            if (!globalVariables.TexLib.Contains("bky_cursor_blue_glaze")) {
                globalVariables.TexLib.AddBase("bky_cursor_blue_glaze", globalVariables.ResMan.LoadTexture("bky_cursor_blue_glaze"));
            }
            if (!globalVariables.TexLib.Contains("bky_cursor_butter")) {
                globalVariables.TexLib.AddBase("bky_cursor_butter", globalVariables.ResMan.LoadTexture("bky_cursor_butter"));
            }
            if (!globalVariables.TexLib.Contains("bky_cursor_choco_ganache")) {
                globalVariables.TexLib.AddBase("bky_cursor_choco_ganache", globalVariables.ResMan.LoadTexture("bky_cursor_choco_ganache"));
            }
            if (!globalVariables.TexLib.Contains("bky_cursor_choco_sprinkle")) {
                globalVariables.TexLib.AddBase("bky_cursor_choco_sprinkle", globalVariables.ResMan.LoadTexture("bky_cursor_choco_sprinkle"));
            }
            if (!globalVariables.TexLib.Contains("bky_cursor_cinnamon")) {
                globalVariables.TexLib.AddBase("bky_cursor_cinnamon", globalVariables.ResMan.LoadTexture("bky_cursor_cinnamon"));
            }
            if (!globalVariables.TexLib.Contains("bky_cursor_cookie_treat")) {
                globalVariables.TexLib.AddBase("bky_cursor_cookie_treat", globalVariables.ResMan.LoadTexture("bky_cursor_cookie_treat"));
            }
            if (!globalVariables.TexLib.Contains("bky_cursor_cream_glaze")) {
                globalVariables.TexLib.AddBase("bky_cursor_cream_glaze", globalVariables.ResMan.LoadTexture("bky_cursor_cream_glaze"));
            }
            if (!globalVariables.TexLib.Contains("bky_cursor_jam")) {
                globalVariables.TexLib.AddBase("bky_cursor_jam", globalVariables.ResMan.LoadTexture("bky_cursor_jam"));
            }
            if (!globalVariables.TexLib.Contains("bky_cursor_knife")) {
                globalVariables.TexLib.AddBase("bky_cursor_knife", globalVariables.ResMan.LoadTexture("bky_cursor_knife"));
            }
            if (!globalVariables.TexLib.Contains("bky_cursor_lemon")) {
                globalVariables.TexLib.AddBase("bky_cursor_lemon", globalVariables.ResMan.LoadTexture("bky_cursor_lemon"));
            }
            if (!globalVariables.TexLib.Contains("bky_cursor_maple_syrup")) {
                globalVariables.TexLib.AddBase("bky_cursor_maple_syrup", globalVariables.ResMan.LoadTexture("bky_cursor_maple_syrup"));
            }
            if (!globalVariables.TexLib.Contains("bky_cursor_pink_glaze")) {
                globalVariables.TexLib.AddBase("bky_cursor_pink_glaze", globalVariables.ResMan.LoadTexture("bky_cursor_pink_glaze"));
            }
            if (!globalVariables.TexLib.Contains("bky_cursor_rainbow_sprinkle")) {
                globalVariables.TexLib.AddBase("bky_cursor_rainbow_sprinkle", globalVariables.ResMan.LoadTexture("bky_cursor_rainbow_sprinkle"));
            }
            if (!globalVariables.TexLib.Contains("bky_cursor_strawberry")) {
                globalVariables.TexLib.AddBase("bky_cursor_strawberry", globalVariables.ResMan.LoadTexture("bky_cursor_strawberry"));
            }
            if (!globalVariables.TexLib.Contains("bky_cursor_sugar")) {
                globalVariables.TexLib.AddBase("bky_cursor_sugar", globalVariables.ResMan.LoadTexture("bky_cursor_sugar"));
            }
            if (!globalVariables.TexLib.Contains("bky_cursor_whipped_cream")) {
                globalVariables.TexLib.AddBase("bky_cursor_whipped_cream", globalVariables.ResMan.LoadTexture("bky_cursor_whipped_cream"));
            }
            // The _hl textures start here and are alphabetical by the name between bky_ and _hl.
            // The block runs up to bky_whipped_cream_hl, with the order-related and plate keys
            // mixed in at their alphabetical places.
            if (!globalVariables.TexLib.Contains("bky_back_pan_hl")) {
                globalVariables.TexLib.AddBase("bky_back_pan_hl", globalVariables.ResMan.LoadTexture("bky_back_pan_hl"));
            }
            if (!globalVariables.TexLib.Contains("bky_back_pot_hl")) {
                globalVariables.TexLib.AddBase("bky_back_pot_hl", globalVariables.ResMan.LoadTexture("bky_back_pot_hl"));
            }
            if (!globalVariables.TexLib.Contains("bky_batter_hl")) {
                globalVariables.TexLib.AddBase("bky_batter_hl", globalVariables.ResMan.LoadTexture("bky_batter_hl"));
            }
            if (!globalVariables.TexLib.Contains("bky_blue_glaze_hl")) {
                globalVariables.TexLib.AddBase("bky_blue_glaze_hl", globalVariables.ResMan.LoadTexture("bky_blue_glaze_hl"));
            }
            if (!globalVariables.TexLib.Contains("bky_bread_hl")) {
                globalVariables.TexLib.AddBase("bky_bread_hl", globalVariables.ResMan.LoadTexture("bky_bread_hl"));
            }
            if (!globalVariables.TexLib.Contains("bky_bun_hl")) {
                globalVariables.TexLib.AddBase("bky_bun_hl", globalVariables.ResMan.LoadTexture("bky_bun_hl"));
            }
            if (!globalVariables.TexLib.Contains("bky_butter_hl")) {
                globalVariables.TexLib.AddBase("bky_butter_hl", globalVariables.ResMan.LoadTexture("bky_butter_hl"));
            }
            // The three drink button keys sit inside the _hl run and carry a button_ infix:
            // bky_button_cocoa_hl, bky_button_coffee_hl and bky_button_tea_hl.
            if (!globalVariables.TexLib.Contains("bky_button_cocoa_hl")) {
                globalVariables.TexLib.AddBase("bky_button_cocoa_hl", globalVariables.ResMan.LoadTexture("bky_button_cocoa_hl"));
            }
            if (!globalVariables.TexLib.Contains("bky_button_coffee_hl")) {
                globalVariables.TexLib.AddBase("bky_button_coffee_hl", globalVariables.ResMan.LoadTexture("bky_button_coffee_hl"));
            }
            if (!globalVariables.TexLib.Contains("bky_button_tea_hl")) {
                globalVariables.TexLib.AddBase("bky_button_tea_hl", globalVariables.ResMan.LoadTexture("bky_button_tea_hl"));
            }
            if (!globalVariables.TexLib.Contains("bky_cake_hl")) {
                globalVariables.TexLib.AddBase("bky_cake_hl", globalVariables.ResMan.LoadTexture("bky_cake_hl"));
            }
            if (!globalVariables.TexLib.Contains("bky_choco_ganache_hl")) {
                globalVariables.TexLib.AddBase("bky_choco_ganache_hl", globalVariables.ResMan.LoadTexture("bky_choco_ganache_hl"));
            }
            if (!globalVariables.TexLib.Contains("bky_choco_sprinkle_hl")) {
                globalVariables.TexLib.AddBase("bky_choco_sprinkle_hl", globalVariables.ResMan.LoadTexture("bky_choco_sprinkle_hl"));
            }
            if (!globalVariables.TexLib.Contains("bky_cinnamon_hl")) {
                globalVariables.TexLib.AddBase("bky_cinnamon_hl", globalVariables.ResMan.LoadTexture("bky_cinnamon_hl"));
            }
            if (!globalVariables.TexLib.Contains("bky_cone_hl")) {
                globalVariables.TexLib.AddBase("bky_cone_hl", globalVariables.ResMan.LoadTexture("bky_cone_hl"));
            }
            if (!globalVariables.TexLib.Contains("bky_cookie_hl")) {
                globalVariables.TexLib.AddBase("bky_cookie_hl", globalVariables.ResMan.LoadTexture("bky_cookie_hl"));
            }
            if (!globalVariables.TexLib.Contains("bky_cookie_plate_hl")) {
                globalVariables.TexLib.AddBase("bky_cookie_plate_hl", globalVariables.ResMan.LoadTexture("bky_cookie_plate_hl"));
            }
            if (!globalVariables.TexLib.Contains("bky_cream_glaze_hl")) {
                globalVariables.TexLib.AddBase("bky_cream_glaze_hl", globalVariables.ResMan.LoadTexture("bky_cream_glaze_hl"));
            }
            if (!globalVariables.TexLib.Contains("bky_cutting_board_hl")) {
                globalVariables.TexLib.AddBase("bky_cutting_board_hl", globalVariables.ResMan.LoadTexture("bky_cutting_board_hl"));
            }
            if (!globalVariables.TexLib.Contains("bky_donut_hl")) {
                globalVariables.TexLib.AddBase("bky_donut_hl", globalVariables.ResMan.LoadTexture("bky_donut_hl"));
            }
            if (!globalVariables.TexLib.Contains("bky_front_pan_hl")) {
                globalVariables.TexLib.AddBase("bky_front_pan_hl", globalVariables.ResMan.LoadTexture("bky_front_pan_hl"));
            }
            if (!globalVariables.TexLib.Contains("bky_front_pot_hl")) {
                globalVariables.TexLib.AddBase("bky_front_pot_hl", globalVariables.ResMan.LoadTexture("bky_front_pot_hl"));
            }
            if (!globalVariables.TexLib.Contains("bky_jam_hl")) {
                globalVariables.TexLib.AddBase("bky_jam_hl", globalVariables.ResMan.LoadTexture("bky_jam_hl"));
            }
            if (!globalVariables.TexLib.Contains("bky_knife_hl")) {
                globalVariables.TexLib.AddBase("bky_knife_hl", globalVariables.ResMan.LoadTexture("bky_knife_hl"));
            }
            if (!globalVariables.TexLib.Contains("bky_lemon_curd_hl")) {
                globalVariables.TexLib.AddBase("bky_lemon_curd_hl", globalVariables.ResMan.LoadTexture("bky_lemon_curd_hl"));
            }
            if (!globalVariables.TexLib.Contains("bky_lower_oven_hl")) {
                globalVariables.TexLib.AddBase("bky_lower_oven_hl", globalVariables.ResMan.LoadTexture("bky_lower_oven_hl"));
            }
            if (!globalVariables.TexLib.Contains("bky_maple_syrup_hl")) {
                globalVariables.TexLib.AddBase("bky_maple_syrup_hl", globalVariables.ResMan.LoadTexture("bky_maple_syrup_hl"));
            }
            // Seven bky_order_*_hl keys, one for each item that also has a bky_order_list_ key.
            if (!globalVariables.TexLib.Contains("bky_order_bread_hl")) {
                globalVariables.TexLib.AddBase("bky_order_bread_hl", globalVariables.ResMan.LoadTexture("bky_order_bread_hl"));
            }
            if (!globalVariables.TexLib.Contains("bky_order_bun_hl")) {
                globalVariables.TexLib.AddBase("bky_order_bun_hl", globalVariables.ResMan.LoadTexture("bky_order_bun_hl"));
            }
            if (!globalVariables.TexLib.Contains("bky_order_cake_hl")) {
                globalVariables.TexLib.AddBase("bky_order_cake_hl", globalVariables.ResMan.LoadTexture("bky_order_cake_hl"));
            }
            if (!globalVariables.TexLib.Contains("bky_order_cone_hl")) {
                globalVariables.TexLib.AddBase("bky_order_cone_hl", globalVariables.ResMan.LoadTexture("bky_order_cone_hl"));
            }
            if (!globalVariables.TexLib.Contains("bky_order_cookie_hl")) {
                globalVariables.TexLib.AddBase("bky_order_cookie_hl", globalVariables.ResMan.LoadTexture("bky_order_cookie_hl"));
            }
            if (!globalVariables.TexLib.Contains("bky_order_donut_hl")) {
                globalVariables.TexLib.AddBase("bky_order_donut_hl", globalVariables.ResMan.LoadTexture("bky_order_donut_hl"));
            }
            if (!globalVariables.TexLib.Contains("bky_order_pancake_hl")) {
                globalVariables.TexLib.AddBase("bky_order_pancake_hl", globalVariables.ResMan.LoadTexture("bky_order_pancake_hl"));
            }
            if (!globalVariables.TexLib.Contains("bky_pancake_hl")) {
                globalVariables.TexLib.AddBase("bky_pancake_hl", globalVariables.ResMan.LoadTexture("bky_pancake_hl"));
            }
            if (!globalVariables.TexLib.Contains("bky_pink_glaze_hl")) {
                globalVariables.TexLib.AddBase("bky_pink_glaze_hl", globalVariables.ResMan.LoadTexture("bky_pink_glaze_hl"));
            }
            // Four plate _hl keys, numbered 1 to 4 without a leading zero, whereas the
            // bky_app_plate_ keys use 02 to 04. Numbered lookups have to follow each group's own
            // format.
            if (!globalVariables.TexLib.Contains("bky_plate_1_hl")) {
                globalVariables.TexLib.AddBase("bky_plate_1_hl", globalVariables.ResMan.LoadTexture("bky_plate_1_hl"));
            }
            if (!globalVariables.TexLib.Contains("bky_plate_2_hl")) {
                globalVariables.TexLib.AddBase("bky_plate_2_hl", globalVariables.ResMan.LoadTexture("bky_plate_2_hl"));
            }
            if (!globalVariables.TexLib.Contains("bky_plate_3_hl")) {
                globalVariables.TexLib.AddBase("bky_plate_3_hl", globalVariables.ResMan.LoadTexture("bky_plate_3_hl"));
            }
            if (!globalVariables.TexLib.Contains("bky_plate_4_hl")) {
                globalVariables.TexLib.AddBase("bky_plate_4_hl", globalVariables.ResMan.LoadTexture("bky_plate_4_hl"));
            }
            // This key is spelled bky_prder_bubble_hl in all three places it appears, so any
            // lookup must use exactly that spelling to find the texture.
            if (!globalVariables.TexLib.Contains("bky_prder_bubble_hl")) {
                globalVariables.TexLib.AddBase("bky_prder_bubble_hl", globalVariables.ResMan.LoadTexture("bky_prder_bubble_hl"));
            }
            if (!globalVariables.TexLib.Contains("bky_rainbow_sprinkle_hl")) {
                globalVariables.TexLib.AddBase("bky_rainbow_sprinkle_hl", globalVariables.ResMan.LoadTexture("bky_rainbow_sprinkle_hl"));
            }
            if (!globalVariables.TexLib.Contains("bky_strawberries_hl")) {
                globalVariables.TexLib.AddBase("bky_strawberries_hl", globalVariables.ResMan.LoadTexture("bky_strawberries_hl"));
            }
            if (!globalVariables.TexLib.Contains("bky_sugar_hl")) {
                globalVariables.TexLib.AddBase("bky_sugar_hl", globalVariables.ResMan.LoadTexture("bky_sugar_hl"));
            }
            if (!globalVariables.TexLib.Contains("bky_trashcan_hl")) {
                globalVariables.TexLib.AddBase("bky_trashcan_hl", globalVariables.ResMan.LoadTexture("bky_trashcan_hl"));
            }
            if (!globalVariables.TexLib.Contains("bky_upper_oven_hl")) {
                globalVariables.TexLib.AddBase("bky_upper_oven_hl", globalVariables.ResMan.LoadTexture("bky_upper_oven_hl"));
            }
            if (!globalVariables.TexLib.Contains("bky_whipped_cream_hl")) {
                globalVariables.TexLib.AddBase("bky_whipped_cream_hl", globalVariables.ResMan.LoadTexture("bky_whipped_cream_hl"));
            }
            // Five bky_ui_numbers_ textures, 1 to 5, without leading zeros.
            if (!globalVariables.TexLib.Contains("bky_ui_numbers_1")) {
                globalVariables.TexLib.AddBase("bky_ui_numbers_1", globalVariables.ResMan.LoadTexture("bky_ui_numbers_1"));
            }
            if (!globalVariables.TexLib.Contains("bky_ui_numbers_2")) {
                globalVariables.TexLib.AddBase("bky_ui_numbers_2", globalVariables.ResMan.LoadTexture("bky_ui_numbers_2"));
            }
            if (!globalVariables.TexLib.Contains("bky_ui_numbers_3")) {
                globalVariables.TexLib.AddBase("bky_ui_numbers_3", globalVariables.ResMan.LoadTexture("bky_ui_numbers_3"));
            }
            if (!globalVariables.TexLib.Contains("bky_ui_numbers_4")) {
                globalVariables.TexLib.AddBase("bky_ui_numbers_4", globalVariables.ResMan.LoadTexture("bky_ui_numbers_4"));
            }
            if (!globalVariables.TexLib.Contains("bky_ui_numbers_5")) {
                globalVariables.TexLib.AddBase("bky_ui_numbers_5", globalVariables.ResMan.LoadTexture("bky_ui_numbers_5"));
            }
            // The platform texture and its two button states, mouseover and pressed, are cached as
            // three separate keys.
            if (!globalVariables.TexLib.Contains("bky_ui_platform")) {
                globalVariables.TexLib.AddBase("bky_ui_platform", globalVariables.ResMan.LoadTexture("bky_ui_platform"));
            }
            if (!globalVariables.TexLib.Contains("bky_ui_platform_button_mouseover")) {
                globalVariables.TexLib.AddBase("bky_ui_platform_button_mouseover", globalVariables.ResMan.LoadTexture("bky_ui_platform_button_mouseover"));
            }
            if (!globalVariables.TexLib.Contains("bky_ui_platform_button_pressed")) {
                globalVariables.TexLib.AddBase("bky_ui_platform_button_pressed", globalVariables.ResMan.LoadTexture("bky_ui_platform_button_pressed"));
            }
            // bky_bg plus one bky_bg_ key for each of the five suffixes desert, forest, mountain,
            // water and winter. These match the five suffixes used by the shop icon and item keys
            // further down.
            if (!globalVariables.TexLib.Contains("bky_bg")) {
                globalVariables.TexLib.AddBase("bky_bg", globalVariables.ResMan.LoadTexture("bky_bg"));
            }
            if (!globalVariables.TexLib.Contains("bky_bg_desert")) {
                globalVariables.TexLib.AddBase("bky_bg_desert", globalVariables.ResMan.LoadTexture("bky_bg_desert"));
            }
            if (!globalVariables.TexLib.Contains("bky_bg_forest")) {
                globalVariables.TexLib.AddBase("bky_bg_forest", globalVariables.ResMan.LoadTexture("bky_bg_forest"));
            }
            if (!globalVariables.TexLib.Contains("bky_bg_mountain")) {
                globalVariables.TexLib.AddBase("bky_bg_mountain", globalVariables.ResMan.LoadTexture("bky_bg_mountain"));
            }
            if (!globalVariables.TexLib.Contains("bky_bg_water")) {
                globalVariables.TexLib.AddBase("bky_bg_water", globalVariables.ResMan.LoadTexture("bky_bg_water"));
            }
            if (!globalVariables.TexLib.Contains("bky_bg_winter")) {
                globalVariables.TexLib.AddBase("bky_bg_winter", globalVariables.ResMan.LoadTexture("bky_bg_winter"));
            }
            // The conveyor stopper has a plain key and a _ref key. The moving conveyor itself,
            // bky_anim_conveyor_belt, is loaded by CacheBakeryAnimations.
            if (!globalVariables.TexLib.Contains("bky_conveyor_stopper")) {
                globalVariables.TexLib.AddBase("bky_conveyor_stopper", globalVariables.ResMan.LoadTexture("bky_conveyor_stopper"));
            }
            if (!globalVariables.TexLib.Contains("bky_conveyor_stopper_ref")) {
                globalVariables.TexLib.AddBase("bky_conveyor_stopper_ref", globalVariables.ResMan.LoadTexture("bky_conveyor_stopper_ref"));
            }
            // Two sky textures (bky_forest_sky and bky_sky) and two order-panel textures.
            // bky_order_panel_COL keeps its upper-case part, and TexLib is given that exact
            // literal.
            if (!globalVariables.TexLib.Contains("bky_forest_sky")) {
                globalVariables.TexLib.AddBase("bky_forest_sky", globalVariables.ResMan.LoadTexture("bky_forest_sky"));
            }
            if (!globalVariables.TexLib.Contains("bky_order_master")) {
                globalVariables.TexLib.AddBase("bky_order_master", globalVariables.ResMan.LoadTexture("bky_order_master"));
            }
            if (!globalVariables.TexLib.Contains("bky_order_panel_COL")) {
                globalVariables.TexLib.AddBase("bky_order_panel_COL", globalVariables.ResMan.LoadTexture("bky_order_panel_COL"));
            }
            if (!globalVariables.TexLib.Contains("bky_sky")) {
                globalVariables.TexLib.AddBase("bky_sky", globalVariables.ResMan.LoadTexture("bky_sky"));
            }
            // The characters_ textures: a reading pose with two eye keys plus happy and sad
            // variants, and a separate tray texture, six keys in all.
            if (!globalVariables.TexLib.Contains("characters_fay_reading")) {
                globalVariables.TexLib.AddBase("characters_fay_reading", globalVariables.ResMan.LoadTexture("characters_fay_reading"));
            }
            if (!globalVariables.TexLib.Contains("characters_fay_reading_eyes_1")) {
                globalVariables.TexLib.AddBase("characters_fay_reading_eyes_1", globalVariables.ResMan.LoadTexture("characters_fay_reading_eyes_1"));
            }
            if (!globalVariables.TexLib.Contains("characters_fay_reading_eyes_2")) {
                globalVariables.TexLib.AddBase("characters_fay_reading_eyes_2", globalVariables.ResMan.LoadTexture("characters_fay_reading_eyes_2"));
            }
            if (!globalVariables.TexLib.Contains("characters_fay_reading_happy")) {
                globalVariables.TexLib.AddBase("characters_fay_reading_happy", globalVariables.ResMan.LoadTexture("characters_fay_reading_happy"));
            }
            if (!globalVariables.TexLib.Contains("characters_fay_reading_sad")) {
                globalVariables.TexLib.AddBase("characters_fay_reading_sad", globalVariables.ResMan.LoadTexture("characters_fay_reading_sad"));
            }
            if (!globalVariables.TexLib.Contains("characters_fay_tray")) {
                globalVariables.TexLib.AddBase("characters_fay_tray", globalVariables.ResMan.LoadTexture("characters_fay_tray"));
            }
            // The shop icons cover four item kinds (curtain, mitt, sign, tools), each in the five
            // suffixes desert, forest, mountain, water and winter: 4 × 5 = 20 keys from here to
            // shop_icon_tools_winter.
            if (!globalVariables.TexLib.Contains("shop_icon_curtain_desert")) {
                globalVariables.TexLib.AddBase("shop_icon_curtain_desert", globalVariables.ResMan.LoadTexture("shop_icon_curtain_desert"));
            }
            if (!globalVariables.TexLib.Contains("shop_icon_curtain_forest")) {
                globalVariables.TexLib.AddBase("shop_icon_curtain_forest", globalVariables.ResMan.LoadTexture("shop_icon_curtain_forest"));
            }
            if (!globalVariables.TexLib.Contains("shop_icon_curtain_mountain")) {
                globalVariables.TexLib.AddBase("shop_icon_curtain_mountain", globalVariables.ResMan.LoadTexture("shop_icon_curtain_mountain"));
            }
            if (!globalVariables.TexLib.Contains("shop_icon_curtain_water")) {
                globalVariables.TexLib.AddBase("shop_icon_curtain_water", globalVariables.ResMan.LoadTexture("shop_icon_curtain_water"));
            }
            if (!globalVariables.TexLib.Contains("shop_icon_curtain_winter")) {
                globalVariables.TexLib.AddBase("shop_icon_curtain_winter", globalVariables.ResMan.LoadTexture("shop_icon_curtain_winter"));
            }
            if (!globalVariables.TexLib.Contains("shop_icon_mitt_desert")) {
                globalVariables.TexLib.AddBase("shop_icon_mitt_desert", globalVariables.ResMan.LoadTexture("shop_icon_mitt_desert"));
            }
            if (!globalVariables.TexLib.Contains("shop_icon_mitt_forest")) {
                globalVariables.TexLib.AddBase("shop_icon_mitt_forest", globalVariables.ResMan.LoadTexture("shop_icon_mitt_forest"));
            }
            if (!globalVariables.TexLib.Contains("shop_icon_mitt_mountain")) {
                globalVariables.TexLib.AddBase("shop_icon_mitt_mountain", globalVariables.ResMan.LoadTexture("shop_icon_mitt_mountain"));
            }
            if (!globalVariables.TexLib.Contains("shop_icon_mitt_water")) {
                globalVariables.TexLib.AddBase("shop_icon_mitt_water", globalVariables.ResMan.LoadTexture("shop_icon_mitt_water"));
            }
            if (!globalVariables.TexLib.Contains("shop_icon_mitt_winter")) {
                globalVariables.TexLib.AddBase("shop_icon_mitt_winter", globalVariables.ResMan.LoadTexture("shop_icon_mitt_winter"));
            }
            if (!globalVariables.TexLib.Contains("shop_icon_sign_desert")) {
                globalVariables.TexLib.AddBase("shop_icon_sign_desert", globalVariables.ResMan.LoadTexture("shop_icon_sign_desert"));
            }
            if (!globalVariables.TexLib.Contains("shop_icon_sign_forest")) {
                globalVariables.TexLib.AddBase("shop_icon_sign_forest", globalVariables.ResMan.LoadTexture("shop_icon_sign_forest"));
            }
            if (!globalVariables.TexLib.Contains("shop_icon_sign_mountain")) {
                globalVariables.TexLib.AddBase("shop_icon_sign_mountain", globalVariables.ResMan.LoadTexture("shop_icon_sign_mountain"));
            }
            if (!globalVariables.TexLib.Contains("shop_icon_sign_water")) {
                globalVariables.TexLib.AddBase("shop_icon_sign_water", globalVariables.ResMan.LoadTexture("shop_icon_sign_water"));
            }
            if (!globalVariables.TexLib.Contains("shop_icon_sign_winter")) {
                globalVariables.TexLib.AddBase("shop_icon_sign_winter", globalVariables.ResMan.LoadTexture("shop_icon_sign_winter"));
            }
            if (!globalVariables.TexLib.Contains("shop_icon_tools_desert")) {
                globalVariables.TexLib.AddBase("shop_icon_tools_desert", globalVariables.ResMan.LoadTexture("shop_icon_tools_desert"));
            }
            if (!globalVariables.TexLib.Contains("shop_icon_tools_forest")) {
                globalVariables.TexLib.AddBase("shop_icon_tools_forest", globalVariables.ResMan.LoadTexture("shop_icon_tools_forest"));
            }
            if (!globalVariables.TexLib.Contains("shop_icon_tools_mountain")) {
                globalVariables.TexLib.AddBase("shop_icon_tools_mountain", globalVariables.ResMan.LoadTexture("shop_icon_tools_mountain"));
            }
            if (!globalVariables.TexLib.Contains("shop_icon_tools_water")) {
                globalVariables.TexLib.AddBase("shop_icon_tools_water", globalVariables.ResMan.LoadTexture("shop_icon_tools_water"));
            }
            if (!globalVariables.TexLib.Contains("shop_icon_tools_winter")) {
                globalVariables.TexLib.AddBase("shop_icon_tools_winter", globalVariables.ResMan.LoadTexture("shop_icon_tools_winter"));
            }
            // The shop item textures use the same four kinds and five suffixes. The curtain also
            // has a sixth shop_item_curtain_bakery key, so this group holds 21 keys against 20 for
            // the icons.
            if (!globalVariables.TexLib.Contains("shop_item_curtain_bakery")) {
                globalVariables.TexLib.AddBase("shop_item_curtain_bakery", globalVariables.ResMan.LoadTexture("shop_item_curtain_bakery"));
            }
            if (!globalVariables.TexLib.Contains("shop_item_curtain_desert")) {
                globalVariables.TexLib.AddBase("shop_item_curtain_desert", globalVariables.ResMan.LoadTexture("shop_item_curtain_desert"));
            }
            if (!globalVariables.TexLib.Contains("shop_item_curtain_forest")) {
                globalVariables.TexLib.AddBase("shop_item_curtain_forest", globalVariables.ResMan.LoadTexture("shop_item_curtain_forest"));
            }
            if (!globalVariables.TexLib.Contains("shop_item_curtain_mountain")) {
                globalVariables.TexLib.AddBase("shop_item_curtain_mountain", globalVariables.ResMan.LoadTexture("shop_item_curtain_mountain"));
            }
            if (!globalVariables.TexLib.Contains("shop_item_curtain_water")) {
                globalVariables.TexLib.AddBase("shop_item_curtain_water", globalVariables.ResMan.LoadTexture("shop_item_curtain_water"));
            }
            if (!globalVariables.TexLib.Contains("shop_item_curtain_winter")) {
                globalVariables.TexLib.AddBase("shop_item_curtain_winter", globalVariables.ResMan.LoadTexture("shop_item_curtain_winter"));
            }
            if (!globalVariables.TexLib.Contains("shop_item_mitt_desert")) {
                globalVariables.TexLib.AddBase("shop_item_mitt_desert", globalVariables.ResMan.LoadTexture("shop_item_mitt_desert"));
            }
            if (!globalVariables.TexLib.Contains("shop_item_mitt_forest")) {
                globalVariables.TexLib.AddBase("shop_item_mitt_forest", globalVariables.ResMan.LoadTexture("shop_item_mitt_forest"));
            }
            if (!globalVariables.TexLib.Contains("shop_item_mitt_mountain")) {
                globalVariables.TexLib.AddBase("shop_item_mitt_mountain", globalVariables.ResMan.LoadTexture("shop_item_mitt_mountain"));
            }
            if (!globalVariables.TexLib.Contains("shop_item_mitt_water")) {
                globalVariables.TexLib.AddBase("shop_item_mitt_water", globalVariables.ResMan.LoadTexture("shop_item_mitt_water"));
            }
            if (!globalVariables.TexLib.Contains("shop_item_mitt_winter")) {
                globalVariables.TexLib.AddBase("shop_item_mitt_winter", globalVariables.ResMan.LoadTexture("shop_item_mitt_winter"));
            }
            if (!globalVariables.TexLib.Contains("shop_item_sign_desert")) {
                globalVariables.TexLib.AddBase("shop_item_sign_desert", globalVariables.ResMan.LoadTexture("shop_item_sign_desert"));
            }
            if (!globalVariables.TexLib.Contains("shop_item_sign_forest")) {
                globalVariables.TexLib.AddBase("shop_item_sign_forest", globalVariables.ResMan.LoadTexture("shop_item_sign_forest"));
            }
            if (!globalVariables.TexLib.Contains("shop_item_sign_mountain")) {
                globalVariables.TexLib.AddBase("shop_item_sign_mountain", globalVariables.ResMan.LoadTexture("shop_item_sign_mountain"));
            }
            if (!globalVariables.TexLib.Contains("shop_item_sign_water")) {
                globalVariables.TexLib.AddBase("shop_item_sign_water", globalVariables.ResMan.LoadTexture("shop_item_sign_water"));
            }
            if (!globalVariables.TexLib.Contains("shop_item_sign_winter")) {
                globalVariables.TexLib.AddBase("shop_item_sign_winter", globalVariables.ResMan.LoadTexture("shop_item_sign_winter"));
            }
            if (!globalVariables.TexLib.Contains("shop_item_tools_desert")) {
                globalVariables.TexLib.AddBase("shop_item_tools_desert", globalVariables.ResMan.LoadTexture("shop_item_tools_desert"));
            }
            if (!globalVariables.TexLib.Contains("shop_item_tools_forest")) {
                globalVariables.TexLib.AddBase("shop_item_tools_forest", globalVariables.ResMan.LoadTexture("shop_item_tools_forest"));
            }
            if (!globalVariables.TexLib.Contains("shop_item_tools_mountain")) {
                globalVariables.TexLib.AddBase("shop_item_tools_mountain", globalVariables.ResMan.LoadTexture("shop_item_tools_mountain"));
            }
            if (!globalVariables.TexLib.Contains("shop_item_tools_water")) {
                globalVariables.TexLib.AddBase("shop_item_tools_water", globalVariables.ResMan.LoadTexture("shop_item_tools_water"));
            }
            if (!globalVariables.TexLib.Contains("shop_item_tools_winter")) {
                globalVariables.TexLib.AddBase("shop_item_tools_winter", globalVariables.ResMan.LoadTexture("shop_item_tools_winter"));
            }
            // The shop's general interface textures: arrow, bubble, cancel and ok buttons with _mo
            // variants, icon background, bought and chosen markers, and the merchant.
            if (!globalVariables.TexLib.Contains("shop_arrow")) {
                globalVariables.TexLib.AddBase("shop_arrow", globalVariables.ResMan.LoadTexture("shop_arrow"));
            }
            if (!globalVariables.TexLib.Contains("shop_bubble")) {
                globalVariables.TexLib.AddBase("shop_bubble", globalVariables.ResMan.LoadTexture("shop_bubble"));
            }
            if (!globalVariables.TexLib.Contains("shop_cancel_btn")) {
                globalVariables.TexLib.AddBase("shop_cancel_btn", globalVariables.ResMan.LoadTexture("shop_cancel_btn"));
            }
            if (!globalVariables.TexLib.Contains("shop_cancel_btn_mo")) {
                globalVariables.TexLib.AddBase("shop_cancel_btn_mo", globalVariables.ResMan.LoadTexture("shop_cancel_btn_mo"));
            }
            if (!globalVariables.TexLib.Contains("shop_icon_bg")) {
                globalVariables.TexLib.AddBase("shop_icon_bg", globalVariables.ResMan.LoadTexture("shop_icon_bg"));
            }
            if (!globalVariables.TexLib.Contains("shop_icon_bought")) {
                globalVariables.TexLib.AddBase("shop_icon_bought", globalVariables.ResMan.LoadTexture("shop_icon_bought"));
            }
            if (!globalVariables.TexLib.Contains("shop_icon_chosen")) {
                globalVariables.TexLib.AddBase("shop_icon_chosen", globalVariables.ResMan.LoadTexture("shop_icon_chosen"));
            }
            if (!globalVariables.TexLib.Contains("shop_merchant")) {
                globalVariables.TexLib.AddBase("shop_merchant", globalVariables.ResMan.LoadTexture("shop_merchant"));
            }
            if (!globalVariables.TexLib.Contains("shop_ok_btn")) {
                globalVariables.TexLib.AddBase("shop_ok_btn", globalVariables.ResMan.LoadTexture("shop_ok_btn"));
            }
            if (!globalVariables.TexLib.Contains("shop_ok_btn_mo")) {
                globalVariables.TexLib.AddBase("shop_ok_btn_mo", globalVariables.ResMan.LoadTexture("shop_ok_btn_mo"));
            }
            // The time-boost texture and its glow are cached here. The Contains guard means that
            // any later block for the same key finds it present and skips the load.
            if (!globalVariables.TexLib.Contains("bky_time_boost")) {
                globalVariables.TexLib.AddBase("bky_time_boost", globalVariables.ResMan.LoadTexture("bky_time_boost"));
            }
            if (!globalVariables.TexLib.Contains("bky_time_boost_glow")) {
                globalVariables.TexLib.AddBase("bky_time_boost_glow", globalVariables.ResMan.LoadTexture("bky_time_boost_glow"));
            }
            // The level_cleared and level_perfected textures precede the larger level_end_screen_
            // group.
            if (!globalVariables.TexLib.Contains("level_cleared")) {
                globalVariables.TexLib.AddBase("level_cleared", globalVariables.ResMan.LoadTexture("level_cleared"));
            }
            if (!globalVariables.TexLib.Contains("level_perfected")) {
                globalVariables.TexLib.AddBase("level_perfected", globalVariables.ResMan.LoadTexture("level_perfected"));
            }
            // The level-end screen textures. The cleared, perfect and icon keys each have an _hl
            // variant, and the continue, menu and retry buttons each have an _mo variant. The coin
            // animation for this screen, level_end_screen_coins, is loaded by
            // CacheBakeryAnimations.
            if (!globalVariables.TexLib.Contains("level_end_screen_bg")) {
                globalVariables.TexLib.AddBase("level_end_screen_bg", globalVariables.ResMan.LoadTexture("level_end_screen_bg"));
            }
            if (!globalVariables.TexLib.Contains("level_end_screen_cleared")) {
                globalVariables.TexLib.AddBase("level_end_screen_cleared", globalVariables.ResMan.LoadTexture("level_end_screen_cleared"));
            }
            if (!globalVariables.TexLib.Contains("level_end_screen_cleared_icon")) {
                globalVariables.TexLib.AddBase("level_end_screen_cleared_icon", globalVariables.ResMan.LoadTexture("level_end_screen_cleared_icon"));
            }
            if (!globalVariables.TexLib.Contains("level_end_screen_cleared_icon_hl")) {
                globalVariables.TexLib.AddBase("level_end_screen_cleared_icon_hl", globalVariables.ResMan.LoadTexture("level_end_screen_cleared_icon_hl"));
            }
            if (!globalVariables.TexLib.Contains("level_end_screen_continue_btn")) {
                globalVariables.TexLib.AddBase("level_end_screen_continue_btn", globalVariables.ResMan.LoadTexture("level_end_screen_continue_btn"));
            }
            if (!globalVariables.TexLib.Contains("level_end_screen_continue_btn_mo")) {
                globalVariables.TexLib.AddBase("level_end_screen_continue_btn_mo", globalVariables.ResMan.LoadTexture("level_end_screen_continue_btn_mo"));
            }
            if (!globalVariables.TexLib.Contains("level_end_screen_dimmer")) {
                globalVariables.TexLib.AddBase("level_end_screen_dimmer", globalVariables.ResMan.LoadTexture("level_end_screen_dimmer"));
            }
            if (!globalVariables.TexLib.Contains("level_end_screen_failed")) {
                globalVariables.TexLib.AddBase("level_end_screen_failed", globalVariables.ResMan.LoadTexture("level_end_screen_failed"));
            }
            if (!globalVariables.TexLib.Contains("level_end_screen_menu_btn")) {
                globalVariables.TexLib.AddBase("level_end_screen_menu_btn", globalVariables.ResMan.LoadTexture("level_end_screen_menu_btn"));
            }
            if (!globalVariables.TexLib.Contains("level_end_screen_menu_btn_mo")) {
                globalVariables.TexLib.AddBase("level_end_screen_menu_btn_mo", globalVariables.ResMan.LoadTexture("level_end_screen_menu_btn_mo"));
            }
            if (!globalVariables.TexLib.Contains("level_end_screen_perfect")) {
                globalVariables.TexLib.AddBase("level_end_screen_perfect", globalVariables.ResMan.LoadTexture("level_end_screen_perfect"));
            }
            if (!globalVariables.TexLib.Contains("level_end_screen_perfect_hl")) {
                globalVariables.TexLib.AddBase("level_end_screen_perfect_hl", globalVariables.ResMan.LoadTexture("level_end_screen_perfect_hl"));
            }
            if (!globalVariables.TexLib.Contains("level_end_screen_perfect_icon")) {
                globalVariables.TexLib.AddBase("level_end_screen_perfect_icon", globalVariables.ResMan.LoadTexture("level_end_screen_perfect_icon"));
            }
            if (!globalVariables.TexLib.Contains("level_end_screen_perfect_icon_hl")) {
                globalVariables.TexLib.AddBase("level_end_screen_perfect_icon_hl", globalVariables.ResMan.LoadTexture("level_end_screen_perfect_icon_hl"));
            }
            if (!globalVariables.TexLib.Contains("level_end_screen_retry_btn")) {
                globalVariables.TexLib.AddBase("level_end_screen_retry_btn", globalVariables.ResMan.LoadTexture("level_end_screen_retry_btn"));
            }
            if (!globalVariables.TexLib.Contains("level_end_screen_retry_btn_mo")) {
                globalVariables.TexLib.AddBase("level_end_screen_retry_btn_mo", globalVariables.ResMan.LoadTexture("level_end_screen_retry_btn_mo"));
            }
            if (!globalVariables.TexLib.Contains("level_end_screen_upper_scale")) {
                globalVariables.TexLib.AddBase("level_end_screen_upper_scale", globalVariables.ResMan.LoadTexture("level_end_screen_upper_scale"));
            }
            // Four level_start_screen_ keys: the background, a reference texture, and the start
            // button with its _mo variant.
            if (!globalVariables.TexLib.Contains("level_start_screen_bg")) {
                globalVariables.TexLib.AddBase("level_start_screen_bg", globalVariables.ResMan.LoadTexture("level_start_screen_bg"));
            }
            if (!globalVariables.TexLib.Contains("level_start_screen_reference")) {
                globalVariables.TexLib.AddBase("level_start_screen_reference", globalVariables.ResMan.LoadTexture("level_start_screen_reference"));
            }
            if (!globalVariables.TexLib.Contains("level_start_screen_start_btn")) {
                globalVariables.TexLib.AddBase("level_start_screen_start_btn", globalVariables.ResMan.LoadTexture("level_start_screen_start_btn"));
            }
            if (!globalVariables.TexLib.Contains("level_start_screen_start_btn_mo")) {
                globalVariables.TexLib.AddBase("level_start_screen_start_btn_mo", globalVariables.ResMan.LoadTexture("level_start_screen_start_btn_mo"));
            }
            // The options_screen_ textures, made up of two backgrounds, five _mo button states,
            // and the setting ball and tick.
            if (!globalVariables.TexLib.Contains("options_screen_bg")) {
                globalVariables.TexLib.AddBase("options_screen_bg", globalVariables.ResMan.LoadTexture("options_screen_bg"));
            }
            if (!globalVariables.TexLib.Contains("options_screen_help_mo")) {
                globalVariables.TexLib.AddBase("options_screen_help_mo", globalVariables.ResMan.LoadTexture("options_screen_help_mo"));
            }
            if (!globalVariables.TexLib.Contains("options_screen_main_bg")) {
                globalVariables.TexLib.AddBase("options_screen_main_bg", globalVariables.ResMan.LoadTexture("options_screen_main_bg"));
            }
            if (!globalVariables.TexLib.Contains("options_screen_main_menu_mo")) {
                globalVariables.TexLib.AddBase("options_screen_main_menu_mo", globalVariables.ResMan.LoadTexture("options_screen_main_menu_mo"));
            }
            if (!globalVariables.TexLib.Contains("options_screen_ok_mo")) {
                globalVariables.TexLib.AddBase("options_screen_ok_mo", globalVariables.ResMan.LoadTexture("options_screen_ok_mo"));
            }
            if (!globalVariables.TexLib.Contains("options_screen_recipes_mo")) {
                globalVariables.TexLib.AddBase("options_screen_recipes_mo", globalVariables.ResMan.LoadTexture("options_screen_recipes_mo"));
            }
            if (!globalVariables.TexLib.Contains("options_screen_restart_mo")) {
                globalVariables.TexLib.AddBase("options_screen_restart_mo", globalVariables.ResMan.LoadTexture("options_screen_restart_mo"));
            }
            if (!globalVariables.TexLib.Contains("options_screen_setting_ball")) {
                globalVariables.TexLib.AddBase("options_screen_setting_ball", globalVariables.ResMan.LoadTexture("options_screen_setting_ball"));
            }
            if (!globalVariables.TexLib.Contains("options_screen_setting_tick")) {
                globalVariables.TexLib.AddBase("options_screen_setting_tick", globalVariables.ResMan.LoadTexture("options_screen_setting_tick"));
            }
            // UI_menu_fade_bg keeps its upper-case prefix, and TexLib receives the exact literal.
            if (!globalVariables.TexLib.Contains("UI_menu_fade_bg")) {
                globalVariables.TexLib.AddBase("UI_menu_fade_bg", globalVariables.ResMan.LoadTexture("UI_menu_fade_bg"));
            }
            if (!globalVariables.TexLib.Contains("bky_time_boost")) {
                globalVariables.TexLib.AddBase("bky_time_boost", globalVariables.ResMan.LoadTexture("bky_time_boost"));
            }
            if (!globalVariables.TexLib.Contains("bky_time_boost_glow")) {
                globalVariables.TexLib.AddBase("bky_time_boost_glow", globalVariables.ResMan.LoadTexture("bky_time_boost_glow"));
            }
            // The hurry texture and its glow use the same guarded load as the boost pair above
            // them.
            if (!globalVariables.TexLib.Contains("bky_time_hurry")) {
                globalVariables.TexLib.AddBase("bky_time_hurry", globalVariables.ResMan.LoadTexture("bky_time_hurry"));
            }
            if (!globalVariables.TexLib.Contains("bky_time_hurry_glow")) {
                globalVariables.TexLib.AddBase("bky_time_hurry_glow", globalVariables.ResMan.LoadTexture("bky_time_hurry_glow"));
            }
            // Three order result keys, order_bad, order_ok and order_perfect, together with
            // orders_reference and three order bubbles numbered 01 to 03. order_perfect is the
            // last block of the method.
            if (!globalVariables.TexLib.Contains("orders_reference")) {
                globalVariables.TexLib.AddBase("orders_reference", globalVariables.ResMan.LoadTexture("orders_reference"));
            }
            if (!globalVariables.TexLib.Contains("order_bad")) {
                globalVariables.TexLib.AddBase("order_bad", globalVariables.ResMan.LoadTexture("order_bad"));
            }
            if (!globalVariables.TexLib.Contains("order_bubble_01")) {
                globalVariables.TexLib.AddBase("order_bubble_01", globalVariables.ResMan.LoadTexture("order_bubble_01"));
            }
            if (!globalVariables.TexLib.Contains("order_bubble_02")) {
                globalVariables.TexLib.AddBase("order_bubble_02", globalVariables.ResMan.LoadTexture("order_bubble_02"));
            }
            if (!globalVariables.TexLib.Contains("order_bubble_03")) {
                globalVariables.TexLib.AddBase("order_bubble_03", globalVariables.ResMan.LoadTexture("order_bubble_03"));
            }
            // Thirteen order meter textures, 01 to 13, plus order_meter_bg. Code picking a meter
            // frame by index has thirteen numbered keys, so an index of 14 or 0 would find no
            // texture.
            if (!globalVariables.TexLib.Contains("order_meter_01")) {
                globalVariables.TexLib.AddBase("order_meter_01", globalVariables.ResMan.LoadTexture("order_meter_01"));
            }
            if (!globalVariables.TexLib.Contains("order_meter_02")) {
                globalVariables.TexLib.AddBase("order_meter_02", globalVariables.ResMan.LoadTexture("order_meter_02"));
            }
            if (!globalVariables.TexLib.Contains("order_meter_03")) {
                globalVariables.TexLib.AddBase("order_meter_03", globalVariables.ResMan.LoadTexture("order_meter_03"));
            }
            if (!globalVariables.TexLib.Contains("order_meter_04")) {
                globalVariables.TexLib.AddBase("order_meter_04", globalVariables.ResMan.LoadTexture("order_meter_04"));
            }
            if (!globalVariables.TexLib.Contains("order_meter_05")) {
                globalVariables.TexLib.AddBase("order_meter_05", globalVariables.ResMan.LoadTexture("order_meter_05"));
            }
            if (!globalVariables.TexLib.Contains("order_meter_06")) {
                globalVariables.TexLib.AddBase("order_meter_06", globalVariables.ResMan.LoadTexture("order_meter_06"));
            }
            if (!globalVariables.TexLib.Contains("order_meter_07")) {
                globalVariables.TexLib.AddBase("order_meter_07", globalVariables.ResMan.LoadTexture("order_meter_07"));
            }
            if (!globalVariables.TexLib.Contains("order_meter_08")) {
                globalVariables.TexLib.AddBase("order_meter_08", globalVariables.ResMan.LoadTexture("order_meter_08"));
            }
            if (!globalVariables.TexLib.Contains("order_meter_09")) {
                globalVariables.TexLib.AddBase("order_meter_09", globalVariables.ResMan.LoadTexture("order_meter_09"));
            }
            if (!globalVariables.TexLib.Contains("order_meter_10")) {
                globalVariables.TexLib.AddBase("order_meter_10", globalVariables.ResMan.LoadTexture("order_meter_10"));
            }
            if (!globalVariables.TexLib.Contains("order_meter_11")) {
                globalVariables.TexLib.AddBase("order_meter_11", globalVariables.ResMan.LoadTexture("order_meter_11"));
            }
            if (!globalVariables.TexLib.Contains("order_meter_12")) {
                globalVariables.TexLib.AddBase("order_meter_12", globalVariables.ResMan.LoadTexture("order_meter_12"));
            }
            if (!globalVariables.TexLib.Contains("order_meter_13")) {
                globalVariables.TexLib.AddBase("order_meter_13", globalVariables.ResMan.LoadTexture("order_meter_13"));
            }
            if (!globalVariables.TexLib.Contains("order_meter_bg")) {
                globalVariables.TexLib.AddBase("order_meter_bg", globalVariables.ResMan.LoadTexture("order_meter_bg"));
            }
            if (!globalVariables.TexLib.Contains("order_ok")) {
                globalVariables.TexLib.AddBase("order_ok", globalVariables.ResMan.LoadTexture("order_ok"));
            }
            if (!globalVariables.TexLib.Contains("order_perfect")) {
                globalVariables.TexLib.AddBase("order_perfect", globalVariables.ResMan.LoadTexture("order_perfect"));
            }
        }

        /// <summary>
        /// Caches the animations used by the bakery scenes.
        /// </summary>
        private void CacheBakeryAnimations() {
            // Companion to CacheBakeryTextures, called right after it in the MainMenu case on the
            // loading thread. The check uses ContainsAnimation while the insert reuses the AddBase
            // name with the result of ResMan.LoadAnimation, so each block tests and fills the
            // animation side of TexLib. The first block caches the level-end coin animation.
            if (!globalVariables.TexLib.ContainsAnimation("level_end_screen_coins")) {
                globalVariables.TexLib.AddBase("level_end_screen_coins", globalVariables.ResMan.LoadAnimation("level_end_screen_coins"));
            }
            // bky_anim_bread_batter and bky_anim_butter_melt are the first of the bky_anim_
            // animations. Each name appears three times in its block and has to stay identical in
            // all three.
            if (!globalVariables.TexLib.ContainsAnimation("bky_anim_bread_batter")) {
                globalVariables.TexLib.AddBase("bky_anim_bread_batter", globalVariables.ResMan.LoadAnimation("bky_anim_bread_batter"));
            }
            if (!globalVariables.TexLib.ContainsAnimation("bky_anim_butter_melt")) {
                globalVariables.TexLib.AddBase("bky_anim_butter_melt", globalVariables.ResMan.LoadAnimation("bky_anim_butter_melt"));
            }
            // The frying animations come in numbered pairs, _1 and _2, for cone, donut and
            // pancake. The pancake pair appears further down, next to the oven door pair.
            if (!globalVariables.TexLib.ContainsAnimation("bky_anim_cone_frying_1")) {
                globalVariables.TexLib.AddBase("bky_anim_cone_frying_1", globalVariables.ResMan.LoadAnimation("bky_anim_cone_frying_1"));
            }
            if (!globalVariables.TexLib.ContainsAnimation("bky_anim_cone_frying_2")) {
                globalVariables.TexLib.AddBase("bky_anim_cone_frying_2", globalVariables.ResMan.LoadAnimation("bky_anim_cone_frying_2"));
            }
            // The conveyor belt animation is cached here. Its stopper textures are cached by
            // CacheBakeryTextures under bky_conveyor_stopper and bky_conveyor_stopper_ref.
            if (!globalVariables.TexLib.ContainsAnimation("bky_anim_conveyor_belt")) {
                globalVariables.TexLib.AddBase("bky_anim_conveyor_belt", globalVariables.ResMan.LoadAnimation("bky_anim_conveyor_belt"));
            }
            if (!globalVariables.TexLib.ContainsAnimation("bky_anim_donut_frying_1")) {
                globalVariables.TexLib.AddBase("bky_anim_donut_frying_1", globalVariables.ResMan.LoadAnimation("bky_anim_donut_frying_1"));
            }
            if (!globalVariables.TexLib.ContainsAnimation("bky_anim_donut_frying_2")) {
                globalVariables.TexLib.AddBase("bky_anim_donut_frying_2", globalVariables.ResMan.LoadAnimation("bky_anim_donut_frying_2"));
            }
            // Four bky_anim_dough_ animations in a row: flour, machine_tank, mixer and spurt.
            if (!globalVariables.TexLib.ContainsAnimation("bky_anim_dough_flour")) {
                globalVariables.TexLib.AddBase("bky_anim_dough_flour", globalVariables.ResMan.LoadAnimation("bky_anim_dough_flour"));
            }
            if (!globalVariables.TexLib.ContainsAnimation("bky_anim_dough_machine_tank")) {
                globalVariables.TexLib.AddBase("bky_anim_dough_machine_tank", globalVariables.ResMan.LoadAnimation("bky_anim_dough_machine_tank"));
            }
            if (!globalVariables.TexLib.ContainsAnimation("bky_anim_dough_mixer")) {
                globalVariables.TexLib.AddBase("bky_anim_dough_mixer", globalVariables.ResMan.LoadAnimation("bky_anim_dough_mixer"));
            }
            if (!globalVariables.TexLib.ContainsAnimation("bky_anim_dough_spurt")) {
                globalVariables.TexLib.AddBase("bky_anim_dough_spurt", globalVariables.ResMan.LoadAnimation("bky_anim_dough_spurt"));
            }
            // The three drink animations use the keys bky_anim_drink_cocoa, bky_anim_drink_coffee
            // and bky_anim_drink_tea. The still images use bky_bg_drink_ keys, so the two sets
            // never collide.
            if (!globalVariables.TexLib.ContainsAnimation("bky_anim_drink_cocoa")) {
                globalVariables.TexLib.AddBase("bky_anim_drink_cocoa", globalVariables.ResMan.LoadAnimation("bky_anim_drink_cocoa"));
            }
            if (!globalVariables.TexLib.ContainsAnimation("bky_anim_drink_coffee")) {
                globalVariables.TexLib.AddBase("bky_anim_drink_coffee", globalVariables.ResMan.LoadAnimation("bky_anim_drink_coffee"));
            }
            if (!globalVariables.TexLib.ContainsAnimation("bky_anim_drink_tea")) {
                globalVariables.TexLib.AddBase("bky_anim_drink_tea", globalVariables.ResMan.LoadAnimation("bky_anim_drink_tea"));
            }
            // The knife slicing animation is cached here. bky_app_cutting_knife and
            // bky_cursor_knife are cached as textures by the other method.
            if (!globalVariables.TexLib.ContainsAnimation("bky_anim_knife_slicing")) {
                globalVariables.TexLib.AddBase("bky_anim_knife_slicing", globalVariables.ResMan.LoadAnimation("bky_anim_knife_slicing"));
            }
            // Seven bky_anim_order_ animations, one for each item in the bky_order_list_ textures,
            // from bread to pancake.
            if (!globalVariables.TexLib.ContainsAnimation("bky_anim_order_bread")) {
                globalVariables.TexLib.AddBase("bky_anim_order_bread", globalVariables.ResMan.LoadAnimation("bky_anim_order_bread"));
            }
            if (!globalVariables.TexLib.ContainsAnimation("bky_anim_order_bun")) {
                globalVariables.TexLib.AddBase("bky_anim_order_bun", globalVariables.ResMan.LoadAnimation("bky_anim_order_bun"));
            }
            if (!globalVariables.TexLib.ContainsAnimation("bky_anim_order_cake")) {
                globalVariables.TexLib.AddBase("bky_anim_order_cake", globalVariables.ResMan.LoadAnimation("bky_anim_order_cake"));
            }
            if (!globalVariables.TexLib.ContainsAnimation("bky_anim_order_cone")) {
                globalVariables.TexLib.AddBase("bky_anim_order_cone", globalVariables.ResMan.LoadAnimation("bky_anim_order_cone"));
            }
            if (!globalVariables.TexLib.ContainsAnimation("bky_anim_order_cookie")) {
                globalVariables.TexLib.AddBase("bky_anim_order_cookie", globalVariables.ResMan.LoadAnimation("bky_anim_order_cookie"));
            }
            if (!globalVariables.TexLib.ContainsAnimation("bky_anim_order_donut")) {
                globalVariables.TexLib.AddBase("bky_anim_order_donut", globalVariables.ResMan.LoadAnimation("bky_anim_order_donut"));
            }
            if (!globalVariables.TexLib.ContainsAnimation("bky_anim_order_pancake")) {
                globalVariables.TexLib.AddBase("bky_anim_order_pancake", globalVariables.ResMan.LoadAnimation("bky_anim_order_pancake"));
            }
            // Oven door animations 1 and 2, then the pancake frying pair and the trash lid.
            if (!globalVariables.TexLib.ContainsAnimation("bky_anim_oven_door_1")) {
                globalVariables.TexLib.AddBase("bky_anim_oven_door_1", globalVariables.ResMan.LoadAnimation("bky_anim_oven_door_1"));
            }
            if (!globalVariables.TexLib.ContainsAnimation("bky_anim_oven_door_2")) {
                globalVariables.TexLib.AddBase("bky_anim_oven_door_2", globalVariables.ResMan.LoadAnimation("bky_anim_oven_door_2"));
            }
            if (!globalVariables.TexLib.ContainsAnimation("bky_anim_pancake_frying_1")) {
                globalVariables.TexLib.AddBase("bky_anim_pancake_frying_1", globalVariables.ResMan.LoadAnimation("bky_anim_pancake_frying_1"));
            }
            if (!globalVariables.TexLib.ContainsAnimation("bky_anim_pancake_frying_2")) {
                globalVariables.TexLib.AddBase("bky_anim_pancake_frying_2", globalVariables.ResMan.LoadAnimation("bky_anim_pancake_frying_2"));
            }
            if (!globalVariables.TexLib.ContainsAnimation("bky_anim_trash_lid")) {
                globalVariables.TexLib.AddBase("bky_anim_trash_lid", globalVariables.ResMan.LoadAnimation("bky_anim_trash_lid"));
            }
            // The topping animations use the same item-then-topping naming as the bky_con_
            // textures, for example bky_anim_cake_jam beside bky_con_cake_jam. The sprinkle
            // variants are not here; those were loaded as textures in CacheBakeryTextures.
            if (!globalVariables.TexLib.ContainsAnimation("bky_anim_bun_blue_glaze")) {
                globalVariables.TexLib.AddBase("bky_anim_bun_blue_glaze", globalVariables.ResMan.LoadAnimation("bky_anim_bun_blue_glaze"));
            }
            if (!globalVariables.TexLib.ContainsAnimation("bky_anim_bun_cream_glaze")) {
                globalVariables.TexLib.AddBase("bky_anim_bun_cream_glaze", globalVariables.ResMan.LoadAnimation("bky_anim_bun_cream_glaze"));
            }
            if (!globalVariables.TexLib.ContainsAnimation("bky_anim_bun_pink_glaze")) {
                globalVariables.TexLib.AddBase("bky_anim_bun_pink_glaze", globalVariables.ResMan.LoadAnimation("bky_anim_bun_pink_glaze"));
            }
            if (!globalVariables.TexLib.ContainsAnimation("bky_anim_cake_berries")) {
                globalVariables.TexLib.AddBase("bky_anim_cake_berries", globalVariables.ResMan.LoadAnimation("bky_anim_cake_berries"));
            }
            if (!globalVariables.TexLib.ContainsAnimation("bky_anim_cake_blue_icing")) {
                globalVariables.TexLib.AddBase("bky_anim_cake_blue_icing", globalVariables.ResMan.LoadAnimation("bky_anim_cake_blue_icing"));
            }
            if (!globalVariables.TexLib.ContainsAnimation("bky_anim_cake_choco")) {
                globalVariables.TexLib.AddBase("bky_anim_cake_choco", globalVariables.ResMan.LoadAnimation("bky_anim_cake_choco"));
            }
            if (!globalVariables.TexLib.ContainsAnimation("bky_anim_cake_cream")) {
                globalVariables.TexLib.AddBase("bky_anim_cake_cream", globalVariables.ResMan.LoadAnimation("bky_anim_cake_cream"));
            }
            if (!globalVariables.TexLib.ContainsAnimation("bky_anim_cake_cream_icing")) {
                globalVariables.TexLib.AddBase("bky_anim_cake_cream_icing", globalVariables.ResMan.LoadAnimation("bky_anim_cake_cream_icing"));
            }
            if (!globalVariables.TexLib.ContainsAnimation("bky_anim_cake_jam")) {
                globalVariables.TexLib.AddBase("bky_anim_cake_jam", globalVariables.ResMan.LoadAnimation("bky_anim_cake_jam"));
            }
            if (!globalVariables.TexLib.ContainsAnimation("bky_anim_cake_lemon")) {
                globalVariables.TexLib.AddBase("bky_anim_cake_lemon", globalVariables.ResMan.LoadAnimation("bky_anim_cake_lemon"));
            }
            if (!globalVariables.TexLib.ContainsAnimation("bky_anim_cake_pink_icing")) {
                globalVariables.TexLib.AddBase("bky_anim_cake_pink_icing", globalVariables.ResMan.LoadAnimation("bky_anim_cake_pink_icing"));
            }
            if (!globalVariables.TexLib.ContainsAnimation("bky_anim_cone_choco")) {
                globalVariables.TexLib.AddBase("bky_anim_cone_choco", globalVariables.ResMan.LoadAnimation("bky_anim_cone_choco"));
            }
            if (!globalVariables.TexLib.ContainsAnimation("bky_anim_cone_cream")) {
                globalVariables.TexLib.AddBase("bky_anim_cone_cream", globalVariables.ResMan.LoadAnimation("bky_anim_cone_cream"));
            }
            // bky_anim_cone_jam is cached as an animation, although the texture list has no
            // bky_con_cone_jam entry. The two caches are filled independently.
            if (!globalVariables.TexLib.ContainsAnimation("bky_anim_cone_jam")) {
                globalVariables.TexLib.AddBase("bky_anim_cone_jam", globalVariables.ResMan.LoadAnimation("bky_anim_cone_jam"));
            }
            if (!globalVariables.TexLib.ContainsAnimation("bky_anim_cone_lemon")) {
                globalVariables.TexLib.AddBase("bky_anim_cone_lemon", globalVariables.ResMan.LoadAnimation("bky_anim_cone_lemon"));
            }
            if (!globalVariables.TexLib.ContainsAnimation("bky_anim_cookie_blue_icing")) {
                globalVariables.TexLib.AddBase("bky_anim_cookie_blue_icing", globalVariables.ResMan.LoadAnimation("bky_anim_cookie_blue_icing"));
            }
            if (!globalVariables.TexLib.ContainsAnimation("bky_anim_cookie_choco")) {
                globalVariables.TexLib.AddBase("bky_anim_cookie_choco", globalVariables.ResMan.LoadAnimation("bky_anim_cookie_choco"));
            }
            if (!globalVariables.TexLib.ContainsAnimation("bky_anim_cookie_cream_icing")) {
                globalVariables.TexLib.AddBase("bky_anim_cookie_cream_icing", globalVariables.ResMan.LoadAnimation("bky_anim_cookie_cream_icing"));
            }
            if (!globalVariables.TexLib.ContainsAnimation("bky_anim_cookie_jam")) {
                globalVariables.TexLib.AddBase("bky_anim_cookie_jam", globalVariables.ResMan.LoadAnimation("bky_anim_cookie_jam"));
            }
            if (!globalVariables.TexLib.ContainsAnimation("bky_anim_cookie_lemon")) {
                globalVariables.TexLib.AddBase("bky_anim_cookie_lemon", globalVariables.ResMan.LoadAnimation("bky_anim_cookie_lemon"));
            }
            if (!globalVariables.TexLib.ContainsAnimation("bky_anim_cookie_pink_icing")) {
                globalVariables.TexLib.AddBase("bky_anim_cookie_pink_icing", globalVariables.ResMan.LoadAnimation("bky_anim_cookie_pink_icing"));
            }
            if (!globalVariables.TexLib.ContainsAnimation("bky_anim_donut_blue")) {
                globalVariables.TexLib.AddBase("bky_anim_donut_blue", globalVariables.ResMan.LoadAnimation("bky_anim_donut_blue"));
            }
            if (!globalVariables.TexLib.ContainsAnimation("bky_anim_donut_cream")) {
                globalVariables.TexLib.AddBase("bky_anim_donut_cream", globalVariables.ResMan.LoadAnimation("bky_anim_donut_cream"));
            }
            if (!globalVariables.TexLib.ContainsAnimation("bky_anim_donut_pink")) {
                globalVariables.TexLib.AddBase("bky_anim_donut_pink", globalVariables.ResMan.LoadAnimation("bky_anim_donut_pink"));
            }
            // This key has no anim_ infix: it is bky_drink_cream, and lookups must use exactly
            // that.
            if (!globalVariables.TexLib.ContainsAnimation("bky_drink_cream")) {
                globalVariables.TexLib.AddBase("bky_drink_cream", globalVariables.ResMan.LoadAnimation("bky_drink_cream"));
            }
            // The ftoast animations here are berries, butter, cream and jam. The cinnamon and
            // sugar variants were loaded as textures by CacheBakeryTextures.
            if (!globalVariables.TexLib.ContainsAnimation("bky_anim_ftoast_berries")) {
                globalVariables.TexLib.AddBase("bky_anim_ftoast_berries", globalVariables.ResMan.LoadAnimation("bky_anim_ftoast_berries"));
            }
            if (!globalVariables.TexLib.ContainsAnimation("bky_anim_ftoast_butter")) {
                globalVariables.TexLib.AddBase("bky_anim_ftoast_butter", globalVariables.ResMan.LoadAnimation("bky_anim_ftoast_butter"));
            }
            if (!globalVariables.TexLib.ContainsAnimation("bky_anim_ftoast_cream")) {
                globalVariables.TexLib.AddBase("bky_anim_ftoast_cream", globalVariables.ResMan.LoadAnimation("bky_anim_ftoast_cream"));
            }
            if (!globalVariables.TexLib.ContainsAnimation("bky_anim_ftoast_jam")) {
                globalVariables.TexLib.AddBase("bky_anim_ftoast_jam", globalVariables.ResMan.LoadAnimation("bky_anim_ftoast_jam"));
            }
            if (!globalVariables.TexLib.ContainsAnimation("bky_anim_pancake_berries")) {
                globalVariables.TexLib.AddBase("bky_anim_pancake_berries", globalVariables.ResMan.LoadAnimation("bky_anim_pancake_berries"));
            }
            if (!globalVariables.TexLib.ContainsAnimation("bky_anim_pancake_cream")) {
                globalVariables.TexLib.AddBase("bky_anim_pancake_cream", globalVariables.ResMan.LoadAnimation("bky_anim_pancake_cream"));
            }
            if (!globalVariables.TexLib.ContainsAnimation("bky_anim_pancake_syrup")) {
                globalVariables.TexLib.AddBase("bky_anim_pancake_syrup", globalVariables.ResMan.LoadAnimation("bky_anim_pancake_syrup"));
            }
            // egr_clock is the last animation cached. The clock hand that goes with it is stored
            // as the texture egr_clock_hand.
            if (!globalVariables.TexLib.ContainsAnimation("egr_clock")) {
                globalVariables.TexLib.AddBase("egr_clock", globalVariables.ResMan.LoadAnimation("egr_clock"));
            }
        }

        /// <summary>
        /// Starts the loading of the specified game cutscene.
        /// </summary>
        /// <param name="number">Cutscene number, e.g. 1 for the first cutscene</param>
        public void LoadCutscene(int number, Game1.GameState cutsceneNextGameState) {
            // Requests made during a transition are ignored rather than queued, because only the
            // Ready state accepts them.
            if (State != ManagerState.Ready) return;
            // Resets the caption and timer for the new transition. Assigning loadText.Text each
            // time keeps the caption fixed at "Loading" for every load.
            loadText.Text = "Loading";
            loadTimer = new TimeSpan(0, 0, 0, 0, 500);
            // Routes the loading thread to its "Cutscene" branch. That branch reads cutsceneNumber
            // and cutsceneNextGameState, which the next lines set before Update starts the thread.
            nextSceneName = "Cutscene";
            // Cleared before the state changes, so the LoadScene step cannot see a true value left
            // over from the previous load.
            loadingReady = false;
            cutsceneNumber = number;
            // The parameter shadows the field, which is why this. is needed here. Without it the
            // assignment would write the parameter to itself and the field would keep its previous
            // value.
            this.cutsceneNextGameState = cutsceneNextGameState;
            // The overlay is shown at depth 0 and FadeOut(300) starts. The FadeIn step then waits
            // on blackOverlay.IsFadedOut before unloading anything.
            blackOverlay.Visible = true;
            blackOverlay.Z = 0;
            blackOverlay.FadeOut(300);
            // From here Update drives the rest of the transition. Draw also switches from the
            // scene to the loading screen on the next frame, because FadeIn is one of its
            // non-Ready cases.
            State = ManagerState.FadeIn;
        }

        /// <summary>
        /// Starts the loading of an scene on the specified scene name
        /// </summary>
        /// <param name="sceneName">Tell the scene manager which scene to load</param>
        public void LoadScene(string sceneName)
        {
            // Accepts a request only in the Ready state, in the same way as LoadCutscene.
            if (State != ManagerState.Ready) return;
            loadText.Text = "Loading";
            loadTimer = new TimeSpan(0, 0, 0, 0, 500);
            // The name must exactly match a case label in loadSceneThread. An unknown name still
            // runs the full transition, but the old scene is unloaded and nothing replaces it.
            nextSceneName = sceneName;
            loadingReady = false;
            // Shows the overlay and starts its 300 FadeOut, as LoadCutscene does. State changes
            // last so that every field the loading thread reads is set before Update can start it.
            blackOverlay.Visible = true;
            blackOverlay.Z = 0;
            blackOverlay.FadeOut(300);
            State = ManagerState.FadeIn;
        }

        /// <summary>
        /// Sets the current scene to the specified scene
        /// </summary>
        /// <param name="scene">New scene</param>
        public void SetScene(Scene scene)
        {
            // Replaces the active scene directly. The previous scene is not disposed here, and
            // TexLib is not cleared.
            currentScene = scene;
            // Forces State to Ready and skips all fade and loading steps. The new scene is updated
            // and drawn from the next frame.
            State = ManagerState.Ready;
        }

        /// <summary>
        /// Sets the bakery scene to the specified scene
        /// </summary>
        /// <param name="scene">New bakery scene</param>
        public void SetBakeryScene(Scene scene)
        {
            // Only replaces the retained reference and does not touch currentScene. The scene
            // stored here becomes the one that UnloadScene spares from Dispose and that a "Bakery"
            // load restarts.
            bakeryScene = scene;
        }

        /// <summary>
        /// Thread that loads the next scene
        /// </summary>
        private void loadSceneThread()
        {
            // Runs on the thread started in the BeginLoad step. It assigns currentScene according
            // to nextSceneName, then signals completion through loadingReady. Every case except
            // default replaces currentScene with a scene object.
            switch (nextSceneName)
            {
                case "SurveyEnd":
                    currentScene = new SurveyEndScene(globalVariables);
                    break;
                // Builds the cutscene from the two values LoadCutscene stored before the thread
                // was started.
                case "Cutscene":
                    currentScene = new CutsceneScene(globalVariables, cutsceneNumber, cutsceneNextGameState);
                    break;
                case "Splash":
                    currentScene = new SplashScreenScene(globalVariables);
                    break;
                // On the first MainMenu load, and on the first one after a WindowEditor load,
                // bakeryScene is null. In that case the bakery textures and animations are cached
                // and a BakeryScene is constructed on this thread before the menu appears. Later
                // MainMenu loads skip all of this because the retained scene already exists.
                case "MainMenu":
                    if (bakeryScene == null) {
                        CacheBakeryTextures();
                        CacheBakeryAnimations();
                        SetBakeryScene(new BakeryScene(globalVariables));
                    }
                    // The menu scene is built after the bakery caching, so both finish before
                    // loadingReady is raised.
                    currentScene = new MainMenuScene(globalVariables);
                    break;
                case "WorldMap":
                    currentScene = new WorldMapScene(globalVariables);
                    break;
                // A retained bakery scene is restarted and reused rather than rebuilt. Only when
                // none exists is a new one constructed, and this path does not run the two caching
                // methods first.
                case "Bakery":
                    if (bakeryScene != null) {
                        bakeryScene.Restart();
                    } else {
                        bakeryScene = new BakeryScene(globalVariables);
                    }
                    // The active scene and the retained scene become the same object. When the
                    // next load runs UnloadScene, the reference comparison matches, Dispose is
                    // skipped, and the bakery survives.
                    currentScene = bakeryScene;
                    break;
                case "Storage":
                    currentScene = new StorageScene(globalVariables);
                    break;
                case "Mechanic":
                    currentScene = new MechanicScene(globalVariables);
                    break;
                case "LevelEditor":
                    currentScene = new LevelEditScene(globalVariables);
                    break;
                case "ItemEditor":
                    currentScene = new ItemEditorScene(globalVariables);
                    break;
                // Drops the retained bakery scene and clears TexLib with both ClearBase and Clear.
                // ResMan.CacheAllTexturesAndAnimations then refills it. Because bakeryScene is now
                // null, the next MainMenu load rebuilds the bakery caches and scene.
                case "WindowEditor":
                    bakeryScene = null;
                    globalVariables.TexLib.ClearBase();
                    globalVariables.TexLib.Clear();
                    globalVariables.ResMan.CacheAllTexturesAndAnimations();
                    currentScene = new WindowEditScene(globalVariables);
                    break;
                // An unrecognised name assigns nothing. currentScene stays null from the
                // UnloadScene step, and Update and Draw skip the null scene once State returns to
                // Ready.
                default:
                    break;
            }
            // Clears the name for the next request once the switch has read it.
            nextSceneName = "";
            // Set last, so that by the time the LoadScene step sees true, currentScene has already
            // been assigned, or left null by the default case.
            loadingReady = true;
        }

        /// <summary>
        /// Moves the loading screen clouds and wraps them around the screen
        /// </summary>
        private void updateClouds(GameTime gameTime)
        {
            // Scrolls the loading-screen clouds left and wraps them to the right edge. It runs
            // every frame from Update, in every state, including Ready while the loading screen is
            // hidden. Sprites without one of the three tags, such as the caption, are not moved.
            foreach (Sprite element in loadingSprites)
            {
                if (element.Tag == "LargeClouds")
                {
                    // Moves the cloud only while its left edge is to the right of minus its width,
                    // that is, while part of it can still be on screen. For a cloud 300 wide, it
                    // moves until x reaches -300.
                    if (element.Position.X > -element.Width)
                    {
                        // Targets a point one width past the left edge at the cloud's current Y,
                        // with speed value 10, the largest of the three tags.
                        element.MoveToward(new Vector2(-element.Width, element.Y), gameTime, 10);
                    }
                    else
                    {
                        // Once fully past the left edge, the cloud jumps to x = 1024 and keeps its
                        // Y. It then enters from the right on later frames.
                        element.Position = new Vector2(1024, element.Y);
                    }
                }
                if (element.Tag == "MediumClouds")
                {
                    if (element.Position.X > -element.Width)
                    {
                        // Same wrap rule as for large clouds, with a speed value of 7.
                        element.MoveToward(new Vector2(-element.Width, element.Y), gameTime, 7);
                    }
                    else
                    {
                        element.Position = new Vector2(1024, element.Y);
                    }
                }
                if (element.Tag == "SmallClouds")
                {
                    if (element.Position.X > -element.Width)
                    {
                        // Same wrap rule again, with the smallest speed value, 4, so the small
                        // cloud drifts slowest.
                        element.MoveToward(new Vector2(-element.Width, element.Y), gameTime, 4);
                    }
                    else
                    {
                        element.Position = new Vector2(1024, element.Y);
                    }
                }
            }
        }

        /// <summary>
        /// Updates the active scene and handles unloading and loading scenes.
        /// </summary>
        /// <param name="gameTime">GameTime</param>
        public void Update(GameTime gameTime)
        {
            // The overlay, the clouds and the loading sprites are updated on every call, whatever
            // the state. Fades and cloud motion therefore keep running while a scene is active.
            blackOverlay.Update(gameTime);
            updateClouds(gameTime);
            // Advances every loading sprite, including the clouds just moved by updateClouds and
            // the looping caption animation.
            foreach (Sprite element in loadingSprites)
            {
                element.Update(gameTime);
            }
            switch (State)
            {
                // Only in Ready does the active scene receive updates. During a transition the
                // scene, whether old or newly built, is paused until the final fade completes.
                case ManagerState.Ready:
                    if (CurrentScene != null) CurrentScene.Update(gameTime);
                    break;
                case ManagerState.FadeIn:
                    // Waits for the FadeOut started by the request to finish, then hides the
                    // overlay. If there is no scene to unload, as on the very first load,
                    // UnloadScene is skipped and the next step is BeginLoad.
                    if (blackOverlay.IsFadedOut)
                    {
                        blackOverlay.Visible = false;
                        if (currentScene == null) State = ManagerState.BeginLoad;
                        else State = ManagerState.UnloadScene;
                    }
                    break;
                case ManagerState.UnloadScene:
                    // The bakery scene is compared by reference and never disposed here, so it can
                    // be restarted later. Every other scene is disposed before being dropped.
                    if (currentScene != bakeryScene) {
                        currentScene.Dispose();
                    }
                    currentScene = null;
                    // Clears TexLib on every unload. ClearBase is not called here; in this class
                    // only the WindowEditor branch calls it.
                    globalVariables.TexLib.Clear();
                    // Unloading takes one frame, and the thread is started on the next call.
                    State = ManagerState.BeginLoad;
                    break;
                case ManagerState.BeginLoad:
                    // Creates and starts a fresh thread for loadSceneThread. State moves to
                    // LoadScene in the same call, so one request starts exactly one thread.
                    loadingThread = new Thread(new ThreadStart(loadSceneThread));
                    loadingThread.Start();
                    State = ManagerState.LoadScene;
                    break;
                case ManagerState.LoadScene:
                    // Polls the flag once per frame. Until the thread sets it, the loading screen
                    // keeps animating.
                    if (loadingReady)
                    {
                        // Starts the overlay's FadeIn(300). Ready is reached only when IsFadedIn
                        // reports true on a later frame.
                        blackOverlay.FadeIn(300);
                        State = ManagerState.FadeOut;
                    }
                    break;
                case ManagerState.FadeOut:
                    // When the fade completes, Ready is restored, and the scene built by the
                    // thread is updated and drawn from the next frame.
                    if (blackOverlay.IsFadedIn) State = ManagerState.Ready;
                    break;
            }
        }

        /// <summary>
        /// Draws the loading animation and active scene.
        /// </summary>
        /// <param name="spriteBatch">SpriteBatch used by scene draw methods</param>
        public void Draw(SpriteBatch spriteBatch)
        {
            // Draws the active scene in Ready and the loading screen in every other state. Update
            // and Draw read the same State field, so they always agree on which view is current.
            switch (State)
            {
                case ManagerState.Ready:
                    // The active scene is drawn only in Ready and only when it is not null. The
                    // loading screen is not drawn at all in this state.
                    if (CurrentScene != null) CurrentScene.Draw(spriteBatch);
                    break;
                case ManagerState.FadeIn:
                case ManagerState.UnloadScene:
                case ManagerState.BeginLoad:
                case ManagerState.LoadScene:
                case ManagerState.FadeOut:
                    // All five transition states share this branch. The overlay is drawn at depth
                    // 0, the background at 0.11, the bar at 0.1 and the loading sprites at their
                    // own depths; how these depths layer depends on the sort mode of the caller's
                    // SpriteBatch.Begin.
                    blackOverlay.Draw(spriteBatch);
                    // The background is drawn at the origin with no source rectangle, white tint,
                    // no rotation or origin offset, scale 1, no effects and depth 0.11.
                    spriteBatch.Draw(loadingScreenBg, Vector2.Zero, null, Color.White, 0.0f, Vector2.Zero, 1, SpriteEffects.None, 0.11f);
                    // The bar is drawn at (0, 671) with the same settings and depth 0.1, which
                    // puts it between the background and the caption.
                    spriteBatch.Draw(loadingScreenBar, new Vector2(0, 671), null, Color.White, 0.0f, Vector2.Zero, 1, SpriteEffects.None, 0.1f);
                    // Draws the caption and the four clouds in list order, each with the depth set
                    // in the constructor.
                    foreach (Sprite element in loadingSprites)
                    {
                        element.Draw(spriteBatch);
                    }
                    break;
            }
        }
    }
}
