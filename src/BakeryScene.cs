/*
 * Declares the bakery scene's sprites, timers, state flags, station objects and customers, and
 * builds them all in the constructor. The constructor first runs the texture, animation and
 * sprite-binding steps. It then creates each station (ovens, pans, friers, plates, board, drink
 * machine, batter bowl) and hands it the sprite fields it will drive, so those fields are shared
 * between the scene and the stations. Next it shuffles the customer queue, picks the level from
 * either the testing setting or the level list, fills the order menu and loads the level. Last it
 * sets the score and goal labels, puts the scene in its initial state and creates the tutorial,
 * intro, end screen and help menu.
 */
using System;
using System.Collections.Generic;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace ABakingSuccess
{
    public partial class BakeryScene : Scene
    {
        #region Sprites
        #region Misc
        private Sprite outsideWaterAnim;
        #endregion

        #region CuttingBoard
        private Sprite cuttingBoard;
        #endregion
        #region BakeryBackground
        private Sprite bakeryBg;
        private Sprite machineContainerAnim;
        private Sprite bakeryRef;
        private Sprite cuttingKnife;
        private Sprite drinkMaster;
        private Sprite glazeBrush;
        private Sprite ovenGridLow;
        #endregion
        #region Cooking
        /// <summary>
        /// Front and back pieces split across two stations: the "Front" sprites go to fryPan1 and
        /// deepFrier1, the "Back" ones to fryPan2 and deepFrier2.
        /// </summary>
        private Sprite fryingPanBack;
        private Sprite burnerFlame;
        private Sprite fryingPanFront;
        private Sprite plate2;
        private Sprite plate3;
        private Sprite plate4;
        private Sprite cookingPotBack;
        private Sprite cookingPotFront;
        private Sprite burner;
        #endregion

        #region Oven 

        /// <summary>
        /// "High" sprites are bound to oven2 and "Low" sprites to oven1, each in the order hotspot,
        /// door, grid, bread, bun, cake, cookie.
        /// </summary>
        private Sprite ovenHigh;
        private Sprite ovenGridHigh;
        private Sprite ovenBreadHigh;
        private Sprite ovenBreadLow;
        private Sprite ovenBunHigh;
        private Sprite ovenBunLow;
        private Sprite ovenCakeHigh;
        private Sprite ovenCakeLow;
        private Sprite ovenCookieHigh;
        private Sprite ovenCookieLow;
        #endregion

        #region CuttingBoard

        private Sprite cuttingBoardBread;
        private Sprite cuttingBoardBread2;


        #endregion

        #region Cooking2
        private Sprite frenchToastBack;
        #endregion

        #region Batter
        private Sprite batter;
        #endregion

        #region Glazes
        private Sprite blueGlaze;
        private Sprite butter;
        private Sprite chocolateGanache;
        private Sprite chocoSprinkle;
        private Sprite cinnamon;
        private Sprite creamGlaze;
        private Sprite jam;
        private Sprite lemonCurd;
        private Sprite mapleSyrup;
        private Sprite pinkGlaze;
        private Sprite rainbowSprinkle;
        private Sprite strawberries;
        private Sprite sugar;
        private Sprite whippedCream;
        #endregion

        #region Cookies
        private Sprite cookiePlate;
        private Sprite cookies;
        private Sprite outsideBg;
        private Sprite outsideSky;
        #endregion
        #region Animations
        /// <summary>
        /// The animations listed here are driven by the stations they are passed to.
        /// breadInBatterAnim goes to batterBowl, the coffee, cocoa and tea animations go to
        /// drinkMachine, and the cone, donut and butter animations go to the pans and friers.
        /// </summary>
        private Sprite breadInBatterAnim;
        private Sprite butterMeltAnim;
        private Sprite coneFryFrontAnim;
        private Sprite coneFryBackAnim;
        private Sprite conveyorAnim;
        private Sprite donutFryFront;
        private Sprite donutFryBack;
        private Sprite flourPoofAnim;
        private Sprite doughMixAnim;
        private Sprite doughSpurtAnim;
        private Sprite cocoaAnim;
        private Sprite coffeeAnim;
        private Sprite teaAnim;
        #endregion

        private Sprite cuttingBreadAnim;

        #region Buttons

        private Sprite breadButton;
        private Sprite bunButton;
        private Sprite cakeButton;
        private Sprite coneButton;
        private Sprite cookieButton;
        private Sprite donutButton;
        private Sprite pancakeButton;
        /// <summary>
        /// The oven doors are grouped with the buttons but are bound to the ovens: ovenDoorLow to
        /// oven1 and ovenDoorHigh to oven2.
        /// </summary>
        private Sprite ovenDoorLow;
        private Sprite ovenDoorHigh;
        private Sprite pancakeFryFront;
        private Sprite pancakeFryBack;
        private Sprite trashAnim;


        #endregion

        #region Dough
        private Sprite dough1;
        private Sprite dough2;
        private Sprite dough3;
        private Sprite dough4;
        private Sprite dough5;
        #endregion

        #region Oven Hotspots
        
        private Sprite ovenHotspotHigh;
        private Sprite ovenHotspotLow;
        #endregion

        #region Customers
            #region CustomerLeft

            /// <summary>
            /// Each group of customer sprites (body, bubble, meter background, meter) goes to one
            /// Customer: group 1 to customerLeft, 2 to customerMid, 3 to customerRight.
            /// </summary>
            private Sprite customer1;

            private Sprite customer1bubble;

            private Sprite customer1meterBg;
            private Sprite customer1meter;
        #endregion
            #region CustomerMid

            private Sprite customer2;

            private Sprite customer2bubble;

            private Sprite customer2meterBg;
            private Sprite customer2meter;
        #endregion
            #region CustomerRight

            private Sprite customer3;

            private Sprite customer3bubble;

            private Sprite customer3meterBg;
            private Sprite customer3meter;
        #endregion
        #endregion

        #region Plate Hotspots 

        /// <summary>
        /// Each plate gets three sprites: its hotspot, its animation and its "Add" hotspot from the
        /// later region, all sharing one number.
        /// </summary>
        private Sprite plate1Hotspot;
        private Sprite plate1anim;
        private Sprite plate2Hotspot;
        private Sprite plate2anim;
        private Sprite plate3Hotspot;
        private Sprite plate3anim;
        private Sprite plate4Hotspot;
        private Sprite plate4anim;
        #endregion

        #region Plates

        /// <summary>
        /// Built in the constructor with ids 1 to 4 passed as bytes, matching the number in the
        /// sprite names.
        /// </summary>
        private Plate prepPlate1;
        private Plate prepPlate2;
        private Plate prepPlate3;
        private Plate prepPlate4;
        #endregion

        #region RestInBatter
        /// <summary>
        /// frenchToastFront and rawFrenchToastFront go to fryPan1, and rawFrenchToastBack goes to
        /// fryPan2. butterMeltAnim2 is the second pan's butter animation.
        /// </summary>
        private Sprite frenchToastFront;
        private Sprite rawFrenchToastFront;
        private Sprite rawFrenchToastBack;
        private Sprite butterMeltAnim2;
        #endregion
        #region HotspotSpritesAdd
        private Sprite plate1HotspotAdd;
        private Sprite plate2HotspotAdd;
        private Sprite plate4HotspotAdd;
        private Sprite plate3HotspotAdd;


        #endregion
        #region UI
        private Sprite uiPlatform;
        private Sprite uiClock;
        private Sprite uiClockHand;
        private Sprite uiCashText;
        private Sprite uiPaper;
        private Sprite uiCashLabel;
        private Sprite uiSalesGoalText;
        private Sprite uiSalesGoalLabel;
        private Sprite uiPerfectGoalText;
        private Sprite uiPerfectGoalLabel;
        private Sprite uiStartButton;
        private Sprite uiStartWindow;
        private Sprite uiStartWindowLevelLabel;
        private Sprite uiStartWindowLevelDescription;
        private Sprite uiStartWindowSalesGoalText;
        private Sprite uiStartWindowSalesGoalLabel;
        private Sprite uiStartWindowPerfectGoalText;
        private Sprite uiStartWindowPerfectGoalLabel;
        private Sprite uiStartWindowDaytimeText;
        private Sprite uiStartWindowDaytimeLabel;
        private Sprite uiFay;
        #endregion

        #region Shop

        private Sprite shopMerchant;
        private Sprite shopBubble;
        private Sprite shopBubbleTextBox;
        private Sprite shopItemSlot1;
        private Sprite shopItemSlot2;
        private Sprite shopItemSlot3;
        private Sprite shopItemSlot4;
        private Sprite shopItemSelectedBorder;
        private Sprite shopItemCancelButton;
        private Sprite shopItemOkButton;
        private Sprite shopItemSelectedArrow;

        private Sprite shopItem1;
        private Sprite shopUtensils;
        private Sprite shopOvenMitt;
        private Sprite shopSign;
        private Sprite shopCurtains;

        private Sprite shopItem2;

        private Sprite shopItem3;

        private Sprite shopItem4;

        /// <summary>
        /// The coffee, cocoa and tea hotspots are passed to drinkMachine after its three
        /// animations.
        /// </summary>
        private Sprite trashHotspot;
        private Sprite coffeeHotspot;
        private Sprite cocoaHotspot;
        private Sprite teaHotspot;

        private Sprite shopBought1;
        private Sprite shopBought2;
        private Sprite shopBought3;
        private Sprite shopBought4;

        private Sprite customer1Hotspot;
        private Sprite customer2Hotspot;
        private Sprite customer3Hotspot;

        #endregion

        #region Options
        private Sprite uiFayFace;
        private Sprite uiFayEyes;
        private Sprite optionsFadeBg;
        private Sprite optionsRestartLevelButton;
        private Sprite optionsMainMenuButton;
        private Sprite optionsBg;
        private Sprite optionsMusicSlider;
        private Sprite optionsSFXSlider;
        private Sprite optionsFullscreenButton;
        private Sprite optionsFullscreenTick;
        private Sprite optionsHelpButton;
        private Sprite optionsOkButton;
        private Sprite optionsMusicSliderBox;
        private Sprite optionsSFXSliderBox;
        private Sprite uiPlatformMenuButton;
        private Sprite cookiesHotspot;
        #endregion

        #region Boost & hurry

        private Sprite uiTimeBoost;
        private Sprite uiTimeBoostHighlight;

        private Sprite orderSymbol1;
        private Sprite orderSymbol2;
        private Sprite orderSymbol3;

        private Sprite uiTimeHurry;
        private Sprite uiTimeHurryHighlight;

        #endregion

        #region Bakery levels
        private Sprite uiOverlinePassed;
        private Sprite uiOverlineExpert;
        #endregion
        #endregion

        #region Boost & hurry

        private bool timeBoost = false;
        /// <summary>
        /// Starts at five seconds in the constructor.
        /// </summary>
        private TimeSpan remainingBoostTime;
        private BoostState boostState;
        private HurryState hurryState;
        private TimeSpan levelTime;
        private TimeSpan remainingLevelTime;
        /// <summary>
        /// Filled by createOrderMenu, which the constructor calls just before loadLevel.
        /// </summary>
        private List<Item> orderMenu;
        #endregion

        #region Bakery levels
        private Sprite levelPassBanner;
        /// <summary>
        /// Also reset to Hidden in the constructor, together with both shown flags, so a new scene
        /// always starts with no banner pending.
        /// </summary>
        private BannerState bannerState = BannerState.Hidden;
        private bool passedBannerShown = false;
        private bool expertBannerShown = false;
        #endregion

        #region Variables
        private SceneState State;
        private UIState uiState;
        private BlinkState BState;

        private int MaximumScore;

        public int Score;
        public int TotalCustomers;
        public int CustomersServed;
        public int addToScore;

        /// <summary>
        /// Created empty in the constructor and passed by ref to randomizeStack, which can replace
        /// or fill the instance before the level loads.
        /// </summary>
        private Stack<Customer.CustomerType> customerStack;

        /// <summary>
        /// Created empty in the constructor; nothing is pushed onto it there.
        /// </summary>
        private Stack<List<Item>> orderStack;

        /// <summary>
        /// Each timing value is paired with a second field that starts at the same number of
        /// milliseconds (100, 2000, 20, 500 and 5000). The customer spawn pair uses the name
        /// remainingCustomerSpawnTimeMs instead of the r_ prefix.
        /// </summary>
        private int blinkAnimDelayMs = 100, r_blinkAnimDelayMs = 100,
            shopLeaveTimeMs = 2000, r_shopLeaveTimeMs = 2000,
            addToScoreCooldownMs = 20, r_addToScoreCooldownMs = 20,
            middleCooldownMs = 500, r_middleCooldownMs = 500,
            customerSpawnTimeMs = 5000, remainingCustomerSpawnTimeMs = 5000;

        private TimeSpan blinkTimer;
        #endregion

        #region StateEngines

        #region UI;
        #endregion

        #region Shop
        private enum ShopMenuState { Hidden, Opening, Opened, Closing }
        private enum ShopItemState { Hidden, Bought, Active, Selected }
        /// <summary>
        /// Set to ShopState.Disabled in the constructor, before the scene state becomes Init.
        /// </summary>
        private ShopState shopState;
        private int selectedShopSlot;
        #endregion

        #region Options
        private enum OptionsButtonState { Hidden, Spinning, Back, Main }
        #endregion

        #region Paper
        #endregion

        #region Blinking
        #endregion

        #region Banner
        #endregion
        #endregion

        #region Machines

        private HelpMenu helpMenu;

        /// <summary>
        /// doughMachine receives the whole elementList instead of single sprites, and it is the
        /// only station whose Init is called here.
        /// </summary>
        private DoughMachine doughMachine;
        public Oven oven1;
        public Oven oven2;
        private CuttingBoard board;
        private DrinkMachine drinkMachine;
        private BatterBowl batterBowl;

        public FryingPan fryPan1;
        public FryingPan fryPan2;
        public DeepFrier deepFrier1;
        public DeepFrier deepFrier2;

        #endregion

        #region Customers
        /// <summary>
        /// Public so the stations, which are all given this scene, can reach them.
        /// </summary>
        public Customer customerLeft, customerMid, customerRight;
        #endregion

        #region Levels 
        /// <summary>
        /// In testing mode this comes from globalVariables.CurrentTestingLevel; otherwise it is
        /// read from Levels at CurrentBakeryLevelIndex.
        /// </summary>
        public BakeryLevel CurrentLevel;
        /// <summary>
        /// Null in testing mode. Otherwise it is read from the player profile at the same index as
        /// the level, but only when the profile has players; with no players it keeps its default
        /// of null, so any code that reads it must allow for null.
        /// </summary>
        public BakeryLevelInfo CurrentLevelInfo;
        #endregion

        #region Backgrounds
        /// <summary>
        /// Full-screen overlay placed at the origin with Z 0, visible from the start and excluded
        /// from selection.
        /// </summary>
        private Sprite blackOverlay;
        #endregion
        
        #region GameFlow
        private Game1.GameState nextGameState;
        /// <summary>
        /// Starts empty in the constructor.
        /// </summary>
        private List<Sprite> clickableSprites;
        #endregion

        #region Tutorial
        private Tutorial tutorial;
        #endregion

        #region Intro
        private Introductor introductor;
        #endregion

        #region EndLevel
        private EndLevelScreen endLevelScreen;
        #endregion

        #region Money Particles
        private List<Sprite> flyingMoney;
        #endregion

        #region Helping
        /// <summary>
        /// Backing delegate for RightClick. Handlers are combined and removed with += and -=, and
        /// the constructor clears it to null.
        /// </summary>
        private EventHandler q;
        public event EventHandler RightClick
        {
            add { q += value; }
            remove { q -= value; }
        }
        #endregion

        bool soundSliderDragged = false;

        /// <summary>
        /// The order matters: the sprite fields must be set by the caching and binding calls before
        /// bakeryRef is dereferenced and the fields are handed to the stations. The level must also
        /// be chosen before createOrderMenu, loadLevel and the goal labels read it.
        /// </summary>
        public BakeryScene(Global globalVariables)
            : base(globalVariables, "BakeryScene")
        {
            CacheTextures();
            CacheAnimations();
            bindSprites();

            remainingBoostTime = new TimeSpan(0, 0, 5);
            boostState = BoostState.Hidden;
            hurryState = HurryState.Hidden;

            blackOverlay = new Sprite(globalVariables);
            blackOverlay.VariableName = "blackOverlay";
            blackOverlay.Image = globalVariables.TexLib.blackOverlay;
            blackOverlay.Position = Vector2.Zero;
            blackOverlay.Z = 0;
            blackOverlay.Visible = true;
            blackOverlay.Selectable = false;

            // Dereferences bakeryRef, so bindSprites or the caching calls must already have
            // assigned it.
            bakeryRef.Selectable = false;

            // Unlike the other stations, this one binds against the scene's full elementList and
            // is then initialised with Init.
            doughMachine = new DoughMachine(globalVariables, this);
            doughMachine.bindSprites(elementList);
            doughMachine.Init();

            // Both ovens are built the same way and differ only in which sprite set they drive.
            oven1 = new Oven(globalVariables, this);
            oven1.bindSprites(ovenHotspotLow, ovenDoorLow, ovenGridLow, ovenBreadLow, ovenBunLow, ovenCakeLow, ovenCookieLow);

            oven2 = new Oven(globalVariables, this);
            oven2.bindSprites(ovenHotspotHigh, ovenDoorHigh, ovenGridHigh, ovenBreadHigh, ovenBunHigh, ovenCakeHigh, ovenCookieHigh);

            

            // The three customers share one constructor pattern. Their left, middle and right
            // place comes only from which numbered sprite group each receives.
            customerLeft = new Customer(globalVariables, this);
            customerLeft.bindSprites(customer1, customer1bubble, customer1meterBg, customer1meter);

            customerMid = new Customer(globalVariables, this);
            customerMid.bindSprites(customer2, customer2bubble, customer2meterBg, customer2meter);

            customerRight = new Customer(globalVariables, this);
            customerRight.bindSprites(customer3, customer3bubble, customer3meterBg, customer3meter);


            // The explicit (byte) cast matches the Plate constructor's id parameter; ids run 1 to
            // 4.
            prepPlate1 = new Plate(globalVariables, (byte)1, this);
            prepPlate1.bindSprites(plate1Hotspot, plate1anim, plate1HotspotAdd);

            prepPlate2 = new Plate(globalVariables, (byte)2, this);
            prepPlate2.bindSprites(plate2Hotspot, plate2anim, plate2HotspotAdd);

            prepPlate3 = new Plate(globalVariables, (byte)3, this);
            prepPlate3.bindSprites(plate3Hotspot, plate3anim, plate3HotspotAdd);

            prepPlate4 = new Plate(globalVariables, (byte)4, this);
            prepPlate4.bindSprites(plate4Hotspot, plate4anim, plate4HotspotAdd);


            // The board gets the board, the knife, two bread sprites and the cutting animation, in
            // that order.
            board = new CuttingBoard(globalVariables, this);
            board.bindSprites(cuttingBoard, cuttingKnife, cuttingBoardBread, cuttingBoardBread2, cuttingBreadAnim);

            // The three animations come first (coffee, cocoa, tea), followed by the matching three
            // hotspots in the same order.
            drinkMachine = new DrinkMachine(globalVariables, this);
            drinkMachine.bindSprites(coffeeAnim, cocoaAnim, teaAnim, coffeeHotspot, cocoaHotspot, teaHotspot);
            
            batterBowl = new BatterBowl(globalVariables, this);
            batterBowl.bindSprites(batter, breadInBatterAnim);
            

            // fryPan1 gets the front sprite set: pan, butter melt, pancake, raw French toast,
            // cooked French toast. fryPan2 below receives the back set in the same order.
            fryPan1 = new FryingPan(globalVariables, this);
            fryPan1.bindSprites(fryingPanFront, butterMeltAnim, pancakeFryFront, rawFrenchToastFront, frenchToastFront);
            

            fryPan2 = new FryingPan(globalVariables, this);
            fryPan2.bindSprites(fryingPanBack, butterMeltAnim2, pancakeFryBack, rawFrenchToastBack, frenchToastBack);

            // deepFrier1 is the only frier given burnerFlame.
            deepFrier1 = new DeepFrier(globalVariables, this);
            deepFrier1.bindSprites(cookingPotFront, coneFryFrontAnim, donutFryFront, burnerFlame);

            deepFrier2 = new DeepFrier(globalVariables, this);

            // Null is passed in the flame slot, so this back frier has no flame sprite to drive.
            deepFrier2.bindSprites(cookingPotBack, coneFryBackAnim, donutFryBack, null);


            customerStack = new Stack<Customer.CustomerType>();

            orderStack = new Stack<List<Item>>();

            // Shuffles the customer types before the level is chosen and loaded.
            randomizeStack(ref customerStack);


            // The testing flag skips the player profile entirely.
            if (globalVariables.TestingLevel)
            {
                CurrentLevel = globalVariables.CurrentTestingLevel;
                CurrentLevelInfo = null;
            }
            else
            {
                CurrentLevel = globalVariables.Levels[globalVariables.CurrentBakeryLevelIndex];
                // Guards the BakeryData lookup, which uses the same index as Levels.
                if(globalVariables.PlayerProfile.HasPlayers)
                    CurrentLevelInfo = globalVariables.PlayerProfile.BakeryData[globalVariables.CurrentBakeryLevelIndex];
            }

            clickableSprites = new List<Sprite>();

            // The order menu is created before loadLevel runs.
            createOrderMenu();
            loadLevel();

            // The cash label is reset to match the zero score.
            Score = 0;
            uiCashLabel.Text = (Score).ToString();
            
            // The sales goal shows OkScoreLimit and the perfect goal shows ExpertScoreLimit from
            // the chosen level.
            uiSalesGoalLabel.Text = CurrentLevel.OkScoreLimit.ToString();
            uiPerfectGoalLabel.Text = CurrentLevel.ExpertScoreLimit.ToString();

            shopState = ShopState.Disabled;
            State = SceneState.Init;

            // The tutorial and introductor are each assigned just before createTutorials and
            // createIntros, so those calls can reach them through the fields.
            tutorial = new Tutorial(globalVariables, this);
            createTutorials();
            introductor = new Introductor(globalVariables, this);
            createIntros();

            bannerState = BannerState.Hidden;
            passedBannerShown = false;
            expertBannerShown = false;

            // Drops any RightClick handlers, so subscriptions must be made after construction.
            q = null;

            flyingMoney = new List<Sprite>();

            // The end screen, like most stations, receives this scene, while the help menu below
            // is given only the global variables.
            endLevelScreen = new EndLevelScreen(globalVariables, this);

            helpMenu = new HelpMenu(globalVariables);
        }

    }

}
