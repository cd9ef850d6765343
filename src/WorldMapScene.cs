/*
 * Runs the world map screen. It caches the map's textures and animations, binds the laid-out
 * sprites to fields, and drives a state machine in Update: fade the map in, optionally reveal the
 * next unlocked level button, let the player pick a level, then fade out to the chosen scene.
 * Level buttons live in levelButtons in play order, and their visibility, set from the player
 * profile by initLevelButtons, is what the reveal, selection and wrap-around logic all read. The
 * selected button positions the bouncing arrow, fills the label and banners, and sets the target
 * of the zeppelin, which picks one of eight directional animations from its heading. Mouse input
 * is acted on only in the Scene state, and ChangeTo is the only route out: it stores the
 * destination in nextGameState and then covers the screen with the black overlay.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace ABakingSuccess
{
    /// <summary>
    /// Each Update advances the state machine and the ambient animation (clouds, stone blinks,
    /// zeppelin). Draw paints only the black overlay while State is Init, so the map never shows
    /// before initLevelButtons has set which buttons are visible.
    /// </summary>
    public class WorldMapScene : Scene
    {
        /// <summary>
        /// Current step of the map's flow (see SceneState). The constructor and Restart set it to
        /// Init; Init(true) sets Layout, which also stops the ambient animation in Update.
        /// </summary>
        private SceneState State;
        /// <summary>
        /// Fixed bob period in milliseconds. updateZeppelin resets its countdown to this value
        /// divided by 8, so after the first wait the bob moves one pixel every 125 ms.
        /// </summary>
        private int zeppelinTimer = 1000;
        /// <summary>
        /// Countdown to the next one-pixel bob step. It starts at the full 1000 ms, so the first
        /// step waits a second; later steps reload it with 125.
        /// </summary>
        private int r_zeppelinTimer = 1000;
        /// <summary>
        /// Bob direction: true adds 1 to zeppelinOffset.Y on each step, false subtracts 1.
        /// updateZeppelin flips it after every fourth step.
        /// </summary>
        private bool zeppelinRise = true;

        /// <summary>
        /// Full-screen fade sprite built in code instead of loaded with the layout, so it is not in
        /// elementList; Update and Draw call it directly. Calling FadeOut on it uncovers the map on
        /// entry, and calling FadeIn covers the map before a scene change.
        /// </summary>
        private Sprite blackOverlay;
        /// <summary>
        /// Destination stored by ChangeTo and read in the ChangeScene state, once the overlay fully
        /// covers the screen.
        /// </summary>
        private Game1.GameState nextGameState;
        #region World Map Sprites

        // Background
        private Sprite sky;
        /// <summary>
        /// This field and the other sprite fields in this region are filled by bindSprites from
        /// elementList by matching VariableName. A field stays null, or keeps the sprite from an
        /// earlier binding, if no element carries that name.
        /// </summary>
        private Sprite land;

        // UI elements
        private Sprite startButton;
        private Sprite mainMenuButton;
        private Sprite achievementsButton;
        private Sprite previousArrow;
        private Sprite nextArrow;
        private Sprite levelBox;
        private Sprite uiBar;
        private Sprite level1;
        private Sprite level2;
        private Sprite levelLabel;
        private Sprite levelArrow;
        private Sprite level3;
        private Sprite levelDescription;
        private Sprite zeppelin;
        private Sprite zeppelinPos;
        private Sprite animBoat;
        private Sprite animBoat2;
        private Sprite animBoat3;
        private Sprite animBuoy;
        private Sprite animBuoy2;
        private Sprite animHeartSmoke;
        private Sprite animDesertSmoke;
        private Sprite animFlag;
        private Sprite animFlag2;
        private Sprite animMountainSmoke;
        private Sprite animStoneBlink2;
        private Sprite animStoneBlink4;
        private Sprite animStoneBlink3;
        private Sprite animStoneBlink1; 
        private Sprite landBanner;
        private Sprite levelStatusBanner;
        private Sprite bakeryFundBanner;
        private Sprite bakeryFundBannerText;

        /// <summary>
        /// false while the level arrow travels up toward a point 10 pixels above levelArrowPos,
        /// true while it travels back down. updateSelectedLevel resets it to false on every new
        /// selection.
        /// </summary>
        private bool arrowFlip;
        /// <summary>
        /// Button whose level the Start button launches. The highlight, arrow position, label,
        /// banners and zeppelin target all follow it. The Init state sets it to the last visible
        /// button, and the arrows, clicks and a level reveal change it later.
        /// </summary>
        private Sprite selectedLevelButton; 
        /// <summary>
        /// Button being faded in during the RevealLevel state. It is set in FadeIn and cleared once
        /// its profile entry has been opened.
        /// </summary>
        private Sprite revealButton;
        /// <summary>
        /// Rest position of the level arrow, centred above the selected button. The arrow bounces
        /// between here and 10 pixels higher, and the zeppelin target is derived from it.
        /// </summary>
        private Vector2 levelArrowPos;
        /// <summary>
        /// Last heading from the zeppelin to its target, in degrees from 0 to under 360;
        /// updateZeppelin maps it to a view animation.
        /// </summary>
        private float testValue;
        /// <summary>
        /// All map buttons in play order: two bakery levels, a storage level, two bakery levels, a
        /// mechanic level, repeated twelve times, then level49 and level50, for 74 entries. The
        /// previous/next navigation and the reveal logic depend on this order.
        /// </summary>
        private List<Sprite> levelButtons;

        /// <summary>
        /// Bob displacement added to zeppelinPos when the visible zeppelin is placed; only Y ever
        /// changes, between 0 and 4.
        /// </summary>
        private Vector2 zeppelinOffset;
        /// <summary>
        /// Point zeppelinPos moves toward this frame. It equals zeppelinPos itself when the arrow
        /// or level1 is hidden, so the zeppelin stays put.
        /// </summary>
        private Vector2 zeppelinTarget;
        /// <summary>
        /// Bob steps taken since the last change of direction; reaching 4 resets it to 0 and flips
        /// zeppelinRise.
        /// </summary>
        private int zeppelinRiseCount;

        #endregion
        /// <summary>
        /// Achievements overlay. While its state is Show it takes all mouse input, and the
        /// Achievements scene state waits for it to become inactive. Restart replaces it with a
        /// fresh instance.
        /// </summary>
        private Achievements achievements ;

        /// <summary>
        /// Time left before the next random stone-head blink; Update counts it down each frame
        /// outside Layout.
        /// </summary>
        private TimeSpan stoneHeadBlinkCooldown;
        /// <summary>
        /// Looping ambient track. It is started once in Init (guarded by null), then stopped and
        /// cleared in ChangeScene so the next scene does not hear it.
        /// </summary>
        private SoundEffectInstance ambientSound;

        /// <summary>
        /// Builds the scene from the elements present at construction. Caching runs first so that
        /// bindSprites and every later TexLib lookup by name find the assets, then the button list
        /// is built and scaled. The state is left at Init, so the first Update does the
        /// profile-driven setup.
        /// </summary>
        public WorldMapScene(Global globalVariables)
            : base(globalVariables, "WorldMapScene")
        {
            zeppelinOffset = Vector2.Zero;
            selectedLevelButton = null;
            levelButtons = new List<Sprite>();

            // Textures and animations must be in the shared TexLib before any code reads them by
            // name, including initLevelButtons and the highlight lookups.
            CacheTextures();
            CacheAnimations();

            // Order matters here: createLevelButtonList reads the bound elementList, and
            // scaleLevelButtonsByPosition walks the list it builds.
            bindSprites();
            createLevelButtonList();
            scaleLevelButtonsByPosition();

            // PixelPerfect is off and Selectable is false, so the overlay never takes clicks. It
            // starts visible at Z 0 so the map is covered until the Init state fades it.
            blackOverlay = new Sprite(globalVariables);
            blackOverlay.PixelPerfect = false;
            blackOverlay.VariableName = "blackOverlay";
            blackOverlay.Image = globalVariables.TexLib.blackOverlay;
            blackOverlay.Position = new Vector2(0, 0);
            blackOverlay.Z = 0;
            blackOverlay.Visible = true;
            blackOverlay.Selectable = false;

            achievements = new Achievements(globalVariables, this);
            // The first stone blink comes two seconds after construction; later gaps are random,
            // set in Update.
            stoneHeadBlinkCooldown = new TimeSpan(0, 0, 2);

            levelArrowPos = Vector2.Zero;

            State = SceneState.Init;
        }

        /// <summary>
        /// Loads each map and achievement texture through ResMan once into the shared TexLib. The
        /// Contains check before every Add keeps a second WorldMapScene, or a scene that already
        /// loaded the same name, from adding a duplicate key.
        /// </summary>
        private void CacheTextures()
        {
            if (!globalVariables.TexLib.Contains("ach_bg"))
            {
                globalVariables.TexLib.Add("ach_bg", globalVariables.ResMan.LoadTexture("ach_bg"));
            }
            if (!globalVariables.TexLib.Contains("ach_done_btn"))
            {
                globalVariables.TexLib.Add("ach_done_btn", globalVariables.ResMan.LoadTexture("ach_done_btn"));
            }
            if (!globalVariables.TexLib.Contains("ach_prize_adventurer"))
            {
                globalVariables.TexLib.Add("ach_prize_adventurer", globalVariables.ResMan.LoadTexture("ach_prize_adventurer"));
            }
            if (!globalVariables.TexLib.Contains("ach_prize_baker"))
            {
                globalVariables.TexLib.Add("ach_prize_baker", globalVariables.ResMan.LoadTexture("ach_prize_baker"));
            }
            if (!globalVariables.TexLib.Contains("ach_prize_challenger"))
            {
                globalVariables.TexLib.Add("ach_prize_challenger", globalVariables.ResMan.LoadTexture("ach_prize_challenger"));
            }
            if (!globalVariables.TexLib.Contains("ach_prize_enduring"))
            {
                globalVariables.TexLib.Add("ach_prize_enduring", globalVariables.ResMan.LoadTexture("ach_prize_enduring"));
            }
            if (!globalVariables.TexLib.Contains("ach_prize_everlasting"))
            {
                globalVariables.TexLib.Add("ach_prize_everlasting", globalVariables.ResMan.LoadTexture("ach_prize_everlasting"));
            }
            if (!globalVariables.TexLib.Contains("ach_prize_explorer"))
            {
                globalVariables.TexLib.Add("ach_prize_explorer", globalVariables.ResMan.LoadTexture("ach_prize_explorer"));
            }
            if (!globalVariables.TexLib.Contains("ach_prize_globetrotter"))
            {
                globalVariables.TexLib.Add("ach_prize_globetrotter", globalVariables.ResMan.LoadTexture("ach_prize_globetrotter"));
            }
            if (!globalVariables.TexLib.Contains("ach_prize_patissier"))
            {
                globalVariables.TexLib.Add("ach_prize_patissier", globalVariables.ResMan.LoadTexture("ach_prize_patissier"));
            }
            if (!globalVariables.TexLib.Contains("ach_prize_traveler"))
            {
                globalVariables.TexLib.Add("ach_prize_traveler", globalVariables.ResMan.LoadTexture("ach_prize_traveler"));
            }
            if (!globalVariables.TexLib.Contains("ach_prize_victorious"))
            {
                globalVariables.TexLib.Add("ach_prize_victorious", globalVariables.ResMan.LoadTexture("ach_prize_victorious"));
            }
            if (!globalVariables.TexLib.Contains("wm_banner_desert"))
            {
                globalVariables.TexLib.Add("wm_banner_desert", globalVariables.ResMan.LoadTexture("wm_banner_desert"));
            }
            if (!globalVariables.TexLib.Contains("wm_banner_forest"))
            {
                globalVariables.TexLib.Add("wm_banner_forest", globalVariables.ResMan.LoadTexture("wm_banner_forest"));
            }
            if (!globalVariables.TexLib.Contains("wm_banner_mountain"))
            {
                globalVariables.TexLib.Add("wm_banner_mountain", globalVariables.ResMan.LoadTexture("wm_banner_mountain"));
            }
            if (!globalVariables.TexLib.Contains("wm_banner_water"))
            {
                globalVariables.TexLib.Add("wm_banner_water", globalVariables.ResMan.LoadTexture("wm_banner_water"));
            }
            if (!globalVariables.TexLib.Contains("wm_banner_winter"))
            {
                globalVariables.TexLib.Add("wm_banner_winter", globalVariables.ResMan.LoadTexture("wm_banner_winter"));
            }

            if (!globalVariables.TexLib.Contains("wm_status_cleared"))
            {
                globalVariables.TexLib.Add("wm_status_cleared", globalVariables.ResMan.LoadTexture("wm_status_cleared"));
            }
            if (!globalVariables.TexLib.Contains("wm_status_engineroom"))
            {
                globalVariables.TexLib.Add("wm_status_engineroom", globalVariables.ResMan.LoadTexture("wm_status_engineroom"));
            }
            if (!globalVariables.TexLib.Contains("wm_status_failed"))
            {
                globalVariables.TexLib.Add("wm_status_failed", globalVariables.ResMan.LoadTexture("wm_status_failed"));
            }
            if (!globalVariables.TexLib.Contains("wm_status_opened"))
            {
                globalVariables.TexLib.Add("wm_status_opened", globalVariables.ResMan.LoadTexture("wm_status_opened"));
            }
            if (!globalVariables.TexLib.Contains("wm_status_pantry"))
            {
                globalVariables.TexLib.Add("wm_status_pantry", globalVariables.ResMan.LoadTexture("wm_status_pantry"));
            }
            if (!globalVariables.TexLib.Contains("wm_status_perfect"))
            {
                globalVariables.TexLib.Add("wm_status_perfect", globalVariables.ResMan.LoadTexture("wm_status_perfect"));
            }

            if (!globalVariables.TexLib.Contains("world_map_bakery_funds"))
            {
                globalVariables.TexLib.Add("world_map_bakery_funds", globalVariables.ResMan.LoadTexture("world_map_bakery_funds"));
            }
            if (!globalVariables.TexLib.Contains("world_map_bg_land"))
            {
                globalVariables.TexLib.Add("world_map_bg_land", globalVariables.ResMan.LoadTexture("world_map_bg_land"));
            }
            if (!globalVariables.TexLib.Contains("world_map_bg_sky"))
            {
                globalVariables.TexLib.Add("world_map_bg_sky", globalVariables.ResMan.LoadTexture("world_map_bg_sky"));
            }
            if (!globalVariables.TexLib.Contains("world_map_cloud_01"))
            {
                globalVariables.TexLib.Add("world_map_cloud_01", globalVariables.ResMan.LoadTexture("world_map_cloud_01"));
            }
            if (!globalVariables.TexLib.Contains("world_map_cloud_02"))
            {
                globalVariables.TexLib.Add("world_map_cloud_02", globalVariables.ResMan.LoadTexture("world_map_cloud_02"));
            }
            if (!globalVariables.TexLib.Contains("world_map_cloud_03"))
            {
                globalVariables.TexLib.Add("world_map_cloud_03", globalVariables.ResMan.LoadTexture("world_map_cloud_03"));
            }

            if (!globalVariables.TexLib.Contains("world_map_level_expert"))
            {
                globalVariables.TexLib.Add("world_map_level_expert", globalVariables.ResMan.LoadTexture("world_map_level_expert"));
            }
            if (!globalVariables.TexLib.Contains("world_map_level_expert_hl"))
            {
                globalVariables.TexLib.Add("world_map_level_expert_hl", globalVariables.ResMan.LoadTexture("world_map_level_expert_hl"));
            }
            if (!globalVariables.TexLib.Contains("world_map_level_mechanic"))
            {
                globalVariables.TexLib.Add("world_map_level_mechanic", globalVariables.ResMan.LoadTexture("world_map_level_mechanic"));
            }
            if (!globalVariables.TexLib.Contains("world_map_level_mechanic_hl"))
            {
                globalVariables.TexLib.Add("world_map_level_mechanic_hl", globalVariables.ResMan.LoadTexture("world_map_level_mechanic_hl"));
            }
            if (!globalVariables.TexLib.Contains("world_map_level_ok"))
            {
                globalVariables.TexLib.Add("world_map_level_ok", globalVariables.ResMan.LoadTexture("world_map_level_ok"));
            }
            if (!globalVariables.TexLib.Contains("world_map_level_ok_hl"))
            {
                globalVariables.TexLib.Add("world_map_level_ok_hl", globalVariables.ResMan.LoadTexture("world_map_level_ok_hl"));
            }
            if (!globalVariables.TexLib.Contains("world_map_level_open"))
            {
                globalVariables.TexLib.Add("world_map_level_open", globalVariables.ResMan.LoadTexture("world_map_level_open"));
            }
            if (!globalVariables.TexLib.Contains("world_map_level_open_hl"))
            {
                globalVariables.TexLib.Add("world_map_level_open_hl", globalVariables.ResMan.LoadTexture("world_map_level_open_hl"));
            }
            if (!globalVariables.TexLib.Contains("world_map_level_storage"))
            {
                globalVariables.TexLib.Add("world_map_level_storage", globalVariables.ResMan.LoadTexture("world_map_level_storage"));
            }
            if (!globalVariables.TexLib.Contains("world_map_level_storage_hl"))
            {
                globalVariables.TexLib.Add("world_map_level_storage_hl", globalVariables.ResMan.LoadTexture("world_map_level_storage_hl"));
            }
            if (!globalVariables.TexLib.Contains("world_map_ui_achievements_btn_hl"))
            {
                globalVariables.TexLib.Add("world_map_ui_achievements_btn_hl", globalVariables.ResMan.LoadTexture("world_map_ui_achievements_btn_hl"));
            }
            if (!globalVariables.TexLib.Contains("world_map_ui_arrow_left_hl"))
            {
                globalVariables.TexLib.Add("world_map_ui_arrow_left_hl", globalVariables.ResMan.LoadTexture("world_map_ui_arrow_left_hl"));
            }
            if (!globalVariables.TexLib.Contains("world_map_ui_arrow_right_hl"))
            {
                globalVariables.TexLib.Add("world_map_ui_arrow_right_hl", globalVariables.ResMan.LoadTexture("world_map_ui_arrow_right_hl"));
            }
            if (!globalVariables.TexLib.Contains("world_map_ui_level_arrow"))
            {
                globalVariables.TexLib.Add("world_map_ui_level_arrow", globalVariables.ResMan.LoadTexture("world_map_ui_level_arrow"));
            }
            if (!globalVariables.TexLib.Contains("world_map_ui_menu_btn_hl"))
            {
                globalVariables.TexLib.Add("world_map_ui_menu_btn_hl", globalVariables.ResMan.LoadTexture("world_map_ui_menu_btn_hl"));
            }
            if (!globalVariables.TexLib.Contains("world_map_ui_panel"))
            {
                globalVariables.TexLib.Add("world_map_ui_panel", globalVariables.ResMan.LoadTexture("world_map_ui_panel"));
            }
            if (!globalVariables.TexLib.Contains("world_map_ui_platform"))
            {
                globalVariables.TexLib.Add("world_map_ui_platform", globalVariables.ResMan.LoadTexture("world_map_ui_platform"));
            }
            if (!globalVariables.TexLib.Contains("world_map_ui_start_btn_hl"))
            {
                globalVariables.TexLib.Add("world_map_ui_start_btn_hl", globalVariables.ResMan.LoadTexture("world_map_ui_start_btn_hl"));
            }
        }

        /// <summary>
        /// Same once-only caching for animations. The first group checks ContainsAnimation; the
        /// eight zeppelin views check for a null GetAnimation instead. Both skip the load when the
        /// name is already present.
        /// </summary>
        private void CacheAnimations()
        {
            if (!globalVariables.TexLib.ContainsAnimation("wm_anim_achievement"))
            {
                globalVariables.TexLib.Add("wm_anim_achievement", globalVariables.ResMan.LoadAnimation("wm_anim_achievement"));
            }
            if (!globalVariables.TexLib.ContainsAnimation("wm_anim_boat_01"))
            {
                globalVariables.TexLib.Add("wm_anim_boat_01", globalVariables.ResMan.LoadAnimation("wm_anim_boat_01"));
            }
            if (!globalVariables.TexLib.ContainsAnimation("wm_anim_boat_02"))
            {
                globalVariables.TexLib.Add("wm_anim_boat_02", globalVariables.ResMan.LoadAnimation("wm_anim_boat_02"));
            }
            if (!globalVariables.TexLib.ContainsAnimation("wm_anim_boat_03"))
            {
                globalVariables.TexLib.Add("wm_anim_boat_03", globalVariables.ResMan.LoadAnimation("wm_anim_boat_03"));
            }
            if (!globalVariables.TexLib.ContainsAnimation("wm_anim_buoy_01"))
            {
                globalVariables.TexLib.Add("wm_anim_buoy_01", globalVariables.ResMan.LoadAnimation("wm_anim_buoy_01"));
            }
            if (!globalVariables.TexLib.ContainsAnimation("wm_anim_buoy_02"))
            {
                globalVariables.TexLib.Add("wm_anim_buoy_02", globalVariables.ResMan.LoadAnimation("wm_anim_buoy_02"));
            }
            if (!globalVariables.TexLib.ContainsAnimation("wm_anim_chimney"))
            {
                globalVariables.TexLib.Add("wm_anim_chimney", globalVariables.ResMan.LoadAnimation("wm_anim_chimney"));
            }
            if (!globalVariables.TexLib.ContainsAnimation("wm_anim_desert_smoke"))
            {
                globalVariables.TexLib.Add("wm_anim_desert_smoke", globalVariables.ResMan.LoadAnimation("wm_anim_desert_smoke"));
            }
            if (!globalVariables.TexLib.ContainsAnimation("wm_anim_flag_01"))
            {
                globalVariables.TexLib.Add("wm_anim_flag_01", globalVariables.ResMan.LoadAnimation("wm_anim_flag_01"));
            }
            if (!globalVariables.TexLib.ContainsAnimation("wm_anim_flag_02"))
            {
                globalVariables.TexLib.Add("wm_anim_flag_02", globalVariables.ResMan.LoadAnimation("wm_anim_flag_02"));
            }
            if (!globalVariables.TexLib.ContainsAnimation("wm_anim_mountain_smoke"))
            {
                globalVariables.TexLib.Add("wm_anim_mountain_smoke", globalVariables.ResMan.LoadAnimation("wm_anim_mountain_smoke"));
            }
            if (!globalVariables.TexLib.ContainsAnimation("wm_anim_sea"))
            {
                globalVariables.TexLib.Add("wm_anim_sea", globalVariables.ResMan.LoadAnimation("wm_anim_sea"));
            }
            if (!globalVariables.TexLib.ContainsAnimation("wm_anim_stone_blink_01"))
            {
                globalVariables.TexLib.Add("wm_anim_stone_blink_01", globalVariables.ResMan.LoadAnimation("wm_anim_stone_blink_01"));
            }
            if (!globalVariables.TexLib.ContainsAnimation("wm_anim_stone_blink_02"))
            {
                globalVariables.TexLib.Add("wm_anim_stone_blink_02", globalVariables.ResMan.LoadAnimation("wm_anim_stone_blink_02"));
            }
            if (!globalVariables.TexLib.ContainsAnimation("wm_anim_stone_blink_03"))
            {
                globalVariables.TexLib.Add("wm_anim_stone_blink_03", globalVariables.ResMan.LoadAnimation("wm_anim_stone_blink_03"));
            }
            if (!globalVariables.TexLib.ContainsAnimation("wm_anim_stone_blink_04"))
            {
                globalVariables.TexLib.Add("wm_anim_stone_blink_04", globalVariables.ResMan.LoadAnimation("wm_anim_stone_blink_04"));
            }

            // These eight views are the ones setZeppelinAnimation chooses between by number, so
            // each of zeppelin_view_1 to zeppelin_view_8 must be present.
            if (globalVariables.TexLib.GetAnimation("zeppelin_view_1") == null)
            {
                globalVariables.TexLib.Add("zeppelin_view_1", globalVariables.ResMan.LoadAnimation("zeppelin_view_1"));
            }

            if (globalVariables.TexLib.GetAnimation("zeppelin_view_2") == null)
            {
                globalVariables.TexLib.Add("zeppelin_view_2", globalVariables.ResMan.LoadAnimation("zeppelin_view_2"));
            }

            if (globalVariables.TexLib.GetAnimation("zeppelin_view_3") == null)
            {
                globalVariables.TexLib.Add("zeppelin_view_3", globalVariables.ResMan.LoadAnimation("zeppelin_view_3"));
            }

            if (globalVariables.TexLib.GetAnimation("zeppelin_view_4") == null)
            {
                globalVariables.TexLib.Add("zeppelin_view_4", globalVariables.ResMan.LoadAnimation("zeppelin_view_4"));
            }

            if (globalVariables.TexLib.GetAnimation("zeppelin_view_5") == null)
            {
                globalVariables.TexLib.Add("zeppelin_view_5", globalVariables.ResMan.LoadAnimation("zeppelin_view_5"));
            }

            if (globalVariables.TexLib.GetAnimation("zeppelin_view_6") == null)
            {
                globalVariables.TexLib.Add("zeppelin_view_6", globalVariables.ResMan.LoadAnimation("zeppelin_view_6"));
            }

            if (globalVariables.TexLib.GetAnimation("zeppelin_view_7") == null)
            {
                globalVariables.TexLib.Add("zeppelin_view_7", globalVariables.ResMan.LoadAnimation("zeppelin_view_7"));
            }

            if (globalVariables.TexLib.GetAnimation("zeppelin_view_8") == null)
            {
                globalVariables.TexLib.Add("zeppelin_view_8", globalVariables.ResMan.LoadAnimation("zeppelin_view_8"));
            }
        }

        /// <summary>
        /// Rebuilds the scene from its XML layout. It clears elementList so that reloading does not
        /// duplicate sprites, rebinds the fields, rebuilds and rescales levelButtons, then picks
        /// Layout or Init as the next state.
        /// </summary>
        void Init(bool enterLayout)
        {
            elementList.Clear();
            loadSpritesFromXML(sceneName);
            bindSprites();
            createLevelButtonList();
            scaleLevelButtonsByPosition();
            if (DebugMode == true)
            {
                DebugMode = false;
                DebugMode = true;
            }
            // With enterLayout true the scene sits in Layout, where Update skips the blinks,
            // clouds, zeppelin and arrow. Otherwise debug mode is turned off and the normal Init
            // setup runs on the next Update.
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
        /// Looks up each button by name in a fixed order. A name missing from the layout adds a
        /// null entry, because getSprite returns null rather than skipping. Example: index 2 is
        /// storage1 and index 5 is mechanic1, so a storage or mechanic button always sits between
        /// two pairs of bakery buttons.
        /// </summary>
        private void createLevelButtonList()
        {
            levelButtons.Clear();
            levelButtons.Add(getSprite("level1"));
            levelButtons.Add(getSprite("level2"));
            levelButtons.Add(getSprite("storage1"));
            levelButtons.Add(getSprite("level3"));
            levelButtons.Add(getSprite("level4"));
            levelButtons.Add(getSprite("mechanic1"));

            levelButtons.Add(getSprite("level5"));
            levelButtons.Add(getSprite("level6"));
            levelButtons.Add(getSprite("storage2"));
            levelButtons.Add(getSprite("level7"));
            levelButtons.Add(getSprite("level8"));
            levelButtons.Add(getSprite("mechanic2"));

            levelButtons.Add(getSprite("level9"));
            levelButtons.Add(getSprite("level10"));
            levelButtons.Add(getSprite("storage3"));
            levelButtons.Add(getSprite("level11"));
            levelButtons.Add(getSprite("level12"));
            levelButtons.Add(getSprite("mechanic3"));

            levelButtons.Add(getSprite("level13"));
            levelButtons.Add(getSprite("level14"));
            levelButtons.Add(getSprite("storage4"));
            levelButtons.Add(getSprite("level15"));
            levelButtons.Add(getSprite("level16"));
            levelButtons.Add(getSprite("mechanic4"));

            levelButtons.Add(getSprite("level17"));
            levelButtons.Add(getSprite("level18"));
            levelButtons.Add(getSprite("storage5"));
            levelButtons.Add(getSprite("level19"));
            levelButtons.Add(getSprite("level20"));
            levelButtons.Add(getSprite("mechanic5"));

            levelButtons.Add(getSprite("level21"));
            levelButtons.Add(getSprite("level22"));
            levelButtons.Add(getSprite("storage6"));
            levelButtons.Add(getSprite("level23"));
            levelButtons.Add(getSprite("level24"));
            levelButtons.Add(getSprite("mechanic6"));

            levelButtons.Add(getSprite("level25"));
            levelButtons.Add(getSprite("level26"));
            levelButtons.Add(getSprite("storage7"));
            levelButtons.Add(getSprite("level27"));
            levelButtons.Add(getSprite("level28"));
            levelButtons.Add(getSprite("mechanic7"));

            levelButtons.Add(getSprite("level29"));
            levelButtons.Add(getSprite("level30"));
            levelButtons.Add(getSprite("storage8"));
            levelButtons.Add(getSprite("level31"));
            levelButtons.Add(getSprite("level32"));
            levelButtons.Add(getSprite("mechanic8"));

            levelButtons.Add(getSprite("level33"));
            levelButtons.Add(getSprite("level34"));
            levelButtons.Add(getSprite("storage9"));
            levelButtons.Add(getSprite("level35"));
            levelButtons.Add(getSprite("level36"));
            levelButtons.Add(getSprite("mechanic9"));

            levelButtons.Add(getSprite("level37"));
            levelButtons.Add(getSprite("level38"));
            levelButtons.Add(getSprite("storage10"));
            levelButtons.Add(getSprite("level39"));
            levelButtons.Add(getSprite("level40"));
            levelButtons.Add(getSprite("mechanic10"));

            levelButtons.Add(getSprite("level41"));
            levelButtons.Add(getSprite("level42"));
            levelButtons.Add(getSprite("storage11"));
            levelButtons.Add(getSprite("level43"));
            levelButtons.Add(getSprite("level44"));
            levelButtons.Add(getSprite("mechanic11"));

            levelButtons.Add(getSprite("level45"));
            levelButtons.Add(getSprite("level46"));
            levelButtons.Add(getSprite("storage12"));
            levelButtons.Add(getSprite("level47"));
            levelButtons.Add(getSprite("level48"));
            levelButtons.Add(getSprite("mechanic12"));

            levelButtons.Add(getSprite("level49"));
            levelButtons.Add(getSprite("level50"));
        }

        /// <summary>
        /// Reloads the layout and returns to Init, clears the bob offset and replaces the
        /// achievements overlay before the base restart runs.
        /// </summary>
        public override void Restart()
        {
            Init(false);
            zeppelinOffset = Vector2.Zero;
            achievements = new Achievements(globalVariables, this);
            base.Restart();
        }

        /// <summary>
        /// Starts covering the screen: the overlay is fed FadeIn over 500, and the FadeOut state
        /// then waits for IsFadedIn before switching to ChangeScene. Callers normally go through
        /// ChangeTo, which also records the destination.
        /// </summary>
        public void FadeOut()
        {
            blackOverlay.Visible = false;
            blackOverlay.Z = 0;
            blackOverlay.FadeIn(500);
            State = SceneState.FadeOut;
        }

        #region Support Functions

        /// <summary>
        /// Linear search of elementList by VariableName. Returns the first match, or null when no
        /// element has that name.
        /// </summary>
        private Sprite getSprite(string variableName)
        {
            Sprite sprite = null;
            foreach (Sprite spr in elementList)
            {
                if (spr.VariableName == variableName)
                {
                    sprite = spr;
                    break;
                }
            }
            return sprite;
        }

        /// <summary>
        /// Sets visibility and base image of every map button from the player profile. The three
        /// button layers are hidden first, so only entries the loops below mark visible end up
        /// shown. Button i+1 pairs with profile entry i, and a missing sprite for an entry is
        /// skipped.
        /// </summary>
        private void initLevelButtons()
        {
            hideLayer("LevelButtons");
            hideLayer("StorageButtons");
            hideLayer("MechanicButtons");

            // Bakery buttons take their image from grade: open, ok or expert. A button that is not
            // Locked and has none of those grades is left as the hideLayer call above left it.
            for (int i = 0; i < globalVariables.PlayerProfile.BakeryData.Count; i++)
            {
                BakeryLevelInfo bakeryData = globalVariables.PlayerProfile.BakeryData[i];

                string buttonName = string.Format("level{0}", (i + 1));
                Sprite sprite = getSprite(buttonName);
                if (sprite != null)
                {
                    // Locked buttons stay hidden but still get the open image. A later reveal
                    // fades the button in with that image, and getHighlightImage and
                    // getNormalImage recognise it.
                    if (bakeryData.State == LevelInfo.LevelState.Locked)
                    {
                        sprite.Visible = false;
                        sprite.Image = globalVariables.TexLib["world_map_level_open"];
                    }
                    else if (bakeryData.grade == (int)LevelInfo.LevelGrades.Open)
                    {
                        sprite.Visible = true;
                        sprite.Image = globalVariables.TexLib["world_map_level_open"];
                    }
                    else if (bakeryData.grade == (int)LevelInfo.LevelGrades.Ok)
                    {
                        sprite.Visible = true;
                        sprite.Image = globalVariables.TexLib["world_map_level_ok"];
                    }
                    else if (bakeryData.grade == (int)LevelInfo.LevelGrades.Expert)
                    {
                        sprite.Visible = true;
                        sprite.Image = globalVariables.TexLib["world_map_level_expert"];
                    }
                }
            }

            // Storage buttons are driven by State rather than grade. The images for Locked and
            // Open are the same; only visibility differs.
            for (int i = 0; i < globalVariables.PlayerProfile.StorageData.Count; i++)
            {
                StorageLevelInfo storageData = globalVariables.PlayerProfile.StorageData[i];

                string buttonName = string.Format("storage{0}", (i + 1));
                Sprite sprite = getSprite(buttonName);
                if (sprite != null)
                {
                    if (storageData.State == LevelInfo.LevelState.Locked)
                    {
                        sprite.Visible = false;
                        sprite.Image = globalVariables.TexLib["world_map_level_storage"];
                    }
                    else if (storageData.State == LevelInfo.LevelState.Open)
                    {
                        sprite.Visible = true;
                        sprite.Image = globalVariables.TexLib["world_map_level_storage"];
                    }
                    else if (storageData.State == LevelInfo.LevelState.Passed)
                    {
                        // A Passed storage level stays visible but keeps whatever image it already
                        // had.
                        sprite.Visible = true;
                    }
                }
            }

            // Mechanic buttons follow the same rules as storage buttons, with the mechanic image.
            for (int i = 0; i < globalVariables.PlayerProfile.MechanicData.Count; i++)
            {
                MechanicLevelInfo mechanicData = globalVariables.PlayerProfile.MechanicData[i];

                string buttonName = string.Format("mechanic{0}", (i + 1));
                Sprite sprite = getSprite(buttonName);
                if (sprite != null)
                {
                    if (mechanicData.State == LevelInfo.LevelState.Locked)
                    {
                        sprite.Visible = false;
                        sprite.Image = globalVariables.TexLib["world_map_level_mechanic"];
                    }
                    else if (mechanicData.State == LevelInfo.LevelState.Open)
                    {
                        sprite.Visible = true;
                        sprite.Image = globalVariables.TexLib["world_map_level_mechanic"];
                    }
                    else if (mechanicData.State == LevelInfo.LevelState.Passed)
                    {
                        sprite.Visible = true;
                    }
                }
            }
        }

        /// <summary>
        /// Scales buttons by screen Y to give depth: at or above y 50 the scale is 0.6, at or below
        /// y 500 it is 1.0, and linear in between. Example: y = 275 gives d = 225, percent = 225 /
        /// 450 = 0.5, and scale = 0.6 + 0.5 * 0.4 = 0.8.
        /// </summary>
        private void scaleLevelButtonsByPosition()
        {
            int yMin = 50;
            int yMax = 500;
            float minScale = 0.6f;
            float maxScale = 1.0f;
            foreach (Sprite sprite in levelButtons)
            {
                int y = sprite.Y;
                if (y <= yMin)
                {
                    sprite.Scale = minScale;
                }
                else if (y >= yMax)
                {
                    sprite.Scale = maxScale;
                }
                else
                {
                    float delta = Math.Abs(yMin - yMax);
                    float d = Math.Abs(yMin - sprite.Y);
                    float percent = d / delta;
                    float v = Math.Abs(minScale - maxScale);
                    sprite.Scale = minScale + percent * v;
                }
            }
        }

        /// <summary>
        /// Assigns named layout elements to fields by exact VariableName. Every element is tested
        /// against every name, so if two elements share a name the later one in elementList wins.
        /// </summary>
        private void bindSprites()
        {
            foreach (Sprite sprite in elementList)
            {
                if (sprite.VariableName == "sky") sky = sprite;
                if (sprite.VariableName == "land") land = sprite;
                if (sprite.VariableName == "startButton") startButton = sprite;
                if (sprite.VariableName == "mainMenuButton") mainMenuButton = sprite;
                if (sprite.VariableName == "achievementsButton") achievementsButton = sprite;
                if (sprite.VariableName == "previousArrow") previousArrow = sprite;
                if (sprite.VariableName == "nextArrow") nextArrow = sprite;
                if (sprite.VariableName == "levelBox") levelBox = sprite;
                if (sprite.VariableName == "uiBar") uiBar = sprite;
                if (sprite.VariableName == "level1") level1 = sprite;
                if (sprite.VariableName == "level2") level2 = sprite;
                if (sprite.VariableName == "levelLabel") levelLabel = sprite;
                if (sprite.VariableName == "levelArrow") levelArrow = sprite;
                if (sprite.VariableName == "level3") level3 = sprite;
                if (sprite.VariableName == "levelDescription") levelDescription = sprite;
                if (sprite.VariableName == "zeppelin") zeppelin = sprite;
                if (sprite.VariableName == "zeppelinPos") zeppelinPos = sprite;
                if (sprite.VariableName == "animBoat") animBoat = sprite;
                if (sprite.VariableName == "animBoat2") animBoat2 = sprite;
                if (sprite.VariableName == "animBoat3") animBoat3 = sprite;
                if (sprite.VariableName == "animBuoy") animBuoy = sprite;
                if (sprite.VariableName == "animBuoy2") animBuoy2 = sprite;
                if (sprite.VariableName == "animHeartSmoke") animHeartSmoke = sprite;
                if (sprite.VariableName == "animDesertSmoke") animDesertSmoke = sprite;
                if (sprite.VariableName == "animFlag") animFlag = sprite;
                if (sprite.VariableName == "animFlag2") animFlag2 = sprite;
                if (sprite.VariableName == "animMountainSmoke") animMountainSmoke = sprite;
                if (sprite.VariableName == "animStoneBlink2") animStoneBlink2 = sprite;
                if (sprite.VariableName == "animStoneBlink4") animStoneBlink4 = sprite;
                if (sprite.VariableName == "animStoneBlink3") animStoneBlink3 = sprite;
                if (sprite.VariableName == "animStoneBlink1") animStoneBlink1 = sprite;
                if (sprite.VariableName == "landBanner") landBanner = sprite;
                if (sprite.VariableName == "levelStatusBanner") levelStatusBanner = sprite;
                if (sprite.VariableName == "bakeryFundBanner") bakeryFundBanner = sprite;
                if (sprite.VariableName == "bakeryFundBannerText") bakeryFundBannerText = sprite;
            }
        }

        /// <summary>
        /// Decides whether the map should reveal a new button on entry. It finds the last visible
        /// button in play order and returns true only if that level's profile entry is Passed.
        /// Example: if storage1 (index 2) is the last visible button and StorageData[0] is Passed,
        /// the next hidden button is revealed.
        /// </summary>
        private bool shouldReveal()
        {
            Sprite lastLevel = null;
            foreach (Sprite sprite in levelButtons)
            {
                if (sprite.Visible == true)
                {
                    lastLevel = sprite;
                }
            }

            // With no button visible at all, a reveal is always wanted.
            if (lastLevel == null) return true;

            if (isBakeryLevel(lastLevel.VariableName))
            {
                BakeryLevelInfo b = globalVariables.PlayerProfile.BakeryData[getLevelIndex(lastLevel.VariableName)];
                if (b.State == LevelInfo.LevelState.Passed) return true;
                else return false;
            }
            if (isStorageLevel(lastLevel.VariableName))
            {
                StorageLevelInfo s = globalVariables.PlayerProfile.StorageData[getLevelIndex(lastLevel.VariableName)];
                if (s.State == LevelInfo.LevelState.Passed) return true;
                else return false;
            }
            if (isMechanicLevel(lastLevel.VariableName))
            {
                MechanicLevelInfo m = globalVariables.PlayerProfile.MechanicData[getLevelIndex(lastLevel.VariableName)];
                if (m.State == LevelInfo.LevelState.Passed) return true;
                else return false;
            }
            return false;
        }

        /// <summary>
        /// Returns the first hidden button in play order, but only if its number refers to an
        /// existing profile entry of its kind. Otherwise it returns null without checking later
        /// buttons.
        /// </summary>
        private Sprite getRevealButton()
        {
            foreach (Sprite sprite in levelButtons)
            {
                if (sprite.Visible == false)
                {
                    // Example: if level51 were the first hidden button with 50 bakery entries,
                    // getLevelIndex gives 50, which is not below 50, so null comes back and the
                    // FadeIn state moves on to SurveyEnd.
                    return getLevelIndex(sprite.VariableName) < getLevelCount(sprite.VariableName) ? sprite : null;
                }
            }
            return null;
        }

        /// <summary>
        /// Size of the profile list a button's number indexes into, chosen from the kind found in
        /// its name; bakery is the fallback.
        /// </summary>
        private int getLevelCount(string buttonName)
        {
            if (isStorageLevel(buttonName)) return globalVariables.PlayerProfile.StorageData.Count;
            if (isMechanicLevel(buttonName)) return globalVariables.PlayerProfile.MechanicData.Count;
            return globalVariables.PlayerProfile.BakeryData.Count;
        }

        /// <summary>
        /// Maps a button texture name, normal or already highlighted, to its highlighted texture.
        /// Accepting both forms makes repeated calls stable. Any other name returns null.
        /// </summary>
        private Texture2D getHighlightImage(string textureName)
        {
            switch (textureName)
            {
                case "world_map_level_open":
                case "world_map_level_open_hl":
                    return globalVariables.TexLib["world_map_level_open_hl"];
                case "world_map_level_ok":
                case "world_map_level_ok_hl":
                    return globalVariables.TexLib["world_map_level_ok_hl"];
                case "world_map_level_expert":
                case "world_map_level_expert_hl":
                    return globalVariables.TexLib["world_map_level_expert_hl"];
                case "world_map_level_mechanic":
                case "world_map_level_mechanic_hl":
                    return globalVariables.TexLib["world_map_level_mechanic_hl"];
                case "world_map_level_storage":
                case "world_map_level_storage_hl":
                    return globalVariables.TexLib["world_map_level_storage_hl"];
            }
            return null;
        }

        /// <summary>
        /// Reverse of getHighlightImage: both forms of a name map to the normal texture, and any
        /// other name returns null.
        /// </summary>
        private Texture2D getNormalImage(string textureName)
        {
            switch (textureName)
            {
                case "world_map_level_open_hl":
                case "world_map_level_open":
                    return globalVariables.TexLib["world_map_level_open"];
                case "world_map_level_ok_hl":
                case "world_map_level_ok":
                    return globalVariables.TexLib["world_map_level_ok"];
                case "world_map_level_expert_hl":
                case "world_map_level_expert":
                    return globalVariables.TexLib["world_map_level_expert"];
                case "world_map_level_mechanic_hl":
                case "world_map_level_mechanic":
                    return globalVariables.TexLib["world_map_level_mechanic"];
                case "world_map_level_storage_hl":
                case "world_map_level_storage":
                    return globalVariables.TexLib["world_map_level_storage"];
            }
            return null;
        }

        /// <summary>
        /// Walks every sprite tagged as a level, storage or mechanic button. The selected one gets
        /// the highlighted texture and all others the normal one, using TexLib's reverse lookup of
        /// the current image's name.
        /// </summary>
        private void updateHighlight()
        {
            foreach (Sprite sprite in elementList)
            {
                if (sprite.Tag == "LevelButtons" || sprite.Tag == "StorageButtons" || sprite.Tag == "MechanicButtons")
                {
                    if (sprite == selectedLevelButton)
                    {
                        sprite.Image = getHighlightImage(globalVariables.TexLib.GetTextureName(sprite.Image));
                    }
                    else
                    {
                        sprite.Image = getNormalImage(globalVariables.TexLib.GetTextureName(sprite.Image));
                    }
                }
            }
        }

        /// <summary>
        /// Refreshes everything that depends on the selection: highlight, arrow rest position,
        /// label, description and, for bakery levels, the land and status banners. With no
        /// selection it hides the arrow and shows a placeholder label.
        /// </summary>
        private void updateSelectedLevel()
        {
            if (selectedLevelButton != null)
            {
                updateHighlight();
                // Centres the arrow horizontally over the button and places its bottom edge on the
                // button's top. Example: a button at (100, 200) with width 40 and an arrow 20 wide
                // and 30 tall gives (110, 170).
                levelArrowPos = new Vector2(
                        selectedLevelButton.Position.X / 1 + (selectedLevelButton.Width / 2) - levelArrow.Width / 2,
                        selectedLevelButton.Position.Y / 1 - (levelArrow.Height / 1)
                );
                levelArrow.Position = levelArrowPos;
                levelArrow.Visible = true;
                arrowFlip = false;

                // Bakery levels read their description from globalVariables.Levels at the same
                // zero-based index as the profile entry, so both lists are indexed by the button
                // number minus 1.
                if (isBakeryLevel(selectedLevelButton.VariableName))
                {
                    int levelIndex = getLevelIndex(selectedLevelButton.VariableName);
                    levelLabel.Text = string.Format("Level {0}", levelIndex + 1);
                    levelDescription.Text = '"' + globalVariables.Levels[levelIndex].ShortDescription + '"';

                    BakeryLevelInfo b = globalVariables.PlayerProfile.BakeryData[levelIndex];
                    if (b != null)
                    {
                        switch (b.land)
                        {
                            case (int)LevelInfo.Lands.Forest:
                                landBanner.Image = globalVariables.TexLib["wm_banner_forest"];
                                break;
                            case (int)LevelInfo.Lands.Lake:
                                landBanner.Image = globalVariables.TexLib["wm_banner_water"];
                                break;
                            case (int)LevelInfo.Lands.Desert:
                                landBanner.Image = globalVariables.TexLib["wm_banner_desert"];
                                break;
                            case (int)LevelInfo.Lands.Tundra:
                                landBanner.Image = globalVariables.TexLib["wm_banner_winter"];
                                break;
                            case (int)LevelInfo.Lands.Mountains:
                                landBanner.Image = globalVariables.TexLib["wm_banner_mountain"];
                                break;
                        }

                        // Only Open and Passed change the status banner, and Passed changes it
                        // only for Ok or Expert grades. In every other case the banner keeps its
                        // previous image.
                        switch (b.State)
                        {
                            case LevelInfo.LevelState.Open:
                                levelStatusBanner.Image = globalVariables.TexLib["wm_status_opened"];
                                break;
                            case LevelInfo.LevelState.Passed:
                                if (b.grade == (int)LevelInfo.LevelGrades.Ok)
                                {
                                    levelStatusBanner.Image = globalVariables.TexLib["wm_status_cleared"];
                                }

                                if (b.grade == (int)LevelInfo.LevelGrades.Expert)
                                {
                                    levelStatusBanner.Image = globalVariables.TexLib["wm_status_perfect"];
                                }
                                break;
                        }
                    }
                    
                }

                // Storage and mechanic selections set fixed label and description text and leave
                // both banners as they were.
                if (isStorageLevel(selectedLevelButton.VariableName))
                {
                    levelLabel.Text = string.Format("The Pantry", getLevelIndex(selectedLevelButton.VariableName) + 1);
                    levelDescription.Text = '"' + "Find the missing ingredients!" + '"';
                }

                if (isMechanicLevel(selectedLevelButton.VariableName))
                {
                    levelLabel.Text = string.Format("The Engine room", getLevelIndex(selectedLevelButton.VariableName) + 1);
                    levelDescription.Text = '"' + "Fix the broken machinery!" + '"';
                }
            }
            else
            {
                // Reached when no button is selected; the description keeps its previous text.
                levelArrow.Visible = false;
                levelLabel.Text = "No Levels Available";
            }
        }

        /// <summary>
        /// Position of the selected button in levelButtons by reference, or -1 when nothing is
        /// selected or the button is not in the list.
        /// </summary>
        private int getSelectedLevelButtonIndex()
        {
            for (int i = 0; i < levelButtons.Count; i++)
            {
                if (levelButtons[i] == selectedLevelButton)
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// Turns a button name into a zero-based profile index from its first run of digits.
        /// Example: "storage3" gives 2 and "level12" gives 11. A name with no digits fails TryParse
        /// and returns -1.
        /// </summary>
        private int getLevelIndex(string buttonName)
        {
            int v;
            string s = buttonName;

            string digits = System.Text.RegularExpressions.Regex.Match(s, @"\d+").Value;

            bool result = Int32.TryParse(digits, out v);
            if (result == true)
            {
                return v - 1;
            }
            else
            {
                return -1;
            }
        }

        /// <summary>
        /// Shows the arrow only while there is a selection and bounces it: up to 10 pixels above
        /// levelArrowPos, then back down, at rate 15 through MoveToward. Each turn depends on
        /// Position becoming exactly equal to the end point.
        /// </summary>
        private void updateLevelArrow(GameTime gameTime)
        {
            if (selectedLevelButton == null)
            {
                levelArrow.Visible = false;
            }
            else
            {
                levelArrow.Visible = true;
            }

            if (arrowFlip == false)
            {
                levelArrow.MoveToward(levelArrowPos + new Vector2(0, -10), gameTime, 15);
                if (levelArrow.Position == levelArrowPos + new Vector2(0, -10))
                {
                    arrowFlip = true;
                }
            }
            else
            {
                levelArrow.MoveToward(levelArrowPos, gameTime, 15);
                if (levelArrow.Position == levelArrowPos)
                {
                    arrowFlip = false;
                }
            }
        }

        /// <summary>
        /// Kind checks are plain substring tests on the name. Names containing "storage" or
        /// "mechanic" never contain "level", so for the names in levelButtons only one of the three
        /// checks is true.
        /// </summary>
        private bool isBakeryLevel(string buttonName)
        {
            if (buttonName.Contains("level")) return true;
            return false;
        }

        private bool isStorageLevel(string buttonName)
        {
            if (buttonName.Contains("storage")) return true;
            return false;
        }

        private bool isMechanicLevel(string buttonName)
        {
            if (buttonName.Contains("mechanic")) return true;
            return false;
        }

        /// <summary>
        /// true only for a storage or mechanic button whose profile entry is Passed. Bakery buttons
        /// and names without digits return false. Navigation uses it to step over finished
        /// minigames.
        /// </summary>
        private bool isPassedMinigame(string buttonName)
        {
            int i = getLevelIndex(buttonName);
            if (i < 0) return false;
            if (isStorageLevel(buttonName))
            {
                StorageLevelInfo s = globalVariables.PlayerProfile.StorageData[i];
                if (s != null)
                {
                    if (s.State == LevelInfo.LevelState.Passed) return true;
                }
            }
            else if (isMechanicLevel(buttonName))
            {
                MechanicLevelInfo m = globalVariables.PlayerProfile.MechanicData[i];
                if (m != null)
                {
                    if (m.State == LevelInfo.LevelState.Passed) return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Scrolls the three cloud layers left at rates 7, 3 and 1 through MoveToward, aiming at
        /// the point where each cloud's right edge reaches x 0.
        /// </summary>
        private void updateClouds(GameTime gameTime)
        {
            foreach (Sprite sprite in elementList)
            {
                if (sprite.Tag == "LargeClouds")
                {
                    if (sprite.Position.X > -sprite.Width)
                    {
                        sprite.MoveToward(new Vector2(-sprite.Width, sprite.Y), gameTime, 7);
                    }
                    else
                    {
                        // Once a cloud is fully off the left edge it is put back at x 1024 on the
                        // same row, so it re-enters from the right.
                        sprite.Position = new Vector2(1024, sprite.Y);
                    }
                }
                if (sprite.Tag == "MediumClouds")
                {
                    if (sprite.Position.X > -sprite.Width)
                    {
                        sprite.MoveToward(new Vector2(-sprite.Width, sprite.Y), gameTime, 3);
                    }
                    else
                    {
                        sprite.Position = new Vector2(1024, sprite.Y);
                    }
                }
                if (sprite.Tag == "SmallClouds")
                {
                    if (sprite.Position.X > -sprite.Width)
                    {
                        sprite.MoveToward(new Vector2(-sprite.Width, sprite.Y), gameTime, 1);
                    }
                    else
                    {
                        sprite.Position = new Vector2(1024, sprite.Y);
                    }
                }
            }
        }

        #endregion

        /// <summary>
        /// Per-frame entry. The overlay and achievements update in every state; ambient animation
        /// runs outside Layout; the state switch then advances the flow. base.Update runs last.
        /// </summary>
        public override void Update(GameTime gameTime)
        {
            blackOverlay.Update(gameTime);
            achievements.Update(gameTime);

            // The blink timer, clouds and zeppelin also run during Init and the fades, so the map
            // is already animating while it is uncovered.
            if (State != SceneState.Layout)
            {
                stoneHeadBlinkCooldown -= gameTime.ElapsedGameTime;
                if (stoneHeadBlinkCooldown <= TimeSpan.Zero)
                {
                    // Next(1, 5) returns 1 to 4, so one of the four stone heads is picked at
                    // random to start animating.
                    int rndNumber = globalVariables.rnd.Next(1, 5);
                    switch (rndNumber)
                    {
                        case 1:
                            animStoneBlink1.Animating = true;
                            break;
                        case 2:
                            animStoneBlink2.Animating = true;
                            break;
                        case 3:
                            animStoneBlink3.Animating = true;
                            break;
                        case 4:
                            animStoneBlink4.Animating = true;
                            break;
                    }
                    // The next blink comes 200 plus 300 to 799 milliseconds later, that is between
                    // 500 and 999 ms.
                    stoneHeadBlinkCooldown = new TimeSpan(0, 0, 0, 0, 200 + globalVariables.rnd.Next(300, 800));
                }

                updateClouds(gameTime);
                updateZeppelin(gameTime);
                // The arrow bounce waits until the map is in Scene or a later state, because
                // during Init, FadeIn and RevealLevel the UI is hidden or the selection is still
                // being set.
                if (State != SceneState.Init && State != SceneState.RevealLevel && State != SceneState.FadeIn)
                {
                    updateLevelArrow(gameTime);
                }
            }

            switch (State)
            {
                // One-time entry setup that runs during the first Update in Init. It starts the
                // music and the ambient loop, totals bakery top scores into the fund banner, sets
                // button visibility, selects the last visible button and parks the zeppelin over
                // it. It then hides the UI and starts uncovering the map.
                case SceneState.Init:
                    globalVariables.PlaySong("worldmap");

                    // The null guard keeps a second loop from starting if Init is entered again
                    // before ChangeScene has stopped the first.
                    if (ambientSound == null)
                    {
                        ambientSound = globalVariables.LoopSound("Baking_Success_World_Map_ambient");
                    }

                    // The fund shown is the sum of topScore over every bakery entry. Example: top
                    // scores 120, 80 and 0 show "200".
                    int total = 0;
                    foreach (BakeryLevelInfo b in globalVariables.PlayerProfile.BakeryData)
                    {
                        total += b.topScore;
                    }
                    bakeryFundBannerText.Text = string.Format("{0}", total);

                    initLevelButtons();

                    // Picks the furthest visible button in play order, which is the newest
                    // unlocked level, as the starting selection.
                    int lastId = getLastOpenLevelButtonIndex();
                    if (lastId != -1)
                    {
                        selectedLevelButton = levelButtons[lastId];
                        updateSelectedLevel();
                        // Uses the same target formula as updateZeppelin, so the zeppelin starts
                        // exactly on its target and does not fly in from elsewhere. The following
                        // updateZeppelin call then places the visible sprite at once.
                        zeppelinPos.Position = (levelArrowPos - new Vector2((zeppelin.Width / 2) * zeppelin.Scale, (zeppelin.Height / 2) * zeppelin.Scale)) - new Vector2(0, 50);
                        setZeppelinAnimation(2);
                        zeppelin.Animating = false;
                        updateZeppelin(gameTime);
                    }
                    else
                    {
                        // With no visible buttons the zeppelin parks at a fixed spot and shows
                        // view 2.
                        zeppelinPos.Position = new Vector2(67, 86);
                        zeppelin.Position = zeppelinPos.Position;
                        setZeppelinAnimation(2);
                    }

                    // UI, label and arrow stay hidden until FadeIn either reveals a button or
                    // fades the UI layer in. The overlay is set to uncover over 500.
                    levelLabel.Text = "";
                    hideLayer("UI");
                    levelArrow.Visible = false;
                    blackOverlay.Visible = true;
                    blackOverlay.Z = 0;
                    blackOverlay.FadeOut(500);
                    State = SceneState.FadeIn;
                    break;
                case SceneState.FadeIn:
                    // Waits until the overlay has fully uncovered the map, then hides the overlay
                    // and sets its Z to 1.
                    if (blackOverlay.IsFadedOut)
                    {
                        blackOverlay.Z = 1;
                        blackOverlay.Visible = false;
                        if (shouldReveal())
                        {
                            revealButton = getRevealButton(); 
                            // A reveal is wanted and a hidden button exists: fade it in and wait
                            // in RevealLevel. If no such button exists, the player has reached the
                            // end and ChangeTo sends the game to SurveyEnd.
                            if (revealButton != null)
                            {
                                revealButton.FadeIn();
                                State = SceneState.RevealLevel;
                            }
                            else ChangeTo(Game1.GameState.SurveyEnd);
                        }
                        else
                        {
                            // No reveal needed: refresh the selection display and fade the UI in
                            // over 300, after which input is accepted.
                            updateSelectedLevel();
                            fadeInLayer("UI", 300);
                            State = SceneState.Scene;
                        }
                    }
                    break;
                case SceneState.Achievements:
                    // Returns to normal input once the achievements overlay reports it is no
                    // longer active.
                    if (achievements.Active == false)
                    {
                        State = SceneState.Scene;
                    }
                    break;
                case SceneState.RevealLevel:
                    if (revealButton != null)
                    {
                        // Once the revealed button has fully faded in, its profile entry of the
                        // matching kind is set to Open and the profile is saved. The button then
                        // becomes the selection. A name without digits skips the profile change
                        // but still finishes the reveal.
                        if (revealButton.IsFadedIn)
                        {
                            int levelIndex = getLevelIndex(revealButton.VariableName);
                            if (levelIndex != -1)
                            {
                                if (isBakeryLevel(revealButton.VariableName))
                                {
                                    BakeryLevelInfo b = globalVariables.PlayerProfile.BakeryData[levelIndex];
                                    b.State = LevelInfo.LevelState.Open;
                                }
                                if (isStorageLevel(revealButton.VariableName))
                                {
                                    StorageLevelInfo s = globalVariables.PlayerProfile.StorageData[levelIndex];
                                    s.State = LevelInfo.LevelState.Open;
                                }
                                if (isMechanicLevel(revealButton.VariableName))
                                {
                                    MechanicLevelInfo m = globalVariables.PlayerProfile.MechanicData[levelIndex];
                                    m.State = LevelInfo.LevelState.Open;
                                }

                                //saveProfile!
                                globalVariables.PlayerProfile.SaveProfile();

                                selectedLevelButton = revealButton;
                                updateSelectedLevel();
                            }
                            // Clearing revealButton and fading the UI in end the reveal whether or
                            // not the profile was updated.
                            revealButton = null;
                            fadeInLayer("UI", 300);
                            State = SceneState.Scene;
                        }
                    }
                    break;
                case SceneState.FadeOut:
                    // The overlay was told to FadeIn by FadeOut(); once it fully covers the
                    // screen, the scene switch happens.
                    if (blackOverlay.IsFadedIn)
                    {
                        State = SceneState.ChangeScene;
                    }
                    break;
                case SceneState.ChangeScene:

                    // The ambient loop is stopped before the next scene loads.
                    if (ambientSound != null)
                    {
                        ambientSound.Stop();
                        ambientSound = null;
                    }

                    // Exactly one destination is loaded, based on nextGameState. SurveyEnd goes
                    // through a cutscene, and the other values load scenes by name. Any other
                    // value loads nothing.
                    if (nextGameState == Game1.GameState.SurveyEnd)
                        globalVariables.game.SceneMan.LoadCutscene(4, Game1.GameState.SurveyEnd);
                    if (nextGameState == Game1.GameState.MainMenu)
                    {
                        globalVariables.game.SceneMan.LoadScene("MainMenu");
                    }
                    if (nextGameState == Game1.GameState.Bakery)
                    {
                        globalVariables.game.SceneMan.LoadScene("Bakery");
                    }

                    if (nextGameState == Game1.GameState.Storage)
                    {
                        globalVariables.game.SceneMan.LoadScene("Storage");
                    }

                    if (nextGameState == Game1.GameState.Mechanic)
                    {
                        globalVariables.game.SceneMan.LoadScene("Mechanic");
                    }

                    break;
            }
            base.Update(gameTime);
        }

        #region Zeppelin RC Animations
        /// <summary>
        /// Switches the zeppelin to zeppelin_view_N only when it shows a different animation, so a
        /// repeated choice does not reassign it every frame.
        /// </summary>
        private void setZeppelinAnimation(int animNumber)
        {
            string animNameToCheck = string.Format("zeppelin_view_{0}", animNumber);
            if (zeppelin.AnimationName != animNameToCheck)
            {
                zeppelin.Animation = globalVariables.TexLib.GetAnimation(animNameToCheck);
            }
        }

        /// <summary>
        /// Strict range test: true only when x lies strictly between min and max, so both ends are
        /// excluded.
        /// </summary>
        bool isBetween(double x, double min, double max)
        {
            if (x > min && x < max)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Each frame it advances the bob, chooses the target from the selection, turns the
        /// zeppelin toward it with a directional view, scales it by height, moves zeppelinPos and
        /// places the visible sprite. zeppelinPos is the real position; the zeppelin sprite is that
        /// position plus the bob offset.
        /// </summary>
        private void updateZeppelin(GameTime gameTime)
        {
            // Counts down by the frame's elapsed milliseconds. At 60 frames per second the first
            // step comes after about 60 frames, later ones about every 8 frames.
            r_zeppelinTimer -= gameTime.ElapsedGameTime.Milliseconds;
            if (r_zeppelinTimer <= 0)
            {
                // Each step moves the offset by one pixel. zeppelinRiseCount reaches 4 after four
                // steps, which flips the direction, so Y runs 0 to 4 and back to 0 over eight
                // steps (about one second).
                r_zeppelinTimer = zeppelinTimer / 8;
                zeppelinRiseCount++;
                if (zeppelinRise == true)
                {
                    zeppelinOffset = new Vector2(zeppelinOffset.X, zeppelinOffset.Y + 1);
                }
                else
                {
                    zeppelinOffset = new Vector2(zeppelinOffset.X, zeppelinOffset.Y - 1);
                }
                
                if (zeppelinRiseCount > 3)
                {
                    zeppelinRiseCount = 0;
                    if (zeppelinRise == true)
                    {
                        zeppelinRise = false;
                    }
                    else
                    {
                        zeppelinRise = true;
                    }
                }
            }

            // The zeppelin only follows the arrow when both level1 and the arrow are visible;
            // otherwise its target is its own position and it stays where it is.
            if (!(level1.Visible && levelArrow.Visible))
            {
                zeppelinTarget = zeppelinPos.Position;
            }
            else
            {
                // The target centres the scaled zeppelin on the arrow's rest point, then lifts it
                // 50 pixels so it hovers above the arrow.
                zeppelinTarget = (levelArrowPos - new Vector2((zeppelin.Width / 2) * zeppelin.Scale, (zeppelin.Height / 2) * zeppelin.Scale)) - new Vector2(0, 50);
            }

            if (zeppelinPos.Position != zeppelinTarget)
            {
                float deltaX = zeppelinPos.Position.X - zeppelinTarget.X;
                float deltaY = zeppelinPos.Position.Y - zeppelinTarget.Y;
                // Atan2 takes deltaX first, so 0 degrees means the target is straight up on screen
                // (smaller Y) and angles grow toward smaller X. Example: a target directly right
                // of the zeppelin gives deltaX < 0 and deltaY = 0, so -90 becomes 270, which
                // selects view 1.
                float testAngle = (float)Math.Atan2(deltaX, deltaY);
                testValue = (float)(testAngle * (180.0 / Math.PI));
                if (testValue < 0) testValue = testValue + 360;
                if (zeppelinPos.IsCloseTo(zeppelinTarget, 5) == false)
                {
                    // The heading is cut into eight 45-degree sectors centred on 0, 45, 90 and so
                    // on. The sectors map to views 5, 8, 4, 3, 6, 2, 1 and 7, in that order.
                    if ((testValue >= 0 && testValue <= 22.5) || (testValue <= 360 && testValue > 337.5))
                    {
                        setZeppelinAnimation(5);
                    }
                    else if (testValue > 22.5 && testValue <= 67.5)
                    {
                        setZeppelinAnimation(8);
                    }
                    else if (testValue > 67.5 && testValue <= 112.5)
                    {
                        setZeppelinAnimation(4);
                    }
                    else if (testValue > 112.5 && testValue <= 157.5)
                    {
                        setZeppelinAnimation(3);
                    }
                    else if (testValue > 157.5 && testValue <= 202.5)
                    {
                        setZeppelinAnimation(6);
                    }
                    else if (testValue > 202.5 && testValue <= 247.5)
                    {
                        setZeppelinAnimation(2);
                    }
                    else if (testValue > 247.5 && testValue <= 292.5)
                    {
                        setZeppelinAnimation(1);
                    }
                    else
                    {
                        setZeppelinAnimation(7);
                    }
                    // The view animates only while the zeppelin is more than 5 pixels from its
                    // target. Within that range the animation stops, although the position still
                    // moves the rest of the way.
                    if (zeppelin.Animating == false)
                    {
                        zeppelin.Animating = true;
                    }
                }
                else
                {
                    if (zeppelin.Animating == true)
                    {
                        zeppelin.Animating = false;
                    }
                }

                //Scale zeppelin
                int yMin = 50;
                int yMax = 500;
                float minScale = 0.6f;
                float maxScale = 1.0f;
                // Same depth mapping as the level buttons, using the zeppelin's own Y: 0.6 at y 50
                // or above, 1.0 at y 500 or below, linear between. It is recomputed only while the
                // zeppelin is away from its target.
                int y = zeppelin.Y;
                if (y <= yMin)
                {
                    zeppelin.Scale = minScale;
                }
                else if (y >= yMax)
                {
                    zeppelin.Scale = maxScale;
                }
                else
                {
                    float delta = Math.Abs(yMin - yMax);
                    float d = Math.Abs(yMin - zeppelin.Y);
                    float percent = d / delta;
                    float v = Math.Abs(minScale - maxScale);
                    zeppelin.Scale = minScale + percent * v;
                }
                //Scaling done
                

                if (zeppelinPos.IsCloseTo(MousePosition - new Vector2(zeppelin.Width / 2, zeppelin.Height / 2), 5) == false)
                {
                    // Speed is 50 times the scale, so a zeppelin higher on the map moves more
                    // slowly. Example: scale 0.8 passes 40. The move is skipped on frames where
                    // zeppelinPos is within 5 pixels of the mouse position minus half the unscaled
                    // zeppelin size.
                    zeppelinPos.MoveToward(zeppelinTarget, gameTime, (int)(50 * zeppelin.Scale));
                }                
            }
            // Runs every call, even when no move happened, so the bob offset always shows on the
            // visible sprite.
            zeppelin.Position = zeppelinPos.Position + zeppelinOffset;
        }
        #endregion

        /// <summary>
        /// Single exit path. The first request wins: once State is FadeOut or ChangeScene, later
        /// calls are ignored and nextGameState is not overwritten.
        /// </summary>
        public void ChangeTo(Game1.GameState nextState)
        {
            if (State != SceneState.FadeOut && State != SceneState.ChangeScene)
            {
                nextGameState = nextState;
                FadeOut();
            }
        }

        /// <summary>
        /// The overlay is drawn in every state. During Init only the overlay is drawn, so the map
        /// stays covered until initLevelButtons has run.
        /// </summary>
        public override void Draw(SpriteBatch spriteBatch)
        {
            blackOverlay.Draw(spriteBatch);
            if (State != SceneState.Init)
            {
                achievements.Draw(spriteBatch);
                base.Draw(spriteBatch);
            }
        }

        /// <summary>
        /// Index of the last visible button in play order, or -1 if none is visible. Example: with
        /// level1, level2 and storage1 visible it returns 2.
        /// </summary>
        private int getLastOpenLevelButtonIndex()
        {
            int index = -1;
            for (int i = 0; i < levelButtons.Count; i++)
            {
                if (levelButtons[i].Visible == true)
                {
                    index = i;
                }
            }
            return index;
        }

        /// <summary>
        /// Moves the selection one step back in play order, stepping over a Passed storage or
        /// mechanic button. From the first button it wraps to the last visible one. With no current
        /// selection nothing changes.
        /// </summary>
        private void selectPreviousLevel()
        {
            for (int i = 0; i < levelButtons.Count; i++)
            {
                if (levelButtons[i] == selectedLevelButton)
                {
                    if (i == 0)
                    {
                        selectedLevelButton = levelButtons[getLastOpenLevelButtonIndex()];
                    }
                    else
                    {
                        // Example: with level3 (index 3) selected and storage1 (index 2) Passed,
                        // the selection goes to level2 at index 1.
                        if (isPassedMinigame(levelButtons[i - 1].VariableName))
                        {
                            selectedLevelButton = levelButtons[i - 2];
                        }
                        else
                        {
                            selectedLevelButton = levelButtons[i - 1];
                        }
                    }
                    break;
                }
            }
        }

        /// <summary>
        /// Moves the selection one step forward, stepping over a Passed storage or mechanic button.
        /// From the last visible button it wraps to the first. With no current selection nothing
        /// changes.
        /// </summary>
        private void selectNextLevel()
        {
            for (int i = 0; i < levelButtons.Count; i++)
            {
                if (levelButtons[i] == selectedLevelButton)
                {
                    if (i == getLastOpenLevelButtonIndex())
                    {
                        selectedLevelButton = levelButtons[0];
                    }
                    else
                    {
                        // Example: with level2 (index 1) selected and storage1 (index 2) Passed,
                        // the selection jumps to level3 at index 3.
                        if (isPassedMinigame(levelButtons[i + 1].VariableName))
                        {
                            selectedLevelButton = levelButtons[i + 2];
                        }
                        else
                        {
                            selectedLevelButton = levelButtons[i + 1];
                        }
                    }
                    break;
                }
            }
        }

        /// <summary>
        /// Reference check for membership in levelButtons, so layout elements with similar names
        /// but outside the list do not count.
        /// </summary>
        private bool isLevelButton(Sprite button)
        {
            foreach (Sprite sprite in levelButtons)
            {
                if (button == sprite)
                {
                    return true;
                }
            }
            return false;
        }

        #region Processing Input

        /// <summary>
        /// Routes clicks and then acts on them only in the Scene state. While achievements are
        /// shown, only the achievements overlay receives events, so map buttons cannot be clicked
        /// through it.
        /// </summary>
        protected override void processMouseInput()
        {
            // In debug mode no click flags are assigned, so the Scene handling below sees no new
            // clicks.
            if (debugMode == false)
            {
                if (achievements.State == Achievements.AchievementsState.Show)
                {
                    achievements.ProcessMouseEvents();
                }
                else
                {
                    assignMouseEvents(elementList);
                }
            }

            switch (State)
            {
                case SceneState.Scene:
                
                    // Opens the achievements overlay and parks the scene in the Achievements state
                    // until it closes.
                    if (achievementsButton.Clicked)
                    {
                        achievements.Show();
                        State = SceneState.Achievements;
                        globalVariables.PlaySound("SFX_BS_button-30_Soundjay");
                    }
                

                if (mainMenuButton.Clicked)
                {
                    ChangeTo(Game1.GameState.MainMenu);
                    globalVariables.PlaySound("SFX_BS_button-30_Soundjay");
                }

                // Stores the selected button's zero-based index in the global slot for its kind,
                // then requests the matching scene. The target scene reads the level from that
                // slot.
                if (startButton.Clicked)
                {
                    globalVariables.PlaySound("SFX_BS_button-30_Soundjay");
                    int levelIndex = getLevelIndex(selectedLevelButton.VariableName);
                    if (isBakeryLevel(selectedLevelButton.VariableName))
                    {
                        globalVariables.CurrentBakeryLevelIndex = levelIndex;
                        ChangeTo(Game1.GameState.Bakery);
                    }

                    if (isStorageLevel(selectedLevelButton.VariableName))
                    {
                        globalVariables.CurrentStorageLevelIndex = levelIndex;
                        ChangeTo(Game1.GameState.Storage);
                    }

                    if (isMechanicLevel(selectedLevelButton.VariableName))
                    {
                        globalVariables.CurrentMechanicLevelIndex = levelIndex;
                        ChangeTo(Game1.GameState.Mechanic);
                    }
                }

                // Arrow buttons step the selection and then refresh the arrow, highlight, label
                // and banners.
                if (previousArrow.Clicked)
                {
                    globalVariables.PlaySound("SFX_BS_button-30_Soundjay");
                    selectPreviousLevel();
                    updateSelectedLevel();
                }

                if (nextArrow.Clicked)
                {
                    globalVariables.PlaySound("SFX_BS_button-30_Soundjay");
                    selectNextLevel();
                    updateSelectedLevel();
                }

                // Every clicked element is checked; only members of levelButtons change the
                // selection.
                foreach (Sprite sprite in elementList)
                {
                    if (sprite.Clicked)
                    {
                        if (isLevelButton(sprite))
                        {
                            int index = getLevelIndex(sprite.VariableName);

                            
                            // Storage and mechanic buttons can be selected only while their entry
                            // is not Passed. A Passed or null entry plays a different sound
                            // instead, matching the way the arrows step over finished minigames.
                            if (isStorageLevel(sprite.VariableName))
                            {
                                StorageLevelInfo levelInfo = globalVariables.PlayerProfile.StorageData[index];
                                if (levelInfo != null && levelInfo.State != LevelInfo.LevelState.Passed)
                                {
                                    selectedLevelButton = sprite;
                                    updateSelectedLevel();
                                    globalVariables.PlaySound("SFX_BS_button-30_Soundjay");
                                }
                                else
                                {
                                    globalVariables.PlaySound("SFX_BS_button-11_SoundJay");
                                }

                            }
                            else if (isMechanicLevel(sprite.VariableName))
                            {
                                MechanicLevelInfo levelInfo = globalVariables.PlayerProfile.MechanicData[index];
                                if (levelInfo != null && levelInfo.State != LevelInfo.LevelState.Passed)
                                {
                                    selectedLevelButton = sprite;
                                    updateSelectedLevel();
                                    globalVariables.PlaySound("SFX_BS_button-30_Soundjay");
                                }
                                else
                                {
                                    globalVariables.PlaySound("SFX_BS_button-11_SoundJay");
                                }
                                
                            }
                            else
                            {
                                // Bakery buttons can always be selected when clicked, whatever
                                // their grade.
                                globalVariables.PlaySound("SFX_BS_button-30_Soundjay");
                                selectedLevelButton = sprite;
                                updateSelectedLevel();
                            }

                            
                            
                        }
                    }
                }
                break;
            }
            //Handle all input, such as sprite clicks
            base.processMouseInput();
        }

        /// <summary>
        /// No map-specific keys; all keyboard handling is left to the base scene.
        /// </summary>
        protected override void processKeyboardInput()
        {
            //Handle all keyboard input, such as key presses
            base.processKeyboardInput();
        }
        #endregion

        /// <summary>
        /// Steps of the map flow: Init sets up, FadeIn uncovers the map, RevealLevel fades in a
        /// newly opened button, Scene takes input, Achievements waits for the overlay, FadeOut
        /// covers the screen and ChangeScene loads the next scene.
        /// </summary>
        enum SceneState
        {
            /// <summary>
            /// Entered only through Init(true). Update skips blinks, clouds, zeppelin and arrow in
            /// this state.
            /// </summary>
            Layout,
            Init,
            FadeIn,
            RevealLevel,
            Scene,
            Achievements,
            FadeOut,
            ChangeScene
        }
    }
}
