/*
 * Root game object that starts the program, loads all shared assets and runs the frame loop. The
 * constructor fixes a 1024x768 back buffer and chooses fullscreen from the stored player profile.
 * LoadContent loads cursors, sounds, fonts and XML content, bundles them into one Global object,
 * and starts a SceneManager on the splash scene. Each frame, Update takes new keyboard and mouse
 * snapshots, advances the scene and globals, and checks once a second whether the launcher process
 * still runs. Draw renders the scene and cursor in one sprite batch, and OnExiting may open a
 * survey link before releasing the launcher handle.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Audio;
using System.IO;
using System.Xml;
using System.Diagnostics;

namespace ABakingSuccess
{
    /// <summary>
    /// This is the main type for your game.
    /// </summary>
    public class Game1 : Microsoft.Xna.Framework.Game
    {
        /// <summary>
        /// Created in the constructor, because XNA needs the GraphicsDeviceManager to exist before
        /// the graphics device is created; Update later calls ToggleFullScreen on it.
        /// </summary>
        public GraphicsDeviceManager graphics;
        SpriteBatch spriteBatch;
        /// <summary>
        /// Update copies current into previous before reading a new state, so "down in previous, up
        /// in current" marks exactly one release frame; EscPressed and the Alt+Enter toggle both
        /// use this.
        /// </summary>
        public KeyboardState currentKeyboardState, previousKeyboardState;
        /// <summary>
        /// Same two-snapshot scheme for the mouse: assignLeftClick counts a click on the frame the
        /// left button goes from Pressed to Released.
        /// </summary>
        public MouseState currentMouseState, previousMouseState;
        public VideoPlayer VPlayer;
        /// <summary>
        /// elapsedTime collects update time, and frameCount is raised once per Draw; each time a
        /// full second has passed, Update copies frameCount into fps and resets it.
        /// </summary>
        TimeSpan elapsedTime = TimeSpan.Zero;
        int fps, frameCount;
        /// <summary>
        /// Created in Initialize and handed to Global, so the whole game shares one random
        /// sequence.
        /// </summary>
        public Random rnd;

        Global globalVariables;
        
        public int launcherPID;
        public string launcherName;
        /// <summary>
        /// Stays null when the parameterless constructor is used or no running process matches both
        /// name and ID; isLauncherRunning then reports false.
        /// </summary>
        Process launcherProcess;
        /// <summary>
        /// Countdown to the next launcher check. With the parameterless constructor it stays at
        /// TimeSpan.Zero, so the first check runs on the first Scene frame; with no launcher found,
        /// the game exits as soon as SceneMan is Ready.
        /// </summary>
        TimeSpan checkLauncherInterval;
        bool useLauncher = true;

        /// <summary>
        /// Cleared when loading any sound throws NoAudioHardwareException; loading then stops at
        /// that sound.
        /// </summary>
        public bool EnableAudio = true;
        /// <summary>
        /// Set by startFullScreen when the desktop is smaller than 1024x768; it blocks the
        /// Alt+Enter switch to windowed mode.
        /// </summary>
        public bool DisableWindowed = false;

        Cursor mouseCursor;
        /// <summary>
        /// Exposes the one Cursor built in LoadContent.
        /// </summary>
        public Cursor MouseCursor { get { return mouseCursor; } set { mouseCursor = value; } }

        SpriteFont debugFont;
        public bool debugMode;

        /// <summary>
        /// Update handles only Init and Scene, and Draw handles only Scene; the other values have
        /// no branch in this class.
        /// </summary>
        public enum GameState
        {
            Comic,
            Init,
            Scene,
            Splash,
            MainMenu,
            InGame,
            Bakery,
            Options,
            WorldMap,
            Shop,
            ItemEditor,
            Storage,
            Mechanic,
            LevelEditor,
            WindowEditor,
            Cutscene,
            SurveyEnd
        }

        /// <summary>
        /// Starts in Init; the first Update moves it to Scene.
        /// </summary>
        public GameState currentGameState = GameState.Init;

        /// <summary>
        /// Created at the end of LoadContent; Draw reads SceneMan.State every frame, so Draw must
        /// not run before LoadContent.
        /// </summary>
        public SceneManager SceneMan;

        /// <summary>
        /// Sets up the fixed 1024x768 back buffer with the system mouse hidden, since a drawn
        /// cursor replaces it. It throws if the adapter does not list that exact mode.
        /// </summary>
        public Game1()
            : base()
        {
            graphics = new GraphicsDeviceManager(this);
            Content.RootDirectory = "Content";

            graphics.PreferredBackBufferWidth = 1024;
            graphics.PreferredBackBufferHeight = 768;
            IsMouseVisible = false;
            // startFullScreen runs here, before the window exists, so the stored profile choice
            // applies from the first frame.
            graphics.IsFullScreen = startFullScreen();

            //Check if display mode is supported (1024x768), otherwise throw exception
            bool isSupported = false;
            // Only an exact 1024 by 768 entry counts; an adapter that lists larger modes but not
            // this one fails the check.
            DisplayModeCollection displayModes = GraphicsAdapter.DefaultAdapter.SupportedDisplayModes;
            foreach (DisplayMode dm in displayModes)
            {
                if(dm.Width == 1024 && dm.Height == 768)
                {
                    isSupported = true;
                }
            }

            if (!isSupported)
            {
                // Thrown from the constructor, so no Game object is created and the game never
                // starts.
                throw new NotSupportedException("The required resolution is not supported by the graphics card. Baking Success requires a resolution of 1024x768 or higher.");
            }

			Window.Title = "Baking Success";
        
        }

        //For setting Launcher vars
        public Game1(int launcherPID, string launcherName)
            : this()
        {
            // Chains to the parameterless constructor first, so the resolution check still runs.
            // It then scans every process for one whose name and ID both match the arguments; if
            // several match, the last one is kept.
            foreach (Process proc in Process.GetProcesses())
            {
                if (proc.ProcessName == launcherName && proc.Id == launcherPID)
                {
                    launcherProcess = proc;
                }
            }
            

            // The first launcher check happens after one second of Scene-state updates.
            checkLauncherInterval = new TimeSpan(0, 0, 1);
        }

        /// <summary>
        /// Allows the game to perform any initialization it needs to before starting to run.
        /// This is where it can query for any required services and load any non-graphic
        /// related content.  Calling base.Initialize will enumerate through any components
        /// and initialize them as well.
        /// </summary>
        protected override void Initialize()
        {
			// Both snapshots start from the same live state, so a key or button already held at
			// launch does not look like a release on the first Update. base.Initialize then calls
			// LoadContent, which passes rnd to Global, so rnd must be set before that call.
			rnd =new Random();
            currentKeyboardState = Keyboard.GetState();
            previousKeyboardState = Keyboard.GetState();
            currentMouseState = Mouse.GetState();
            previousMouseState = Mouse.GetState();
			base.Initialize();
        }

        /// <summary>
        /// Returns whether to start fullscreen. A desktop narrower than 1024 or shorter than 768
        /// forces true and disables windowed mode. Otherwise it reads surveyProfiles.xml under the
        /// user's application-data folder, finds the player named in Settings/CurrentPlayer among
        /// the Players children, and returns that player's IsFullscreen setting. A missing folder,
        /// missing file, empty name or unmatched player all give true.
        /// </summary>
        bool startFullScreen()
        {
            //get resolution
            DisplayMode dm = GraphicsAdapter.DefaultAdapter.CurrentDisplayMode;

            //if the current resolution is below 1024x768, windowed mode is not allowed
						if (dm.Width <1024 || GraphicsAdapter.DefaultAdapter.CurrentDisplayMode.Height < 768)
            {
                // Also stops the Alt+Enter toggle in Update from ever leaving fullscreen.
                DisableWindowed = true;
                return true;
            }

            string filename = "surveyProfiles.xml";
            XmlDocument profileDoc = new XmlDocument();
            //gets path of current user (replacement for Environment.GetFolderPath(SpecialFolder.MyDocuments) within XNA...)
            string path = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
            // The folder is "Baking Success" inside the roaming application-data directory of the
            // current user.
            path = Path.Combine(path, "Baking Success");
            DirectoryInfo di = new DirectoryInfo(path);
            if (di.Exists)
            {

                //loads all the content from the profiles folder
                FileInfo[] profileList = di.GetFiles();

                // The name comparison is an exact, case-sensitive string match against the file
                // name.
                foreach (FileInfo fi in profileList)
                {
                    if (fi.Name == filename)
                    {
                        // The document must contain a Settings element holding CurrentPlayer; if
                        // either is missing, the indexer returns null and the next access throws
                        // NullReferenceException.
                        profileDoc.Load(fi.FullName);

                        XmlElement rowElem = profileDoc.DocumentElement;
                        XmlElement settingElem = rowElem["Settings"];
                        XmlElement playerElem = settingElem["CurrentPlayer"];

                        // An empty Name attribute means no profile is selected; control reaches
                        // the break below and the method returns true.
                        if (playerElem.GetAttribute("Name") != "")
                        {
                            string currPlayerStr = playerElem.GetAttribute("Name");

                            XmlElement players = rowElem["Players"];

                            //load player information
                            if (players != null && players.ChildNodes.Count > 0)
                            {
                                XmlNodeList playerNodes = players.ChildNodes;

                                foreach (XmlNode xmlNode in playerNodes)
                                {
                                    // The cast assumes each child of Players is an element; a
                                    // comment or text node there would throw InvalidCastException.
                                    XmlElement playerRowElem = (XmlElement)xmlNode;

                                    if (playerRowElem.GetAttribute("Name") == currPlayerStr)
                                    {
                                        XmlElement currPlayerSettingElem = playerRowElem["Settings"];

                                        // bool.Parse accepts "True" or "false" in any letter case;
                                        // any other value throws FormatException.
                                        bool returnBool = bool.Parse(currPlayerSettingElem.GetAttribute("IsFullscreen"));

                                        return returnBool;

                                    }
                                }//external foreach
                            }//if statements
                        }//level area if

                        //broke from the foreach, it found the user profile or did not load the user profiles
                        break;

                    }                   
                }//files for each, file checked
            }

            //player hasn't chosen any user profile yet, return true for fullscreen
            return true;
     
        }

        /// <summary>
        /// LoadContent will be called once per game and is the place to load
        /// all of your content.
        /// </summary>
        protected override void LoadContent()
        {
            // Create a new SpriteBatch, which can be used to draw textures.
            spriteBatch = new SpriteBatch(GraphicsDevice);


            TextureLibrary tLib = new TextureLibrary();
            // The ResourceManager loads textures through the graphics device and is later shared
            // through Global.
            ResourceManager resMan = new ResourceManager(tLib, GraphicsDevice);

            // Asset paths are refreshed before any Exists or LoadTexture call below.
            resMan.RefreshAssetPaths();
            if (resMan.Exists("UI_default_cursor"))
            {
                // The default cursor and the black overlay are loaded only if present, while the
                // wrench textures below are loaded without an Exists check.
                tLib.kursori = resMan.LoadTexture("UI_default_cursor");
            }
            if (resMan.Exists("black_1024x768"))
            {
                //Used to fade in and out menus
                tLib.blackOverlay = resMan.LoadTexture("black_1024x768");
            }

            tLib.AddBase("egr_UI_wrench_cursor", resMan.LoadTexture("egr_UI_wrench_cursor"));
            tLib.AddBase("egr_UI_wrench_hl_cursor", resMan.LoadTexture("egr_UI_wrench_hl_cursor"));

            // The default cursor image comes from kursori, so it must be loaded above before this
            // line.
            mouseCursor = new Cursor("defaultCursor", tLib.kursori, new Vector2(6,3));

            List<string> cursorNames = createCursorNamesList();
            // Each name from createCursorNamesList is loaded into tLib only if it is not there
            // yet, so an already registered texture is reused. It is then registered with the
            // cursor under the same name.
            foreach (string cursorName in cursorNames)
            {
                if (!tLib.Contains(cursorName))
                {
                    tLib.AddBase(cursorName, resMan.LoadTexture(cursorName));
                }
                mouseCursor.AddCursor(cursorName, tLib[cursorName]);
            }
            // The wrench images are registered under cursor names that differ from their texture
            // keys; callers must use "wrenchCursor" and "wrenchCursorHL".
            mouseCursor.AddCursor("wrenchCursor", (tLib["egr_UI_wrench_cursor"]));
            mouseCursor.AddCursor("wrenchCursorHL", (tLib["egr_UI_wrench_hl_cursor"]));

			//AUDIO
			Library<SoundEffect> musics =new Library<SoundEffect>();
			// Music tracks are kept as SoundEffect objects in their own library, apart from the
			// sfx dictionary.
			Dictionary<string, SoundEffect> sfx =new Dictionary<string, SoundEffect>();
			// Every sound load shares one try block. A NoAudioHardwareException at any load skips
			// the rest and turns audio off, but the partly filled collections still go to Global.
			// Keys must stay unique, because Dictionary.Add throws ArgumentException on a
			// duplicate, and this catch does not handle that.
			try
			{
	            musics.Add("engineroom", Content.Load<SoundEffect>("music/Baking_Success_Engine_room"));
				musics.Add("forest", Content.Load<SoundEffect>("music/Baking_Success_Forest"));
				musics.Add("menu", Content.Load<SoundEffect>("music/Baking_Success_Intro"));
	            musics.Add("pantry", Content.Load<SoundEffect>("music/Baking_Success_Pantry"));
				musics.Add("storm", Content.Load<SoundEffect>("music/Baking_Success_Cutscene_storm"));
	            musics.Add("water", Content.Load<SoundEffect>("music/Baking_Success_Water"));
	            musics.Add("worldmap", Content.Load<SoundEffect>("music/Baking_Success_World_Map"));

	            sfx.Add("SFX_BS_lvl_cleared",           Content.Load<SoundEffect>("sound/SFX_BS_lvl_cleared"     ));
	            sfx.Add("SFX_BS_lvl_perfect",           Content.Load<SoundEffect>("sound/SFX_BS_lvl_perfect"     ));
	            sfx.Add("SFX_BS_cookie",                Content.Load<SoundEffect>("sound/SFX_BS_cookie"     ));
	            sfx.Add("SFX_BS_glaze",                 Content.Load<SoundEffect>("sound/SFX_BS_glaze"     ));
	            sfx.Add("SFX_BS_page_flip",             Content.Load<SoundEffect>("sound/SFX_BS_page_flip"     ));
	            sfx.Add("SFX_BS_alarm_clock_bell_GB",   Content.Load<SoundEffect>("sound/SFX_BS_alarm_clock_bell_GB"     ));
	            sfx.Add("SFX_BS_slice_dunk",            Content.Load<SoundEffect>("sound/SFX_BS_slice_dunk"     ));
	            sfx.Add("SFX_BS_sizzling_butter",       Content.Load<SoundEffect>("sound/SFX_BS_sizzling_butter"     ));
	            sfx.Add("SFX_BS_sizzling_pan",          Content.Load<SoundEffect>("sound/SFX_BS_sizzling_pan"     ));
	            sfx.Add("SFX_BS_boiling_pot",           Content.Load<SoundEffect>("sound/SFX_BS_boiling_pot"     ));
	            sfx.Add("SFX_BS_pour_drink",            Content.Load<SoundEffect>("sound/SFX_BS_pour_drink"     ));
	            sfx.Add("SFX_BS_whipcream_long",        Content.Load<SoundEffect>("sound/SFX_BS_whipcream_long"     ));
	            sfx.Add("SFX_BS_whipcream_short",       Content.Load<SoundEffect>("sound/SFX_BS_whipcream_short"     ));
	            sfx.Add("SFX_BS_slicing_bread",         Content.Load<SoundEffect>("sound/SFX_BS_slicing_bread"     ));
	            sfx.Add("SFX_BS_dough_smack",           Content.Load<SoundEffect>("sound/SFX_BS_dough_smack"     ));
	            sfx.Add("SFX_BS_fan",                   Content.Load<SoundEffect>("sound/SFX_BS_fan"     ));
	            sfx.Add("SFX_BS_dough_master_mixes",    Content.Load<SoundEffect>("sound/SFX_BS_dough_master_mixes"     ));
	            sfx.Add("SFX_BS_granules",              Content.Load<SoundEffect>("sound/SFX_BS_granules"     ));
	            sfx.Add("SFX_BS_oven_close",            Content.Load<SoundEffect>("sound/SFX_BS_oven_close"     ));
	            sfx.Add("SFX_BS_oven_open",             Content.Load<SoundEffect>("sound/SFX_BS_oven_open"     ));

	            sfx.Add("SFX_BS_conveyor_belt",         Content.Load<SoundEffect>("sound/SFX_BS_conveyor_belt"     )); //LOOPS AND PLAYS WHEN DOING STORAGE LEVELS
	            sfx.Add("SFX_BS_dough_flour_squirt",    Content.Load<SoundEffect>("sound/SFX_BS_dough_flour_squirt"     ));
	            sfx.Add("SFX_BS_dough_master_lowers",   Content.Load<SoundEffect>("sound/SFX_BS_dough_master_lowers"     ));
	            sfx.Add("SFX_BS_dough_master_rises",    Content.Load<SoundEffect>("sound/SFX_BS_dough_master_rises"     ));
	
	            sfx.Add("SFX_BS_object_found",          Content.Load<SoundEffect>("sound/SFX_BS_object_found"     ));
	            sfx.Add("SFX_BS_spread_jam_butt",       Content.Load<SoundEffect>("sound/SFX_BS_spread_jam_butt"     ));
	
	            sfx.Add("SFX_BS_tank_filling",          Content.Load<SoundEffect>("sound/SFX_BS_tank_filling"     ));
	            // This key loads the sizzling-pan asset, so it plays the same sound as
	            // SFX_BS_sizzling_pan.
	            sfx.Add("SFX_BS_oven_cooking",          Content.Load<SoundEffect>("sound/SFX_BS_sizzling_pan"     ));
	
	            sfx.Add("SFX_BS_clock_open",            Content.Load<SoundEffect>("sound/SFX_BS_clock_open"     )); //SOUND WHEN CLOCK GETS OPENED IN SERVICE STATE
	            sfx.Add("SFX_BS_lost_customer",         Content.Load<SoundEffect>("sound/SFX_BS_lost_customer"     )); //SOUND WHEN CUSTOMER IS LOST
	            sfx.Add("SFX_BS_trash",                 Content.Load<SoundEffect>("sound/SFX_BS_trash"     )); //SOUND WHEN TRASH CAN IS USED
	            sfx.Add("SFX_BS_time_warning",          Content.Load<SoundEffect>("sound/SFX_BS_time_warning"     ));
	            sfx.Add("SFX_BS_time_boost",            Content.Load<SoundEffect>("sound/SFX_BS_time_boost"     )); //SOUND WHEN PLAYER EARNED EXTRA TIME
	            
	            sfx.Add("SFX_BS_level_end_failed",      Content.Load<SoundEffect>("sound/SFX_BS_level_end_failed"     )); //SOUND WHEN GAME RESULTS ARE SHOWN
	            sfx.Add("SFX_BS_level_end_ok",          Content.Load<SoundEffect>("sound/SFX_BS_level_end_ok"     )); //SOUND WHEN GAME RESULTS ARE SHOWN
	            sfx.Add("SFX_BS_level_end_perfect",     Content.Load<SoundEffect>("sound/SFX_BS_level_end_perfect"     )); //SOUND WHEN GAME RESULTS ARE SHOWN
	            sfx.Add("SFX_BS_service_awful",         Content.Load<SoundEffect>("sound/SFX_BS_service_awful"     ));
	            sfx.Add("SFX_BS_service_ok",            Content.Load<SoundEffect>("sound/SFX_BS_service_ok"     ));
	            sfx.Add("SFX_BS_service_perfect",       Content.Load<SoundEffect>("sound/SFX_BS_service_perfect"     ));
	
	            sfx.Add("SFX_BS_caretaker",             Content.Load<SoundEffect>("sound/SFX_BS_caretaker"     ));
	            sfx.Add("SFX_BS_dude",                  Content.Load<SoundEffect>("sound/SFX_BS_dude"     ));
	            sfx.Add("SFX_BS_guardian",              Content.Load<SoundEffect>("sound/SFX_BS_guardian"     ));
	            sfx.Add("SFX_BS_hermit",                Content.Load<SoundEffect>("sound/SFX_BS_hermit"     ));
	            sfx.Add("SFX_BS_lady",                  Content.Load<SoundEffect>("sound/SFX_BS_lady"     ));
	            sfx.Add("SFX_BS_rascal",                Content.Load<SoundEffect>("sound/SFX_BS_rascal"     ));
	            sfx.Add("SFX_BS_traveller",             Content.Load<SoundEffect>("sound/SFX_BS_traveller"     ));
	
	            sfx.Add("SFX_BS_coin_drop",             Content.Load<SoundEffect>("sound/SFX_BS_coin_drop"   )); //SOUND PLAYED FOR EACH APPEARING COIN
	            sfx.Add("SFX_BS_overline",              Content.Load<SoundEffect>("sound/SFX_BS_overline"     )); //SOUND PLAYED WHEN TIP AMOUNT IS SHOWN AT END
	            sfx.Add("SFX_BS_level_end_meter",       Content.Load<SoundEffect>("sound/SFX_BS_level_end_meter"     )); //SOUND PLAYED WHEN TIP METER ANIMATION PLAYS
	            sfx.Add("SFX_BS_coin_explosion",        Content.Load<SoundEffect>("sound/SFX_BS_coin_explosion"     )); //SOUND PLAYED WHEN COIN BAG APPEARS
	
	            sfx.Add("SFX_BS_cleared_bell",          Content.Load<SoundEffect>("sound/SFX_BS_cleared_bell"     )); //SOUND PLAYED WHEN GAME RESULTS ARE SHOWN
	            sfx.Add("SFX_BS_perfect_bell",          Content.Load<SoundEffect>("sound/SFX_BS_perfect_bell"     )); //SOUND PLAYED WHEN GAME RESULTS ARE SHOWN
	            sfx.Add("SFX_BS_applauds",              Content.Load<SoundEffect>("sound/SFX_BS_applauds"     )); //SOUND PLAYED WHEN GAME FINAL RESULTS ARE SHOWN

				// This ambient track comes from the music folder but is stored with the effects,
				// so callers look it up in sfx.
				sfx.Add("Baking_Success_World_Map_ambient", Content.Load<SoundEffect>("music/Baking_Success_World_Map_ambient"));
				// The key has an extra "A_" prefix that the asset name lacks.
				sfx.Add("A_Baking_Success_Logo",       Content.Load<SoundEffect>("sound/Baking_Success_Logo"));

				sfx.Add("dough_mixing",               Content.Load<SoundEffect>("sound/dough_mixing"));
				sfx.Add("oh_happy_woman",             Content.Load<SoundEffect>("sound/oh_happy_woman"));
				sfx.Add("oh_sad_man",                 Content.Load<SoundEffect>("sound/oh_sad_man"));
				sfx.Add("plates",                     Content.Load<SoundEffect>("sound/plates"));
				sfx.Add("press_button",               Content.Load<SoundEffect>("sound/press_button"));
				// Several keys from here on differ from their asset paths (this one and the -30
				// button key); callers must use the key, not the file name.
				sfx.Add("SFX_BS_Air_machine_NB",      Content.Load<SoundEffect>("sound/SFX_BS_Air_machine"));
				sfx.Add("SFX_BS_button-11_SoundJay",  Content.Load<SoundEffect>("sound/SFX_BS_button-11_SoundJay"));
				sfx.Add("SFX_BS_button-28_Soundjay",  Content.Load<SoundEffect>("sound/SFX_BS_button-28_Soundjay"));
				sfx.Add("SFX_BS_button-30_Soundjay",  Content.Load<SoundEffect>("sound/SFX_BS_ui_click"));
				sfx.Add("SFX_BS_Dropping_berries_NB", Content.Load<SoundEffect>("sound/SFX_BS_Dropping_berries_NB"));
				sfx.Add("SFX_BS_electricity_GB 1",    Content.Load<SoundEffect>("sound/SFX_BS_electricity_GB 1"));
				sfx.Add("SFX_BS_Ganache",             Content.Load<SoundEffect>("sound/SFX_BS_Ganache"));
				sfx.Add("SFX_BS_generator_hum_Soundjay", Content.Load<SoundEffect>("sound/SFX_BS_generator_hum_Soundjay"));
				sfx.Add("SFX_BS_Horror_blood_ooze_01_SFX_bible", Content.Load<SoundEffect>("sound/SFX_BS_Horror_blood_ooze_01_SFX_bible"));
				sfx.Add("SFX_BS_navigator_GB",        Content.Load<SoundEffect>("sound/SFX_BS_navigator_GB"));
				sfx.Add("SFX_BS_Sound_design_whoosh_airy_thin_and_low_swoosh_Airborne_Sound", Content.Load<SoundEffect>("sound/SFX_BS_Sound_design_whoosh_airy_thin_and_low_swoosh_Airborne_Sound"));
				sfx.Add("SFX_BS_Steam_engine_Soundjay", Content.Load<SoundEffect>("sound/SFX_BS_Steam_engine_Soundjay"));
				sfx.Add("SFX_BS_Switch-SoundBible.com-350629905", Content.Load<SoundEffect>("sound/SFX_BS_Switch-SoundBible.com-350629905"));
				sfx.Add("SFX_BS_Syrup_NB",            Content.Load<SoundEffect>("sound/SFX_BS_Syrup_NB"));
				sfx.Add("SFX_BS_Woosh_9_Sam_Rowley",  Content.Load<SoundEffect>("sound/SFX_BS_Woosh_9_Sam_Rowley"));
				sfx.Add("SFX_Goblet_pick_up_Mara_Lind", Content.Load<SoundEffect>("sound/SFX_Goblet_pick_up_Mara_Lind"));
				sfx.Add("sigh_man",                   Content.Load<SoundEffect>("sound/sigh_man"));
				sfx.Add("sigh_woman",                 Content.Load<SoundEffect>("sound/sigh_woman"));
				sfx.Add("swipe",                      Content.Load<SoundEffect>("sound/swipe"));
				sfx.Add("swoosh_01",                  Content.Load<SoundEffect>("sound/swoosh_01"));
				sfx.Add("umm_man",                    Content.Load<SoundEffect>("sound/umm_man"));
			}
			catch (NoAudioHardwareException)
			{
                EnableAudio = false;
            }

            #region Loading data from dynamic content manager

			// A relative path, resolved against the process working directory rather than through
			// the ContentManager.
			string filePath ="Content/DynamicContent.xml";
			XmlDocument DynamicContentDoc =new XmlDocument();
            try
            {
                DynamicContentDoc.Load(filePath);
            }
            catch (System.IO.FileNotFoundException ex)
            {
                Console.WriteLine(ex.ToString());
                // Writes the original exception to the console, then throws a new
                // FileNotFoundException so LoadContent stops. Other load errors, such as malformed
                // XML, pass through unchanged.
                throw new System.IO.FileNotFoundException();
            }

            #endregion

			// Fonts are looked up by key; several keys differ from their asset names, such as
			// angelina_21 loading Angelina_21_test.
			Library<SpriteFont> fonts =new Library<SpriteFont>();
			fonts.Add("debugFont",Content.Load<SpriteFont>("SpriteFonts/debugFont"));
			fonts.Add("testFont",Content.Load<SpriteFont>("SpriteFonts/testFont"));
			fonts.Add("textBoxFont",Content.Load<SpriteFont>("SpriteFonts/textBoxFont"));
			fonts.Add("listItemFont",Content.Load<SpriteFont>("SpriteFonts/listItemFont"));
			fonts.Add("angelina_10",Content.Load<SpriteFont>("SpriteFonts/angelina_10"));
			fonts.Add("angelina_14",Content.Load<SpriteFont>("SpriteFonts/angelina_14"));
			fonts.Add("angelina_18",Content.Load<SpriteFont>("SpriteFonts/angelina_18"));
			fonts.Add("angelina_20",Content.Load<SpriteFont>("SpriteFonts/angelina_20"));
            fonts.Add("angelina_17_final", Content.Load<SpriteFont>("SpriteFonts/angelina_17_final"));
            fonts.Add("angelina_20_test", Content.Load<SpriteFont>("SpriteFonts/Angelina_20_test"));
            fonts.Add("angelina_20_test_01", Content.Load<SpriteFont>("SpriteFonts/Angelina_20_final"));
            fonts.Add("angelina_20_strong", Content.Load<SpriteFont>("SpriteFonts/Angelina_20_strong"));
            fonts.Add("angelina_21", Content.Load<SpriteFont>("SpriteFonts/Angelina_21_test"));
            fonts.Add("angelina_22", Content.Load<SpriteFont>("SpriteFonts/Angelina_22_test"));
            fonts.Add("angelina_30", Content.Load<SpriteFont>("SpriteFonts/Angelina_30_test"));
            fonts.Add("Angelina_large_headlines", Content.Load<SpriteFont>("SpriteFonts/Angelina_large_headlines_final"));
            fonts.Add("Angelina_medium_24pt", Content.Load<SpriteFont>("SpriteFonts/Angelina_medium_24pt"));
            fonts.Add("Angelina_small_18pt", Content.Load<SpriteFont>("SpriteFonts/Angelina_small_18pt"));
            fonts.Add("Angelina_small_20pt", Content.Load<SpriteFont>("SpriteFonts/Angelina_small_20pt"));
            // The change is made on the loaded font instance, so every draw that uses this key
            // gets the tighter spacing.
            fonts["Angelina_large_headlines"].Spacing = -3;


			// Global is built only after every library is filled, since it receives them all
			// together with the game, cursor, random source and graphics device.
			globalVariables =new Global(this, mouseCursor, rnd, 
			                            musics, sfx, DynamicContentDoc, GraphicsDevice, tLib, 
			                            fonts, resMan);
			// The five XML loads run here once, before any scene is created, so the data is in
			// place when the splash scene starts.
			globalVariables.LoadItemsFromXML();

			globalVariables.LoadLevelsFromXML();
			
            globalVariables.LoadStorageLevelsFromXML();

			globalVariables.LoadProfilesFromXML();

			globalVariables.LoadPipePuzzleRoutesFromXML();

			// Depends on the "debugFont" key added above.
			debugFont =globalVariables.Fonts["debugFont"];

            // The scene manager starts on the splash scene. Update only drives it once
            // currentGameState has moved from Init to Scene.
            SceneMan =new SceneManager(globalVariables);
            SceneMan.SetScene(new SplashScreenScene(globalVariables));
            
        }//end of loadContent

        /// <summary>
        /// Each entry serves as both a texture key and a cursor name in the loading loop of
        /// LoadContent, so the two must match.
        /// </summary>
        List<string> createCursorNamesList()
        {
            return new List<string>(){ "cake",
                                        "stg_baking_soda",
                                        "stg_baking_tin",
                                        "stg_blue_icing",
                                        "stg_bread",
                                        "stg_bread_slice",
                                        "stg_bucket",
                                        "stg_bun",
                                        "stg_butter",
                                        "stg_cardemom_seeds",
                                        "stg_chocolate",
                                        "stg_chocolate_sprinkle",
                                        "stg_choco_ganache",
                                        "stg_cinnamon",
                                        "stg_cocoa_powder",
                                        "stg_coconut",
                                        "stg_cone",
                                        "stg_cookie",
                                        "stg_cookie_cutters",
                                        "stg_cooking_pot",
                                        "stg_corn_flour",
                                        "stg_cream",
                                        "stg_cream_icing",
                                        "stg_cupcake_cup",
                                        "stg_cupcake_cup_2",
                                        "stg_donut",
                                        "stg_eggs",
                                        "stg_flour",
                                        "stg_flour_2",
                                        "stg_french_toast",
                                        "stg_frying_pan",
                                        "stg_green_book",
                                        "stg_honey",
                                        "stg_jam",
                                        "stg_lemon",
                                        "stg_lemon_curd",
                                        "stg_liquid_soap",
                                        "stg_maple_syrup",
                                        "stg_measurement_cups",
                                        "stg_milk",
                                        "stg_oil_bottle",
                                        "stg_pancakes",
                                        "stg_peanut_butter",
                                        "stg_pie_tin",
                                        "stg_pink_icing",
                                        "stg_plates",
                                        "stg_rainbow_sprinkle",
                                        "stg_red_book",
                                        "stg_rolling_pin",
                                        "stg_salt",
                                        "stg_scale",
                                        "stg_soap",
                                        "stg_sponge",
                                        "stg_star_anis",
                                        "stg_strawberries",
                                        "stg_sugar",
                                        "stg_sugar_2",
                                        "stg_towel",   
                                        "stg_vanilla",       
                                        "stg_wash_powder", 
                                        "stg_water",       
                                        "stg_whipped_cream",  
                                        "stg_whisk",     
                                        "stg_white_chocolate",
                                        "stg_yeast"};
        }

        /// <summary>
        /// True only when a launcher process was found and has not exited. Refresh discards the
        /// Process object's cached information after each positive check.
        /// </summary>
        bool isLauncherRunning()
        {
            if (launcherProcess != null && !launcherProcess.HasExited)
            {
                launcherProcess.Refresh();
                return true;
            }
            return false;
        }

        /// <summary>
        /// Allows the game to run logic such as updating the world,
        /// checking for collisions, gathering input, and playing audio.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        protected override void Update(GameTime gameTime)
        {
            // Input is shifted first, so everything that runs later in this frame sees the same
            // fresh press and release edges.
            previousKeyboardState = currentKeyboardState;
            currentKeyboardState = Keyboard.GetState();

            previousMouseState = currentMouseState;
            currentMouseState = Mouse.GetState();

            // While the window is unfocused, the system pointer is shown and the drawn cursor is
            // not updated.
            if (IsActive)
            {
                IsMouseVisible = false;
                mouseCursor.Update();
            }
            else
            {
                IsMouseVisible = true;
            }

            switch (currentGameState)
            {
                // The scene does not update on this first frame; the Scene branch starts on the
                // next one.
                case GameState.Init:
                    currentGameState = GameState.Scene;
                    break;
                case GameState.Scene:
                    try
                    {
                        // Scene logic pauses while the window is inactive, but
                        // globalVariables.Update still runs every frame.
                        if (IsActive)
                        {
                            SceneMan.Update(gameTime);
                        }
                        globalVariables.Update(gameTime);

                        if (useLauncher)
                        {
                            // At 60 updates a second the countdown drops by about 16.7 ms per
                            // frame, so the check fires roughly every 60 frames.
                            checkLauncherInterval -= gameTime.ElapsedGameTime;
                            if (checkLauncherInterval <= TimeSpan.Zero )
                            {
                                // The game exits only if the launcher is gone and the scene
                                // manager is Ready; in any other case the countdown restarts at
                                // one second, so the check is put off rather than skipped.
                                if (!isLauncherRunning()  && SceneMan.State == SceneManager.ManagerState.Ready)
                                {
                                    Exit();
                                }
                                else
                                {
                                    checkLauncherInterval = new TimeSpan(0, 0, 1);
                                }
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        // Any exception from scene or global updates is written to the desktop
                        // crash log, and the game then closes.
                        dumpExceptionToLog(e);
                        Exit();
                    }
                    break;
            }
            // Alt+Enter is seen on the frame Enter is released while left Alt is still held; it
            // does nothing when windowed mode is disabled.
            if (previousKeyboardState.IsKeyDown(Keys.Enter) && currentKeyboardState.IsKeyUp(Keys.Enter)
                && (currentKeyboardState.IsKeyDown(Keys.LeftAlt)) && !DisableWindowed)
            {
                graphics.ToggleFullScreen();
            }

            elapsedTime += gameTime.ElapsedGameTime;

            // The comparison is strict, and only one second is subtracted, so extra time carries
            // over. For example, 1.02 s becomes 0.02 s, and fps takes the number of frames drawn
            // in that window.
            if (elapsedTime > TimeSpan.FromSeconds(1))
            {
                elapsedTime -= TimeSpan.FromSeconds(1);
                fps = frameCount;
                frameCount = 0;
            }

            base.Update(gameTime);
        }

        /// <summary>
        /// Writes the exception to BS_CrashLog.txt on the desktop. An existing file is first reset
        /// to zero length with FileMode.Create and then opened for appending, so the file holds
        /// only the latest crash.
        /// </summary>
        private void dumpExceptionToLog(Exception e)
        {
                string fname = "BS_CrashLog.txt";
                string fpath = Path.Combine(System.Environment.GetFolderPath(Environment.SpecialFolder.Desktop), fname);
                StreamWriter you;
                if (!File.Exists(fpath))
                {
                    you = new StreamWriter(fpath);
                }
                else
                {
                    // Create the file.
                    FileStream fs = File.Open(fpath, FileMode.Create);
                    fs.Close();
                    you = System.IO.File.AppendText(fpath);
                }
                
                // {0} is the newline and appears twice, leaving a blank line between the heading
                // and the exception text.
                String message = string.Format("Something went wrong! Here are the details:{0}{0}{1}", Environment.NewLine, e.ToString());
                you.WriteLine(message);
                you.WriteLine();
                you.Close();
        }

        /// <summary>
        /// This is called when the game should draw itself.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        protected override void Draw(GameTime gameTime)
        {
            // BackToFront sorts sprites by layer depth, so draw order follows depth and not call
            // order; NonPremultiplied suits textures with straight alpha.
            GraphicsDevice.Clear(Color.Black);

            spriteBatch.Begin(SpriteSortMode.BackToFront, BlendState.NonPremultiplied);

            switch (currentGameState)
            {
                case GameState.Scene:
                    try
                    {
                        // Draw errors are handled like update errors; spriteBatch.End still runs
                        // this frame after Exit is requested.
                        SceneMan.Draw(spriteBatch);
                    }
                    catch (Exception e)
                    {
                        dumpExceptionToLog(e);
                        Exit();
                    }
                    break;
            }

            // Counted once per Draw call; Update turns this count into fps.
            frameCount++;

            // The cursor is drawn only while SceneMan reports Ready.
            if( SceneMan.State == SceneManager.ManagerState.Ready )
            {
                mouseCursor.Draw(spriteBatch);
            }

            spriteBatch.End();


            base.Draw(gameTime);
        }


		/// <summary>
		/// Acts only on the frame the left button is released while the window is active. On that
		/// frame Selected is cleared on every element, even when none is hovered. Of the hovered
		/// elements, the lowest Z wins, and on a tie the earlier list index wins because the test
		/// is strict. For example, hovered indices 2 (Z 0.5), 5 (Z 0.3) and 7 (Z 0.3) give 5. This
		/// method only sets Clicked to true and never clears it.
		/// </summary>
		public void assignLeftClick(List<Sprite> elements)
		{
			List<Sprite> clickedChildren =new List<Sprite>();
			List<int> ElementsWithMouseIds =new List<int>();

			if (previousMouseState.LeftButton ==ButtonState.Pressed
				&& currentMouseState.LeftButton ==ButtonState.Released && IsActive)
			{
				for (int i =0; i < elements.Count; i++)
				{
					if (elements[i].Hovering)
					{
						ElementsWithMouseIds.Add(i);
					}
					elements[i].Selected = false;
					
				}
				if (ElementsWithMouseIds.Count == 1)
				{
					elements[ElementsWithMouseIds[0]].Clicked =true;
				}
				else if (ElementsWithMouseIds.Count > 1)
				{
					int firstID =ElementsWithMouseIds[0];
					for (int i =0; i < ElementsWithMouseIds.Count; i++)
					{
						if (elements[ElementsWithMouseIds[i]].Z < elements[firstID].Z)
						{
							firstID =ElementsWithMouseIds[i];
						}
					}
					elements[firstID].Clicked =true;
				}
			}
		}

		/// <summary>
		/// Same selection rule as assignLeftClick, but only elements that are both hovered and
		/// Visible can win. Selected is still cleared on hidden elements.
		/// </summary>
		public void assignLeftClickToVisible(List<Sprite> elements)
		{
			List<Sprite> clickedChildren =new List<Sprite>();

			List<int> ElementsWithMouseIds =new List<int>();

			if (previousMouseState.LeftButton ==ButtonState.Pressed
				&& currentMouseState.LeftButton ==ButtonState.Released && IsActive)
			{
				for (int i =0; i < elements.Count; i++)
				{
					if (elements[i].Hovering && elements[i].Visible)
					{
						ElementsWithMouseIds.Add(i);
					}
					elements[i].Selected = false;

				}
				if (ElementsWithMouseIds.Count == 1)
				{
					elements[ElementsWithMouseIds[0]].Clicked =true;
				}
				else if (ElementsWithMouseIds.Count > 1)
				{
					int firstID =ElementsWithMouseIds[0];
					for (int i =0; i < ElementsWithMouseIds.Count; i++)
					{
						if (elements[ElementsWithMouseIds[i]].Z < elements[firstID].Z)
						{
							firstID =ElementsWithMouseIds[i];
						}
					}
					elements[firstID].Clicked =true;
				}
			}
		}

        /// <summary>
        /// Returns the straight-line distance truncated to an int. For example, (0,0) to (3,4)
        /// gives sqrt(25) = 5, and (0,0) to (1,1) gives sqrt(2), which truncates to 1. The squares
        /// are int, so coordinate differences above 46340 overflow.
        /// </summary>
        public static int Distance(Point A, Point B)
        {
            int xPart = A.X - B.X;
            if(xPart < 0)
            {
                xPart = xPart * -1;
            }
            int yPart = A.Y - B.Y;
            if (yPart < 0)
            {
                yPart = yPart * -1;
            }

            int DistSquared = (xPart * xPart + yPart * yPart);

            int distance = (int)System.Math.Sqrt(DistSquared);
            
            return distance;
        }

        //Menu esc key check
        bool EscPressed()
        {
            // True for exactly one frame, the frame Escape is released.
            if (previousKeyboardState.IsKeyDown(Keys.Escape) && currentKeyboardState.IsKeyUp(Keys.Escape))  
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Draws the 1x1 "white1x1" texture tinted red at layer depth 0.2. It must be called
        /// between the Begin and End calls on spriteBatch in Draw, and that texture key must exist
        /// in TexLib.
        /// </summary>
        private void drawRedPixel(Vector2 position)
        {
            spriteBatch.Draw(globalVariables.TexLib["white1x1"], position, null,
        Color.Red, 0.0f, Vector2.Zero,
        1.0f, SpriteEffects.None, .2f);
        }

        /// <summary>
        /// Integer-coordinate overload with the same texture, tint and depth as the Vector2
        /// version.
        /// </summary>
        private void drawRedPixel(int x, int y)
        {
            spriteBatch.Draw(globalVariables.TexLib["white1x1"],
                new Vector2(x, y), null,
            Color.Red, 0.0f, Vector2.Zero,
            1.0f, SpriteEffects.None, .2f);
        }

        /// <summary>
        /// Runs base.OnExiting first. It then looks for survey.xml in the working directory, reads
        /// the URL attribute of its Link element, and opens it through the shell only if it is an
        /// absolute http or https address. A missing Link element throws NullReferenceException.
        /// </summary>
        protected override void OnExiting(object sender, ExitingEventArgs args)
        {
            base.OnExiting(sender, args);

            XmlDocument surveyTempDoc = new XmlDocument();

            var filename = "survey.xml";
            FileInfo fi = new FileInfo(filename);

            if (fi.Exists)
            {
                surveyTempDoc.Load("survey.xml");
                string urlString = surveyTempDoc.DocumentElement["Link"].GetAttribute("URL");
                Uri surveyUri;
                if (Uri.TryCreate(urlString, UriKind.Absolute, out surveyUri)
                    && (surveyUri.Scheme == Uri.UriSchemeHttp || surveyUri.Scheme == Uri.UriSchemeHttps))
                {
                    ProcessStartInfo processStartInfo = new ProcessStartInfo(surveyUri.AbsoluteUri);
                    processStartInfo.UseShellExecute = true;
                    Process.Start(processStartInfo);
                }
            }


            if (launcherProcess != null && !launcherProcess.HasExited)
            {
                // Process.Close only releases this object's handle to the launcher; it does not
                // end the launcher process.
                launcherProcess.Close();
            }
        }
    }
}
