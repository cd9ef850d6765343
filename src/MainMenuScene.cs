/*
 * Runs the main menu screen as a state machine driven by Update, processMouseInput and
 * processKeyboardInput. It fades in from black and shows a logo once per run, then opens either a
 * first-player creation window or the menu with its profile, options, achievements, help and
 * locked-mode popups. Each popup is a tagged layer of sprites loaded from the scene's XML; it is
 * faded in and out by tag and only gets clicks while its SceneState is current. Clouds, a
 * wandering zeppelin with a text banner and a wind-blown character animation move on their own
 * each frame. Leaving always goes through ChangeTo, which fades a black overlay in and then hands
 * the chosen target to the scene manager.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace ABakingSuccess
{
    /// <summary>
    /// Textures are cached in globalVariables.TexLib and sprites are found by their VariableName.
    /// So the XML layout, the keys in CacheTextures and the names in bindSprites must all agree, or
    /// fields stay null and later member accesses on them throw.
    /// </summary>
    public class MainMenuScene : Scene
    {
        /// <summary>
        /// A normal start runs Init then FadeIn. ShowLogo, Logo and HideLogo follow only while
        /// globalVariables.LogoShown is false, and the start ends in CreatePlayer when no profile
        /// exists, or in Menu otherwise. From Menu, the popups Profile (with AddPlayer while a name
        /// is typed), Achievements, Options and LockedInfo return to Menu. FadeOut then ChangeScene
        /// leave the scene. Layout is set only by the field initialiser and Init(true), and Update
        /// skips the animated background while in it.
        /// </summary>
        private enum SceneState
        {
            Layout,
            Init,
            FadeIn,
            ShowLogo,
            Logo,
            HideLogo,
            CreatePlayer,
            Profile,
            AddPlayer,
            Menu,
            Achievements,
            Options,
            LockedInfo,
            FadeOut,
            ChangeScene
        }

        /// <summary>
        /// The constructor switches this to Init as its last step, so the first Update starts the
        /// music and the fade-in.
        /// </summary>
        private SceneState State = SceneState.Layout;

        private Sprite blackOverlay;
        /// <summary>
        /// Written only by ChangeTo and read in the ChangeScene branch of Update to pick which
        /// scene or cutscene to load.
        /// </summary>
        private Game1.GameState nextGameState;

        /// <summary>
        /// The zeppelin cycles Init, then Wait, then FlyRight or FlyLeft, then back to Wait. Init
        /// runs again only after Restart sets it.
        /// </summary>
        private enum ZeppelinState
        {
            Init,
            Wait,
            FlyRight,
            FlyLeft
        }
        /// <summary>
        /// Reset to Init by Restart so a freshly loaded zeppelin sprite gets a new movement anchor
        /// and starting side.
        /// </summary>
        private ZeppelinState ZState = ZeppelinState.Init;

        // Emptyslot id ==> text
        private string emptySlotText = "New Player";


        /// <summary>
        /// Counts down during Wait. When it reaches zero a flight starts, and it is refilled with
        /// rnd.Next(5, 15) whole seconds.
        /// </summary>
        private TimeSpan zeppelinWait;

        /// <summary>
        /// Phase in radians for the zeppelin's bob and tilt. It advances by 2π/256 per step and
        /// jumps back to -2π once it reaches 2π, which leaves sine and cosine unchanged.
        /// </summary>
        private float zeppelinSine = 0;
        /// <summary>
        /// Time left until the next bob step. It is set to 15 ms after each step, and to 100 ms
        /// when the zeppelin is initialised.
        /// </summary>
        private TimeSpan zeppelinSineDelay;
        /// <summary>
        /// Vertical bob added to zeppelinMove's position to get the drawn position. It stays at its
        /// last value while the zeppelin waits.
        /// </summary>
        private Vector2 zeppelinOffset = new Vector2();

        // cursor blink interval in miliseconds
        private int cursorBlinkIntervalMs = 500;
        /// <summary>
        /// Milliseconds left before the type cursor toggles visibility. One counter is shared by
        /// the create-player field and every profile slot.
        /// </summary>
        private int r_CursorBlinkIntervalMs = 500;

        private int logoTimeMs = 2000;
        /// <summary>
        /// Milliseconds left while the logo stays fully visible. It is refilled from logoTimeMs
        /// when it runs out, so a later logo showing gets the full 2000 ms again.
        /// </summary>
        private int r_logoTimeMs = 2000;


        private HelpMenu helpMenu;

        /// <summary>
        /// Bound to the menuFayEyes sprite instance that existed when it was built. Restart
        /// therefore builds a new one after the sprites are reloaded.
        /// </summary>
        private Blinker fayBlinker;

        /// <summary>
        /// Which profile slot, numbered 1 to 5, is taking typed text in AddPlayer. It is set when
        /// an empty slot is clicked and starts at 0, which matches no slot.
        /// </summary>
        private int addPlayerSlot = 0;

        // Graphic elements
        private Sprite typeCursor;
        #region "Graphic elements"

        private Sprite menuBg;
        private Sprite gameLogo;
        private Sprite menuBar;
        private Sprite menuFay;
        private Sprite createPlayerBg;
        private Sprite createPlayerOkButton;
        private Sprite createPlayerNameLabel;
        private Sprite menuStoryModeButton;
        private Sprite menuExpertModeButton;
        private Sprite menuChallengesButton;
        private Sprite menuEndlessPlayButton;
        private Sprite menuAchievementsButton;
        private Sprite menuOptionsButton;
        private Sprite menuHelpButton;
        private Sprite menuQuitButton;
        private Sprite menuChangePlayerButton;
        private Sprite menuPlayerNameLabel;
        private Sprite profileWindowBg;
        private Sprite profileWindowSlot1;
        private Sprite profileWindowOkButton;
        private Sprite profileWindowDeleteButton;
        private Sprite profileWindowSlot2;
        private Sprite profileWindowSlot3;
        private Sprite profileWindowSlot4;
        private Sprite profileWindowSlot5;
        private Sprite optionsBg;
        private Sprite optionsMusicSlider;
        private Sprite optionsSFXSlider;
        private Sprite optionsFullscreenButton;
        private Sprite optionsFullscreenTick;
        private Sprite optionsHelpButton;
        private Sprite optionsRecipesButton;
        private Sprite optionsOkButton;
        private Sprite optionsMusicSliderBox;
        private Sprite optionsSFXSliderBox;
        private Sprite menuBarExpertModeLock;
        private Sprite menuBarChallengesLock;
        private Sprite menuBarEndlessLock;
        private Sprite lockedBg;
        private Sprite lockedOkButton;
        /// <summary>
        /// Its animation frame is set every Update to windSignal, so the animation needs frames 0
        /// to 5.
        /// </summary>
        private Sprite menuFayAnim;
        private Sprite menuFayEyes;

        /// <summary>
        /// The visible zeppelin sprite from the XML. Its position is recomputed every frame as
        /// zeppelinMove's position plus the bob offset.
        /// </summary>
        private Sprite zeppelin;
        /// <summary>
        /// An invisible, code-built anchor that moves straight across the screen. Keeping the bob
        /// out of it lets the arrival checks compare against fixed destinations.
        /// </summary>
        private Sprite zeppelinMove;
        /// <summary>
        /// Created in code, not loaded from XML, so it is updated and drawn explicitly rather than
        /// through elementList.
        /// </summary>
        private ZeppelinBanner zeppelinBanner;

        // Animation timings
        private TimeSpan fayAnimChange;
        /// <summary>
        /// Countdown to the next wind step. It starts at zero, so the first updateFayAnim call
        /// steps at once.
        /// </summary>
        private TimeSpan fayAnimTrigger;

        private bool flipAnim = false;

        // SFX handling
        private bool soundSliderDragged = false;

        #endregion

        // Subscenes
        private Achievements achievements;

        /// <summary>
        /// Current wind strength from 0 to 5, used directly as menuFayAnim's frame index.
        /// updateFayAnim moves it by at most one per step.
        /// </summary>
        private int windSignal = 0;

        public MainMenuScene(Global globalVariables)
            :base(globalVariables, "MainMenuScene")
        {
            // TexLib is filled before anything looks textures and animations up by key.
            // updateProfileWindow and the zeppelin code index TexLib directly.
            CacheTextures();
            CacheAnimations();
            // Binding has to come before the Blinker is built, because the Blinker is handed
            // menuFayEyes. It walks whatever elementList already holds at this point.
            bindSprites();

            // The overlay lives outside elementList, so Init's elementList.Clear never removes it.
            // Update and Draw handle it on their own, before the scene elements.
            blackOverlay = new Sprite(globalVariables);
            blackOverlay.PixelPerfect = false;
            blackOverlay.VariableName = "blackOverlay";
            blackOverlay.Image = globalVariables.TexLib.blackOverlay;
            blackOverlay.Position = Vector2.Zero;
            blackOverlay.Z = 0;
            blackOverlay.Visible = true;
            blackOverlay.Selectable = false;

            fayBlinker = new Blinker(
                globalVariables, 
                menuFayEyes,
                "main_menu_fay_anim_eyes_01",
                "main_menu_fay_anim_eyes_02"
            );

            achievements = new Achievements(globalVariables, this);

            zeppelinBanner = new ZeppelinBanner(globalVariables);
            // Hidden until the first flight. updateZeppelin shows it during flights and hides it
            // again while waiting.
            zeppelinBanner.Visible = false;

            helpMenu = new HelpMenu(globalVariables);

            State = SceneState.Init;
        }

        /// <summary>
        /// Each key is loaded through ResMan only when TexLib does not already hold it, so building
        /// this scene again reuses textures already loaded. The key and the resource name are the
        /// same string in every block. A new texture needs one more block of the same shape.
        /// </summary>
        private void CacheTextures()
        {
            // Check if the textures that are used have been cached
            // So... Achievements.cs
            if (!globalVariables.TexLib.Contains("ach_bg"))
            {
                // These achievement textures are loaded here rather than by the Achievements
                // object, so they are present before that object is built in the constructor and
                // in Restart.
                globalVariables.TexLib.Add(
                    "ach_bg", 
                    globalVariables.ResMan.LoadTexture("ach_bg")
                );
            }
            if (!globalVariables.TexLib.Contains("ach_done_btn"))
            {
                globalVariables.TexLib.Add(
                    "ach_done_btn", 
                    globalVariables.ResMan.LoadTexture("ach_done_btn")
                );
            }
            if (!globalVariables.TexLib.Contains("ach_prize_adventurer"))
            {
                globalVariables.TexLib.Add(
                    "ach_prize_adventurer", 
                    globalVariables.ResMan.LoadTexture("ach_prize_adventurer")
                );
            }
            if (!globalVariables.TexLib.Contains("ach_prize_baker"))
            {
                globalVariables.TexLib.Add(
                    "ach_prize_baker", 
                    globalVariables.ResMan.LoadTexture("ach_prize_baker")
                );
            }
            if (!globalVariables.TexLib.Contains("ach_prize_challenger"))
            {
                globalVariables.TexLib.Add(
                    "ach_prize_challenger", 
                    globalVariables.ResMan.LoadTexture("ach_prize_challenger")
                );
            }
            if (!globalVariables.TexLib.Contains("ach_prize_enduring"))
            {
                globalVariables.TexLib.Add(
                    "ach_prize_enduring", 
                    globalVariables.ResMan.LoadTexture("ach_prize_enduring")
                );
            }
            if (!globalVariables.TexLib.Contains("ach_prize_everlasting"))
            {
                globalVariables.TexLib.Add(
                    "ach_prize_everlasting", 
                    globalVariables.ResMan.LoadTexture("ach_prize_everlasting")
                );
            }
            if (!globalVariables.TexLib.Contains("ach_prize_explorer"))
            {
                globalVariables.TexLib.Add(
                    "ach_prize_explorer", 
                    globalVariables.ResMan.LoadTexture("ach_prize_explorer")
                );
            }
            if (!globalVariables.TexLib.Contains("ach_prize_globetrotter"))
            {
                globalVariables.TexLib.Add(
                    "ach_prize_globetrotter", 
                    globalVariables.ResMan.LoadTexture("ach_prize_globetrotter")
                );
            }
            if (!globalVariables.TexLib.Contains("ach_prize_patissier"))
            {
                globalVariables.TexLib.Add(
                    "ach_prize_patissier", 
                    globalVariables.ResMan.LoadTexture("ach_prize_patissier")
                );
            }
            if (!globalVariables.TexLib.Contains("ach_prize_traveler"))
            {
                globalVariables.TexLib.Add(
                    "ach_prize_traveler", 
                    globalVariables.ResMan.LoadTexture("ach_prize_traveler")
                );
            }
            if (!globalVariables.TexLib.Contains("ach_prize_victorious"))
            {
                globalVariables.TexLib.Add(
                    "ach_prize_victorious", 
                    globalVariables.ResMan.LoadTexture("ach_prize_victorious")
                );
            }

            // So... MainMenuScene.cs
            if (!globalVariables.TexLib.Contains("change_player_bg"))
            {
                // The remaining keys cover the profile window, the create-player window, the
                // character and cloud art, the menu buttons, the locked popups and the options
                // screen. Most are fetched later by the TexLib indexer.
                globalVariables.TexLib.Add(
                    "change_player_bg", 
                    globalVariables.ResMan.LoadTexture("change_player_bg")
                );
            }
            if (!globalVariables.TexLib.Contains("change_player_delete_mo"))
            {
                globalVariables.TexLib.Add(
                    "change_player_delete_mo", 
                    globalVariables.ResMan.LoadTexture("change_player_delete_mo")
                );
            }
            if (!globalVariables.TexLib.Contains("change_player_empty_slot"))
            {
                globalVariables.TexLib.Add(
                    "change_player_empty_slot", 
                    globalVariables.ResMan.LoadTexture("change_player_empty_slot")
                );
            }
            if (!globalVariables.TexLib.Contains("change_player_empty_slot_mo"))
            {
                globalVariables.TexLib.Add(
                    "change_player_empty_slot_mo", 
                    globalVariables.ResMan.LoadTexture("change_player_empty_slot_mo")
                );
            }
            if (!globalVariables.TexLib.Contains("change_player_ok_mo"))
            {
                globalVariables.TexLib.Add(
                    "change_player_ok_mo", 
                    globalVariables.ResMan.LoadTexture("change_player_ok_mo")
                );
            }
            if (!globalVariables.TexLib.Contains("change_player_player_slot"))
            {
                globalVariables.TexLib.Add(
                    "change_player_player_slot", 
                    globalVariables.ResMan.LoadTexture("change_player_player_slot")
                );
            }
            if (!globalVariables.TexLib.Contains("change_player_player_slot_mo"))
            {
                globalVariables.TexLib.Add(
                    "change_player_player_slot_mo", 
                    globalVariables.ResMan.LoadTexture("change_player_player_slot_mo")
                );
            }
            if (!globalVariables.TexLib.Contains("create_player_bg"))
            {
                globalVariables.TexLib.Add(
                    "create_player_bg", 
                    globalVariables.ResMan.LoadTexture("create_player_bg")
                );
            }
            if (!globalVariables.TexLib.Contains("create_player_ok_btn"))
            {
                globalVariables.TexLib.Add(
                    "create_player_ok_btn", 
                    globalVariables.ResMan.LoadTexture("create_player_ok_btn")
                );
            }
            if (!globalVariables.TexLib.Contains("main_menu_fay_anim_01"))
            {
                globalVariables.TexLib.Add(
                    "main_menu_fay_anim_01", 
                    globalVariables.ResMan.LoadTexture("main_menu_fay_anim_01")
                );
            }
            if (!globalVariables.TexLib.Contains("main_menu_fay_anim_02"))
            {
                globalVariables.TexLib.Add(
                    "main_menu_fay_anim_02", 
                    globalVariables.ResMan.LoadTexture("main_menu_fay_anim_02")
                );
            }
            if (!globalVariables.TexLib.Contains("main_menu_fay_anim_03"))
            {
                globalVariables.TexLib.Add(
                    "main_menu_fay_anim_03", 
                    globalVariables.ResMan.LoadTexture("main_menu_fay_anim_03")
                );
            }
            if (!globalVariables.TexLib.Contains("main_menu_fay_anim_04"))
            {
                globalVariables.TexLib.Add(
                    "main_menu_fay_anim_04", 
                    globalVariables.ResMan.LoadTexture("main_menu_fay_anim_04")
                );
            }
            if (!globalVariables.TexLib.Contains("main_menu_fay_anim_05"))
            {
                globalVariables.TexLib.Add(
                    "main_menu_fay_anim_05", 
                    globalVariables.ResMan.LoadTexture("main_menu_fay_anim_05")
                );
            }
            if (!globalVariables.TexLib.Contains("main_menu_fay_anim_06"))
            {
                globalVariables.TexLib.Add(
                    "main_menu_fay_anim_06", 
                    globalVariables.ResMan.LoadTexture("main_menu_fay_anim_06")
                );
            }
            if (!globalVariables.TexLib.Contains("main_menu_fay_anim_eyes_01"))
            {
                globalVariables.TexLib.Add(
                    "main_menu_fay_anim_eyes_01", 
                    globalVariables.ResMan.LoadTexture("main_menu_fay_anim_eyes_01")
                );
            }
            if (!globalVariables.TexLib.Contains("main_menu_fay_anim_eyes_02"))
            {
                globalVariables.TexLib.Add(
                    "main_menu_fay_anim_eyes_02", 
                    globalVariables.ResMan.LoadTexture("main_menu_fay_anim_eyes_02")
                );
            }
            if (!globalVariables.TexLib.Contains("main_menu_sign_banner"))
            {
                globalVariables.TexLib.Add(
                    "main_menu_sign_banner", 
                    globalVariables.ResMan.LoadTexture("main_menu_sign_banner")
                );
            }
            if (!globalVariables.TexLib.Contains("main_menu_sign_base"))
            {
                globalVariables.TexLib.Add(
                    "main_menu_sign_base", 
                    globalVariables.ResMan.LoadTexture("main_menu_sign_base")
                );
            }
            if (!globalVariables.TexLib.Contains("main_menu_achievements_mo"))
            {
                globalVariables.TexLib.Add(
                    "main_menu_achievements_mo", 
                    globalVariables.ResMan.LoadTexture("main_menu_achievements_mo")
                );
            }
            if (!globalVariables.TexLib.Contains("main_menu_bg"))
            {
                globalVariables.TexLib.Add(
                    "main_menu_bg", 
                    globalVariables.ResMan.LoadTexture("main_menu_bg")
                );
            }
            if (!globalVariables.TexLib.Contains("main_menu_bg_cloud_1"))
            {
                globalVariables.TexLib.Add(
                    "main_menu_bg_cloud_1", 
                    globalVariables.ResMan.LoadTexture("main_menu_bg_cloud_1")
                );
            }
            if (!globalVariables.TexLib.Contains("main_menu_bg_cloud_2"))
            {
                globalVariables.TexLib.Add(
                    "main_menu_bg_cloud_2", 
                    globalVariables.ResMan.LoadTexture("main_menu_bg_cloud_2")
                );
            }
            if (!globalVariables.TexLib.Contains("main_menu_bg_cloud_3"))
            {
                globalVariables.TexLib.Add(
                    "main_menu_bg_cloud_3", 
                    globalVariables.ResMan.LoadTexture("main_menu_bg_cloud_3")
                );
            }
            if (!globalVariables.TexLib.Contains("main_menu_bg_fay"))
            {
                globalVariables.TexLib.Add(
                    "main_menu_bg_fay", 
                    globalVariables.ResMan.LoadTexture("main_menu_bg_fay")
                );
            }
            if (!globalVariables.TexLib.Contains("main_menu_bg_panel"))
            {
                globalVariables.TexLib.Add(
                    "main_menu_bg_panel", 
                    globalVariables.ResMan.LoadTexture("main_menu_bg_panel")
                );
            }
            if (!globalVariables.TexLib.Contains("main_menu_challenges_mo"))
            {
                globalVariables.TexLib.Add(
                    "main_menu_challenges_mo", 
                    globalVariables.ResMan.LoadTexture("main_menu_challenges_mo")
                );
            }
            if (!globalVariables.TexLib.Contains("main_menu_endless_mo"))
            {
                globalVariables.TexLib.Add(
                    "main_menu_endless_mo", 
                    globalVariables.ResMan.LoadTexture("main_menu_endless_mo")
                );
            }
            if (!globalVariables.TexLib.Contains("main_menu_expert_mo"))
            {
                globalVariables.TexLib.Add(
                    "main_menu_expert_mo", 
                    globalVariables.ResMan.LoadTexture("main_menu_expert_mo")
                );
            }
            if (!globalVariables.TexLib.Contains("main_menu_help_mo"))
            {
                globalVariables.TexLib.Add(
                    "main_menu_help_mo", 
                    globalVariables.ResMan.LoadTexture("main_menu_help_mo")
                );
            }
            if (!globalVariables.TexLib.Contains("main_menu_locked"))
            {
                globalVariables.TexLib.Add(
                    "main_menu_locked", 
                    globalVariables.ResMan.LoadTexture("main_menu_locked")
                );
            }
            if (!globalVariables.TexLib.Contains("main_menu_locked_endl_chal"))
            {
                globalVariables.TexLib.Add(
                    "main_menu_locked_endl_chal", 
                    globalVariables.ResMan.LoadTexture("main_menu_locked_endl_chal")
                );
            }
            if (!globalVariables.TexLib.Contains("main_menu_locked_expert"))
            {
                globalVariables.TexLib.Add(
                    "main_menu_locked_expert", 
                    globalVariables.ResMan.LoadTexture("main_menu_locked_expert")
                );
            }
            if (!globalVariables.TexLib.Contains("main_menu_locked_ok_btn"))
            {
                globalVariables.TexLib.Add(
                    "main_menu_locked_ok_btn", 
                    globalVariables.ResMan.LoadTexture("main_menu_locked_ok_btn")
                );
            }
            if (!globalVariables.TexLib.Contains("main_menu_options_mo"))
            {
                globalVariables.TexLib.Add(
                    "main_menu_options_mo", 
                    globalVariables.ResMan.LoadTexture("main_menu_options_mo")
                );
            }
            if (!globalVariables.TexLib.Contains("main_menu_player_mo"))
            {
                globalVariables.TexLib.Add(
                    "main_menu_player_mo", 
                    globalVariables.ResMan.LoadTexture("main_menu_player_mo")
                );
            }
            if (!globalVariables.TexLib.Contains("main_menu_quit_mo"))
            {
                globalVariables.TexLib.Add(
                    "main_menu_quit_mo", 
                    globalVariables.ResMan.LoadTexture("main_menu_quit_mo")
                );
            }
            if (!globalVariables.TexLib.Contains("main_menu_reference"))
            {
                globalVariables.TexLib.Add(
                    "main_menu_reference", 
                    globalVariables.ResMan.LoadTexture("main_menu_reference")
                );
            }
            if (!globalVariables.TexLib.Contains("main_menu_story_mo"))
            {
                globalVariables.TexLib.Add(
                    "main_menu_story_mo", 
                    globalVariables.ResMan.LoadTexture("main_menu_story_mo")
                );
            }
            if (!globalVariables.TexLib.Contains("options_screen_bg"))
            {
                globalVariables.TexLib.Add(
                    "options_screen_bg", 
                    globalVariables.ResMan.LoadTexture("options_screen_bg")
                );
            }
            if (!globalVariables.TexLib.Contains("options_screen_help_mo"))
            {
                globalVariables.TexLib.Add(
                    "options_screen_help_mo", 
                    globalVariables.ResMan.LoadTexture("options_screen_help_mo")
                );
            }
            if (!globalVariables.TexLib.Contains("options_screen_main_bg"))
            {
                globalVariables.TexLib.Add(
                    "options_screen_main_bg", 
                    globalVariables.ResMan.LoadTexture("options_screen_main_bg")
                );
            }
            if (!globalVariables.TexLib.Contains("options_screen_main_menu_mo"))
            {
                globalVariables.TexLib.Add(
                    "options_screen_main_menu_mo", 
                    globalVariables.ResMan.LoadTexture("options_screen_main_menu_mo")
                );
            }
            if (!globalVariables.TexLib.Contains("options_screen_ok_mo"))
            {
                globalVariables.TexLib.Add(
                    "options_screen_ok_mo", 
                    globalVariables.ResMan.LoadTexture("options_screen_ok_mo")
                );
            }
            if (!globalVariables.TexLib.Contains("options_screen_recipes_mo"))
            {
                globalVariables.TexLib.Add(
                    "options_screen_recipes_mo", 
                    globalVariables.ResMan.LoadTexture("options_screen_recipes_mo")
                );
            }
            if (!globalVariables.TexLib.Contains("options_screen_restart_mo"))
            {
                globalVariables.TexLib.Add(
                    "options_screen_restart_mo", 
                    globalVariables.ResMan.LoadTexture("options_screen_restart_mo")
                );
            }
            if (!globalVariables.TexLib.Contains("options_screen_setting_ball"))
            {
                globalVariables.TexLib.Add(
                    "options_screen_setting_ball", 
                    globalVariables.ResMan.LoadTexture("options_screen_setting_ball")
                );
            }
            if (!globalVariables.TexLib.Contains("options_screen_setting_tick"))
            {
                globalVariables.TexLib.Add(
                    "options_screen_setting_tick", 
                    globalVariables.ResMan.LoadTexture("options_screen_setting_tick")
                );
            }
        }

        /// <summary>
        /// Animations are checked with GetAnimation returning null rather than with Contains. The
        /// two zeppelin animations are looked up again by name each time a flight starts.
        /// </summary>
        private void CacheAnimations()
        {
            if (globalVariables.TexLib.GetAnimation("main_menu_zeppelin_anim_02") == null)
            {
                globalVariables.TexLib.Add(
                    "main_menu_zeppelin_anim_02",
                    globalVariables.ResMan.LoadAnimation("main_menu_zeppelin_anim_02"));
            }
            if (globalVariables.TexLib.GetAnimation("main_menu_zeppelin_anim") == null)
            {
                globalVariables.TexLib.Add(
                    "main_menu_zeppelin_anim",
                    globalVariables.ResMan.LoadAnimation("main_menu_zeppelin_anim"));
            }
            if (globalVariables.TexLib.GetAnimation("main_menu_fay_anim") == null)
            {
                globalVariables.TexLib.Add(
                    "main_menu_fay_anim",
                    globalVariables.ResMan.LoadAnimation("main_menu_fay_anim"));
            }
        }

        // A way to start Scene from start (skip fade in effect)
        // In other words: fake fallback from other scene
        private void Init(bool enterLayout)
        {
            // Clearing and reloading from XML replaces every sprite, so bindSprites must run again
            // to point the fields at the new instances. Anything holding an old sprite, such as
            // fayBlinker, keeps the old one until it is rebuilt.
            elementList.Clear();

            loadSpritesFromXML(sceneName);
            bindSprites();

            // DebugMode
            if (DebugMode == true)
            {
                DebugMode = false;
                DebugMode = true;
            }

            // With enterLayout true the scene goes to Layout, and Update then skips the animated
            // background. With false, debug mode is switched off and the state returns to Init, so
            // the next Update replays music and fade-in.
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
            // Init runs first because it replaces menuFayEyes and the zeppelin sprite. The
            // Blinker, zeppelin state and Achievements are then rebuilt against the new instances
            // before base.Restart runs.
            Init(false);
            fayBlinker = new Blinker(
                globalVariables,
                menuFayEyes,
                "main_menu_fay_anim_eyes_01",
                "main_menu_fay_anim_eyes_02"
            );

            ZState = ZeppelinState.Init;

            achievements = new Achievements(globalVariables, this);

            base.Restart();
        }

        /// <summary>
        /// Makes the overlay fade in over 500 at the front. Update stays in FadeOut until the
        /// overlay reports IsFadedIn and then switches to ChangeScene. Callers in this class go
        /// through ChangeTo, which stops a second fade from starting.
        /// </summary>
        public void FadeOut()
        {
            blackOverlay.Visible = false;
            blackOverlay.Z = 0;
            blackOverlay.FadeIn(500);
            State = SceneState.FadeOut;
        }


        /*
         * Bind sprites / find sprites and store them in variables
         */
        private void bindSprites()
        {
            // Each element is compared against every name. For duplicate VariableNames the last
            // one in elementList wins, and a name missing from the XML leaves its field unchanged
            // (null on the first bind). The slot, slider and button fields are used without null
            // checks elsewhere.
            foreach (Sprite s in elementList)
            {
                if (s.VariableName == "menuBg")
                {
                    menuBg = s;
                }
                if (s.VariableName == "gameLogo")
                {
                    gameLogo = s;
                }
                if (s.VariableName == "menuBar")
                {
                    menuBar = s;
                }
                if (s.VariableName == "menuFay")
                {
                    menuFay = s;
                }
                if (s.VariableName == "createPlayerBg")
                {
                    createPlayerBg = s;
                }
                if (s.VariableName == "createPlayerOkButton")
                {
                    createPlayerOkButton = s;
                }
                if (s.VariableName == "createPlayerNameLabel")
                {
                    createPlayerNameLabel = s;
                }
                if (s.VariableName == "menuStoryModeButton")
                {
                    menuStoryModeButton = s;
                }
                if (s.VariableName == "menuExpertModeButton")
                {
                    menuExpertModeButton = s;
                }
                if (s.VariableName == "menuChallengesButton")
                {
                    menuChallengesButton = s;
                }
                if (s.VariableName == "menuEndlessPlayButton")
                {
                    menuEndlessPlayButton = s;
                }
                if (s.VariableName == "menuAchievementsButton")
                {
                    menuAchievementsButton = s;
                }
                if (s.VariableName == "menuOptionsButton")
                {
                    menuOptionsButton = s;
                }
                if (s.VariableName == "menuHelpButton")
                {
                    menuHelpButton = s;
                }
                if (s.VariableName == "menuQuitButton")
                {
                    menuQuitButton = s;
                }
                if (s.VariableName == "menuChangePlayerButton")
                {
                    menuChangePlayerButton = s;
                }
                if (s.VariableName == "menuPlayerNameLabel")
                {
                    menuPlayerNameLabel = s;
                }
                if (s.VariableName == "profileWindowBg")
                {
                    profileWindowBg = s;
                }
                if (s.VariableName == "profileWindowSlot1")
                {
                    profileWindowSlot1 = s;
                }
                if (s.VariableName == "profileWindowOkButton")
                {
                    profileWindowOkButton = s;
                }
                if (s.VariableName == "profileWindowDeleteButton")
                {
                    profileWindowDeleteButton = s;
                }
                if (s.VariableName == "profileWindowSlot2")
                {
                    profileWindowSlot2 = s;
                }
                if (s.VariableName == "profileWindowSlot3")
                {
                    profileWindowSlot3 = s;
                }
                if (s.VariableName == "profileWindowSlot4")
                {
                    profileWindowSlot4 = s;
                }
                if (s.VariableName == "profileWindowSlot5")
                {
                    profileWindowSlot5 = s;
                }
                if (s.VariableName == "optionsBg")
                {
                    optionsBg = s;
                }
                if (s.VariableName == "optionsMusicSlider")
                {
                    optionsMusicSlider = s;
                }
                if (s.VariableName == "optionsSFXSlider")
                {
                    optionsSFXSlider = s;
                }
                if (s.VariableName == "optionsFullscreenButton")
                {
                    optionsFullscreenButton = s;
                }
                if (s.VariableName == "optionsFullscreenTick")
                {
                    optionsFullscreenTick = s;
                }
                if (s.VariableName == "optionsHelpButton")
                {
                    optionsHelpButton = s;
                }
                if (s.VariableName == "optionsRecipesButton")
                {
                    optionsRecipesButton = s;
                }
                if (s.VariableName == "optionsOkButton")
                {
                    optionsOkButton = s;
                }
                if (s.VariableName == "optionsMusicSliderBox")
                {
                    optionsMusicSliderBox = s;
                }
                if (s.VariableName == "optionsSFXSliderBox")
                {
                    optionsSFXSliderBox = s;
                }
                if (s.VariableName == "menuBarExpertModeLock")
                {
                    menuBarExpertModeLock = s;
                }
                if (s.VariableName == "menuBarChallengesLock")
                {
                    menuBarChallengesLock = s;
                }
                if (s.VariableName == "menuBarEndlessLock")
                {
                    menuBarEndlessLock = s;
                }
                if (s.VariableName == "lockedBg")
                {
                    lockedBg = s;
                }
                if (s.VariableName == "lockedOkButton")
                {
                    lockedOkButton = s;
                }
                if (s.VariableName == "menuFayAnim")
                {
                    menuFayAnim = s;
                }
                if (s.VariableName == "menuFayEyes")
                {
                    menuFayEyes = s;
                }
                if (s.VariableName == "zeppelin")
                {
                    zeppelin = s;
                }
            }
        }

        /*
         * Show / hide
         */
        private void showMenu()
        {
            // The label is refreshed from the current profile each time the menu opens, because
            // profile changes and creation happen in other states.
            menuPlayerNameLabel.Text = globalVariables.PlayerProfile.PlayerName;
            // fadeInLayer works on every element tagged "Menu". The same tag is used by
            // processMouseInput to decide what can be clicked in the Menu state.
            fadeInLayer("Menu", 300);
            menuFayEyes.Visible = false;
        }

        private void showProfileWindow()
        {
            // The slots are rebuilt before the fade starts, so the window never appears with stale
            // names.
            updateProfileWindow();
            fadeInLayer("ProfileWindow", 300);
        }


        private void hideProfileWindow()
        {
            fadeOutLayer("ProfileWindow", 300);
        }

        private void showOptions()
        {
            // Sliders are placed from the stored volumes before the layer fades in. Dragging only
            // moves them while Options is open.
            updateSliderPositions();
            fadeInLayer("Options", 300);
        }

        private void hideOptions()
        {
            fadeOutLayer("Options", 300);
        }

        /// <summary>
        /// The slots are rebuilt in three passes. First all five slots are reset to the empty look.
        /// Then the first five profile names are written in order, highlighting the current player.
        /// Finally only the first empty slot is kept and the ones after it are blanked. The
        /// highlight is chosen by exact string match with PlayerProfile.PlayerName.
        /// </summary>
        private void updateProfileWindow()
        {
            // Hide all slots
            profileWindowSlot1.Text = emptySlotText;
            profileWindowSlot1.Image =
                globalVariables.TexLib["change_player_empty_slot"];
            profileWindowSlot1.HoverImage =
                globalVariables.TexLib["change_player_empty_slot_mo"];
            profileWindowSlot1.Alpha = 255;

            profileWindowSlot2.Text = emptySlotText;
            profileWindowSlot2.Image =
                globalVariables.TexLib["change_player_empty_slot"];
            profileWindowSlot2.HoverImage =
                globalVariables.TexLib["change_player_empty_slot_mo"];
            profileWindowSlot2.Alpha = 255;

            profileWindowSlot3.Text = emptySlotText;
            profileWindowSlot3.Image =
                globalVariables.TexLib["change_player_empty_slot"];
            profileWindowSlot3.HoverImage =
                globalVariables.TexLib["change_player_empty_slot_mo"];
            profileWindowSlot3.Alpha = 255;

            profileWindowSlot4.Text = emptySlotText;
            profileWindowSlot4.Image =
                globalVariables.TexLib["change_player_empty_slot"];
            profileWindowSlot4.HoverImage =
                globalVariables.TexLib["change_player_empty_slot_mo"];
            profileWindowSlot4.Alpha = 255;

            profileWindowSlot5.Text = emptySlotText;
            profileWindowSlot5.Image =
                globalVariables.TexLib["change_player_empty_slot"];
            profileWindowSlot5.HoverImage =
                globalVariables.TexLib["change_player_empty_slot_mo"];
            profileWindowSlot5.Alpha = 255;

            // Profile i goes to slot i+1. Names past the fifth are never shown, and none of the if
            // blocks match them.
            List<string> profileNames = globalVariables.PlayerProfile.GetProfileNames();

            for (int i = 0; i < profileNames.Count; i++)
            {
                if (i == 0)
                {
                    profileWindowSlot1.Text = profileNames[i];

                    // change profile select icon
                    if (globalVariables.PlayerProfile.PlayerName == profileNames[i])
                    {
                        // The current player shows the mouse-over texture as its normal image, and
                        // HoverImage is cleared so hovering does not change it. Other filled slots
                        // keep the empty-slot hover image set in the reset above.
                        profileWindowSlot1.Image =
                            globalVariables.TexLib["change_player_player_slot_mo"];
                        profileWindowSlot1.HoverImage = null;
                    }
                    else
                    {
                        profileWindowSlot1.Image =
                            globalVariables.TexLib["change_player_player_slot"];
                    }
                }
                if (i == 1)
                {
                    profileWindowSlot2.Text = profileNames[i];

                    // change profile select icon
                    if (globalVariables.PlayerProfile.PlayerName == profileNames[i])
                    {
                        profileWindowSlot2.Image =
                            globalVariables.TexLib["change_player_player_slot_mo"];
                        profileWindowSlot2.HoverImage = null;
                    }
                    else
                    {
                        profileWindowSlot2.Image =
                            globalVariables.TexLib["change_player_player_slot"];
                    }
                }
                if (i == 2)
                {
                    profileWindowSlot3.Text = profileNames[i];

                    // change profile select icon
                    if (globalVariables.PlayerProfile.PlayerName == profileNames[i])
                    {
                        profileWindowSlot3.Image =
                            globalVariables.TexLib["change_player_player_slot_mo"];
                        profileWindowSlot3.HoverImage = null;
                    }
                    else
                    {
                        profileWindowSlot3.Image =
                            globalVariables.TexLib["change_player_player_slot"];
                    }
                }
                if (i == 3)
                {
                    profileWindowSlot4.Text = profileNames[i];

                    // change profile select icon
                    if (globalVariables.PlayerProfile.PlayerName == profileNames[i])
                    {
                        profileWindowSlot4.Image =
                            globalVariables.TexLib["change_player_player_slot_mo"];
                        profileWindowSlot4.HoverImage = null;
                    }
                    else
                    {
                        profileWindowSlot4.Image =
                            globalVariables.TexLib["change_player_player_slot"];
                    }
                }
                if (i == 4)
                {
                    profileWindowSlot5.Text = profileNames[i];

                    // change profile select icon
                    if (globalVariables.PlayerProfile.PlayerName == profileNames[i])
                    {
                        profileWindowSlot5.Image =
                            globalVariables.TexLib["change_player_player_slot_mo"];
                        profileWindowSlot5.HoverImage = null;
                    }
                    else
                    {
                        profileWindowSlot5.Image =
                            globalVariables.TexLib["change_player_player_slot"];
                    }
                }

            }

            // Show only the first empty slot, hide the ones after it
            if (profileWindowSlot2.Text == emptySlotText)
            {
                // Example with two profiles: slots 1 and 2 hold names and slot 3 still reads
                // emptySlotText, so slots 4 and 5 are blanked. With zero or one profile slot 2 is
                // empty, so 3 to 5 are blanked, and with zero profiles slots 1 and 2 both read
                // "New Player". Blanked slots get empty text, so the click handlers treat them as
                // filled, not empty.
                profileWindowSlot3.Image = null;
                profileWindowSlot3.Text = "";
                profileWindowSlot3.HoverImage = null;
                profileWindowSlot4.Image = null;
                profileWindowSlot4.Text = "";
                profileWindowSlot4.HoverImage = null;
                profileWindowSlot5.Image = null;
                profileWindowSlot5.Text = "";
                profileWindowSlot5.HoverImage = null;
            }
            else if (profileWindowSlot3.Text == emptySlotText)
            {
                profileWindowSlot4.Image = null;
                profileWindowSlot4.Text = "";
                profileWindowSlot4.HoverImage = null;
                profileWindowSlot5.Image = null;
                profileWindowSlot5.Text = "";
                profileWindowSlot5.HoverImage = null;
            }
            else if (profileWindowSlot4.Text == emptySlotText)
            {
                profileWindowSlot5.Image = null;
                profileWindowSlot5.Text = "";
                profileWindowSlot5.HoverImage = null;
            }
        }

        private void showCreatePlayerWindow()
        {
            // The field starts empty and a new cursor sprite is made. From now on the CreatePlayer
            // branch of Update drives both the typing and the blinking.
            createPlayerNameLabel.Text = "";
            createTypeCursor();
            fadeInLayer("CreatePlayer", 300);
        }

        private void hideCreatePlayerWindow()
        {
            // Clearing typeCursor stops updateCursor from moving it and Draw from drawing it.
            typeCursor = null;
            fadeOutLayer("CreatePlayer", 300);
        }

        /// <summary>
        /// Blinks and positions the cursor just after the end of the given label's text. It does
        /// nothing while typeCursor is null, so calling it after the window has closed is harmless.
        /// </summary>
        private void updateCursor(Sprite location, GameTime gameTime)
        {
            if (typeCursor != null)
            {
                // TimeSpan.Milliseconds is only the millisecond part, from 0 to 999. A 1.2 s frame
                // therefore subtracts 200, not 1200.
                r_CursorBlinkIntervalMs -= gameTime.ElapsedGameTime.Milliseconds;

                if (r_CursorBlinkIntervalMs <= 0)
                {
                    if (typeCursor.Visible)
                    {
                        typeCursor.Visible = false;
                    }
                    else
                    {
                        typeCursor.Visible = true;
                    }

                    // The interval restarts from the full 500 rather than carrying the overshoot,
                    // so each toggle happens at least 500 ms after the previous one.
                    r_CursorBlinkIntervalMs = cursorBlinkIntervalMs;
                }

                // yay! text_input works!
                Vector2 labelSize = location.Font.MeasureString(location.Text);

                // The label's text is taken as centred, so its right edge is at half the label
                // width plus half the text width. Example: a 300-wide label holding 100 pixels of
                // text puts the cursor at x + 150 + 50 - 20 = x + 180, and 10 below the label's
                // top.
                typeCursor.Position = 
                    location.Position + 
                    new Vector2(
                        location.Width/2 + labelSize.X/2 - 20,
                        10
                    );
                // The cursor's Z is kept just below the label's Z, following the label as it
                // changes.
                typeCursor.Z = location.Z - 0.001f;
                typeCursor.Update(gameTime);
            }
        }

        /// <summary>
        /// Turns a stored volume into a slider x position with the inverse of processMouseInput's
        /// drag formula: x = boxX + (volume^(1/4) - 0.12) × (boxWidth - sliderWidth) / 0.88. The
        /// fourth root means small volumes still use a visible part of the track.
        /// </summary>
        private void updateSliderPositions()
        {
            // y = x^(1/4)
            float tempPosition;
            float t;

            // Get X position of the slider from music volume
            tempPosition = (float)Math.Pow(
                globalVariables.PlayerProfile.MusicVolume,
                0.25f
            );

            // Example: volume 0.0983 has a fourth root near 0.56, and (0.56 - 0.12) / 0.88 = 0.5
            // puts the slider mid-track. Volume 1 gives 1, the right end.
            t = optionsMusicSliderBox.X + 
                (
                    tempPosition - 0.12f
                ) * (optionsMusicSliderBox.Width - optionsMusicSlider.Width) / 0.88f;

            // Volume 0 gives 0 - 0.12, which is negative and lands left of the box. Any volume
            // below 0.12^4 (about 0.0002) is clamped to the left edge here.
            if (t < optionsMusicSliderBox.X)
            {
                t = optionsMusicSliderBox.X;
            }

            // Only x is computed. It is cut to a whole pixel, and the slider keeps its XML y.
            optionsMusicSlider.Position = new Vector2((int)t, optionsMusicSlider.Position.Y);


            // Ge X position of the slider from sound volume
            tempPosition = (float)Math.Pow(
                globalVariables.PlayerProfile.SoundVolume,
                0.25f
            );

            t = optionsSFXSliderBox.X +
                (
                    tempPosition - 0.12f
                ) * (optionsSFXSliderBox.Width - optionsSFXSlider.Width) / 0.88f;

            if (t < optionsSFXSliderBox.X)
            {
                t = optionsSFXSliderBox.X;
            }

            optionsSFXSlider.Position = new Vector2((int)t, optionsSFXSlider.Position.Y);
        }

        /// <summary>
        /// Moves three tagged cloud layers left at speeds 10, 7 and 4 for a parallax effect. Clouds
        /// are found by Tag on every call, so any element given one of these tags in the XML
        /// scrolls too.
        /// </summary>
        private void updateClouds(GameTime gameTime)
        {
            foreach (Sprite s in elementList)
            {
                if (s.Tag == "LargeClouds")
                {
                    if (s.Position.X > -s.Width)
                    {
                        s.MoveToward(
                            new Vector2(-s.Width, s.Y), 
                            gameTime, 
                            10
                        );
                    }
                    else
                    {
                        // Once a cloud's right edge is off the left side, it jumps to x = 1024,
                        // the right edge of the screen, keeping its height.
                        s.Position = new Vector2(1024, s.Y);
                    }
                }
                if (s.Tag == "MediumClouds")
                {
                    if (s.Position.X > -s.Width)
                    {
                        s.MoveToward(
                            new Vector2(-s.Width, s.Y), 
                            gameTime, 
                            7
                        );
                    }
                    else
                    {
                        s.Position = new Vector2(1024, s.Y);
                    }
                }
                if (s.Tag == "SmallClouds")
                {
                    if (s.Position.X > -s.Width)
                    {
                        s.MoveToward(
                            new Vector2(-s.Width, s.Y), 
                            gameTime, 
                            4
                        );
                    }
                    else
                    {
                        s.Position = new Vector2(1024, s.Y);
                    }
                }
            }
        }

        /// <summary>
        /// Runs a bounded random walk on windSignal between 0 and 5, taking one step each time
        /// fayAnimTrigger runs out. The frame is set to windSignal on every call, even when no step
        /// was taken.
        /// </summary>
        private void updateFayAnim(GameTime gameTime)
        {
            menuFayAnim.PixelPerfect = false;

            // animation upkeep
            int beginTime = 100;
            int endTime = 200;

            fayAnimTrigger -= gameTime.ElapsedGameTime;

            // Between steps the trigger is refilled with rnd.Next(100, 200) milliseconds. The one
            // exception is the stay branch at 5, which uses the halved range 50 to 100.
            if (fayAnimTrigger <= TimeSpan.Zero)
            {
                switch (windSignal)
                {
                    case 0:
                        // At 0 the walk can only rise: a coin flip either raises it to 1 or leaves
                        // it at 0.
                        if (globalVariables.rnd.Next(0, 2) == 1)
                        {
                            windSignal++;
                            // its in ms, with this it turns off 'randomly'
                            fayAnimTrigger = fayAnimTrigger = new TimeSpan(
                                0, 0, 0, 0, rnd.Next(beginTime, endTime)
                            );
                        }
                        else
                        {
                            // its in ms, with this it turns off 'randomly'
                            fayAnimTrigger = fayAnimTrigger = new TimeSpan(
                                0, 0, 0, 0, rnd.Next(beginTime, endTime)
                                );
                        }
                        break;
                    case 1:
                    case 2:
                    case 3:
                    case 4:
                        // In the middle range each step goes up or down by one with equal odds.
                        // Example: 3 goes to 4 or 2.
                        if (globalVariables.rnd.Next(0, 2) == 1)
                        {
                            windSignal++;
                        }
                        else
                        {
                            windSignal--;
                        }

                        // its in ms, with this it turns off 'randomly'
                        fayAnimTrigger = fayAnimTrigger = new TimeSpan(
                            0, 0, 0, 0, rnd.Next(beginTime, endTime)
                        );
                        break;
                    case 5:
                        // At 5 the walk falls to 4 on heads. On tails it stays at full wind, and
                        // the next check comes sooner.
                        if (globalVariables.rnd.Next(0, 2) == 1)
                        {
                            windSignal--;
                            // its in ms, with this it turns off 'randomly'
                            fayAnimTrigger = fayAnimTrigger = new TimeSpan(
                                0, 0, 0, 0, rnd.Next(beginTime, endTime)
                            );
                        }
                        else
                        {
                            // its in ms, with this it turns off 'randomly'
                            fayAnimTrigger = fayAnimTrigger = new TimeSpan(
                                0, 0, 0, 0, rnd.Next(beginTime / 2, endTime / 2)
                            );
                        }
                        break;
                }
            }

            // Example: after steps 0→1→2→1 the sprite shows frame 1.
            menuFayAnim.SetAnimationFrame(windSignal);
        }

        /// <summary>
        /// The list is rebuilt on every call. Each entry has an equal chance, and the upper bound
        /// words.Count makes every index reachable.
        /// </summary>
        private string getRandomBannerMessage()
        {
            // Randomly choose one
            List<string> words = new List<string>();
            words.Add("Just a pinch of salt.");
            words.Add("Made in Finland");
            words.Add("The cake is NOT a lie!");
            words.Add("Sponsored by nobody.");
            words.Add("You wouldn't download a car...");
            words.Add("Give it a try!");
            words.Add("Optimized for baking.");

            // Coerce the dice rolled
            if (State == SceneState.CreatePlayer)
            {
                // While the player is being created, every flight carries this fixed message
                // instead of a random one.
                return ("Hurry! An adventure awaits you!");
            }
            else
            {
                return (words[globalVariables.rnd.Next(0, words.Count)]);
            }
        }

        /// <summary>
        /// Moves the zeppelin through its wait and flight states and applies a sine-wave bob and
        /// tilt while it flies. The drawn position is always the anchor plus the bob offset. The
        /// banner's position and facing are set from the zeppelin every frame during a flight.
        /// </summary>
        private void updateZeppelin(GameTime gameTime)
        {
            // Update banner sprite
            zeppelinBanner.Update(gameTime);
            // Keeps the banner a hair above the zeppelin in Z, so it follows if the zeppelin's Z
            // changes.
            zeppelinBanner.Z = zeppelin.Z + 0.0001f;
            zeppelinBanner.Flipped = true;

            // Bobbing runs only during flights. In Wait the last offset and tilt are kept but not
            // advanced.
            if (ZState == ZeppelinState.FlyLeft || ZState == ZeppelinState.FlyRight)
            {
                int sineLength = 4; // half the height

                zeppelinSineDelay -= gameTime.ElapsedGameTime;

                if (zeppelinSineDelay < TimeSpan.Zero)
                {
                    // Steps happen at most once per frame, about every 15 ms. At that rate the 256
                    // steps of one cycle take about 3.8 s.
                    zeppelinSineDelay = new TimeSpan(0, 0, 0, 0, 15);

                    // One step is 2π/256, about 0.0245 radians.
                    zeppelinSine += (2 * (float)Math.PI / 256.0f);

                    // Jumping from 2π to -2π keeps the same point on the sine wave, so no visible
                    // jump occurs.
                    if (zeppelinSine >= 2 * (float)Math.PI)
                    {
                        zeppelinSine = (float)(-2 * Math.PI);
                    }

                    float tempSine = (float)Math.Sin(zeppelinSine);

                    // rotate zeppelin (sell flying)
                    if (ZState == ZeppelinState.FlyRight)
                    {
                        // Tilt follows the cosine and the bob follows the sine, so the nose swings
                        // most while the height is passing through its middle. The sign is
                        // reversed for leftward flight so the tilt matches the facing.
                        zeppelin.EulerAngle = 0 + ((float)Math.Cos(zeppelinSine)) * sineLength;
                    }
                    else
                    {
                        zeppelin.EulerAngle = 0 - ((float)Math.Cos(zeppelinSine)) * sineLength;
                    }

                    // but calculate offset
                    zeppelinOffset = new Vector2(0, tempSine * sineLength);
                }
            }

            switch (ZState)
            {
                case ZeppelinState.Init:
                    // A bare sprite is used only for its position and size. The 232 × 176 hit box
                    // supplies the Width used for the off-screen start and destination points.
                    zeppelinMove = new Sprite(globalVariables);
                    zeppelinMove.HitBoxDimensions = new Vector2(232, 176);
                    zeppelinMove.Position = new Vector2(zeppelinMove.Position.X, 128);

                    // invisible for a first while
                    zeppelin.Visible = false;

                    // According to side zeppelin travels, init its position
                    if (rnd.Next(0, 2) == 1)
                    {
                        zeppelinMove.Position = new Vector2(-zeppelinMove.Width, zeppelinMove.Position.Y);
                    }
                    else
                    {
                        zeppelinMove.Position = new Vector2(1024, zeppelinMove.Position.Y);
                    }

                    // time to fly
                    zeppelinWait = new TimeSpan(0, 0, rnd.Next(5, 15));

                    // The first bob step waits 100 ms, and the zeppelin's animation frames are set
                    // to 100 ms each.
                    zeppelinSineDelay = new TimeSpan(0, 0, 0, 0, 100);
                    zeppelin.AnimationFrameTimeMs = 100;

                    ZState = ZeppelinState.Wait;
                    break;

                case ZeppelinState.Wait:
                    zeppelinBanner.Visible = false;

                    zeppelinWait -= gameTime.ElapsedGameTime;

                    // When the wait runs out, the next wait is already refilled for after the
                    // flight, and a new banner message is picked.
                    if (zeppelinWait <= TimeSpan.Zero)
                    {
                        zeppelinWait = new TimeSpan(0, 0, rnd.Next(5, 15));

                        zeppelinBanner.Text = getRandomBannerMessage();

                        // An anchor left of the screen centre (512) flies right and one on the
                        // right flies left. Each flight ends on the far side, so directions
                        // alternate. Example: start at 1024 → fly left → reset to -Width → fly
                        // right → reset to 1024.
                        if (zeppelinMove.Position.X < 512)
                        {
                            // fly right
                            zeppelin.AnimationMode = Sprite.AnimationModes.Looping;
                            zeppelin.Animating = true;
                            zeppelin.Visible = true;
                            // Each direction has its own animation, looked up by the names cached
                            // in CacheAnimations.
                            zeppelin.Animation = globalVariables.TexLib.GetAnimation("main_menu_zeppelin_anim");

                            ZState = ZeppelinState.FlyRight;
                        }
                        else
                        {
                            // fly left
                            zeppelin.AnimationMode = Sprite.AnimationModes.Looping;
                            zeppelin.Animating = true;
                            zeppelin.Visible = true;
                            zeppelin.Animation = globalVariables.TexLib.GetAnimation("main_menu_zeppelin_anim_02");

                            ZState = ZeppelinState.FlyLeft;
                        }
                    }
                    break;

                case ZeppelinState.FlyLeft:
                    zeppelinBanner.Visible = true;
                    zeppelinBanner.Flipped = true;
                    // The banner hangs at a fixed height of 120 + 140 = 260. It is shifted 185
                    // right of the zeppelin's x when flying left and 51 when flying right, and
                    // flipped to match.
                    zeppelinBanner.Position =
                                        new Vector2(zeppelin.Position.X, 120) + new Vector2(185, 140);
                    // The target is 2.5 widths past the left edge, so the zeppelin and its banner
                    // have fully left the screen before the flight ends.
                    Vector2 destinationL = new Vector2(
                        0 - (zeppelinMove.Width * 2.5f),
                        zeppelinMove.Position.Y
                    );

                    // The flight ends only once MoveToward has put the anchor exactly on the
                    // destination. Until then it moves toward it at speed 50.
                    if (zeppelinMove.Position != destinationL)
                    {
                        zeppelinMove.MoveToward(
                            destinationL,
                            gameTime,
                            50
                        );
                    }
                    else
                    {
                        // The anchor goes to just off the left edge, so the next Wait sends the
                        // zeppelin right.
                        zeppelinMove.Position = new Vector2(-zeppelinMove.Width, zeppelinMove.Position.Y);
                        ZState = ZeppelinState.Wait;
                    }
                    break;
                case ZeppelinState.FlyRight:
                    zeppelinBanner.Visible = true;
                    zeppelinBanner.Flipped = false;
                    zeppelinBanner.Position =
                                        new Vector2(zeppelin.Position.X, 120) + new Vector2(51, 140);
                    Vector2 destinationR = new Vector2(
                        1024 + (zeppelinMove.Width * 2.5f),
                        zeppelinMove.Position.Y
                    );

                    if (zeppelinMove.Position != destinationR)
                    {
                        zeppelinMove.MoveToward(
                            destinationR,
                            gameTime,
                            50
                        );
                    }
                    else
                    {
                        // The anchor goes to x = 1024, so the next Wait sends the zeppelin left.
                        zeppelinMove.Position = new Vector2(1024, zeppelinMove.Position.Y);
                        ZState = ZeppelinState.Wait;
                    }
                    break;
            }

            // Applied in every state, so a zeppelin hidden during Wait still follows the anchor.
            zeppelin.Position =
                zeppelinMove.Position + zeppelinOffset;
        }

        public override void Update(GameTime gameTime)
        {
            // The overlay is updated before the state check, so its fades progress in every state,
            // including Layout.
            blackOverlay.Update(gameTime);

            // Clouds, zeppelin, help menu and achievements all run in every state except Layout,
            // so they keep moving behind any popup.
            if (State != SceneState.Layout)
            {
                updateClouds(gameTime);
                updateZeppelin(gameTime);
                helpMenu.Update(gameTime);
                achievements.Update(gameTime);
            }

            // The menu states that keep the menu on screen run fayBlinker and the wind animation
            // only once menuFay has finished fading in: LockedInfo, Menu, Achievements, FadeOut,
            // AddPlayer, Options and Profile.
            if (State == SceneState.LockedInfo)
            {
                if (menuFay.IsFadedIn)
                {
                    fayBlinker.Update(gameTime);
                    updateFayAnim(gameTime);
                }
            }

            else if (State == SceneState.Init)
            {
                // Play song
                if (globalVariables.LogoShown)
                {
                    // Play music if A Baking Success -logo has been shown
                    globalVariables.PlaySong("menu");
                }
                else
                {
                    // Play logo sound if A Baking Success -logo has not been shown
                    globalVariables.PlaySound("A_Baking_Success_Logo");
                }

                // The overlay starts visible at the front and fades out over 500, revealing the
                // scene. This branch runs once per Init and moves on at once.
                blackOverlay.Visible = true;
                blackOverlay.Z = 0;
                blackOverlay.FadeOut(500);

                State = SceneState.FadeIn;
            }

            else if (State == SceneState.FadeIn)
            {
                if (blackOverlay.IsFadedOut)
                {
                    blackOverlay.Visible = false;

                    // Only the first visit in a run shows the logo. Later visits go straight to
                    // the menu once the overlay has cleared.
                    if (!globalVariables.LogoShown)
                    {
                        gameLogo.FadeIn();
                        State = SceneState.ShowLogo;
                    }
                    else
                    {
                        showMenu();
                        State = SceneState.Menu;
                    }
                }
            }

            else if (State == SceneState.ShowLogo)
            {
                if (gameLogo.IsFadedIn)
                {
                    State = SceneState.Logo;
                }
            }

            else if (State == SceneState.Logo)
            {
                // Counts down the time the logo stays fully visible. It starts only once ShowLogo
                // has seen the logo fully faded in.
                r_logoTimeMs -= gameTime.ElapsedGameTime.Milliseconds;
                
                if (r_logoTimeMs <= 0)
                { 
                    r_logoTimeMs = logoTimeMs;
                    gameLogo.FadeOut();
                    State = SceneState.HideLogo;
                }
            }

            else if (State == SceneState.HideLogo)
            {
                // Nothing else happens until the logo has faded out. Then the menu song replaces
                // the logo sound, and LogoShown is set so later Init and FadeIn passes skip the
                // logo.
                if (gameLogo.IsFadedOut)
                {
                    // Play menu music
                    globalVariables.PlaySong("menu");

                    // Do not show logo anymore
                    globalVariables.LogoShown = true;

                    // Without any saved player the player cannot reach the menu, because
                    // CreatePlayer only leaves once AddPlayer succeeds.
                    if (globalVariables.PlayerProfile.HasPlayers)
                    {
                        // Show menu
                        State = SceneState.Menu;
                        showMenu();
                    }
                    else
                    {
                        // Show new profile window
                        State = SceneState.CreatePlayer;
                        showCreatePlayerWindow();
                    }
                }
            }

            else if (State == SceneState.Menu)
            {
                if (menuFay.IsFadedIn)
                {
                    fayBlinker.Update(gameTime);
                    updateFayAnim(gameTime);
                }
            }

            else if (State == SceneState.Achievements)
            {
                // Achievements manages its own popup. The scene returns to Menu on the first frame
                // after it reports itself inactive.
                if (!achievements.Active)
                {
                    State = SceneState.Menu;
                }

                if (menuFay.IsFadedIn)
                {
                    fayBlinker.Update(gameTime);
                    updateFayAnim(gameTime);
                }
            }

            else if (State == SceneState.CreatePlayer)
            {
                // player name field
                updateCursor(createPlayerNameLabel, gameTime);
                // Each frame the label's current text is passed through GetTextInput with 12 as
                // its second argument, and the result is written back. The cursor is positioned
                // first, from the text as it was before this frame's typing.
                createPlayerNameLabel.Text = GetTextInput(createPlayerNameLabel.Text, 12);

                // Create new player by Enter
                if (KeyPressed(Keys.Enter))
                {
                    // AddPlayer signals failure by throwing. Then saveSuccess stays false and the
                    // window stays open, so the player can change the name and press Enter again.
                    bool saveSuccess = true;

                    // Catch exception possibility
                    try
                    {
                        globalVariables.PlayerProfile.AddPlayer(
                            createPlayerNameLabel.Text
                        );
                    }
                    catch (Exception)
                    {
                        saveSuccess = false;
                    }

                    if (saveSuccess == true)
                    {
                        // Fade out and go menu
                        hideCreatePlayerWindow();
                        // The create window fades out while the menu fades in, so both fades run
                        // at once.
                        showMenu();
                        State = SceneState.Menu;
                    }
                }
            }

            else if (State == SceneState.FadeOut)
            {
                if (menuFay.IsFadedIn)
                {
                    fayBlinker.Update(gameTime);
                    updateFayAnim(gameTime);
                }

                // Once the screen is fully black, ChangeScene hands over to the scene manager.
                if (blackOverlay.IsFadedIn)
                {
                    State = SceneState.ChangeScene;
                }
            }

            else if (State == SceneState.ChangeScene)
            {
                // Do actions here
                if (nextGameState == Game1.GameState.SurveyEnd)
                {
                    // State is not changed in this branch, so these checks run on every Update
                    // while the scene is in ChangeScene. Each if tests nextGameState on its own.
                    globalVariables.game.SceneMan.LoadCutscene(4, Game1.GameState.SurveyEnd);
                }

                if (nextGameState == Game1.GameState.MainMenu)
                {
                    globalVariables.game.SceneMan.LoadScene("MainMenu");
                }

                if (nextGameState == Game1.GameState.ItemEditor)
                {
                    globalVariables.game.SceneMan.LoadScene("ItemEditor");
                }

                if (nextGameState == Game1.GameState.LevelEditor)
                {
                    globalVariables.game.SceneMan.LoadScene("LevelEditor");
                }

                if (nextGameState == Game1.GameState.Cutscene)
                {
                    globalVariables.game.SceneMan.LoadScene("Cutscene");
                }

                if (nextGameState == Game1.GameState.WorldMap)
                {
                    // Story mode first sends a new player through cutscene 1, which is set to
                    // continue to the world map. Later it goes to the SurveyEnd scene once
                    // cutscene 4 has been seen, and otherwise to the world map.
                    if (!globalVariables.PlayerProfile.Cutscene1Shown)
                    {
                        globalVariables.game.SceneMan.LoadCutscene(1, Game1.GameState.WorldMap);
                    }
                    else
                    {
                        // check cutscene 4 state here
                        if (globalVariables.PlayerProfile.Cutscene4Shown)
                        {
                            globalVariables.game.SceneMan.LoadScene("SurveyEnd");
                        }
                        else
                        {
                            globalVariables.game.SceneMan.LoadScene("WorldMap");
                        }
                    }
                }

                if (nextGameState == Game1.GameState.WindowEditor)
                {
                    globalVariables.game.SceneMan.LoadScene("WindowEditor");
                }
            }

            else if (State == SceneState.AddPlayer)
            {
                if (menuFay.IsFadedIn)
                {
                    fayBlinker.Update(gameTime);
                    updateFayAnim(gameTime);
                }

                // Only the slot chosen in the Profile state takes text. Each frame the slot's text
                // is passed through GetTextInput with 12 as its second argument, and then the
                // cursor is placed after it.
                if (addPlayerSlot == 1)
                {
                    profileWindowSlot1.Text = GetTextInput(profileWindowSlot1.Text, 12);
                    updateCursor(profileWindowSlot1, gameTime);
                }

                if (addPlayerSlot == 2)
                {
                    profileWindowSlot2.Text = GetTextInput(profileWindowSlot2.Text, 12);
                    updateCursor(profileWindowSlot2, gameTime);
                }
                if (addPlayerSlot == 3)
                {
                    profileWindowSlot3.Text = GetTextInput(profileWindowSlot3.Text, 12);
                    updateCursor(profileWindowSlot3, gameTime);
                }
                if (addPlayerSlot == 4)
                {
                    profileWindowSlot4.Text = GetTextInput(profileWindowSlot4.Text, 12);
                    updateCursor(profileWindowSlot4, gameTime);
                }
                if (addPlayerSlot == 5)
                {
                    profileWindowSlot5.Text = GetTextInput(profileWindowSlot5.Text, 12);
                    updateCursor(profileWindowSlot5, gameTime);
                }

                // Create new player by Enter
                if (KeyPressed(Keys.Enter))
                {
                    // The typed name is read from slots 2 to 5 according to addPlayerSlot. For any
                    // other value playerName stays "".
                    string playerName = "";

                    if (addPlayerSlot == 2)
                    {
                        playerName = profileWindowSlot2.Text;
                    }
                    if (addPlayerSlot == 3)
                    {
                        playerName = profileWindowSlot3.Text;
                    }
                    if (addPlayerSlot == 4)
                    {
                        playerName = profileWindowSlot4.Text;
                    }
                    if (addPlayerSlot == 5)
                    {
                        playerName = profileWindowSlot5.Text;
                    }

                    // Catch exception possibility
                    try
                    {
                        // A failed add is ignored here. The window is rebuilt from the saved
                        // profiles, so a name that was not saved shows as an empty slot again.
                        globalVariables.PlayerProfile.AddPlayer(
                            playerName
                        );
                    }
                    catch (Exception)
                    {
                    }

                    // Dropping the cursor and returning to Profile happens whether or not the add
                    // succeeded.
                    typeCursor = null;
                    updateProfileWindow();
                    State = SceneState.Profile;
                }
            }

            else if (State == SceneState.Options)
            {
                if (menuFay.IsFadedIn)
                {
                    fayBlinker.Update(gameTime);
                    updateFayAnim(gameTime);
                }

                //  Set checkmark for fullscreen
                if (globalVariables.game.graphics.IsFullScreen)
                {
                    // The tick is set from the real window state each frame, so it also reflects
                    // fullscreen changes made outside the button.
                    optionsFullscreenTick.Image =
                        globalVariables.TexLib["options_screen_setting_tick"];
                }
                else
                {
                    optionsFullscreenTick.Image = null;
                }
            }

            else if (State == SceneState.Profile)
            {
                if (menuFay.IsFadedIn)
                {
                    fayBlinker.Update(gameTime);
                    updateFayAnim(gameTime);
                }
            }

            // The base update runs last, after this scene's state changes for the frame.
            base.Update(gameTime);
        }

        private void createTypeCursor()
        {
            // The cursor is a text sprite showing "-" in the angelina_30 font. Its position and
            // blinking come from updateCursor.
            typeCursor = new Sprite(globalVariables);
            typeCursor.Font = globalVariables.Fonts["angelina_30"];
            typeCursor.Text = "-";
        }

        public void ChangeTo(Game1.GameState nextState)
        {
            // While a fade-out or scene change is under way, later requests are ignored, so the
            // first target chosen wins. Example: pressing F8 and then clicking Story mode during
            // the fade still loads the level editor.
            if (State != SceneState.FadeOut && State != SceneState.ChangeScene)
            {
                nextGameState = nextState;
                FadeOut();
            }
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            // The banner and overlay are drawn first, outside the state check, so they are drawn
            // even in Init.
            zeppelinBanner.Draw(spriteBatch);
            blackOverlay.Draw(spriteBatch);

            // In Init the achievements, help menu and scene elements are not drawn. That state
            // lasts only until the next Update moves it to FadeIn.
            if (State != SceneState.Init)
            {
                achievements.Draw(spriteBatch);
                helpMenu.Draw(spriteBatch);

                base.Draw(spriteBatch);
            }

            // The cursor is drawn last, whichever of the create window or the profile slots it
            // belongs to.
            if (typeCursor != null)
            {
                typeCursor.Draw(spriteBatch);
            }
        }

        /// <summary>
        /// First decides which elements may receive this frame's clicks, then acts on the Clicked
        /// flags of the current state's controls. While the help menu is enabled only its own
        /// elements get mouse events, and hovering on every scene element is cleared each frame so
        /// none stays lit under it. In AddPlayer no element is assigned, and the typed name is
        /// committed by the LeftClick check further down.
        /// </summary>
        protected override void processMouseInput()
        {
            // Help window mouse input is above any scene
            if (!DebugMode)
            {
                if (helpMenu.Enabled)
                {
                    // The help menu's elements get the mouse events and its clicks are processed
                    // here. The scene's own elements get no click assignment while it is enabled.
                    assignMouseEvents(helpMenu.elementList);

                    // mouse only items, because these will hovering weirdly with help menu
                    foreach (Sprite s in elementList)
                    {
                        s.Hovering = false;
                    }

                    helpMenu.ProcessClick();
                }
                else
                {
                    // Dissalow mouse over other scenes when achievements are displayed
                    if (State == SceneState.AddPlayer)
                    {
                    }
                    else if (State == SceneState.Achievements)
                    {
                        // Achievements gets mouse input only while it is in its Show state, so no
                        // clicks reach it while it is in any other state.
                        if (achievements.State == Achievements.AchievementsState.Show)
                        {
                            achievements.ProcessMouseEvents();
                        }
                    }

                    else if (State == SceneState.Profile)
                    {
                        // Assign user input
                        assignLeftClickToVisibleWithTag(elementList, "ProfileWindow");
                    }
                    else if (State == SceneState.Menu)
                    {
                        // Assign user input
                        assignLeftClickToVisibleWithTag(elementList, "Menu");
                    }
                    else if (State == SceneState.Options)
                    {
                        // Assign user input
                        assignLeftClickToVisibleWithTag(elementList, "Options");
                    }
                    else if (State == SceneState.CreatePlayer)
                    {
                        // Assign user input
                        assignLeftClickToVisibleWithTag(elementList, "CreatePlayer");
                    }
                    else if (State == SceneState.LockedInfo)
                    {
                        // Assign user input
                        assignLeftClickToVisibleWithTag(elementList, "Locked");
                    }
                    else
                    {
                        // Any other state, including Layout, FadeIn, the logo states, FadeOut and
                        // ChangeScene, lets every visible element take clicks, whatever its tag.
                        assignLeftClickToVisible(elementList);
                    }
                }
            }

            // Each popup state checks only its own controls. A button from another layer cannot
            // act, even if its Clicked flag were set.
            if (State == SceneState.Options)
            {
                if (optionsHelpButton.Clicked)
                {
                    globalVariables.PlaySound("SFX_BS_button-30_Soundjay");
                    helpMenu.Enable();
                }

                // Closing the options window saves the profile, so volume and fullscreen changes
                // are kept only after OK.
                if (optionsOkButton.Clicked)
                {
                    hideOptions();

                    // Save changes on loggout
                    globalVariables.PlayerProfile.SaveProfile();

                    State = SceneState.Menu;
                    globalVariables.PlaySound("SFX_BS_button-30_Soundjay");
                }

                if (optionsFullscreenButton.Clicked)
                {
                    // When windowed mode is disabled the button plays a different sound and the
                    // fullscreen setting is not changed.
                    if (globalVariables.game.DisableWindowed)
                    {
                        globalVariables.PlaySound("SFX_BS_button-11_SoundJay");
                    }
                    else
                    {
                        globalVariables.PlaySound("SFX_BS_button-30_Soundjay");
                        globalVariables.game.graphics.ToggleFullScreen();
                        // The profile takes the state reported after the toggle rather than a
                        // flipped copy of the old value.
                        globalVariables.PlayerProfile.Fullscreen = globalVariables.game.graphics.IsFullScreen;
                    }
                }

                // Volume sliders
                if (optionsMusicSlider.Dragging)
                {
                    // The slider can travel from the box's left edge to the box's right edge minus
                    // the slider's width, so the knob never sticks out of the box.
                    int lower_limit = optionsMusicSliderBox.X;
                    int upper_limit = optionsMusicSliderBox.X + optionsMusicSliderBox.Width - optionsMusicSlider.Width;

                    // The slider follows the mouse, minus the offset at which it was grabbed, and
                    // is held at its own y so it only slides sideways.
                    Vector2 slider_pos = MousePosition - optionsMusicSlider.DragOffset;
                    
                    slider_pos = new Vector2(
                        slider_pos.X,
                        optionsMusicSlider.Y
                    );
                    
                    if (slider_pos.X < lower_limit)
                    {
                        slider_pos = new Vector2(lower_limit, slider_pos.Y);
                    }
                    if (slider_pos.X > upper_limit)
                    {
                        slider_pos = new Vector2(upper_limit, slider_pos.Y);
                    }

                    optionsMusicSlider.Position = slider_pos;

                    // calculate the volume
                    float chord = 
                        0.12f +
                        Math.Abs(lower_limit - slider_pos.X) / 
                        Math.Abs(lower_limit-upper_limit) * (0.88f);
                    // The far left gives 0.12, which is changed to 0 so the leftmost position is
                    // full silence.
                    if (chord == 0.12f)
                    {
                        chord = 0;
                    }
                    // The track maps to 0.12 to 1.0, and the fourth power turns that into a
                    // volume. Example: a slider at the middle gives 0.12 + 0.5 × 0.88 = 0.56, and
                    // 0.56^4 ≈ 0.098. The right end gives 1.
                    float volume = (float)(Math.Pow(chord, 4f));

                    globalVariables.PlayerProfile.MusicVolume = volume;
                }

                if (optionsSFXSlider.Dragging)
                {
                    // This is raised on every drag frame, so the else branch below can tell when a
                    // drag has just ended.
                    soundSliderDragged = true;

                    int lower_limit = optionsSFXSliderBox.X;
                    int upper_limit = optionsSFXSliderBox.X + optionsSFXSliderBox.Width - optionsSFXSlider.Width;

                    Vector2 slider_pos = MousePosition - optionsSFXSlider.DragOffset;

                    slider_pos = new Vector2(
                        slider_pos.X,
                        optionsSFXSlider.Y
                    );
                    
                    if (slider_pos.X < lower_limit)
                    {
                        slider_pos = new Vector2(lower_limit, slider_pos.Y);
                    }
                    if (slider_pos.X > upper_limit)
                    {
                        slider_pos = new Vector2(upper_limit, slider_pos.Y);
                    }

                    optionsSFXSlider.Position = slider_pos;

                    // calculate the volume
                    float chord =
                        0.12f +
                        Math.Abs(lower_limit - slider_pos.X) /
                        Math.Abs(lower_limit - upper_limit) * (0.88f);
                    if (chord == 0.12f)
                    {
                        chord = 0;
                    }
                    float volume = (float)(Math.Pow(chord, 4f));

                    globalVariables.PlayerProfile.SoundVolume = volume;
                }
                else
                {
                    // Play slider drag a sound
                    if (soundSliderDragged)
                    {
                        // The bell plays once, on the first Options frame after the SFX drag ends,
                        // letting the player hear the new effects volume.
                        soundSliderDragged = false;
                        globalVariables.PlaySound("SFX_BS_cleared_bell");
                    }
                }
            }

            else if (State == SceneState.LockedInfo)
            {
                if (lockedOkButton.Clicked)
                {
                    // Only the Locked layer fades out. The menu underneath was never hidden, so
                    // returning to Menu is enough.
                    fadeOutLayer("Locked", 300);
                    State = SceneState.Menu;
                    globalVariables.PlaySound("SFX_BS_button-30_Soundjay");
                }
            }

            else if (State == SceneState.Menu)
            {
                // Event handlers on visible only click!
                // i.e assign the handler every time under the Update() method.
                if(menuAchievementsButton.Clicked)
                {
                    // The button's hover is cleared by hand because the scene stops assigning
                    // mouse events to menu elements while Achievements is current.
                    achievements.Show();

                    // No mouse over on acievements while achievements.Show()
                    menuAchievementsButton.Hovering = false;

                    State = SceneState.Achievements;
                    globalVariables.PlaySound("SFX_BS_button-30_Soundjay");
                }

                if(menuStoryModeButton.Clicked)
                {
                    // Story mode leaves the scene through the fade. ChangeScene then picks a
                    // cutscene, the world map or the survey end from the profile flags.
                    ChangeTo(Game1.GameState.WorldMap);
                    globalVariables.PlaySound("SFX_BS_button-30_Soundjay");
                }

                if(menuOptionsButton.Clicked)
                {
                    showOptions();
                    State = SceneState.Options;
                    globalVariables.PlaySound("SFX_BS_button-30_Soundjay");
                }

                if(menuExpertModeButton.Clicked)
                {
                    // Expert mode gets its own locked picture. Challenges and endless play share
                    // one, and all three open the same Locked layer.
                    lockedBg.Image = globalVariables.TexLib["main_menu_locked_expert"];
                    fadeInLayer("Locked", 300);
                    State = SceneState.LockedInfo;
                    globalVariables.PlaySound("SFX_BS_button-30_Soundjay");
                }

                if(menuChallengesButton.Clicked)
                {
                    lockedBg.Image = globalVariables.TexLib["main_menu_locked_endl_chal"];
                    fadeInLayer("Locked", 300);
                    State = SceneState.LockedInfo;
                    globalVariables.PlaySound("SFX_BS_button-30_Soundjay");
                }

                if(menuHelpButton.Clicked)
                {
                    globalVariables.PlaySound("SFX_BS_button-30_Soundjay");
                    helpMenu.Enable();
                }

                if(menuEndlessPlayButton.Clicked)
                {
                    lockedBg.Image = globalVariables.TexLib["main_menu_locked_endl_chal"];
                    fadeInLayer("Locked", 300);
                    State = SceneState.LockedInfo;
                    globalVariables.PlaySound("SFX_BS_button-30_Soundjay");
                }

                if(menuChangePlayerButton.Clicked)
                {
                    // Opening the profile window rebuilds the slots first, through
                    // showProfileWindow.
                    showProfileWindow();
                    State = SceneState.Profile;
                    globalVariables.PlaySound("SFX_BS_button-30_Soundjay");
                }

                if(menuQuitButton.Clicked)
                {
                    // Quit exits the game at once, with no fade and no profile save from this
                    // scene.
                    globalVariables.game.Exit();
                }
            }

            else if (State == SceneState.CreatePlayer)
            {
                // Works like pressing Enter in Update: the window closes only if AddPlayer does
                // not throw.
                if (createPlayerOkButton.Clicked)
                {
                    globalVariables.PlaySound("SFX_BS_button-30_Soundjay");

                    bool saveSuccess = true;

                    try
                    {
                        globalVariables.PlayerProfile.AddPlayer(
                            createPlayerNameLabel.Text
                        );
                    }
                    catch (Exception)
                    {
                        saveSuccess = false;
                    }

                    if (saveSuccess == true)
                    {
                        // Fade out and go menu
                        hideCreatePlayerWindow();
                        showMenu();
                        State = SceneState.Menu;
                    }
                }
            }

            else if (State == SceneState.AddPlayer)
            {
                // While typing, a left click anywhere commits the name in the same way Enter does,
                // with errors ignored and a return to Profile.
                if (LeftClick())
                {
                    globalVariables.PlaySound("SFX_BS_button-30_Soundjay");
                    string playerName = "";

                    if (addPlayerSlot == 2)
                    {
                        playerName = profileWindowSlot2.Text;
                    }
                    if (addPlayerSlot == 3)
                    {
                        playerName = profileWindowSlot3.Text;
                    }
                    if (addPlayerSlot == 4)
                    {
                        playerName = profileWindowSlot4.Text;
                    }
                    if (addPlayerSlot == 5)
                    {
                        playerName = profileWindowSlot5.Text;
                    }

                    // Catch exception possibility
                    try
                    {
                        globalVariables.PlayerProfile.AddPlayer(
                            playerName
                        );
                    }
                    catch (Exception)
                    {
                    }

                    typeCursor = null;
                    updateProfileWindow();
                    State = SceneState.Profile;
                }
            }

            else if (State == SceneState.Profile)
            {
                // The menu label is refreshed here because slot clicks may have changed the
                // current player while the window was open.
                if (profileWindowOkButton.Clicked)
                {
                    // Change player name in menu
                    menuPlayerNameLabel.Text = globalVariables.PlayerProfile.PlayerName;

                    // Show menu
                    hideProfileWindow();
                    State = SceneState.Menu;
                    globalVariables.PlaySound("SFX_BS_button-30_Soundjay");
                }

                // Delete profile
                if (profileWindowDeleteButton.Clicked)
                {
                    // The current player is deleted only while more than one profile exists, so at
                    // least one always remains. The click sound plays either way.
                    if (globalVariables.PlayerProfile.GetProfileNames().Count > 1)
                    {
                        globalVariables.PlayerProfile.DeleteCurrentPlayer();
                        updateProfileWindow();
                    }
                    globalVariables.PlaySound("SFX_BS_button-30_Soundjay");
                }

                // Select profile slots
                if (profileWindowSlot1.Clicked)
                {
                    // A slot reading emptySlotText becomes an input box: it gets the filled
                    // texture, no hover and empty text, and the state switches to AddPlayer. Any
                    // other slot makes its name the current player and redraws the highlights.
                    globalVariables.PlaySound("SFX_BS_button-30_Soundjay");
                    if (profileWindowSlot1.Text == emptySlotText)
                    {
                        // show profile input box
                        profileWindowSlot1.Image =
                            globalVariables.TexLib["change_player_player_slot"];
                        profileWindowSlot1.HoverImage = null;
                        profileWindowSlot1.Text = "";

                        addPlayerSlot = 1;
                        createTypeCursor();

                        State = SceneState.AddPlayer;
                    }
                    else
                    {
                        // change player
                        globalVariables.PlayerProfile.SetCurrentPlayer(profileWindowSlot1.Text);
                        updateProfileWindow();
                    }
                }
                if (profileWindowSlot2.Clicked)
                {
                    globalVariables.PlaySound("SFX_BS_button-30_Soundjay");
                    if (profileWindowSlot2.Text == emptySlotText)
                    {
                        // show profile input box
                        profileWindowSlot2.Image =
                            globalVariables.TexLib["change_player_player_slot"];
                        profileWindowSlot2.HoverImage = null;
                        profileWindowSlot2.Text = "";

                        addPlayerSlot = 2;
                        createTypeCursor();

                        State = SceneState.AddPlayer;
                    }
                    else
                    {
                        // change player
                        globalVariables.PlayerProfile.SetCurrentPlayer(profileWindowSlot2.Text);
                        updateProfileWindow();
                    }
                }
                if (profileWindowSlot3.Clicked)
                {
                    globalVariables.PlaySound("SFX_BS_button-30_Soundjay");
                    if (profileWindowSlot3.Text == emptySlotText)
                    {
                        // show profile input box
                        profileWindowSlot3.Image =
                            globalVariables.TexLib["change_player_player_slot"];
                        profileWindowSlot3.HoverImage = null;
                        profileWindowSlot3.Text = "";

                        addPlayerSlot = 3;
                        createTypeCursor();

                        State = SceneState.AddPlayer;
                    }
                    else
                    {
                        // change player
                        globalVariables.PlayerProfile.SetCurrentPlayer(profileWindowSlot3.Text);
                        updateProfileWindow();
                    }
                }
                if (profileWindowSlot4.Clicked)
                {
                    globalVariables.PlaySound("SFX_BS_button-30_Soundjay");
                    if (profileWindowSlot4.Text == emptySlotText)
                    {
                        // show profile input box
                        profileWindowSlot4.Image =
                            globalVariables.TexLib["change_player_player_slot"];
                        profileWindowSlot4.HoverImage = null;
                        profileWindowSlot4.Text = "";

                        addPlayerSlot = 4;
                        createTypeCursor();

                        State = SceneState.AddPlayer;
                    }
                    else
                    {
                        // change player
                        globalVariables.PlayerProfile.SetCurrentPlayer(profileWindowSlot4.Text);
                        updateProfileWindow();
                    }
                }
                if (profileWindowSlot5.Clicked)
                {
                    globalVariables.PlaySound("SFX_BS_button-30_Soundjay");
                    if (profileWindowSlot5.Text == emptySlotText)
                    {
                        // show profile input box
                        profileWindowSlot5.Image =
                            globalVariables.TexLib["change_player_player_slot"];
                        profileWindowSlot5.HoverImage = null;
                        profileWindowSlot5.Text = "";

                        addPlayerSlot = 5;
                        createTypeCursor();

                        State = SceneState.AddPlayer;
                    }
                    else
                    {
                        // change player
                        globalVariables.PlayerProfile.SetCurrentPlayer(profileWindowSlot5.Text);
                        updateProfileWindow();
                    }
                }
            }


            // The base mouse processing runs after this scene has handled its clicks.
            base.processMouseInput();
        }

        /// <summary>
        /// F8, F9 and F10 open the level, item and window editors through ChangeTo, so they fade
        /// out like any other exit and are ignored while a change is already under way.
        /// </summary>
        protected override void processKeyboardInput()
        {
            if (KeyPressed(Keys.F8)) ChangeTo(Game1.GameState.LevelEditor);
            if (KeyPressed(Keys.F9)) ChangeTo(Game1.GameState.ItemEditor);
            if (KeyPressed(Keys.F10)) ChangeTo(Game1.GameState.WindowEditor);
            base.processKeyboardInput();
        }
    }
}
