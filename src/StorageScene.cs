/*
 * Runs the pantry hidden-object minigame. The scene fades in and shows a start window, then slides
 * up a platform with the item list and a countdown clock. The player clicks listed items until all
 * are found or the one-minute round ends, and the round is then scored with a choice to retry or
 * continue. Update drives the SceneState machine and hands work to three smaller machines: UIState
 * for the platform, HurryState for the low-time warning and BlinkState for the character's
 * blinking. Clicks reach processMouseInput, which matches a clicked item's description against the
 * ten list text sprites and counts down remainingNumberOfItems. Leaving goes through ChangeTo,
 * which stores the target and fades to black before loading another scene or restarting this one.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Audio;

namespace ABakingSuccess
{
    /// <summary>
    /// Built once with the shared Global object. A retry reuses the same instance through Restart,
    /// which rebuilds the sprites from XML and reloads the current level instead of creating a new
    /// scene.
    /// </summary>
    public class StorageScene : Scene
    {
        /// <summary>
        /// The scene's layout state.
        /// </summary>
        private enum SceneState
        {
            /// <summary>
            /// The scene is in layout mode.
            /// </summary>
            Layout,
            /// <summary>
            /// The scene is being initialized. 
            /// </summary>
            Init,
            /// <summary>
            /// The states after Init run in the order listed, and each one polls a fade, move or
            /// animation flag in Update before advancing. Layout is entered only through
            /// Init(true); it has no case in Update and is skipped by the cloud animation.
            /// </summary>
            FadeIn,
            FayArrives,
            Pregame,
            ShowUI,
            /// <summary>
            /// Scene is the only state in which the countdown runs. Tutorial shares Scene's click
            /// handling, but the clock stays still until the tutorial reports Disabled.
            /// </summary>
            Scene,
            Tutorial,
            HideUI,
            FayReturns,
            Postgame,
            FadeOut,
            ChangeScene
        }

        /// <summary>
        /// Each showing step has a matching hiding step in reverse order: platform, scroll, list
        /// texts, clock. updateUIPlatform advances one step when the current sprite's fade, move or
        /// animation finishes. Hidden and Visible are the resting states that showUI and hideUI
        /// start from.
        /// </summary>
        private enum UIState
        {
            Hidden,
            PlatformAppears,
            ScrollOpens,
            ListTextsAppear,
            ClockAppears,
            ClockOpens,
            Visible,
            ClockCloses,
            ClockDisappears,
            ListTextsDisappear,
            ScrollCloses,
            PlatformDisappears,
        }

        /// <summary>
        /// Starts in Hidden and is set back to Hidden when the round ends. The Scene state moves it
        /// to Appear when under five seconds remain, and Pulse then repeats until it is reset.
        /// </summary>
        private enum HurryState
        {
            Appear,
            Pulse,
            Disappear,
            Hidden
        }

        /// <summary>
        /// Current step of the main machine. Update, Draw and both input handlers read it. During
        /// Init only the overlay and the tutorial are drawn, and ChangeTo checks it so a fade-out
        /// already under way is not started again.
        /// </summary>
        private SceneState State;
        private UIState uiState;
        private HurryState hurryState;
        private Tutorial tutorial;
        /// <summary>
        /// Countdown to the next blink. It is reloaded with a random whole-second delay from
        /// rnd.Next(1, 4) each time a blink begins.
        /// </summary>
        private TimeSpan blinkTimer;
        /// <summary>
        /// Length of each blink frame in milliseconds. r_blinkAnimDelayMs counts down from this
        /// value and is reset to it after every frame change.
        /// </summary>
        private int blinkAnimDelayMs = 100;
        private int r_blinkAnimDelayMs = 100;
        /// <summary>
        /// Full-scene fade sprite built in code rather than loaded from XML, so the
        /// elementList.Clear in Init does not remove it. Fading it out reveals the scene, and
        /// fading it in covers the scene.
        /// </summary>
        private Sprite blackOverlay;
        /// <summary>
        /// Target chosen by ChangeTo and acted on in ChangeScene once the fade to black has
        /// finished. A value of Storage restarts this scene.
        /// </summary>
        private Game1.GameState nextGameState;

        private Sprite spr_window;
        private Sprite spr_sky;
        private Sprite spr_curtain;
        private Sprite background;
        private Sprite spr_uiPlatform;
        private Sprite spr_menubutton;
        private Sprite anim_fan;
        private Sprite itemList;
        private Sprite timerClock;
        private Sprite clockHand;
        private Sprite cloud1;
        private Sprite cloud2;
        private Sprite cloud3;
        private Sprite uiStartWindow;
        private Sprite uiFay;
        private Sprite uiStartWindowCheckPantryButton;
        private Sprite uiStartWindowSkipPantryButton;
        private Sprite uiEndWindow;
        private Sprite uiEndWindowContinueButton;
        private Sprite uiEndWindowRetryButton;
        private Sprite uiFayEyes;
        private Sprite uiFayFace;
        private Sprite uiEndWindowPlate;
        private Sprite uiEndWindowCookies;
        private Sprite listText1;
        private Sprite listText2;
        private Sprite listText3;
        private Sprite listText4;
        private Sprite listText5;
        private Sprite listText6;
        private Sprite listText7;
        private Sprite listText8;
        private Sprite listText9;
        private Sprite listText10;
        private Sprite spr_glass4;
        private Sprite spr_glass3;
        private Sprite spr_glass2;
        private Sprite spr_glass1;
        private Sprite uiTimeHurry;
        private Sprite uiTimeHurryHighlight;

        private enum BlinkState
        {
            Waiting,
            EyeClosing,
            EyeOpening,
            EyeOpening2
        }

        /// <summary>
        /// Set by loadStorageLevel from StorageLevels at CurrentStorageLevelIndex. This scene
        /// updates, draws and clicks its StorageItems, and its ItemList fills the list text slots.
        /// </summary>
        public StorageLevel CurrentLevel;
        /// <summary>
        /// Progress record at the same index in the player profile. It may be null, and every write
        /// to it checks for null before marking the level Passed.
        /// </summary>
        public StorageLevelInfo CurrentLevelInfo;

        /// <summary>
        /// Blink phase, changed only by updateBlink. That method runs only in Pregame and Postgame,
        /// and the field starts as Waiting, the enum's first member.
        /// </summary>
        private BlinkState BState;

        /// <summary>
        /// Full round length of one minute. It resets remainingLevelTime and is the divisor for the
        /// clock hand angle.
        /// </summary>
        private TimeSpan levelTime;
        private TimeSpan remainingLevelTime;
        /// <summary>
        /// The ten list text sprites in slot order. loadStorageLevel writes ItemList entry i into
        /// slot i, and an empty Text marks a slot that is unused or already found.
        /// </summary>
        private List<Sprite> textList;
        /// <summary>
        /// Starts at ItemList.Count and drops by one for each matched slot. The round ends when it
        /// reaches zero or below, and FayReturns scores the round as Count minus this value.
        /// </summary>
        private int remainingNumberOfItems;
        private GameMenu menu;

        /// <summary>
        /// Looping fan effect. Init starts it only when this field is null, so a restart does not
        /// stack a second loop; ChangeScene stops it and clears the field.
        /// </summary>
        private SoundEffectInstance fanSound;

        /// <summary>
        /// Order matters here. Textures are cached before the menu binds its sprites. bindSprites
        /// must fill the listText fields before createTextList copies them, and loadStorageLevel
        /// then writes into that list. createTutorials needs CurrentLevel, both to find its index
        /// and to find the sugar sprite.
        /// </summary>
        public StorageScene(Global globalVariables)
            : base(globalVariables, "StorageScene")
        {
            CacheTextures();
            menu = new GameMenu(globalVariables, this);
            menu.bindSprites();
            // Menu navigation goes through ChangeTo, so it gets the same fade and the same guard
            // against repeated requests as the in-scene buttons.
            menu.changeTo = ChangeTo;
            hurryState = HurryState.Hidden;
            textList = new List<Sprite>();
            levelTime = new TimeSpan(0, 1, 0);
            remainingLevelTime = levelTime;
            blinkTimer = new TimeSpan(0, 0, globalVariables.rnd.Next(1, 4));
            bindSprites();
            createTextList();
            loadStorageLevel();

            // The overlay starts visible at Z 0 so that the Init state can fade it out to reveal
            // the scene.
            blackOverlay = new Sprite(globalVariables);
            blackOverlay.PixelPerfect = false;
            blackOverlay.VariableName = "blackOverlay";
            blackOverlay.Image = globalVariables.TexLib.blackOverlay;
            blackOverlay.Position = Vector2.Zero;
            blackOverlay.Z = 0.0f;
            blackOverlay.Visible = true;
            blackOverlay.Selectable = false;
            // State is set only after every sprite and the level are ready, because the first
            // Update acts on it at once.
            State = SceneState.Init;

            tutorial = new Tutorial(globalVariables, this);
            createTutorials();
        }

        /// <summary>
        /// Loads each named texture through ResMan only when TexLib has no entry for it, so
        /// building the scene again reuses textures already in the shared library. Later code
        /// indexes TexLib by these same keys and would get null for any key that was never cached.
        /// </summary>
        private void CacheTextures()
        {
           // The reading character, its two closed-eye frames and its happy and sad faces are used
           // by updateBlink and by the FayReturns scoring.
           if (globalVariables.TexLib["characters_fay_reading"] == null)
            {
                globalVariables.TexLib.Add("characters_fay_reading", globalVariables.ResMan.LoadTexture("characters_fay_reading"));
            }
           if (globalVariables.TexLib["characters_fay_reading_eyes_1"] == null)
            {
                globalVariables.TexLib.Add("characters_fay_reading_eyes_1", globalVariables.ResMan.LoadTexture("characters_fay_reading_eyes_1"));
            }
           if (globalVariables.TexLib["characters_fay_reading_eyes_2"] == null)
            {
                globalVariables.TexLib.Add("characters_fay_reading_eyes_2", globalVariables.ResMan.LoadTexture("characters_fay_reading_eyes_2"));
            }
           if (globalVariables.TexLib["characters_fay_reading_happy"] == null)
            {
                globalVariables.TexLib.Add("characters_fay_reading_happy", globalVariables.ResMan.LoadTexture("characters_fay_reading_happy"));
            }
           if (globalVariables.TexLib["characters_fay_reading_sad"] == null)
            {
                globalVariables.TexLib.Add("characters_fay_reading_sad", globalVariables.ResMan.LoadTexture("characters_fay_reading_sad"));
            }
           if (globalVariables.TexLib["stg_cloud_1"] == null)
            {
                globalVariables.TexLib.Add("stg_cloud_1", globalVariables.ResMan.LoadTexture("stg_cloud_1"));
            }
           if (globalVariables.TexLib["stg_cloud_2"] == null)
            {
                globalVariables.TexLib.Add("stg_cloud_2", globalVariables.ResMan.LoadTexture("stg_cloud_2"));
            }
           if (globalVariables.TexLib["stg_cloud_3"] == null)
            {
                globalVariables.TexLib.Add("stg_cloud_3", globalVariables.ResMan.LoadTexture("stg_cloud_3"));
            }
           // Item art for the storage sprites. The same names appear as cases in
           // getItemDescription, which turns them into list text.
           if (globalVariables.TexLib["stg_baking_soda"] == null)
            {
                globalVariables.TexLib.Add("stg_baking_soda", globalVariables.ResMan.LoadTexture("stg_baking_soda"));
            }
           if (globalVariables.TexLib["stg_baking_tin"] == null)
            {
                globalVariables.TexLib.Add("stg_baking_tin", globalVariables.ResMan.LoadTexture("stg_baking_tin"));
            }
           if (globalVariables.TexLib["stg_blue_icing"] == null)
            {
                globalVariables.TexLib.Add("stg_blue_icing", globalVariables.ResMan.LoadTexture("stg_blue_icing"));
            }
           if (globalVariables.TexLib["stg_bucket"] == null)
            {
                globalVariables.TexLib.Add("stg_bucket", globalVariables.ResMan.LoadTexture("stg_bucket"));
            }
           if (globalVariables.TexLib["stg_butter"] == null)
            {
                globalVariables.TexLib.Add("stg_butter", globalVariables.ResMan.LoadTexture("stg_butter"));
            }
           if (globalVariables.TexLib["stg_cardemom_seeds"] == null)
            {
                globalVariables.TexLib.Add("stg_cardemom_seeds", globalVariables.ResMan.LoadTexture("stg_cardemom_seeds"));
            }
           if (globalVariables.TexLib["stg_chocolate"] == null)
            {
                globalVariables.TexLib.Add("stg_chocolate", globalVariables.ResMan.LoadTexture("stg_chocolate"));
            }
           if (globalVariables.TexLib["stg_chocolate_sprinkle"] == null)
            {
                globalVariables.TexLib.Add("stg_chocolate_sprinkle", globalVariables.ResMan.LoadTexture("stg_chocolate_sprinkle"));
            }
           if (globalVariables.TexLib["stg_cinnamon"] == null)
            {
                globalVariables.TexLib.Add("stg_cinnamon", globalVariables.ResMan.LoadTexture("stg_cinnamon"));
            }
           if (globalVariables.TexLib["stg_cocoa_powder"] == null)
            {
                globalVariables.TexLib.Add("stg_cocoa_powder", globalVariables.ResMan.LoadTexture("stg_cocoa_powder"));
            }
           if (globalVariables.TexLib["stg_coconut"] == null)
            {
                globalVariables.TexLib.Add("stg_coconut", globalVariables.ResMan.LoadTexture("stg_coconut"));
            }
           if (globalVariables.TexLib["stg_cookie_cutters"] == null)
            {
                globalVariables.TexLib.Add("stg_cookie_cutters", globalVariables.ResMan.LoadTexture("stg_cookie_cutters"));
            }
           if (globalVariables.TexLib["stg_cooking_pot"] == null)
            {
                globalVariables.TexLib.Add("stg_cooking_pot", globalVariables.ResMan.LoadTexture("stg_cooking_pot"));
            }
           if (globalVariables.TexLib["stg_corn_flour"] == null)
            {
                globalVariables.TexLib.Add("stg_corn_flour", globalVariables.ResMan.LoadTexture("stg_corn_flour"));
            }
           if (globalVariables.TexLib["stg_cream"] == null)
            {
                globalVariables.TexLib.Add("stg_cream", globalVariables.ResMan.LoadTexture("stg_cream"));
            }
           if (globalVariables.TexLib["stg_cream_icing"] == null)
            {
                globalVariables.TexLib.Add("stg_cream_icing", globalVariables.ResMan.LoadTexture("stg_cream_icing"));
            }
           if (globalVariables.TexLib["stg_cupcake_cup"] == null)
            {
                globalVariables.TexLib.Add("stg_cupcake_cup", globalVariables.ResMan.LoadTexture("stg_cupcake_cup"));
            }
           if (globalVariables.TexLib["stg_cupcake_cup_2"] == null)
            {
                globalVariables.TexLib.Add("stg_cupcake_cup_2", globalVariables.ResMan.LoadTexture("stg_cupcake_cup_2"));
            }
           if (globalVariables.TexLib["stg_eggs"] == null)
            {
                globalVariables.TexLib.Add("stg_eggs", globalVariables.ResMan.LoadTexture("stg_eggs"));
            }
           if (globalVariables.TexLib["stg_flour"] == null)
            {
                globalVariables.TexLib.Add("stg_flour", globalVariables.ResMan.LoadTexture("stg_flour"));
            }
           if (globalVariables.TexLib["stg_flour_2"] == null)
            {
                globalVariables.TexLib.Add("stg_flour_2", globalVariables.ResMan.LoadTexture("stg_flour_2"));
            }
           if (globalVariables.TexLib["stg_frying_pan"] == null)
            {
                globalVariables.TexLib.Add("stg_frying_pan", globalVariables.ResMan.LoadTexture("stg_frying_pan"));
            }
           if (globalVariables.TexLib["stg_green_book"] == null)
            {
                globalVariables.TexLib.Add("stg_green_book", globalVariables.ResMan.LoadTexture("stg_green_book"));
            }
           if (globalVariables.TexLib["stg_honey"] == null)
            {
                globalVariables.TexLib.Add("stg_honey", globalVariables.ResMan.LoadTexture("stg_honey"));
            }
           if (globalVariables.TexLib["stg_jam"] == null)
            {
                globalVariables.TexLib.Add("stg_jam", globalVariables.ResMan.LoadTexture("stg_jam"));
            }
           if (globalVariables.TexLib["stg_lemon"] == null)
            {
                globalVariables.TexLib.Add("stg_lemon", globalVariables.ResMan.LoadTexture("stg_lemon"));
            }
           if (globalVariables.TexLib["stg_liquid_soap"] == null)
            {
                globalVariables.TexLib.Add("stg_liquid_soap", globalVariables.ResMan.LoadTexture("stg_liquid_soap"));
            }
           if (globalVariables.TexLib["stg_measurement_cups"] == null)
            {
                globalVariables.TexLib.Add("stg_measurement_cups", globalVariables.ResMan.LoadTexture("stg_measurement_cups"));
            }
           if (globalVariables.TexLib["stg_milk"] == null)
            {
                globalVariables.TexLib.Add("stg_milk", globalVariables.ResMan.LoadTexture("stg_milk"));
            }
           if (globalVariables.TexLib["stg_oil_bottle"] == null)
            {
                globalVariables.TexLib.Add("stg_oil_bottle", globalVariables.ResMan.LoadTexture("stg_oil_bottle"));
            }
           if (globalVariables.TexLib["stg_peanut_butter"] == null)
            {
                globalVariables.TexLib.Add("stg_peanut_butter", globalVariables.ResMan.LoadTexture("stg_peanut_butter"));
            }
           if (globalVariables.TexLib["stg_pie_tin"] == null)
            {
                globalVariables.TexLib.Add("stg_pie_tin", globalVariables.ResMan.LoadTexture("stg_pie_tin"));
            }
           if (globalVariables.TexLib["stg_pink_icing"] == null)
            {
                globalVariables.TexLib.Add("stg_pink_icing", globalVariables.ResMan.LoadTexture("stg_pink_icing"));
            }
           if (globalVariables.TexLib["stg_plates"] == null)
            {
                globalVariables.TexLib.Add("stg_plates", globalVariables.ResMan.LoadTexture("stg_plates"));
            }
           if (globalVariables.TexLib["stg_rainbow_sprinkle"] == null)
            {
                globalVariables.TexLib.Add("stg_rainbow_sprinkle", globalVariables.ResMan.LoadTexture("stg_rainbow_sprinkle"));
            }
           if (globalVariables.TexLib["stg_red_book"] == null)
            {
                globalVariables.TexLib.Add("stg_red_book", globalVariables.ResMan.LoadTexture("stg_red_book"));
            }
           if (globalVariables.TexLib["stg_rolling_pin"] == null)
            {
                globalVariables.TexLib.Add("stg_rolling_pin", globalVariables.ResMan.LoadTexture("stg_rolling_pin"));
            }
           if (globalVariables.TexLib["stg_salt"] == null)
            {
                globalVariables.TexLib.Add("stg_salt", globalVariables.ResMan.LoadTexture("stg_salt"));
            }
           if (globalVariables.TexLib["stg_scale"] == null)
            {
                globalVariables.TexLib.Add("stg_scale", globalVariables.ResMan.LoadTexture("stg_scale"));
            }
           if (globalVariables.TexLib["stg_soap"] == null)
            {
                globalVariables.TexLib.Add("stg_soap", globalVariables.ResMan.LoadTexture("stg_soap"));
            }
           if (globalVariables.TexLib["stg_sponge"] == null)
            {
                globalVariables.TexLib.Add("stg_sponge", globalVariables.ResMan.LoadTexture("stg_sponge"));
            }
           if (globalVariables.TexLib["stg_star_anis"] == null)
            {
                globalVariables.TexLib.Add("stg_star_anis", globalVariables.ResMan.LoadTexture("stg_star_anis"));
            }
           if (globalVariables.TexLib["stg_strawberries"] == null)
            {
                globalVariables.TexLib.Add("stg_strawberries", globalVariables.ResMan.LoadTexture("stg_strawberries"));
            }
           if (globalVariables.TexLib["stg_sugar"] == null)
            {
                globalVariables.TexLib.Add("stg_sugar", globalVariables.ResMan.LoadTexture("stg_sugar"));
            }
           if (globalVariables.TexLib["stg_sugar_2"] == null)
            {
                globalVariables.TexLib.Add("stg_sugar_2", globalVariables.ResMan.LoadTexture("stg_sugar_2"));
            }
           if (globalVariables.TexLib["stg_towel"] == null)
            {
                globalVariables.TexLib.Add("stg_towel", globalVariables.ResMan.LoadTexture("stg_towel"));
            }
           if (globalVariables.TexLib["stg_vanilla"] == null)
            {
                globalVariables.TexLib.Add("stg_vanilla", globalVariables.ResMan.LoadTexture("stg_vanilla"));
            }
           if (globalVariables.TexLib["stg_wash_powder"] == null)
            {
                globalVariables.TexLib.Add("stg_wash_powder", globalVariables.ResMan.LoadTexture("stg_wash_powder"));
            }
           if (globalVariables.TexLib["stg_water"] == null)
            {
                globalVariables.TexLib.Add("stg_water", globalVariables.ResMan.LoadTexture("stg_water"));
            }
           if (globalVariables.TexLib["stg_whisk"] == null)
            {
                globalVariables.TexLib.Add("stg_whisk", globalVariables.ResMan.LoadTexture("stg_whisk"));
            }
           if (globalVariables.TexLib["stg_white_chocolate"] == null)
            {
                globalVariables.TexLib.Add("stg_white_chocolate", globalVariables.ResMan.LoadTexture("stg_white_chocolate"));
            }
           if (globalVariables.TexLib["stg_yeast"] == null)
            {
                globalVariables.TexLib.Add("stg_yeast", globalVariables.ResMan.LoadTexture("stg_yeast"));
            }
           // Result bubbles, cookie images and buttons for the start and end windows. FayReturns
           // swaps in stg_cookie_1 to stg_cookie_3 and the bubble images according to the score.
           if (globalVariables.TexLib["stg_bad_bubble"] == null)
            {
                globalVariables.TexLib.Add("stg_bad_bubble", globalVariables.ResMan.LoadTexture("stg_bad_bubble"));
            }
           if (globalVariables.TexLib["stg_check_btn"] == null)
            {
                globalVariables.TexLib.Add("stg_check_btn", globalVariables.ResMan.LoadTexture("stg_check_btn"));
            }
           if (globalVariables.TexLib["stg_clock_hand"] == null)
            {
                globalVariables.TexLib.Add("stg_clock_hand", globalVariables.ResMan.LoadTexture("stg_clock_hand"));
            }
           if (globalVariables.TexLib["stg_continue_btn"] == null)
            {
                globalVariables.TexLib.Add("stg_continue_btn", globalVariables.ResMan.LoadTexture("stg_continue_btn"));
            }
           if (globalVariables.TexLib["stg_cookie_1"] == null)
            {
                globalVariables.TexLib.Add("stg_cookie_1", globalVariables.ResMan.LoadTexture("stg_cookie_1"));
            }
           if (globalVariables.TexLib["stg_cookie_2"] == null)
            {
                globalVariables.TexLib.Add("stg_cookie_2", globalVariables.ResMan.LoadTexture("stg_cookie_2"));
            }
           if (globalVariables.TexLib["stg_cookie_3"] == null)
            {
                globalVariables.TexLib.Add("stg_cookie_3", globalVariables.ResMan.LoadTexture("stg_cookie_3"));
            }
           if (globalVariables.TexLib["stg_empty_plate"] == null)
            {
                globalVariables.TexLib.Add("stg_empty_plate", globalVariables.ResMan.LoadTexture("stg_empty_plate"));
            }
           if (globalVariables.TexLib["stg_ok_bubble"] == null)
            {
                globalVariables.TexLib.Add("stg_ok_bubble", globalVariables.ResMan.LoadTexture("stg_ok_bubble"));
            }
           if (globalVariables.TexLib["stg_perfect_bubble"] == null)
            {
                globalVariables.TexLib.Add("stg_perfect_bubble", globalVariables.ResMan.LoadTexture("stg_perfect_bubble"));
            }
           if (globalVariables.TexLib["stg_retry_btn"] == null)
            {
                globalVariables.TexLib.Add("stg_retry_btn", globalVariables.ResMan.LoadTexture("stg_retry_btn"));
            }
           if (globalVariables.TexLib["stg_skip_btn"] == null)
            {
                globalVariables.TexLib.Add("stg_skip_btn", globalVariables.ResMan.LoadTexture("stg_skip_btn"));
            }
           if (globalVariables.TexLib["stg_start_bubble"] == null)
            {
                globalVariables.TexLib.Add("stg_start_bubble", globalVariables.ResMan.LoadTexture("stg_start_bubble"));
            }
           if (globalVariables.TexLib["stg_UI_button"] == null)
            {
                globalVariables.TexLib.Add("stg_UI_button", globalVariables.ResMan.LoadTexture("stg_UI_button"));
            }
           if (globalVariables.TexLib["stg_UI_platform"] == null)
            {
                globalVariables.TexLib.Add("stg_UI_platform", globalVariables.ResMan.LoadTexture("stg_UI_platform"));
            }
           if (globalVariables.TexLib["stg_bg"] == null)
            {
                globalVariables.TexLib.Add("stg_bg", globalVariables.ResMan.LoadTexture("stg_bg"));
            }
           if (globalVariables.TexLib["stg_curtain"] == null)
            {
                globalVariables.TexLib.Add("stg_curtain", globalVariables.ResMan.LoadTexture("stg_curtain"));
            }
           if (globalVariables.TexLib["stg_glass"] == null)
            {
                globalVariables.TexLib.Add("stg_glass", globalVariables.ResMan.LoadTexture("stg_glass"));
            }
           if (globalVariables.TexLib["stg_glass_shelf_1"] == null)
            {
                globalVariables.TexLib.Add("stg_glass_shelf_1", globalVariables.ResMan.LoadTexture("stg_glass_shelf_1"));
            }
           if (globalVariables.TexLib["stg_glass_shelf_2"] == null)
            {
                globalVariables.TexLib.Add("stg_glass_shelf_2", globalVariables.ResMan.LoadTexture("stg_glass_shelf_2"));
            }
           if (globalVariables.TexLib["stg_glass_shelf_3"] == null)
            {
                globalVariables.TexLib.Add("stg_glass_shelf_3", globalVariables.ResMan.LoadTexture("stg_glass_shelf_3"));
            }
           if (globalVariables.TexLib["stg_glass_shelf_4"] == null)
            {
                globalVariables.TexLib.Add("stg_glass_shelf_4", globalVariables.ResMan.LoadTexture("stg_glass_shelf_4"));
            }
           if (globalVariables.TexLib["stg_glass_shelves"] == null)
            {
                globalVariables.TexLib.Add("stg_glass_shelves", globalVariables.ResMan.LoadTexture("stg_glass_shelves"));
            }
           if (globalVariables.TexLib["stg_sky"] == null)
            {
                globalVariables.TexLib.Add("stg_sky", globalVariables.ResMan.LoadTexture("stg_sky"));
            }
           // Menu screen art, cached before the constructor creates GameMenu and calls its
           // bindSprites.
           if (globalVariables.TexLib["options_screen_bg"] == null)
            {
                globalVariables.TexLib.Add("options_screen_bg", globalVariables.ResMan.LoadTexture("options_screen_bg"));
            }
           if (globalVariables.TexLib["options_screen_help_mo"] == null)
            {
                globalVariables.TexLib.Add("options_screen_help_mo", globalVariables.ResMan.LoadTexture("options_screen_help_mo"));
            }
           if (globalVariables.TexLib["options_screen_main_bg"] == null)
            {
                globalVariables.TexLib.Add("options_screen_main_bg", globalVariables.ResMan.LoadTexture("options_screen_main_bg"));
            }
           if (globalVariables.TexLib["options_screen_main_menu_mo"] == null)
            {
                globalVariables.TexLib.Add("options_screen_main_menu_mo", globalVariables.ResMan.LoadTexture("options_screen_main_menu_mo"));
            }
           if (globalVariables.TexLib["options_screen_ok_mo"] == null)
            {
                globalVariables.TexLib.Add("options_screen_ok_mo", globalVariables.ResMan.LoadTexture("options_screen_ok_mo"));
            }
           if (globalVariables.TexLib["options_screen_recipes_mo"] == null)
            {
                globalVariables.TexLib.Add("options_screen_recipes_mo", globalVariables.ResMan.LoadTexture("options_screen_recipes_mo"));
            }
           if (globalVariables.TexLib["options_screen_restart_mo"] == null)
            {
                globalVariables.TexLib.Add("options_screen_restart_mo", globalVariables.ResMan.LoadTexture("options_screen_restart_mo"));
            }
           if (globalVariables.TexLib["options_screen_setting_ball"] == null)
            {
                globalVariables.TexLib.Add("options_screen_setting_ball", globalVariables.ResMan.LoadTexture("options_screen_setting_ball"));
            }
           if (globalVariables.TexLib["options_screen_setting_tick"] == null)
            {
                globalVariables.TexLib.Add("options_screen_setting_tick", globalVariables.ResMan.LoadTexture("options_screen_setting_tick"));
            }
           if (globalVariables.TexLib["UI_menu_fade_bg"] == null)
            {
                globalVariables.TexLib.Add("UI_menu_fade_bg", globalVariables.ResMan.LoadTexture("UI_menu_fade_bg"));
            }
        }

        /// <summary>
        /// Re-initializes the scene.
        /// </summary>
        /// <param name="enterLayout">
        /// A value indicating whether to automatically enter the scene in layout mode.
        /// </param>
        private void Init(bool enterLayout)
        {
            // Clearing and reloading from the scene's XML replaces every sprite object. Every
            // sprite field and the text list must therefore be rebound; without bindSprites the
            // fields would still point at the removed sprites.
            elementList.Clear();
            loadSpritesFromXML(sceneName);
            bindSprites();
            createTextList();

            if (DebugMode == true)
            {
                DebugMode = false;
                DebugMode = true;
            }

            // With enterLayout the scene stays in Layout, where the clouds don't move and no state
            // logic runs. Otherwise debug mode is switched off and the normal sequence restarts
            // from Init.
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
        /// Sets each field to the sprite whose VariableName matches the field's name. A field with
        /// no matching sprite keeps its previous value, which is null on first construction. If two
        /// sprites share a name, the later one in elementList wins.
        /// </summary>
        private void bindSprites()
        {
            foreach (Sprite sprite in elementList)
            {
                if (sprite.VariableName == "spr_window")
                {
                    spr_window = sprite;
                }
                if (sprite.VariableName == "spr_sky")
                {
                    spr_sky = sprite;
                }
                if (sprite.VariableName == "spr_curtain")
                {
                    spr_curtain = sprite;
                }
                if (sprite.VariableName == "background")
                {
                    background = sprite;
                }
                if (sprite.VariableName == "spr_uiPlatform")
                {
                    spr_uiPlatform = sprite;
                }
                if (sprite.VariableName == "spr_menubutton")
                {
                    spr_menubutton = sprite;
                }
                if (sprite.VariableName == "anim_fan")
                {
                    anim_fan = sprite;
                }
                if (sprite.VariableName == "itemList")
                {
                    itemList = sprite;
                }
                if (sprite.VariableName == "timerClock")
                {
                    timerClock = sprite;
                }
                if (sprite.VariableName == "clockHand")
                {
                    clockHand = sprite;
                }
                if (sprite.VariableName == "cloud1")
                {
                    cloud1 = sprite;
                }
                if (sprite.VariableName == "cloud2")
                {
                    cloud2 = sprite;
                }
                if (sprite.VariableName == "cloud3")
                {
                    cloud3 = sprite;
                }
                if (sprite.VariableName == "uiStartWindow")
                {
                    uiStartWindow = sprite;
                }
                if (sprite.VariableName == "uiFay")
                {
                    uiFay = sprite;
                }
                if (sprite.VariableName == "uiStartWindowCheckPantryButton")
                {
                    uiStartWindowCheckPantryButton = sprite;
                }
                if (sprite.VariableName == "uiStartWindowSkipPantryButton")
                {
                    uiStartWindowSkipPantryButton = sprite;
                }
                if (sprite.VariableName == "uiEndWindow")
                {
                    uiEndWindow = sprite;
                }
                if (sprite.VariableName == "uiEndWindowContinueButton")
                {
                    uiEndWindowContinueButton = sprite;
                }
                if (sprite.VariableName == "uiEndWindowRetryButton")
                {
                    uiEndWindowRetryButton = sprite;
                }
                if (sprite.VariableName == "uiFayEyes")
                {
                    uiFayEyes = sprite;
                }
                if (sprite.VariableName == "uiFayFace")
                {
                    uiFayFace = sprite;
                }
                if (sprite.VariableName == "uiEndWindowPlate")
                {
                    uiEndWindowPlate = sprite;
                }
                if (sprite.VariableName == "uiEndWindowCookies")
                {
                    uiEndWindowCookies = sprite;
                }
                if (sprite.VariableName == "listText1")
                {
                    listText1 = sprite;
                }
                if (sprite.VariableName == "listText2")
                {
                    listText2 = sprite;
                }
                if (sprite.VariableName == "listText3")
                {
                    listText3 = sprite;
                }
                if (sprite.VariableName == "listText4")
                {
                    listText4 = sprite;
                }
                if (sprite.VariableName == "listText5")
                {
                    listText5 = sprite;
                }
                if (sprite.VariableName == "listText6")
                {
                    listText6 = sprite;
                }
                if (sprite.VariableName == "listText7")
                {
                    listText7 = sprite;
                }
                if (sprite.VariableName == "listText8")
                {
                    listText8 = sprite;
                }
                if (sprite.VariableName == "listText9")
                {
                    listText9 = sprite;
                }
                if (sprite.VariableName == "listText10")
                {
                    listText10 = sprite;
                }
                if (sprite.VariableName == "spr_glass4")
                {
                    spr_glass4 = sprite;
                }
                if (sprite.VariableName == "spr_glass3")
                {
                    spr_glass3 = sprite;
                }
                if (sprite.VariableName == "spr_glass2")
                {
                    spr_glass2 = sprite;
                }
                if (sprite.VariableName == "spr_glass1")
                {
                    spr_glass1 = sprite;
                }
                if (sprite.VariableName == "uiTimeHurry")
                {
                    uiTimeHurry = sprite;
                }
                if (sprite.VariableName == "uiTimeHurryHighlight")
                {
                    uiTimeHurryHighlight = sprite;
                }

            }
        }

        /// <summary>
        /// Only the level at index 0 of StorageLevels gets tutorial parts. Other levels keep the
        /// empty Tutorial created alongside this call.
        /// </summary>
        private void createTutorials()
        {
            int index = globalVariables.StorageLevels.GetIndex(CurrentLevel);

            if (index == 0)
            {
                createFirstTutorial();
            }
        }

        /// <summary>
        /// Creates a tutorial for the first level.
        /// </summary>
        private void createFirstTutorial()
        {
            // Parts run in the order they are added: intro window, list explanation, a click step
            // on the sugar sprite, reward note and replay note.
            TutorialPart theStartWindow = new TutorialPart(globalVariables, TutorialPart.PartType.StartWindow);
            theStartWindow.Header = "Searching for Supplies";
            theStartWindow.Text = string.Format("This tutorial will teach you how to play the Pantry Hidden Object minigame.", Environment.NewLine);
            tutorial.Add(theStartWindow);
            TutorialPart theHint = new TutorialPart(globalVariables, TutorialPart.PartType.MessageWindow);
            theHint.Header = "List of missing items";
            theHint.Text = string.Format("All the items you must find, are listed on the paper. You must do your best to find as many items as possible before the time runs out.", Environment.NewLine);
            tutorial.Add(theHint);
            TutorialPart theSugar = new TutorialPart(globalVariables, TutorialPart.PartType.Textbox);
            theSugar.Text = "\"Sugar\" is listed on the paper, so left-click on it!";
            // getSprite returns null if the current level has no sprite named stg_sugar, and in
            // that case both the arrow and the click target receive null.
            theSugar.PointArrowAt(getSprite("stg_sugar"));
            theSugar.clickSprite = getSprite("stg_sugar");
            tutorial.Add(theSugar);

            theHint = new TutorialPart(globalVariables, TutorialPart.PartType.MessageWindow);
            theHint.Header = "Reward for Success";
            // Each {0} is replaced by Environment.NewLine, giving two line breaks before the last
            // sentence.
            theHint.Text = string.Format("You will receive a bonus that can be used in your bakery. The better you do, the bigger the bonus! {0} {0} Give it a try!", Environment.NewLine);
            tutorial.Add(theHint);

            theHint = new TutorialPart(globalVariables, TutorialPart.PartType.MessageWindow);
            theHint.Header = "About replay";
            theHint.Text = string.Format("While you are in the pantry, you can retry until you are happy. However, once you leave, you can't come back later to try again.", Environment.NewLine);
            tutorial.Add(theHint);
        }

        /// <summary>
        /// Linear search of the current level's item sprites by VariableName, returning the first
        /// match or null. It looks only at StorageItems, not at the scene's own elementList.
        /// </summary>
        private Sprite getSprite(string name)
        {
            foreach (Sprite sprite in CurrentLevel.StorageItems)
            {
                if (sprite.VariableName == name)
                {
                    return sprite;
                }
            }
            return null;
        }

        /// <summary>
        /// Used for retry and for a Storage target in ChangeScene. Init(false) rebuilds the sprites
        /// and sets State to Init. loadStorageLevel then rereads the level at
        /// CurrentStorageLevelIndex, resets the timer and makes every item visible again. The UI
        /// and hurry machines are forced back to Hidden, and a new Tutorial replaces the old one,
        /// so the first level's tutorial plays again.
        /// </summary>
        public override void Restart()
        {
            Init(false);
            base.Restart();
            menu.Reset();
            loadStorageLevel();
            uiState = UIState.Hidden;
            hurryState = HurryState.Hidden;

            tutorial = new Tutorial(globalVariables, this);
            createTutorials();
        }

        /// <summary>
        /// Ccreates the list of remaining items.
        /// </summary>
        private void createTextList()
        {
            // Clearing first keeps a rebuild after Init from appending a second set. The order of
            // the adds decides which ItemList entry each slot shows.
            textList.Clear();
            textList.Add(listText1);
            textList.Add(listText2);
            textList.Add(listText3);
            textList.Add(listText4);
            textList.Add(listText5);
            textList.Add(listText6);
            textList.Add(listText7);
            textList.Add(listText8);
            textList.Add(listText9);
            textList.Add(listText10);
        }

        /// <summary>
        /// Loads the spritees for the current storage level.
        /// </summary>
        private void loadStorageLevel()
        {
            // Both lookups use the same CurrentStorageLevelIndex, so the level and its progress
            // record stay paired.
            remainingLevelTime = levelTime;
            CurrentLevel = globalVariables.StorageLevels[globalVariables.CurrentStorageLevelIndex];
            CurrentLevelInfo = globalVariables.PlayerProfile.StorageData[globalVariables.CurrentStorageLevelIndex];

            // Every slot is emptied before filling. With seven items, slots eight to ten stay
            // blank and never match a click.
            foreach (Sprite sprite in textList)
            {
                sprite.Text = "";
            }

            foreach (Sprite sprite in CurrentLevel.StorageItems)
            {
                sprite.Visible = true;
            }


            // ItemList may hold at most ten entries; an eleventh would index past textList and
            // throw ArgumentOutOfRangeException.
            for (int i = 0; i < CurrentLevel.ItemList.Count; i++)
            {
                textList[i].Text = CurrentLevel.ItemList[i];
            }

            remainingNumberOfItems = CurrentLevel.ItemList.Count;
        }

        /// <summary>
        /// Start fading out.
        /// </summary>
        public void FadeOut()
        {
            // Covers the scene by fading the overlay in over 500 ms. The FadeOut state then waits
            // for IsFadedIn before ChangeScene acts on nextGameState, which ChangeTo sets before
            // calling this.
            blackOverlay.Visible = false;
            blackOverlay.Z = 0.0f;
            blackOverlay.FadeIn(500);
            State = SceneState.FadeOut;
        }

        /// <summary>
        /// Shows the UI.
        /// </summary>
        private void showUI()
        {
            // Starts the show sequence only from Hidden, so a call made mid-animation has no
            // effect. updateUIPlatform does the actual work on later frames.
            if (uiState == UIState.Hidden)
            {
                uiState = UIState.PlatformAppears;
            }
        }

        /// <summary>
        /// Handles the hiding of the UI.
        /// </summary>
        private void hideUI()
        {
            // Acts only from Visible. It plays the clock sound, runs the clock animation backward
            // and enters ClockCloses. A second call in the same frame is therefore ignored, as
            // happens when time runs out on the frame the last item is found.
            if (uiState == UIState.Visible)
            {
                globalVariables.PlaySound("SFX_BS_clock_open");
                timerClock.AnimationMode = Sprite.AnimationModes.Backward;
                timerClock.ResetAnimation();
                timerClock.Animating = true;
                uiState = UIState.ClockCloses;
            }
        }

        /// <summary>
        /// Updates the UI platform.
        /// </summary>
        /// <param name="gameTime">The delta time</param>
        private void updateUIPlatform(GameTime gameTime)
        {
            // Each case checks one completion condition and advances uiState by at most one step,
            // so a full show or hide spans many frames. It is called from Pregame, ShowUI and
            // HideUI; in Pregame the Hidden case simply holds everything in its reset pose.
            switch (uiState)
            {
                case UIState.Hidden:
                    // Hidden reapplies its reset every frame. The platform is parked at y 768, the
                    // scroll is set to Backward mode at its start, the clock is set to PlayOnce
                    // and hidden, the hand is at angle 0 and the list texts are hidden, so the
                    // next show starts from a known pose.
                    spr_uiPlatform.Visible = false;
                    spr_uiPlatform.Position = new Vector2(spr_uiPlatform.X, 768);
                    itemList.AnimationMode = Sprite.AnimationModes.Backward;
                    itemList.ResetAnimation();
                    itemList.Animating = false;

                    timerClock.AnimationMode = Sprite.AnimationModes.PlayOnce;
                    timerClock.Visible = false;
                    timerClock.ResetAnimation();
                    timerClock.Animating = false;
                    clockHand.Visible = false;
                    clockHand.EulerAngle = 0;
                    foreach (Sprite sprite in textList)
                    {
                        sprite.Visible = false;
                    }

                    break;
                case UIState.PlatformAppears:
                    spr_uiPlatform.Visible = true;
                    // The platform slides at speed 100 until its Y equals 768 minus its height.
                    // Only then do the menu button and scroll appear, and the scroll animates in
                    // the Backward mode that Hidden set.
                    if (spr_uiPlatform.Position != new Vector2(spr_uiPlatform.X, 768 - spr_uiPlatform.Height))
                    {
                        spr_uiPlatform.MoveToward(new Vector2(spr_uiPlatform.X, 768 - spr_uiPlatform.Height), gameTime, 100);
                    }
                    else
                    {
                        spr_menubutton.Visible = true;
                        itemList.Visible = true;
                        itemList.Animating = true;
                        uiState = UIState.ScrollOpens;
                        globalVariables.PlaySound("SFX_BS_page_flip");
                    }
                    break;
                case UIState.ScrollOpens:
                    // Waits for the scroll animation to stop before fading in the ListTexts layer
                    // over 300 ms.
                    if (itemList.Animating == false)
                    {
                        fadeInLayer("ListTexts", 300);
                        uiState = UIState.ListTextsAppear;
                    }
                    break;
                case UIState.ListTextsAppear:
                    // Progress is judged by listText1 alone, so that sprite must belong to the
                    // ListTexts layer.
                    if (listText1.IsFadedIn == true)
                    {
                        timerClock.FadeIn(300);
                        uiState = UIState.ClockAppears;
                    }
                    break;
                case UIState.ClockAppears:
                    if (timerClock.IsFadedIn == true)
                    {
                        timerClock.Animating = true;
                        uiState = UIState.ClockOpens;
                        globalVariables.PlaySound("SFX_BS_clock_open");
                    }
                    break;
                case UIState.ClockOpens:
                    // The hand becomes visible at frame 5 of the clock animation, partway through
                    // opening. ClockCloses hides it again at the same frame.
                    if (timerClock.CurrentFrame == 5)
                    {
                        clockHand.Visible = true;
                    }

                    if (timerClock.Animating == false)
                    {
                        uiState = UIState.Visible;
                    }
                    break;
                case UIState.ClockCloses:
                    if (timerClock.CurrentFrame == 5)
                    {
                        clockHand.Visible = false;
                    }
                    if (timerClock.Animating == false)
                    {
                        timerClock.FadeOut(300);
                        uiState = UIState.ClockDisappears;
                    }
                    break;
                case UIState.ClockDisappears:
                    // The clock fade must finish before the list texts fade, keeping the hide
                    // order the reverse of the show order.
                    if (timerClock.IsFadedOut == true)
                    {
                        fadeOutLayer("ListTexts", 300);
                        uiState = UIState.ListTextsDisappear;
                    }
                    break;
                case UIState.ListTextsDisappear:
                    if (listText1.IsFadedOut == true)
                    {
                        // Closing replays the scroll in PlayOnce mode from a reset, the opposite
                        // direction from the Backward opening.
                        itemList.AnimationMode = Sprite.AnimationModes.PlayOnce;
                        itemList.ResetAnimation();
                        itemList.Animating = true;
                        uiState = UIState.ScrollCloses;
                        globalVariables.PlaySound("SFX_BS_page_flip");
                    }
                    break;
                case UIState.ScrollCloses:
                    if (itemList.Animating == false)
                    {
                        uiState = UIState.PlatformDisappears;
                        spr_menubutton.Visible = false;
                    }
                    break;
                case UIState.PlatformDisappears:
                    // Slides back down until Y is 768, then rests in Hidden. HideUI polls for
                    // Hidden before bringing the character back.
                    if (spr_uiPlatform.Position != new Vector2(spr_uiPlatform.X, 768))
                    {
                        spr_uiPlatform.MoveToward(new Vector2(spr_uiPlatform.X, 768), gameTime, 100);
                    }
                    else
                    {
                        uiState = UIState.Hidden;
                    }
                    break;
                case UIState.Visible:
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Updates the hurry visuals.
        /// </summary>
        /// <param name="gameTime">The delta time.</param>
        private void updateHurry(GameTime gameTime)
        {
            // Called only from the Scene state. Appear lasts a single frame. Pulse then alternates
            // the highlight: a 500 ms fade in while it is hidden or faded out, then a 500 ms fade
            // out once it is fully in, so one pulse lasts about a second.
            switch (hurryState)
            {
                case HurryState.Hidden:
                    uiTimeHurry.Visible = false;
                    uiTimeHurryHighlight.Visible = false;
                    break;
                case HurryState.Appear:
                    uiTimeHurry.FadeIn(200);
                    hurryState = HurryState.Pulse;
                    break;
                case HurryState.Pulse:
                    // The Visible test covers the first pulse, when the highlight has never been
                    // faded and so is not yet marked faded out.
                    if (uiTimeHurryHighlight.IsFadedOut == true || uiTimeHurryHighlight.Visible == false)
                    {
                        uiTimeHurryHighlight.FadeIn(500);
                    }
                    else if (uiTimeHurryHighlight.IsFadedIn == true)
                    {
                        uiTimeHurryHighlight.FadeOut(500);
                    }
                    break;
                case HurryState.Disappear:
                    // Disappear waits until the highlight has fully faded out before fading the
                    // warning itself over 200 ms and returning to Hidden.
                    if (uiTimeHurryHighlight.IsFadedOut == true)
                    {
                        uiTimeHurry.FadeOut(200);
                        hurryState = HurryState.Hidden;
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Updates the cloud animations.
        /// </summary>
        /// <param name="gameTime">The delta time.</param>
        private void updateClouds(GameTime gameTime)
        {
            // Moves each sprite tagged LargeClouds, MediumClouds or SmallClouds to the left at
            // speed 10, 7 or 4 respectively, so the three groups drift at different rates. Once a
            // sprite's X reaches minus its width, it lies wholly left of x 0 and jumps to x 1024
            // to start again. Sprites with other tags are untouched.
            foreach(Sprite sprite in elementList)
            {
                if (sprite.Tag == "LargeClouds") //Clouds in background
                {
                    if (sprite.Position.X > -sprite.Width)
                    {
                        sprite.MoveToward(new Vector2(-sprite.Width, sprite.Y), gameTime, 10);
                    }
                    else
                    {
                        sprite.Position = new Vector2(1024, sprite.Y);
                    }
                }
                if (sprite.Tag == "MediumClouds") //Second lvl clouds
                {
                    if (sprite.Position.X > -sprite.Width)
                    {
                        sprite.MoveToward(new Vector2(-sprite.Width, sprite.Y), gameTime, 7);
                    }
                    else
                    {
                        sprite.Position = new Vector2(1024, sprite.Y);
                    }
                }
                if (sprite.Tag == "SmallClouds") //Third lvl clouds
                {
                    if (sprite.Position.X > -sprite.Width)
                    {
                        sprite.MoveToward(new Vector2(-sprite.Width, sprite.Y), gameTime, 4);
                    }
                    else
                    {
                        sprite.Position = new Vector2(1024, sprite.Y);
                    }
                }
            }
            }

        /// <summary>
        /// Updates the scene and all its elements and objects.
        /// </summary>
        public override void Update(GameTime gameTime)
        {
            // The overlay and the menu update every frame in every state, so fades and the menu
            // keep running.
            blackOverlay.Update(gameTime);
            menu.Update(gameTime);

            if (State != SceneState.Layout)
            {
                updateClouds(gameTime);
            }

            // Opening the menu freezes the item sprites; the null check skips the loop when no
            // level is set.
            if (menu.Active == false && CurrentLevel != null)
            {
                foreach (Sprite sprite in CurrentLevel.StorageItems)
                {
                    sprite.Update(gameTime);
                }
            }

            switch (State)
            {
                //This state starts the music and the fan sound and starts fading in the scene.
                //Afterwards it goes to the next state.
                case SceneState.Init:
                    globalVariables.PlaySong("pantry");
                    if(fanSound == null)
                    {
                        fanSound = globalVariables.LoopSound("SFX_BS_fan");
                    }
                    blackOverlay.Visible = true;
                    blackOverlay.Z = 0.0f;
                    blackOverlay.FadeOut(500);
                    State = SceneState.FadeIn;
                    break;

                //When the fade is done a boolean called IsFadedOut is returned as true and 
                //the next state is activated. If the state hasn't reached the end of the if-statement
                //the state will enter the if-statement untill the fade is done.
                case SceneState.FadeIn:
                    if (blackOverlay.IsFadedOut == true)
                    {
                        // After the reveal the overlay gets Z 1 and is hidden. FadeOut later puts
                        // it back at Z 0.
                        blackOverlay.Z = 1.0f;
                        blackOverlay.Visible = false;
                        uiFay.FadeIn(300);
                        State = SceneState.FayArrives;
                    }
                    break;
                case SceneState.FayArrives:
                    // Once the character has faded in, its face and the start window layer appear,
                    // and Pregame waits for a button press in processMouseInput.
                    if (uiFay.IsFadedIn == true){
                        uiFayFace.Visible = true;
                        showLayer("uiStartWindow");
                        State = SceneState.Pregame;
                    }
                    break;
                case SceneState.Pregame:
                    // Pregame blinks the eyes and keeps updateUIPlatform running, which in Hidden
                    // holds the UI in its reset pose.
                    updateBlink(gameTime);
                    updateUIPlatform(gameTime);
                    break;
                case SceneState.ShowUI:
                    updateUIPlatform(gameTime);
                    // The tutorial starts only when the UI reaches Visible. tutorial is assigned
                    // in the constructor and in Restart and is set to nothing else here, so the
                    // Tutorial branch is the one taken, and Scene follows once the tutorial
                    // reports Disabled.
                    if (uiState == UIState.Visible)
                    {
                        if (tutorial != null)
                        {
                            tutorial.Start();
                            State = SceneState.Tutorial;
                        }
                        else
                        {
                            State = SceneState.Scene;
                        }
                    }
                    break;
                case SceneState.HideUI:
                    updateUIPlatform(gameTime);
                    // When the UI has fully slid away, the character fades back in for the result.
                    if (uiState == UIState.Hidden)
                    {
                        uiFay.FadeIn(300);
                        State = SceneState.FayReturns;
                    }
                    break;
                case SceneState.Tutorial:
                    tutorial.Update(gameTime);
                    if (tutorial.State == Tutorial.TutorialState.Disabled)
                    {
                        State = SceneState.Scene;
                    }
                    break;
                case SceneState.Scene:
                    if (menu.Active == false)
                    {
                        // Time runs down only while the menu is closed, so opening the menu pauses
                        // the round. For example, after 15 s of play remainingLevelTime is 45 s.
                        remainingLevelTime -= gameTime.ElapsedGameTime;
                        // The warning starts only once, on the first frame under five seconds,
                        // because it also requires hurryState to still be Hidden.
                        if (remainingLevelTime < new TimeSpan(0, 0, 5) && hurryState == HurryState.Hidden)
                        {
                            hurryState = HurryState.Appear;
                            globalVariables.PlaySound("SFX_BS_time_warning");
                        }
                        if (remainingLevelTime > TimeSpan.Zero)
                        {
                            // EulerAngle grows from 0 at the start toward 360 as time runs out.
                            // With 45 s of 60 left, angle is 0.75, rangle is 270 and EulerAngle is
                            // 90.
                            double angle = remainingLevelTime.TotalMilliseconds / levelTime.TotalMilliseconds;
                            float rangle = (float)angle * 360;
                            clockHand.EulerAngle = 360 - rangle;
                        }
                        else
                        {
                            // Resetting hurryState takes effect this same frame: updateHurry runs
                            // below, and its Hidden case hides both warning sprites.
                            hurryState = HurryState.Hidden;
                            globalVariables.PlaySound("SFX_BS_alarm_clock_bell_GB");
                            hideUI();
                            State = SceneState.HideUI;
                        }

                        // Finding every item ends the round early, without the alarm. This check
                        // runs after the time check, so hideUI may already have been called this
                        // frame.
                        if (remainingNumberOfItems <= 0)
                        {
                            hurryState = HurryState.Hidden;
                            hideUI();
                            State = SceneState.HideUI;
                        }
                        updateHurry(gameTime);
                    }


                    break;
                case SceneState.FayReturns:
                    if (uiFay.IsFadedIn == true)
                    {
                        // temp is the number of items found. With ten items and three left it is
                        // 7, which gives two cookies. Fewer than 4 gives one cookie and the sad
                        // face. Exactly 10, which needs a ten-entry list, gives three cookies and
                        // the happy face, overriding the two-cookie branch just taken.
                        int temp = CurrentLevel.ItemList.Count - remainingNumberOfItems;
                        if (temp < 4)
                        {
                            uiFayFace.Visible = true;
                            uiFayFace.Image = globalVariables.TexLib["characters_fay_reading_sad"];
                            uiEndWindowCookies.Image = globalVariables.TexLib["stg_cookie_1"];
                            uiEndWindow.Image = globalVariables.TexLib["stg_bad_bubble"];
                            // Cookies is assigned rather than added to, so it holds this round's
                            // result alone; the skip button sets it to 0.
                            globalVariables.PlayerProfile.Cookies = 1;
                        }
                        else if (temp >= 4)
                        {
                            uiFayFace.Visible = false;
                            uiEndWindowCookies.Image = globalVariables.TexLib["stg_cookie_2"];
                            uiEndWindow.Image = globalVariables.TexLib["stg_ok_bubble"];
                            globalVariables.PlayerProfile.Cookies = 2;
                        }
                        if (temp == 10)
                        {
                            uiFayFace.Visible = true;
                            uiFayFace.Image = globalVariables.TexLib["characters_fay_reading_happy"];
                            uiEndWindowCookies.Image = globalVariables.TexLib["stg_cookie_3"];
                            uiEndWindow.Image = globalVariables.TexLib["stg_perfect_bubble"];
                            globalVariables.PlayerProfile.Cookies = 3;
                        }
                        // The level is marked Passed and the profile is saved whatever the score.
                        // A retry overwrites Cookies when that round finishes.
                        if (CurrentLevelInfo != null)
                        {
                            CurrentLevelInfo.State = LevelInfo.LevelState.Passed;
                        }
                        globalVariables.PlayerProfile.SaveProfile();
                        showLayer("uiEndWindow");
                        State = SceneState.Postgame;
                    }
                    break;
                case SceneState.Postgame:
                    // Postgame only blinks; the retry and continue buttons are handled in
                    // processMouseInput.
                    updateBlink(gameTime);
                    break;
                case SceneState.FadeOut:
                    // Waits for the overlay started by FadeOut to cover the scene.
                    if (blackOverlay.IsFadedIn == true)
                    {
                        State = SceneState.ChangeScene;
                    }
                    break;
                case SceneState.ChangeScene:
                    // The fan loop is stopped before every transition, including a restart. Init
                    // then starts a new loop because fanSound is null again.
                    if (fanSound != null)
                    {
                        fanSound.Stop();
                        fanSound = null;
                    }
                    // Each of the three targets has its own check. Any other GameState value
                    // leaves the scene in ChangeScene with nothing loaded.
                    if (nextGameState == Game1.GameState.MainMenu)
                    {
                        globalVariables.game.SceneMan.LoadScene("MainMenu");
                    }
                    if (nextGameState == Game1.GameState.WorldMap)
                    {
                        int index = globalVariables.StorageLevels.GetIndex(CurrentLevel);
                        // The level at index 2 plays cutscene 3 first if the profile has not
                        // marked it as shown, and passes WorldMap as the state to continue to
                        // afterwards.
                        if (index == 2 && !globalVariables.PlayerProfile.Cutscene3Shown)
                        {
                            globalVariables.game.SceneMan.LoadCutscene(3, Game1.GameState.WorldMap);
                        }
                        else
                        {
                            globalVariables.game.SceneMan.LoadScene("WorldMap");
                        }
                    }
                    if (nextGameState == Game1.GameState.Storage)
                    {
                        // A Storage target restarts this scene in place, which sets State back to
                        // Init and so leaves ChangeScene.
                        Restart();
                    }
                    break;
            }

            // base.Update runs only while the menu is closed. While it is open, the two input
            // handlers are called directly so that the menu and the Escape toggle still get input.
            if (!menu.Active)
            {
                base.Update(gameTime);
            }
            else
            {
                processMouseInput();
                processKeyboardInput();
            }

        }

        /// <summary>
        /// Gets the displayed description of a storage item.
        /// </summary>
        /// <param name="variableName">The variable name of the sprite.</param>
        /// <returns>The Description as a string.</returns>
        private string getItemDescription(string variableName)
        {

            // The returned text is compared with slot text by plain string equality, so it must
            // match the level's ItemList entries exactly, including case; stg_lemon gives
            // lowercase lemon. stg_flour_2 and stg_sugar_2 share their base item's text, so either
            // variant satisfies that entry. An unknown name gives No Description, which matches
            // only a slot holding that exact text.
            switch (variableName)
            {
                case "cake":
                    return "Cake";
                case "stg_baking_soda":
                    return "Baking soda";
                case "stg_baking_tin":
                    return "Baking tin";
                case "stg_blue_icing":
                    return "Blue icing";
                case "stg_bread":
                    return "Bread";
                case "stg_bread_slice":
                    return "Bread slice";
                case "stg_bucket":
                    return "Bucket";
                case "stg_bun":
                    return "Bun";
                case "stg_butter":
                    return "Butter";
                case "stg_cardemom_seeds":
                    return "Cardemom seeds";
                case "stg_choco_ganache":
                    return "Choco Ganache";
                case "stg_chocolate":
                    return "Chocolate";
                case "stg_chocolate_sprinkle":
                    return "Chocolate sprinkle";
                case "stg_cinnamon":
                    return "Cinnamon";
                case "stg_cocoa_powder":
                    return "Cocoa powder";
                case "stg_coconut":
                    return "Coconut";
                case "stg_cone":
                    return "Lemon Cone";
                case "stg_cookie":
                    return "Cookie";
                case "stg_cookie_cutters":
                    return "Cookie cutters";
                case "stg_cooking_pot":
                    return "A cooking pot";
                case "stg_corn_flour":
                    return "Corn flour";
                case "stg_cream":
                    return "Cream";
                case "stg_cream_icing":
                    return "Cream icing";
                case "stg_cupcake_cup":
                    return "Red cupcake cups";
                case "stg_cupcake_cup_2":
                    return "Blue cupcake cups";
                case "stg_donut":
                    return "Donut";
                case "stg_eggs":
                    return "Eggs";
                case "stg_flour":
                case "stg_flour_2":
                    return "Flour";
                case "stg_french_toast":
                    return "French toast";
                case "stg_frying_pan":
                    return "Frying pan";
                case "stg_green_book":
                    return "Green book";
                case "stg_honey":
                    return "Honey";
                case "stg_jam":
                    return "Jam";
                case "stg_lemon":
                    return "lemon";
                case "stg_lemon_curd":
                    return "Lemon curd";
                case "stg_liquid_soap":
                    return "Liquid soap";
                case "stg_maple_syrup":
                    return "Maple Syrup";
                case "stg_measurement_cups":
                    return "Measurement cups";
                case "stg_milk":
                    return "Milk";
                case "stg_oil_bottle":
                    return "Oil bottle";
                case "stg_pancakes":
                    return "Pancakes";
                case "stg_peanut_butter":
                    return "Peanut butter";
                case "stg_pie_tin":
                    return "Pie tin";
                case "stg_pink_icing":
                    return "Pink icing";
                case "stg_plates":
                    return "Plates";
                case "stg_rainbow_sprinkle":
                    return "Rainbow sprinkle";
                case "stg_red_book":
                    return "Red book";
                case "stg_rolling_pin":
                    return "Rolling pin";
                case "stg_salt":
                    return "Salt";
                case "stg_scale":
                    return "Scale";
                case "stg_soap":
                    return "Soap";
                case "stg_sponge":
                    return "Sponge";
                case "stg_star_anis":
                    return "Star anis";
                case "stg_strawberries":
                    return "Strawberries";
                case "stg_sugar":
                case "stg_sugar_2":
                    return "Sugar";
                case "stg_towel":
                    return "Towel";
                case "stg_vanilla":
                    return "Vanilla";
                case "stg_wash_powder":
                    return "Wash powder";
                case "stg_water":
                    return "Water";
                case "stg_whipped_cream":
                    return "Whipped cream";
                case "stg_whisk":
                    return "Whisk";
                case "stg_white_chocolate":
                    return "White chocolate";
                case "stg_yeast":
                    return "Yeast";
                default:
                    return "No Description";
            }
        }

        /// <summary>
        /// Updates the blink state of Fay's eyes.
        /// </summary>
        private void updateBlink(GameTime gameTime)
        {
            // After the random wait, a blink shows eyes_1, then eyes_2, then eyes_1 again for 100
            // ms each before the eye sprite hides. The delay subtracts
            // ElapsedGameTime.Milliseconds, the millisecond part of the frame time; at 16 ms
            // frames each step takes 7 frames, or 112 ms.
            string closedEyes1 = "characters_fay_reading_eyes_1";
            string closedEyes2 = "characters_fay_reading_eyes_2";
            switch (BState)
            {
                case BlinkState.Waiting:
                    uiFayEyes.Visible = false;
                    blinkTimer -= gameTime.ElapsedGameTime;
                    if (blinkTimer <= TimeSpan.Zero)
                    {
                        uiFayEyes.Visible = true;
                        uiFayEyes.Image = globalVariables.TexLib[closedEyes1];
                        BState = BlinkState.EyeClosing;
                        // The next wait is drawn here, but it only counts down once the blink has
                        // returned to Waiting.
                        blinkTimer = new TimeSpan(0, 0, globalVariables.rnd.Next(1, 4));
                    }
                    break;
                case BlinkState.EyeClosing:
                    r_blinkAnimDelayMs -= gameTime.ElapsedGameTime.Milliseconds;
                    if (r_blinkAnimDelayMs <= 0)
                    {
                        uiFayEyes.Visible = true;
                        uiFayEyes.Image = globalVariables.TexLib[closedEyes2];
                        r_blinkAnimDelayMs = blinkAnimDelayMs;
                        BState = BlinkState.EyeOpening;
                    }
                    break;
                case BlinkState.EyeOpening:
                    r_blinkAnimDelayMs -= gameTime.ElapsedGameTime.Milliseconds;
                    if (r_blinkAnimDelayMs <= 0)
                    {
                        uiFayEyes.Visible = true;
                        uiFayEyes.Image = globalVariables.TexLib[closedEyes1];
                        r_blinkAnimDelayMs = blinkAnimDelayMs;
                        BState = BlinkState.EyeOpening2;
                    }
                    break;
                case BlinkState.EyeOpening2:
                    r_blinkAnimDelayMs -= gameTime.ElapsedGameTime.Milliseconds;
                    if (r_blinkAnimDelayMs <= 0)
                    {
                        uiFayEyes.Visible = false;
                        r_blinkAnimDelayMs = blinkAnimDelayMs;
                        BState = BlinkState.Waiting;
                    }
                    break;
                default: break;
            }
        }

        /// <summary>
        /// Changes the state of the Scene to another state. The scene will fade before changing.
        /// </summary>
        /// <param name="nextState">The state to fade into after the current state.</param>
        public void ChangeTo(Game1.GameState nextState)
        {
            // Requests are ignored while the scene is already fading out or changing, so the first
            // request wins. Double clicks or a menu choice made during the fade cannot restart the
            // fade or swap the target.
            if (State != SceneState.FadeOut && State != SceneState.ChangeScene)
            {
                nextGameState = nextState;
                FadeOut();
            }
        }

        /// <summary>
        /// Displays the scene.
        /// </summary>
        public override void Draw(SpriteBatch spriteBatch)
        {
            // The overlay and the tutorial are drawn in every state. The menu, the level's item
            // sprites and the base scene elements are skipped during Init, so nothing of the scene
            // is drawn before the fade-in starts.
            blackOverlay.Draw(spriteBatch);

            if (tutorial != null)
            {
                tutorial.Draw(spriteBatch);
            }

            if (State != SceneState.Init)
            {
                menu.Draw(spriteBatch);
                if (CurrentLevel != null)
                {
                    foreach (Sprite sprite in CurrentLevel.StorageItems)
                    {
                        sprite.Draw(spriteBatch);
                    }
                }

                base.Draw(spriteBatch);
            }
        }

        /// <summary>
        /// Processes mouse input.
        /// </summary>
        protected override void processMouseInput()
        {
            // Works in two passes. The first, skipped in debug mode, passes assignMouseEvents the
            // sprites and layer names for the current state. The second reads the resulting
            // Clicked flags and acts on them, and base.processMouseInput runs last.
            if (DebugMode == false)
            {
                //Set mouse event targets for each situation

                switch (State)
                {
                    case SceneState.Pregame:
                        // Pregame passes only the uiStartWindow layer name and Postgame only
                        // uiEndWindow. The other states pass an empty name array.
                        assignMouseEvents(elementList, new string[] { "uiStartWindow" });
                        break;
                    case SceneState.Scene:
                        if (menu.Active == false)
                        {
                            // During play, both the level's item sprites and the scene's own
                            // sprites are passed. When the menu is open, only the menu processes
                            // the mouse.
                            assignMouseEvents(CurrentLevel.StorageItems, new string[0]);
                            assignMouseEvents(elementList, new string[0]);
                        }
                        else
                        {
                            menu.ProcessMouseEvents();
                        }
                        break;
                    case SceneState.Tutorial:
                        tutorial.ProcessMouseEvents();
                        break;
                    case SceneState.Postgame:
                        assignMouseEvents(elementList, new string[] { "uiEndWindow" });
                        break;
                    default:
                        assignMouseEvents(elementList, new string[0]);
                        break;
                }
            }

            switch (State)
            {
                case SceneState.Pregame:
                    // Check Pantry hides the start window, the eyes and the face, fades the
                    // character out and starts the UI show sequence; the ShowUI state in Update
                    // then waits for it to finish.
                    if (uiStartWindowCheckPantryButton.Clicked)
                    {
                        globalVariables.PlaySound("SFX_BS_button-30_Soundjay");
                        uiFayEyes.Visible = false;
                        uiFayFace.Visible = false;
                        hideLayer("uiStartWindow");
                        uiFay.FadeOut(300);
                        
                        showUI();
                        State = SceneState.ShowUI;
                    }
                    if (uiStartWindowSkipPantryButton.Clicked)
                    {
                        globalVariables.PlaySound("SFX_BS_button-30_Soundjay");
                        // Skipping counts as passing with zero cookies, but only for a level that
                        // is still Open. A level already Passed keeps its saved result, and the
                        // scene just leaves for the world map.
                        if (CurrentLevelInfo != null && CurrentLevelInfo.State == LevelInfo.LevelState.Open)
                        {
                            CurrentLevelInfo.State = LevelInfo.LevelState.Passed;
                            globalVariables.PlayerProfile.Cookies = 0;
                            globalVariables.PlayerProfile.SaveProfile();
                        }
                        ChangeTo(Game1.GameState.WorldMap);
                    }
                    break;

                //This state is the actual Pantry Scene. The state is a dump state and don't
                //do anything in the state. Instead it is waiting for an object in pantry to be clicked.
                case SceneState.Scene:
                case SceneState.Tutorial:
                    // Scene and Tutorial share this handling, so items can be found and the menu
                    // button works during the tutorial too.
                    if (spr_menubutton.Clicked)
                    {
                        globalVariables.PlaySound("SFX_BS_button-30_Soundjay");
                        menu.Show();
                    }
                    // Each clicked item is checked against every slot, and a match needs equal
                    // text and a visible slot. Items therefore cannot be found while the list text
                    // sprites are hidden. A matched slot is emptied, and because every description
                    // is non-empty it cannot match again. If two slots held the same text, one
                    // click would clear both and count two items.
                    foreach (Sprite sprite in CurrentLevel.StorageItems)
                    {
                        if (sprite.Clicked)
                        {
                            bool hit = false;
                            foreach (Sprite textSprite in textList)
                            {
                                if (getItemDescription(sprite.VariableName) == textSprite.Text && textSprite.Visible == true)
                                {
                                    globalVariables.PlaySound("SFX_BS_object_found");
                                    textSprite.Text = "";
                                    sprite.Visible = false;
                                    remainingNumberOfItems--;
                                    hit = true;
                                }
                            }

                            // A click that matches no visible slot plays a different sound and
                            // changes nothing.
                            if (hit == false)
                            {
                                globalVariables.PlaySound("SFX_BS_button-11_SoundJay");
                            }
                        }
                    }
                    break;
                case SceneState.Postgame:
                    // Retry restarts at once without a fade-out. Continue goes through ChangeTo
                    // and fades to the world map.
                    if (uiEndWindowRetryButton.Clicked)
                    {
                        globalVariables.PlaySound("SFX_BS_button-30_Soundjay");
                        Restart();
                    }
                    if (uiEndWindowContinueButton.Clicked)
                    {
                        globalVariables.PlaySound("SFX_BS_button-30_Soundjay");
                        ChangeTo(Game1.GameState.WorldMap);
                    }
                    break;
            }

            base.processMouseInput();
        }

        /// <summary>
        /// Processes keyboard input.
        /// </summary>
        protected override void processKeyboardInput()
        {
            // Escape toggles the menu only in the Scene state. In Tutorial, Pregame or Postgame it
            // does nothing here before the base handler runs.
            if (KeyPressed(Keys.Escape) && State == SceneState.Scene)
            {
                if (menu.Active == false)
                {
                    menu.Show();
                }
                else
                {
                    menu.Hide();
                }
            }

            base.processKeyboardInput();
        }
    }
}
