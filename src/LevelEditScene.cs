/*
 * Runs an in-game editor with two modes. In the bakery mode, sprite buttons and checkboxes edit a
 * BakeryLevel's stations, ingredients, customer queue, menus, timing and score targets. In the
 * storage mode, item sprites are placed on a StorageLevel and a list of up to ten items to find is
 * built. A SceneState machine drives the work: Update refreshes labels each frame,
 * processMouseInput and processKeyboardInput apply edits, and ChangeTo fades out before loading
 * another scene. Levels live in globalVariables.Levels and globalVariables.StorageLevels. Layout
 * sprites come from XML and are tied to fields by VariableName in bindSprites.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace ABakingSuccess
{
    /// <summary>
    /// Scene subclass whose Update, processMouseInput, processKeyboardInput and Draw overrides all
    /// branch on State. In each override the base call follows the scene-specific work, except that
    /// Draw skips the base call while State is Init.
    /// </summary>
    public class LevelEditScene : Scene
    {
        /// <summary>
        /// Only Init(true) sets Layout, and Layout has no Update branch, so editing pauses while
        /// the layout is edited in debug mode. Init runs for one Update and then moves to FadeIn.
        /// Scene edits the bakery level, Storage edits the storage level, and EditDescription feeds
        /// keyboard text into the description. FadeOut waits for the overlay, and then ChangeScene
        /// loads the next scene.
        /// </summary>
        private enum SceneState { Layout, Init, FadeIn, Scene, Storage, EditDescription, FadeOut, ChangeScene }

        #region IMAGES
        /// <summary>
        /// bindSprites fills every Sprite field in this region from elementList by matching
        /// VariableName to the field name. A field keeps its previous value, null at first, when no
        /// loaded sprite carries that name, so any code touching it depends on the layout XML
        /// containing that sprite.
        /// </summary>
        private Sprite customerList;
        private Sprite label2;
        private Sprite levelSlotLabel;
        private Sprite label1;
        private Sprite loadLevelsFromXMLButton;
        private Sprite oven2Checkbox;
        private Sprite label3;
        private Sprite label4;
        private Sprite label5;
        private Sprite label6;
        private Sprite label7;
        private Sprite label8;
        private Sprite label9;
        private Sprite label10;
        private Sprite label11;
        private Sprite label12;
        private Sprite label13;
        private Sprite label14;
        private Sprite label15;
        private Sprite label16;
        private Sprite label17;
        private Sprite label18;
        private Sprite label19;
        private Sprite label20;
        private Sprite label21;
        private Sprite label22;
        private Sprite label23;
        private Sprite label24;
        private Sprite label25;
        private Sprite label26;
        private Sprite label27;
        private Sprite label28;
        private Sprite label29;
        private Sprite label30;
        private Sprite label31;
        private Sprite label32;
        private Sprite label33;
        private Sprite label34;
        private Sprite label35;
        private Sprite label36;
        private Sprite label37;
        /// <summary>
        /// Checkbox sprites for level flags. Each Scene frame, updateCheckBoxes sets each image to
        /// the "checkBox" or "checkBox2" texture according to the matching BakeryLevel field.
        /// </summary>
        private Sprite pancakeCheckbox;
        private Sprite bunCheckbox;
        private Sprite coneCheckbox;
        private Sprite cookieCheckbox;
        private Sprite donutCheckbox;
        private Sprite cakeCheckbox;
        private Sprite strawberriesCheckbox;
        private Sprite sugarCheckbox;
        private Sprite cinnamonCheckbox;
        private Sprite jamCheckbox;
        private Sprite chocoGanacheCheckbox;
        private Sprite lemonCurdCheckbox;
        private Sprite whippedCreamCheckbox;
        private Sprite plate2Checkbox;
        private Sprite plate3Checkbox;
        private Sprite plate4Checkbox;
        private Sprite pinkGlazeCheckbox;
        private Sprite blueGlazeCheckbox;
        private Sprite creamGlazeCheckbox;
        private Sprite syrupCheckbox;
        private Sprite chocoSprinkleCheckbox;
        private Sprite rainbowSprinkleCheckbox;
        private Sprite butterCheckbox;
        private Sprite batterBowlCheckbox;
        private Sprite drinkMasterCheckbox;
        private Sprite dmCoffeeCheckbox;
        private Sprite dmCocoaCheckbox;
        private Sprite dmTeaCheckbox;
        private Sprite deepFrier1Checkbox;
        private Sprite deepFrier2Checkbox;
        private Sprite fryingPan1Checkbox;
        private Sprite fryingPan2Checkbox;
        private Sprite cuttingBoardCheckbox;
        private Sprite addToLevelsButton;
        private Sprite copyToNewButton;
        private Sprite label38;
        private Sprite previousLevelSlotButton;
        private Sprite nextLevelSlotButton;
        private Sprite saveLevelsToXMLButton;
        private Sprite playCurrentButton;
        private Sprite addRascalButton;
        private Sprite addForestLadyButton;
        private Sprite clearCustomersButton;
        private Sprite label39;
        private Sprite label40;
        private Sprite label41;
        private Sprite label42;
        private Sprite label43;
        private Sprite levelMenu;
        private Sprite clearMenuButton;
        private Sprite currentMenuItemMarker;
        private Sprite menuIndicator;
        private Sprite label44;
        private Sprite label45;
        private Sprite label46;
        private Sprite levelDurationButton;
        private Sprite levelDurationLabel;
        private Sprite levelPatienceTickButton;
        private Sprite levelPatienceTickLabel;
        private Sprite okTargetButton;
        private Sprite okTargetLabel;
        private Sprite expertTargetButton;
        private Sprite expertTargetLabel;
        private Sprite randomizeLevelButton;
        private Sprite label47;
        private Sprite hasShopCheckbox;
        private Sprite label48;
        private Sprite label49;
        private Sprite label50;
        private Sprite label51;
        private Sprite label52;
        private Sprite landForestCheckbox;
        private Sprite landWaterCheckbox;
        private Sprite landDesertCheckbox;
        private Sprite landWinterCheckbox;
        private Sprite landMountainCheckbox;
        private Sprite addCustomerButton;
        private Sprite newEmptyLevelButton;
        private Sprite saveMarker;
        private Sprite deleteCurrentLevelButton;
        private Sprite label53;
        private Sprite levelDescriptionBox;
        private Sprite levelDescriptionButton;

        /// <summary>
        /// Customer buttons and count labels. Wheeling over a button adds or removes one customer
        /// of that type in processCustomerButtons, and each label shows that type's count through
        /// updateCustomerLabels.
        /// </summary>
        private Sprite addCaretakerButton;
        private Sprite caretakerLabel;
        private Sprite addDesertCaravanerButton;
        private Sprite desertCaravanerLabel;
        private Sprite addDesertMusicianButton;
        private Sprite desertMusicianLabel;
        private Sprite addForestGuardianButton;
        private Sprite forestGuardianLabel;
        private Sprite forestLadyLabel;
        private Sprite addHermitButton;
        private Sprite hermitLabel;
        private Sprite addMountainClimberButton;
        private Sprite addMountainHerderButton;
        private Sprite addWaterDudeButton;
        private Sprite addWaterTravellerButton;
        private Sprite addWinterHunterButton;
        private Sprite addWinterTrekkerButton;
        private Sprite addRandomCustomerButton;
        private Sprite mountainClimberLabel;
        private Sprite mountainHerderLabel;
        private Sprite rascalLabel;
        private Sprite waterDudeLabel;
        private Sprite waterTravellerLabel;
        private Sprite winterHunterLabel;
        private Sprite winterTrekkerLabel;
        private Sprite randomCustomerLabel;

        /// <summary>
        /// createTextList collects the ten listText sprites into textList in order. They show the
        /// storage level's ItemList, one entry per sprite.
        /// </summary>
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
        private Sprite itemList;
        private Sprite editorPanel;
        private Sprite storage_clearItemListButton;
        private Sprite storageLabel1;


        /// <summary>
        /// Storage-mode controls, used only while State is Storage, for moving between, creating,
        /// duplicating, deleting and saving StorageLevels. storage_saveIndicator shows "*" after a
        /// change and is emptied on save.
        /// </summary>
        private Sprite storage_previousLevelButton;
        private Sprite storage_nextLevelButton;
        private Sprite storage_levelIndexLabel;
        private Sprite storage_newEmptyLevelButton;
        private Sprite storage_duplicateLevelButton;
        private Sprite storage_deleteCurrentLevelButton;
        private Sprite storage_saveLevelsToFileButton;
        private Sprite storage_saveIndicator;

        private Sprite specialMenu;
        #endregion

        //TEXT
        private List<Sprite> textList;

        //STATES
        private SceneState State;

        //SCREEN OVERLAY
        Sprite blackOverlay;
        /// <summary>
        /// ChangeTo sets this target and the ChangeScene state reads it; only MainMenu and Bakery
        /// lead to a scene load.
        /// </summary>
        Game1.GameState nextGameState;

        //CURRENT LEVEL
        public Boolean Testing;
        /// <summary>
        /// The level being edited. It may be an entry of globalVariables.Levels or a level not yet
        /// in that collection; Update shows the latter as "(new)" when Levels.GetIndex returns -1.
        /// </summary>
        BakeryLevel currentLevel;
        /// <summary>
        /// Catalogue of Items that the menu marker browses, built from fixed keys in
        /// createOrderMenu. orderMenuIndex selects the item drawn on the marker and toggled into
        /// the level's menus.
        /// </summary>
        private List<Item> orderMenu;
        /// <summary>
        /// Index into orderMenu. The marker's wheel handling keeps it between 0 and orderMenu.Count
        /// - 1, wrapping at both ends.
        /// </summary>
        int orderMenuIndex = 0;
        /// <summary>
        /// Types offered by addCustomerButton. Random is not in this list, although
        /// processCustomerButtons can still add Random entries to the queue.
        /// </summary>
        private List<Customer.CustomerType> customerTypes;
        /// <summary>
        /// Index into customerTypes. The wheel wraps it, and the Init branch uses it to label
        /// addCustomerButton.
        /// </summary>
        int customerTypeIndex = 0;

        //EDITOR STUFF
        private List<String> allCursorNames;
        /// <summary>
        /// Position in allCursorNames, where 0 is the default cursor. The storage hover and
        /// placement checks all test for 0, so any other value means the next left click places
        /// that item.
        /// </summary>
        private int cursorIndex;

        /// <summary>
        /// The StorageLevel shown in Storage mode. Every method that changes it or
        /// storageLevelIndex sets it to globalVariables.StorageLevels[storageLevelIndex].
        /// </summary>
        private StorageLevel currentStorageLevel;
        /// <summary>
        /// Zero-based position of currentStorageLevel in StorageLevels, shown as-is by
        /// storage_levelIndexLabel.
        /// </summary>
        private int storageLevelIndex;

        /// <summary>
        /// Loads storage levels, items and bakery levels from XML before anything else.
        /// createOrderMenu looks up keys in globalVariables.Items, and the first level is picked
        /// from globalVariables.Levels.
        /// </summary>
        public LevelEditScene(Global globalVariables) : base(globalVariables, "LevelEditScene")
        {
            // textList has to exist before createTextList fills it a few lines below.
            textList = new List<Sprite>();
            globalVariables.LoadStorageLevelsFromXML();
            globalVariables.LoadItemsFromXML();
            globalVariables.LoadLevelsFromXML();
            // Binds fields to whatever sprites elementList holds at this point. Init repeats the
            // binding after it reloads the layout.
            bindSprites();
            createTextList();

            // The overlay covers the screen during fades. The Init branch of Update fades it out
            // to reveal the scene, and FadeOut fades it back in before a scene change.
            blackOverlay = new Sprite(globalVariables);
            blackOverlay.VariableName = "blackOverlay";
            blackOverlay.Image = globalVariables.TexLib.blackOverlay;
            blackOverlay.Position = Vector2.Zero;
            blackOverlay.Z = 0;
            blackOverlay.Visible = true;
            blackOverlay.Selectable = false;

            // With no saved levels, editing starts on a fresh BakeryLevel. That level is not in
            // Levels until addToLevelsButton is clicked.
            if (globalVariables.Levels.Count > 0)
            {
                currentLevel = globalVariables.Levels[0];
            }
            else
            {
                currentLevel = new BakeryLevel();
            }

            // Needs globalVariables.Items, loaded above, because every catalogue entry is looked
            // up there by key.
            createOrderMenu();

            // Thirteen fixed customer types for addCustomerButton, listed in the order the wheel
            // cycles through them.
            customerTypes = new List<Customer.CustomerType>();
            customerTypes.Add(Customer.CustomerType.Caretaker);
            customerTypes.Add(Customer.CustomerType.DesertCaravaner);
            customerTypes.Add(Customer.CustomerType.DesertMusician);
            customerTypes.Add(Customer.CustomerType.ForestGuardian);
            customerTypes.Add(Customer.CustomerType.ForestLady);
            customerTypes.Add(Customer.CustomerType.Hermit);
            customerTypes.Add(Customer.CustomerType.MountainClimber);
            customerTypes.Add(Customer.CustomerType.MountainHerder);
            customerTypes.Add(Customer.CustomerType.Rascal);
            customerTypes.Add(Customer.CustomerType.WaterDude);
            customerTypes.Add(Customer.CustomerType.WaterTraveller);
            customerTypes.Add(Customer.CustomerType.WinterHunter);
            customerTypes.Add(Customer.CustomerType.WinterTrekker);

            // Starting in Init makes the first Update call initStorageEditor, label the customer
            // button and start the fade-in.
            State = SceneState.Init;
        }

        /// <summary>
        /// Selects the storage level at storageLevelIndex, fills the ten list labels from it and
        /// rebuilds the cursor name list. It runs on every pass through the Init state, so
        /// StorageLevels must hold an entry at storageLevelIndex by then.
        /// </summary>
        private void initStorageEditor()
        {
            currentStorageLevel = globalVariables.StorageLevels[storageLevelIndex];
            updateTextList();

            // Cursor names double as texture names. A placed item takes its VariableName and Image
            // from the current cursor name, and getItemDescription maps the same names to list
            // text. Index 0 must stay "defaultCursor" because cursorIndex 0 is treated as the
            // plain pointer. The list holds 66 names, indices 0 to 65.
            allCursorNames = new List<string>();
            allCursorNames.Add("defaultCursor");
            allCursorNames.Add("cake");
            allCursorNames.Add("stg_baking_soda");
            allCursorNames.Add("stg_baking_tin");
            allCursorNames.Add("stg_blue_icing");
            allCursorNames.Add("stg_bread");
            allCursorNames.Add("stg_bread_slice");
            allCursorNames.Add("stg_bucket");
            allCursorNames.Add("stg_bun");
            allCursorNames.Add("stg_butter");
            allCursorNames.Add("stg_cardemom_seeds");
            allCursorNames.Add("stg_chocolate");
            allCursorNames.Add("stg_chocolate_sprinkle");
            allCursorNames.Add("stg_choco_ganache");
            allCursorNames.Add("stg_cinnamon");
            allCursorNames.Add("stg_cocoa_powder");
            allCursorNames.Add("stg_coconut");
            allCursorNames.Add("stg_cone");
            allCursorNames.Add("stg_cookie");
            allCursorNames.Add("stg_cookie_cutters");
            allCursorNames.Add("stg_cooking_pot");
            allCursorNames.Add("stg_corn_flour");
            allCursorNames.Add("stg_cream");
            allCursorNames.Add("stg_cream_icing");
            allCursorNames.Add("stg_cupcake_cup");
            allCursorNames.Add("stg_cupcake_cup_2");
            allCursorNames.Add("stg_donut");
            allCursorNames.Add("stg_eggs");
            allCursorNames.Add("stg_flour");
            allCursorNames.Add("stg_flour_2");
            allCursorNames.Add("stg_french_toast");
            allCursorNames.Add("stg_frying_pan");
            allCursorNames.Add("stg_green_book");
            allCursorNames.Add("stg_honey");
            allCursorNames.Add("stg_jam");
            allCursorNames.Add("stg_lemon");
            allCursorNames.Add("stg_lemon_curd");
            allCursorNames.Add("stg_liquid_soap");
            allCursorNames.Add("stg_maple_syrup");
            allCursorNames.Add("stg_measurement_cups");
            allCursorNames.Add("stg_milk");
            allCursorNames.Add("stg_oil_bottle");
            allCursorNames.Add("stg_pancakes");
            allCursorNames.Add("stg_peanut_butter");
            allCursorNames.Add("stg_pie_tin");
            allCursorNames.Add("stg_pink_icing");
            allCursorNames.Add("stg_plates");
            allCursorNames.Add("stg_rainbow_sprinkle");
            allCursorNames.Add("stg_red_book");
            allCursorNames.Add("stg_rolling_pin");
            allCursorNames.Add("stg_salt");
            allCursorNames.Add("stg_scale");
            allCursorNames.Add("stg_soap");
            allCursorNames.Add("stg_sponge");
            allCursorNames.Add("stg_star_anis");
            allCursorNames.Add("stg_strawberries");
            allCursorNames.Add("stg_sugar");
            allCursorNames.Add("stg_sugar_2");
            allCursorNames.Add("stg_towel");
            allCursorNames.Add("stg_vanilla");
            allCursorNames.Add("stg_wash_powder");
            allCursorNames.Add("stg_water");
            allCursorNames.Add("stg_whipped_cream");
            allCursorNames.Add("stg_whisk");
            allCursorNames.Add("stg_white_chocolate");
            allCursorNames.Add("stg_yeast");
        }

        /// <summary>
        /// Rebuilds orderMenu from fixed Item keys in a set order, which is the order the marker
        /// wheel walks through. Every key must be present in globalVariables.Items, so
        /// LoadItemsFromXML has to have run first. Restart calls this again, so the catalogue then
        /// uses the Item objects loaded at that point.
        /// </summary>
        private void createOrderMenu()
        {
            orderMenu = new List<Item>();
            orderMenu.Add(globalVariables.Items["pancakePancakeWcream"]);
            orderMenu.Add(globalVariables.Items["pancakePancakeWcreamBer"]);
            orderMenu.Add(globalVariables.Items["cakeWcreamCake"]);
            orderMenu.Add(globalVariables.Items["cakeWcreamCakeBlue"]);
            orderMenu.Add(globalVariables.Items["cakeWcreamCakeBlueRain"]);
            orderMenu.Add(globalVariables.Items["cakeWcreamCakeBlueSchoco"]);
            orderMenu.Add(globalVariables.Items["cakeWcreamCakeCream"]);
            orderMenu.Add(globalVariables.Items["cakeWcreamCakeCreamRain"]);
            orderMenu.Add(globalVariables.Items["cakeWcreamCakeCreamSchoco"]);
            orderMenu.Add(globalVariables.Items["cakeWcreamCakePink"]);
            orderMenu.Add(globalVariables.Items["cakeWcreamCakePinkRain"]);
            orderMenu.Add(globalVariables.Items["cakeWcreamCakePinkSchoco"]);
            orderMenu.Add(globalVariables.Items["cookieJamCookieBlue"]);
            orderMenu.Add(globalVariables.Items["cookieJamCookieBlueRain"]);
            orderMenu.Add(globalVariables.Items["cookieJamCookieBlueSchoco"]);
            orderMenu.Add(globalVariables.Items["cookieJamCookieCream"]);
            orderMenu.Add(globalVariables.Items["cookieJamCookieCreamRain"]);
            orderMenu.Add(globalVariables.Items["cookieJamCookieCreamSchoco"]);
            orderMenu.Add(globalVariables.Items["cookieJamCookiePink"]);
            orderMenu.Add(globalVariables.Items["cookieJamCookiePinkRain"]);
            orderMenu.Add(globalVariables.Items["cookieJamCookiePinkSchoco"]);
            orderMenu.Add(globalVariables.Items["bread"]);
            orderMenu.Add(globalVariables.Items["breadSlice"]);
            orderMenu.Add(globalVariables.Items["breadSliceButter"]);
            orderMenu.Add(globalVariables.Items["breadSliceJam"]);
            orderMenu.Add(globalVariables.Items["bun"]);
            orderMenu.Add(globalVariables.Items["bunBlueGlaze"]);
            orderMenu.Add(globalVariables.Items["bunBlueGlazeChocoSprinkle"]);
            orderMenu.Add(globalVariables.Items["bunBlueGlazeRainbowSprinkle"]);
            orderMenu.Add(globalVariables.Items["bunCinnamon"]);
            orderMenu.Add(globalVariables.Items["bunCinnamonSugar"]);
            orderMenu.Add(globalVariables.Items["bunCreamGlaze"]);
            orderMenu.Add(globalVariables.Items["bunCreamGlazeChocoSprinkle"]);
            orderMenu.Add(globalVariables.Items["bunCreamGlazeRainbowSprinkle"]);
            orderMenu.Add(globalVariables.Items["bunPinkGlaze"]);
            orderMenu.Add(globalVariables.Items["bunPinkGlazeChocoSprinkle"]);
            orderMenu.Add(globalVariables.Items["bunPinkGlazeRainbowSprinkle"]);
            orderMenu.Add(globalVariables.Items["bunSugar"]);
            orderMenu.Add(globalVariables.Items["cake"]);
            orderMenu.Add(globalVariables.Items["cakeBlue"]);
            orderMenu.Add(globalVariables.Items["cakeBlueChoco"]);
            orderMenu.Add(globalVariables.Items["cakeBlueRainbow"]);
            orderMenu.Add(globalVariables.Items["cakeChoco"]);
            orderMenu.Add(globalVariables.Items["cakeChocoCake"]);
            orderMenu.Add(globalVariables.Items["cakeChocoCakeBlue"]);
            orderMenu.Add(globalVariables.Items["cakeChocoCakeBlueRain"]);
            orderMenu.Add(globalVariables.Items["cakeChocoCakeBlueSchoco"]);
            orderMenu.Add(globalVariables.Items["cakeChocoCakeCream"]);
            orderMenu.Add(globalVariables.Items["cakeChocoCakeCreamRain"]);
            orderMenu.Add(globalVariables.Items["cakeChocoCakeCreamSchoco"]);
            orderMenu.Add(globalVariables.Items["cakeChocoCakePink"]);
            orderMenu.Add(globalVariables.Items["cakeChocoCakePinkRain"]);
            orderMenu.Add(globalVariables.Items["cakeChocoCakePinkSchoco"]);
            orderMenu.Add(globalVariables.Items["cakeChocoCakeWcream"]);
            orderMenu.Add(globalVariables.Items["cakeChocoCakeWcreamBer"]);
            orderMenu.Add(globalVariables.Items["cakeCream"]);
            orderMenu.Add(globalVariables.Items["cakeCreamChoco"]);
            orderMenu.Add(globalVariables.Items["cakeCreamRainbow"]);
            orderMenu.Add(globalVariables.Items["cakeJam"]);
            orderMenu.Add(globalVariables.Items["cakeJamCake"]);
            orderMenu.Add(globalVariables.Items["cakeJamCakeBlue"]);
            orderMenu.Add(globalVariables.Items["cakeJamCakeBlueRain"]);
            orderMenu.Add(globalVariables.Items["cakeJamCakeBlueSchoco"]);
            orderMenu.Add(globalVariables.Items["cakeJamCakeCream"]);
            orderMenu.Add(globalVariables.Items["cakeJamCakeCreamRain"]);
            orderMenu.Add(globalVariables.Items["cakeJamCakeCreamSchoco"]);
            orderMenu.Add(globalVariables.Items["cakeJamCakePink"]);
            orderMenu.Add(globalVariables.Items["cakeJamCakePinkRain"]);
            orderMenu.Add(globalVariables.Items["cakeJamCakePinkSchoco"]);
            orderMenu.Add(globalVariables.Items["cakeJamCakeWcream"]);
            orderMenu.Add(globalVariables.Items["cakeJamCakeWcreamBerrie"]);
            orderMenu.Add(globalVariables.Items["cakeLemon"]);
            orderMenu.Add(globalVariables.Items["cakeLemonCake"]);
            orderMenu.Add(globalVariables.Items["cakeLemonCakeBlue"]);
            orderMenu.Add(globalVariables.Items["cakeLemonCakeBlueRain"]);
            orderMenu.Add(globalVariables.Items["cakeLemonCakeBlueSchoco"]);
            orderMenu.Add(globalVariables.Items["cakeLemonCakeCream"]);
            orderMenu.Add(globalVariables.Items["cakeLemonCakeCreamRain"]);
            orderMenu.Add(globalVariables.Items["cakeLemonCakeCreamScho"]);
            orderMenu.Add(globalVariables.Items["cakeLemonCakePink"]);
            orderMenu.Add(globalVariables.Items["cakeLemonCakePinkRain"]);
            orderMenu.Add(globalVariables.Items["cakeLemonCakePinkSchoco"]);
            orderMenu.Add(globalVariables.Items["cakeLemonCakeWcream"]);
            orderMenu.Add(globalVariables.Items["cakeLemonCakeWcreamBer"]);
            orderMenu.Add(globalVariables.Items["cakePink"]);
            orderMenu.Add(globalVariables.Items["cakePinkChoco"]);
            orderMenu.Add(globalVariables.Items["cakePinkRainbow"]);
            orderMenu.Add(globalVariables.Items["cakeWCream"]);
            orderMenu.Add(globalVariables.Items["cakeWCreamBerry"]);
            orderMenu.Add(globalVariables.Items["cakeWCreamBerryCake"]);
            orderMenu.Add(globalVariables.Items["cakeWCreamBerryCakeWcr"]);
            orderMenu.Add(globalVariables.Items["cakeWCreamBerryCakeWcrB"]);
            orderMenu.Add(globalVariables.Items["cocoa"]);
            orderMenu.Add(globalVariables.Items["cocoaWcream"]);
            orderMenu.Add(globalVariables.Items["coffee"]);
            orderMenu.Add(globalVariables.Items["coffeeWcream"]);
            orderMenu.Add(globalVariables.Items["cone"]);
            orderMenu.Add(globalVariables.Items["coneChoco"]);
            orderMenu.Add(globalVariables.Items["coneCream"]);
            orderMenu.Add(globalVariables.Items["coneJam"]);
            orderMenu.Add(globalVariables.Items["coneLemon"]);
            orderMenu.Add(globalVariables.Items["cookie"]);
            orderMenu.Add(globalVariables.Items["cookieBlue"]);
            orderMenu.Add(globalVariables.Items["cookieBlueChoco"]);
            orderMenu.Add(globalVariables.Items["cookieBlueRainbow"]);
            orderMenu.Add(globalVariables.Items["cookieCream"]);
            orderMenu.Add(globalVariables.Items["cookieCreamChoco"]);
            orderMenu.Add(globalVariables.Items["cookieCreamRainbow"]);
            orderMenu.Add(globalVariables.Items["cookieGanache"]);
            orderMenu.Add(globalVariables.Items["cookieGanacheCookie"]);
            orderMenu.Add(globalVariables.Items["cookieGanacheCookieBlue"]);
            orderMenu.Add(globalVariables.Items["cookieGanacheCookieBlueRain"]);
            orderMenu.Add(globalVariables.Items["cookieGanacheCookieBlueSchoco"]);
            orderMenu.Add(globalVariables.Items["cookieGanacheCookieCream"]);
            orderMenu.Add(globalVariables.Items["cookieGanacheCookieCreamRain"]);
            orderMenu.Add(globalVariables.Items["cookieGanacheCookieCreamSchoco"]);
            orderMenu.Add(globalVariables.Items["cookieGanacheCookiePink"]);
            orderMenu.Add(globalVariables.Items["cookieGanacheCookiePinkRain"]);
            orderMenu.Add(globalVariables.Items["cookieGanacheCookiePinkSchoco"]);
            orderMenu.Add(globalVariables.Items["cookieJam"]);
            orderMenu.Add(globalVariables.Items["cookieJamCookie"]);
            orderMenu.Add(globalVariables.Items["cookieLemon"]);
            orderMenu.Add(globalVariables.Items["cookieLemonCookie"]);
            orderMenu.Add(globalVariables.Items["cookieLemonCookieBlue"]);
            orderMenu.Add(globalVariables.Items["cookieLemonCookieBlueRain"]);
            orderMenu.Add(globalVariables.Items["cookieLemonCookieBlueSchoco"]);
            orderMenu.Add(globalVariables.Items["cookieLemonCookieCream"]);
            orderMenu.Add(globalVariables.Items["cookieLemonCookieCreamRain"]);
            orderMenu.Add(globalVariables.Items["cookieLemonCookieCreamSchoco"]);
            orderMenu.Add(globalVariables.Items["cookieLemonCookiePink"]);
            orderMenu.Add(globalVariables.Items["cookieLemonCookiePinkRain"]);
            orderMenu.Add(globalVariables.Items["cookieLemonCookiePinkSchoco"]);
            orderMenu.Add(globalVariables.Items["cookiePink"]);
            orderMenu.Add(globalVariables.Items["cookiePinkChoco"]);
            orderMenu.Add(globalVariables.Items["cookiePinkRainbow"]);
            orderMenu.Add(globalVariables.Items["donut"]);
            orderMenu.Add(globalVariables.Items["donutBlue"]);
            orderMenu.Add(globalVariables.Items["donutBlueChoco"]);
            orderMenu.Add(globalVariables.Items["donutBlueRain"]);
            orderMenu.Add(globalVariables.Items["donutCinnamon"]);
            orderMenu.Add(globalVariables.Items["donutCinnamonSugar"]);
            orderMenu.Add(globalVariables.Items["donutCream"]);
            orderMenu.Add(globalVariables.Items["donutCreamChoco"]);
            orderMenu.Add(globalVariables.Items["donutCreamRain"]);
            orderMenu.Add(globalVariables.Items["donutPink"]);
            orderMenu.Add(globalVariables.Items["donutPinkChoco"]);
            orderMenu.Add(globalVariables.Items["donutPinkRain"]);
            orderMenu.Add(globalVariables.Items["donutSugar"]);
            orderMenu.Add(globalVariables.Items["frenchToast"]);
            orderMenu.Add(globalVariables.Items["frenchToastCinnamon"]);
            orderMenu.Add(globalVariables.Items["frenchToastJam"]);
            orderMenu.Add(globalVariables.Items["frenchToastSugar"]);
            orderMenu.Add(globalVariables.Items["frenchToastSugarCinnamon"]);
            orderMenu.Add(globalVariables.Items["frenchToastSugarCinnamonWcream"]);
            orderMenu.Add(globalVariables.Items["frenchToastWcream"]);
            orderMenu.Add(globalVariables.Items["frenchToastWcreamBer"]);
            orderMenu.Add(globalVariables.Items["pancake"]);
            orderMenu.Add(globalVariables.Items["pancakePancake"]);
            orderMenu.Add(globalVariables.Items["pancakePancakeSyrup"]);
            orderMenu.Add(globalVariables.Items["pancakePancakeButter"]);
            orderMenu.Add(globalVariables.Items["pancakePancakeSyrupButter"]);
            orderMenu.Add(globalVariables.Items["pancakeButter"]);
            orderMenu.Add(globalVariables.Items["pancakeSyrup"]);
            orderMenu.Add(globalVariables.Items["pancakeSyrupButter"]);
            orderMenu.Add(globalVariables.Items["pancakeWcream"]);
            orderMenu.Add(globalVariables.Items["pancakeWcreamBer"]);
            orderMenu.Add(globalVariables.Items["tea"]);
        }

        /// <summary>
        /// Collects the ten list label sprites into textList in display order. It clears textList
        /// first, so repeated calls after a layout reload replace the entries rather than append.
        /// It must run after bindSprites, since it copies the field values current at that moment.
        /// </summary>
        private void createTextList()
        {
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
        /// Flips a level flag through ref and sets the checkbox image to match: true shows
        /// "checkBox2" and false shows "checkBox". In Scene state, updateCheckBoxes rewrites every
        /// box image from the level each frame, so Toggle gives the same visible result one refresh
        /// later.
        /// </summary>
        private void toggleCheckBox(Sprite checkbox, ref Boolean hotspotState)
        {
            if (hotspotState)
            {
                hotspotState = false;
                checkbox.Image = globalVariables.TexLib["checkBox"];
            }
            else
            {
                hotspotState = true;
                checkbox.Image = globalVariables.TexLib["checkBox2"];
            }
        }

        /// <summary>
        /// Reloads the scene layout from XML and rebinds everything derived from it. Clearing
        /// elementList first keeps old sprites from staying beside the reloaded ones. bindSprites
        /// and createTextList then point the fields and textList at the new sprite objects.
        /// </summary>
        private void Init(Boolean enterLayout)
        {
            elementList.Clear();
            loadSpritesFromXML(sceneName);
            bindSprites();
            createTextList();

            //debugMode should be turned off and on to reset text sprites etc.
            if (DebugMode)
            {
                DebugMode = false;
                DebugMode = true;
            }

            // enterLayout true parks the scene in Layout state. False leaves debug mode and
            // re-enters Init, so the next Update fades the scene in again.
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

        /// <summary>
        /// Reloads the layout, clears Testing and rebuilds orderMenu before the base restart.
        /// Because Init(false) sets State to Init, the next Update replays the storage setup and
        /// the fade-in.
        /// </summary>
        public override void Restart()
        {
            //Load Unbound Sprites
            Init(false);

            Testing = false;

            createOrderMenu();

            base.Restart();
        }

        /// <summary>
        /// Starts fading the overlay in with a duration argument of 500 and hands control to the
        /// FadeOut state. The Update branch for that state waits for IsFadedIn before switching
        /// scenes. Z goes back to 0, the value the Init branch also uses while the overlay is
        /// visible.
        /// </summary>
        public void FadeOut()
        {
            blackOverlay.Visible = false;
            blackOverlay.Z = 0f;
            blackOverlay.FadeIn(500);
            State = SceneState.FadeOut;
        }

        /// <summary>
        /// Scans every sprite once and assigns it to the field whose name equals its VariableName.
        /// The checks are independent ifs, so a sprite matching no name is ignored, and if two
        /// sprites share a name the later one in elementList wins.
        /// </summary>
        private void bindSprites()
        {
            foreach (Sprite spr in elementList)
            {
                if (spr.VariableName == "customerList") customerList = spr;
                if (spr.VariableName == "label2") label2 = spr;
                if (spr.VariableName == "levelSlotLabel") levelSlotLabel = spr;
                if (spr.VariableName == "label1") label1 = spr;
                if (spr.VariableName == "loadLevelsFromXMLButton") loadLevelsFromXMLButton = spr;
                if (spr.VariableName == "oven2Checkbox") oven2Checkbox = spr;
                if (spr.VariableName == "label3") label3 = spr;
                if (spr.VariableName == "label4") label4 = spr;
                if (spr.VariableName == "label5") label5 = spr;
                if (spr.VariableName == "label6") label6 = spr;
                if (spr.VariableName == "label7") label7 = spr;
                if (spr.VariableName == "label8") label8 = spr;
                if (spr.VariableName == "label9") label9 = spr;
                if (spr.VariableName == "label10") label10 = spr;
                if (spr.VariableName == "label11") label11 = spr;
                if (spr.VariableName == "label12") label12 = spr;
                if (spr.VariableName == "label13") label13 = spr;
                if (spr.VariableName == "label14") label14 = spr;
                if (spr.VariableName == "label15") label15 = spr;
                if (spr.VariableName == "label16") label16 = spr;
                if (spr.VariableName == "label17") label17 = spr;
                if (spr.VariableName == "label18") label18 = spr;
                if (spr.VariableName == "label19") label19 = spr;
                if (spr.VariableName == "label20") label20 = spr;
                if (spr.VariableName == "label21") label21 = spr;
                if (spr.VariableName == "label22") label22 = spr;
                if (spr.VariableName == "label23") label23 = spr;
                if (spr.VariableName == "label24") label24 = spr;
                if (spr.VariableName == "label25") label25 = spr;
                if (spr.VariableName == "label26") label26 = spr;
                if (spr.VariableName == "label27") label27 = spr;
                if (spr.VariableName == "label28") label28 = spr;
                if (spr.VariableName == "label29") label29 = spr;
                if (spr.VariableName == "label30") label30 = spr;
                if (spr.VariableName == "label31") label31 = spr;
                if (spr.VariableName == "label32") label32 = spr;
                if (spr.VariableName == "label33") label33 = spr;
                if (spr.VariableName == "label34") label34 = spr;
                if (spr.VariableName == "label35") label35 = spr;
                if (spr.VariableName == "label36") label36 = spr;
                if (spr.VariableName == "label37") label37 = spr;
                if (spr.VariableName == "pancakeCheckbox") pancakeCheckbox = spr;
                if (spr.VariableName == "bunCheckbox") bunCheckbox = spr;
                if (spr.VariableName == "coneCheckbox") coneCheckbox = spr;
                if (spr.VariableName == "cookieCheckbox") cookieCheckbox = spr;
                if (spr.VariableName == "donutCheckbox") donutCheckbox = spr;
                if (spr.VariableName == "cakeCheckbox") cakeCheckbox = spr;
                if (spr.VariableName == "strawberriesCheckbox") strawberriesCheckbox = spr;
                if (spr.VariableName == "sugarCheckbox") sugarCheckbox = spr;
                if (spr.VariableName == "cinnamonCheckbox") cinnamonCheckbox = spr;
                if (spr.VariableName == "jamCheckbox") jamCheckbox = spr;
                if (spr.VariableName == "chocoGanacheCheckbox") chocoGanacheCheckbox = spr;
                if (spr.VariableName == "lemonCurdCheckbox") lemonCurdCheckbox = spr;
                if (spr.VariableName == "whippedCreamCheckbox") whippedCreamCheckbox = spr;
                if (spr.VariableName == "plate2Checkbox") plate2Checkbox = spr;
                if (spr.VariableName == "plate3Checkbox") plate3Checkbox = spr;
                if (spr.VariableName == "plate4Checkbox") plate4Checkbox = spr;
                if (spr.VariableName == "pinkGlazeCheckbox") pinkGlazeCheckbox = spr;
                if (spr.VariableName == "blueGlazeCheckbox") blueGlazeCheckbox = spr;
                if (spr.VariableName == "creamGlazeCheckbox") creamGlazeCheckbox = spr;
                if (spr.VariableName == "syrupCheckbox") syrupCheckbox = spr;
                if (spr.VariableName == "chocoSprinkleCheckbox") chocoSprinkleCheckbox = spr;
                if (spr.VariableName == "rainbowSprinkleCheckbox") rainbowSprinkleCheckbox = spr;
                if (spr.VariableName == "butterCheckbox") butterCheckbox = spr;
                if (spr.VariableName == "batterBowlCheckbox") batterBowlCheckbox = spr;
                if (spr.VariableName == "drinkMasterCheckbox") drinkMasterCheckbox = spr;
                if (spr.VariableName == "dmCoffeeCheckbox") dmCoffeeCheckbox = spr;
                if (spr.VariableName == "dmCocoaCheckbox") dmCocoaCheckbox = spr;
                if (spr.VariableName == "dmTeaCheckbox") dmTeaCheckbox = spr;
                if (spr.VariableName == "deepFrier1Checkbox") deepFrier1Checkbox = spr;
                if (spr.VariableName == "deepFrier2Checkbox") deepFrier2Checkbox = spr;
                if (spr.VariableName == "fryingPan1Checkbox") fryingPan1Checkbox = spr;
                if (spr.VariableName == "fryingPan2Checkbox") fryingPan2Checkbox = spr;
                if (spr.VariableName == "cuttingBoardCheckbox") cuttingBoardCheckbox = spr;
                if (spr.VariableName == "addToLevelsButton") addToLevelsButton = spr;
                if (spr.VariableName == "copyToNewButton") copyToNewButton = spr;
                if (spr.VariableName == "label38") label38 = spr;
                if (spr.VariableName == "previousLevelSlotButton") previousLevelSlotButton = spr;
                if (spr.VariableName == "nextLevelSlotButton") nextLevelSlotButton = spr;
                if (spr.VariableName == "saveLevelsToXMLButton") saveLevelsToXMLButton = spr;
                if (spr.VariableName == "playCurrentButton") playCurrentButton = spr;
                if (spr.VariableName == "addRascalButton") addRascalButton = spr;
                if (spr.VariableName == "addForestLadyButton") addForestLadyButton = spr;
                if (spr.VariableName == "clearCustomersButton") clearCustomersButton = spr;
                if (spr.VariableName == "label39") label39 = spr;
                if (spr.VariableName == "label40") label40 = spr;
                if (spr.VariableName == "label41") label41 = spr;
                if (spr.VariableName == "label42") label42 = spr;
                if (spr.VariableName == "label43") label43 = spr;
                if (spr.VariableName == "levelMenu") levelMenu = spr;
                if (spr.VariableName == "clearMenuButton") clearMenuButton = spr;
                if (spr.VariableName == "menuIndicator") menuIndicator = spr;
                if (spr.VariableName == "currentMenuItemMarker") currentMenuItemMarker = spr;
                if (spr.VariableName == "label44") label44 = spr;
                if (spr.VariableName == "label45") label45 = spr;
                if (spr.VariableName == "label46") label46 = spr;
                if (spr.VariableName == "levelDurationButton") levelDurationButton = spr;
                if (spr.VariableName == "levelDurationLabel") levelDurationLabel = spr;
                if (spr.VariableName == "levelPatienceTickButton") levelPatienceTickButton = spr;
                if (spr.VariableName == "levelPatienceTickLabel") levelPatienceTickLabel = spr;
                if (spr.VariableName == "okTargetButton") okTargetButton = spr;
                if (spr.VariableName == "okTargetLabel") okTargetLabel = spr;
                if (spr.VariableName == "expertTargetButton") expertTargetButton = spr;
                if (spr.VariableName == "expertTargetLabel") expertTargetLabel = spr;
                if (spr.VariableName == "randomizeLevelButton") randomizeLevelButton = spr;
                if (spr.VariableName == "label47") label47 = spr;
                if (spr.VariableName == "hasShopCheckbox") hasShopCheckbox = spr;
                if (spr.VariableName == "label48") label48 = spr;
                if (spr.VariableName == "label49") label49 = spr;
                if (spr.VariableName == "label50") label50 = spr;
                if (spr.VariableName == "label51") label51 = spr;
                if (spr.VariableName == "label52") label52 = spr;
                if (spr.VariableName == "landForestCheckbox") landForestCheckbox = spr;
                if (spr.VariableName == "landWaterCheckbox") landWaterCheckbox = spr;
                if (spr.VariableName == "landDesertCheckbox") landDesertCheckbox = spr;
                if (spr.VariableName == "landWinterCheckbox") landWinterCheckbox = spr;
                if (spr.VariableName == "landMountainCheckbox") landMountainCheckbox = spr;
                if (spr.VariableName == "addCustomerButton") addCustomerButton = spr;
                if (spr.VariableName == "newEmptyLevelButton") newEmptyLevelButton = spr;
                if (spr.VariableName == "saveMarker") saveMarker = spr;
                if (spr.VariableName == "deleteCurrentLevelButton") deleteCurrentLevelButton = spr;
                if (spr.VariableName == "label53") label53 = spr;
                if (spr.VariableName == "levelDescriptionBox") levelDescriptionBox = spr;
                if (spr.VariableName == "levelDescriptionButton") levelDescriptionButton = spr;

                if (spr.VariableName == "addCaretakerButton") addCaretakerButton = spr;
                if (spr.VariableName == "caretakerLabel") caretakerLabel = spr;
                if (spr.VariableName == "addDesertCaravanerButton") addDesertCaravanerButton = spr;
                if (spr.VariableName == "desertCaravanerLabel") desertCaravanerLabel = spr;
                if (spr.VariableName == "addDesertMusicianButton") addDesertMusicianButton = spr;
                if (spr.VariableName == "desertMusicianLabel") desertMusicianLabel = spr;
                if (spr.VariableName == "addForestGuardianButton") addForestGuardianButton = spr;
                if (spr.VariableName == "forestGuardianLabel") forestGuardianLabel = spr;
                if (spr.VariableName == "forestLadyLabel") forestLadyLabel = spr;
                if (spr.VariableName == "addHermitButton") addHermitButton = spr;
                if (spr.VariableName == "hermitLabel") hermitLabel = spr;
                if (spr.VariableName == "addMountainClimberButton") addMountainClimberButton = spr;
                if (spr.VariableName == "addMountainHerderButton") addMountainHerderButton = spr;
                if (spr.VariableName == "addWaterDudeButton") addWaterDudeButton = spr;
                if (spr.VariableName == "addWaterTravellerButton") addWaterTravellerButton = spr;
                if (spr.VariableName == "addWinterHunterButton") addWinterHunterButton = spr;
                if (spr.VariableName == "addWinterTrekkerButton") addWinterTrekkerButton = spr;
                if (spr.VariableName == "addRandomCustomerButton") addRandomCustomerButton = spr;
                if (spr.VariableName == "mountainClimberLabel") mountainClimberLabel = spr;
                if (spr.VariableName == "mountainHerderLabel") mountainHerderLabel = spr;
                if (spr.VariableName == "rascalLabel") rascalLabel = spr;
                if (spr.VariableName == "waterDudeLabel") waterDudeLabel = spr;
                if (spr.VariableName == "waterTravellerLabel") waterTravellerLabel = spr;
                if (spr.VariableName == "winterHunterLabel") winterHunterLabel = spr;
                if (spr.VariableName == "winterTrekkerLabel") winterTrekkerLabel = spr;
                if (spr.VariableName == "randomCustomerLabel") randomCustomerLabel = spr;
                if (spr.VariableName == "listText1") listText1 = spr;
                if (spr.VariableName == "listText2") listText2 = spr;
                if (spr.VariableName == "listText3") listText3 = spr;
                if (spr.VariableName == "listText4") listText4 = spr;
                if (spr.VariableName == "listText5") listText5 = spr;
                if (spr.VariableName == "listText6") listText6 = spr;
                if (spr.VariableName == "listText7") listText7 = spr;
                if (spr.VariableName == "listText8") listText8 = spr;
                if (spr.VariableName == "listText9") listText9 = spr;
                if (spr.VariableName == "listText10") listText10 = spr;
                if (spr.VariableName == "itemList") itemList = spr;

                if (spr.VariableName == "editorPanel") editorPanel = spr;
                if (spr.VariableName == "storage_clearItemListButton") storage_clearItemListButton = spr;
                if (spr.VariableName == "storageLabel1") storageLabel1 = spr;

                if (spr.VariableName == "storage_previousLevelButton") storage_previousLevelButton = spr;
                if (spr.VariableName == "storage_nextLevelButton") storage_nextLevelButton = spr;
                if (spr.VariableName == "storage_levelIndexLabel") storage_levelIndexLabel = spr;
                if (spr.VariableName == "storage_newEmptyLevelButton") storage_newEmptyLevelButton = spr;
                if (spr.VariableName == "storage_duplicateLevelButton") storage_duplicateLevelButton = spr;
                if (spr.VariableName == "storage_deleteCurrentLevelButton") storage_deleteCurrentLevelButton = spr;
                if (spr.VariableName == "storage_saveLevelsToFileButton") storage_saveLevelsToFileButton = spr;
                if (spr.VariableName == "storage_saveIndicator") storage_saveIndicator = spr;

                if (spr.VariableName == "specialMenu") specialMenu = spr;
            }
        }

        /// <summary>
        /// Flips a Boolean passed by ref, so a BakeryLevel field changes in place. Unlike
        /// toggleCheckBox, it leaves the checkbox image to updateCheckBoxes.
        /// </summary>
        private void Toggle(ref Boolean someBool)
        {
            if (someBool == true)
                someBool = false;
            else
                someBool = true;
        }

        /// <summary>
        /// Shows a checkbox as on by giving it the "checkBox2" texture.
        /// </summary>
        private void checkBoxOn(Sprite checkBox)
        {
            checkBox.Image = globalVariables.TexLib["checkBox2"];
        }

        /// <summary>
        /// Shows a checkbox as off with the "checkBox" texture.
        /// </summary>
        private void checkBoxOff(Sprite checkBox)
        {
            checkBox.Image = globalVariables.TexLib["checkBox"];
        }

        /// <summary>
        /// Updates Checkbox-Images according to the loaded level state
        /// </summary>
        private void updateCheckBoxes()
        {
            // Each flag below drives one box. Update calls this every Scene frame, so flags
            // changed by clicks in processMouseInput show on the next refresh.
            if (currentLevel.oven2)
            {
                checkBoxOn(oven2Checkbox);
            }
            else
            {
                checkBoxOff(oven2Checkbox);
            }

            if (currentLevel.pancakeDough)
            {
                checkBoxOn(pancakeCheckbox);
            }
            else
            {
                checkBoxOff(pancakeCheckbox);
            }

            if (currentLevel.bunDough)
            {
                checkBoxOn(bunCheckbox);
            }
            else
            {
                checkBoxOff(bunCheckbox);
            }

            if (currentLevel.coneDough)
            {
                checkBoxOn(coneCheckbox);
            }
            else
            {
                checkBoxOff(coneCheckbox);
            }

            if (currentLevel.cookieDough)
            {
                checkBoxOn(cookieCheckbox);
            }
            else
            {
                checkBoxOff(cookieCheckbox);
            }

            if (currentLevel.donutDough)
            {
                checkBoxOn(donutCheckbox);
            }
            else
            {
                checkBoxOff(donutCheckbox);
            }

            if (currentLevel.cakeDough)
            {
                checkBoxOn(cakeCheckbox);
            }
            else
            {
                checkBoxOff(cakeCheckbox);
            }

            if (currentLevel.strawberries)
            {
                checkBoxOn(strawberriesCheckbox);
            }
            else
            {
                checkBoxOff(strawberriesCheckbox);
            }

            if (currentLevel.sugar)
            {
                checkBoxOn(sugarCheckbox);
            }
            else
            {
                checkBoxOff(sugarCheckbox);
            }

            if (currentLevel.cinnamon)
            {
                checkBoxOn(cinnamonCheckbox);
            }
            else
            {
                checkBoxOff(cinnamonCheckbox);
            }

            if (currentLevel.jam)
            {
                checkBoxOn(jamCheckbox);
            }
            else
            {
                checkBoxOff(jamCheckbox);
            }

            if (currentLevel.chocoGanache)
            {
                checkBoxOn(chocoGanacheCheckbox);
            }
            else
            {
                checkBoxOff(chocoGanacheCheckbox);
            }

            if (currentLevel.lemonCurd)
            {
                checkBoxOn(lemonCurdCheckbox);
            }
            else
            {
                checkBoxOff(lemonCurdCheckbox);
            }

            if (currentLevel.whippedCream)
            {
                checkBoxOn(whippedCreamCheckbox);
            }
            else
            {
                checkBoxOff(whippedCreamCheckbox);
            }

            if (currentLevel.plate2)
            {
                checkBoxOn(plate2Checkbox);
            }
            else
            {
                checkBoxOff(plate2Checkbox);
            }

            if (currentLevel.plate3)
            {
                checkBoxOn(plate3Checkbox);
            }
            else
            {
                checkBoxOff(plate3Checkbox);
            }

            if (currentLevel.plate4)
            {
                checkBoxOn(plate4Checkbox);
            }
            else
            {
                checkBoxOff(plate4Checkbox);
            }

            if (currentLevel.pinkGlaze)
            {
                checkBoxOn(pinkGlazeCheckbox);
            }
            else
            {
                checkBoxOff(pinkGlazeCheckbox);
            }

            if (currentLevel.blueGlaze)
            {
                checkBoxOn(blueGlazeCheckbox);
            }
            else
            {
                checkBoxOff(blueGlazeCheckbox);
            }

            if (currentLevel.creamGlaze)
            {
                checkBoxOn(creamGlazeCheckbox);
            }
            else
            {
                checkBoxOff(creamGlazeCheckbox);
            }

            if (currentLevel.syrup)
            {
                checkBoxOn(syrupCheckbox);
            }
            else
            {
                checkBoxOff(syrupCheckbox);
            }

            if (currentLevel.chocoSprinkle)
            {
                checkBoxOn(chocoSprinkleCheckbox);
            }
            else
            {
                checkBoxOff(chocoSprinkleCheckbox);
            }

            if (currentLevel.rainbowSprinkle)
            {
                checkBoxOn(rainbowSprinkleCheckbox);
            }
            else
            {
                checkBoxOff(rainbowSprinkleCheckbox);
            }

            if (currentLevel.butter)
            {
                checkBoxOn(butterCheckbox);
            }
            else
            {
                checkBoxOff(butterCheckbox);
            }

            if (currentLevel.batterBowl)
            {
                checkBoxOn(batterBowlCheckbox);
            }
            else
            {
                checkBoxOff(batterBowlCheckbox);
            }


            // The level fields coffee, cocoa and tea drive the dmCoffee, dmCocoa and dmTea boxes,
            // whose names differ from the fields.
            if (currentLevel.coffee)
            {
                checkBoxOn(dmCoffeeCheckbox);
            }
            else
            {
                checkBoxOff(dmCoffeeCheckbox);
            }

            if (currentLevel.cocoa)
            {
                checkBoxOn(dmCocoaCheckbox);
            }
            else
            {
                checkBoxOff(dmCocoaCheckbox);
            }

            if (currentLevel.tea)
            {
                checkBoxOn(dmTeaCheckbox);
            }
            else
            {
                checkBoxOff(dmTeaCheckbox);
            }

            if (currentLevel.deepFrier1)
            {
                checkBoxOn(deepFrier1Checkbox);
            }
            else
            {
                checkBoxOff(deepFrier1Checkbox);
            }

            if (currentLevel.deepFrier2)
            {
                checkBoxOn(deepFrier2Checkbox);
            }
            else
            {
                checkBoxOff(deepFrier2Checkbox);
            }

            if (currentLevel.fryingPan1)
            {
                checkBoxOn(fryingPan1Checkbox);
            }
            else
            {
                checkBoxOff(fryingPan1Checkbox);
            }

            if (currentLevel.fryingPan2)
            {
                checkBoxOn(fryingPan2Checkbox);
            }
            else
            {
                checkBoxOff(fryingPan2Checkbox);
            }

            if (currentLevel.cuttingBoard)
            {
                checkBoxOn(cuttingBoardCheckbox);
            }
            else
            {
                checkBoxOff(cuttingBoardCheckbox);
            }

            // processMouseInput flips HasShop through Toggle, and it is shown here like the other
            // flags.
            if (currentLevel.HasShop)
            {
                checkBoxOn(hasShopCheckbox);
            }
            else
            {
                checkBoxOff(hasShopCheckbox);
            }


            // Land is a single number from 1 to 5, as set by the land checkboxes: forest, water,
            // desert, winter, mountain. For those values exactly one of the five boxes is on. For
            // any other value the five boxes keep whatever images they already had.
            if (currentLevel.Land == 1)
            {
                checkBoxOn(landForestCheckbox);
                checkBoxOff(landWaterCheckbox);
                checkBoxOff(landDesertCheckbox);
                checkBoxOff(landWinterCheckbox);
                checkBoxOff(landMountainCheckbox);
            }
            if (currentLevel.Land == 2)
            {
                checkBoxOff(landForestCheckbox);
                checkBoxOn(landWaterCheckbox);
                checkBoxOff(landDesertCheckbox);
                checkBoxOff(landWinterCheckbox);
                checkBoxOff(landMountainCheckbox);
            }
            if (currentLevel.Land == 3)
            {
                checkBoxOff(landForestCheckbox);
                checkBoxOff(landWaterCheckbox);
                checkBoxOn(landDesertCheckbox);
                checkBoxOff(landWinterCheckbox);
                checkBoxOff(landMountainCheckbox);
            }
            if (currentLevel.Land == 4)
            {
                checkBoxOff(landForestCheckbox);
                checkBoxOff(landWaterCheckbox);
                checkBoxOff(landDesertCheckbox);
                checkBoxOn(landWinterCheckbox);
                checkBoxOff(landMountainCheckbox);
            }

            if (currentLevel.Land == 5)
            {
                checkBoxOff(landForestCheckbox);
                checkBoxOff(landWaterCheckbox);
                checkBoxOff(landDesertCheckbox);
                checkBoxOff(landWinterCheckbox);
                checkBoxOn(landMountainCheckbox);
            }
        }

        /// <summary>
        /// Writes each menu's item names into its sprite, one per line with a newline after the
        /// last one, or a placeholder when the list is empty. For example, a LevelMenu holding
        /// items named A and B gives "A", newline, "B", newline, using Environment.NewLine.
        /// </summary>
        private void updateLevelMenu()
        {
            if (currentLevel.LevelMenu.Count > 0)
            {
                string itemText = "";
                for (int i = 0; i < currentLevel.LevelMenu.Count; i++)
                {
                    itemText += currentLevel.LevelMenu[i].Name + Environment.NewLine;
                }
                levelMenu.Text = itemText;
            }
            else
            {
                levelMenu.Text = "(no Menu Items)";
            }

            // Specials are listed the same way in their own sprite, so one item can be checked
            // against both lists on screen.
            if (currentLevel.SpecialMenu.Count > 0)
            {
                string itemText = "";
                for (int i = 0; i < currentLevel.SpecialMenu.Count; i++)
                {
                    itemText += currentLevel.SpecialMenu[i].Name + Environment.NewLine;
                }
                specialMenu.Text = itemText;
            }
            else
            {
                specialMenu.Text = "(no Specials)";
            }
        }

        /// <summary>
        /// Refreshes fourteen count labels, one per customer type including Random. Each label
        /// takes its own full pass over the queue through getNumberOfCustomers.
        /// </summary>
        private void updateCustomerLabels()
        {
            caretakerLabel.Text = String.Format("{0}", getNumberOfCustomers(Customer.CustomerType.Caretaker));
            desertCaravanerLabel.Text = String.Format("{0}", getNumberOfCustomers(Customer.CustomerType.DesertCaravaner));
            desertMusicianLabel.Text = String.Format("{0}", getNumberOfCustomers(Customer.CustomerType.DesertMusician));
            forestGuardianLabel.Text = String.Format("{0}", getNumberOfCustomers(Customer.CustomerType.ForestGuardian));
            forestLadyLabel.Text = String.Format("{0}", getNumberOfCustomers(Customer.CustomerType.ForestLady));
            hermitLabel.Text = String.Format("{0}", getNumberOfCustomers(Customer.CustomerType.Hermit));
            mountainClimberLabel.Text = String.Format("{0}", getNumberOfCustomers(Customer.CustomerType.MountainClimber));
            mountainHerderLabel.Text = String.Format("{0}", getNumberOfCustomers(Customer.CustomerType.MountainHerder));
            rascalLabel.Text = String.Format("{0}", getNumberOfCustomers(Customer.CustomerType.Rascal));
            waterDudeLabel.Text = String.Format("{0}", getNumberOfCustomers(Customer.CustomerType.WaterDude));
            waterTravellerLabel.Text = String.Format("{0}", getNumberOfCustomers(Customer.CustomerType.WaterTraveller));
            winterHunterLabel.Text = String.Format("{0}", getNumberOfCustomers(Customer.CustomerType.WinterHunter));
            winterTrekkerLabel.Text = String.Format("{0}", getNumberOfCustomers(Customer.CustomerType.WinterTrekker));
            randomCustomerLabel.Text = String.Format("{0}", getNumberOfCustomers(Customer.CustomerType.Random));
        }

        /// <summary>
        /// Counts the queue entries equal to the given type; an empty queue gives 0. For example,
        /// [Rascal, Hermit, Rascal] with Rascal gives 2.
        /// </summary>
        private int getNumberOfCustomers(Customer.CustomerType typeOfCustomer)
        {
            int amount = 0;

            foreach (Customer.CustomerType type in currentLevel.customerQueue)
            {
                if (type == typeOfCustomer)
                {
                    amount++;
                }
            }

            return amount;
        }

        /// <summary>
        /// Advances the overlay every frame, then runs the branch for the current state before
        /// base.Update. Layout has no branch, so in that state only the overlay and the base update
        /// run.
        /// </summary>
        public override void Update(GameTime gameTime)
        {
            blackOverlay.Update(gameTime);

            //ChangeScene is triggered on fade out
            switch (State)
            {
                // Runs once per entry into Init. It prepares the storage editor, labels the
                // customer button with the selected type, hides the unsaved marker, and starts the
                // visible overlay fading out with a duration argument of 500.
                case SceneState.Init:
                    {
                        initStorageEditor();
                        addCustomerButton.Text = customerTypes[customerTypeIndex].ToString();

                        saveMarker.Text = "*";
                        saveMarker.Visible = false;

                        blackOverlay.Visible = true;
                        blackOverlay.Z = 0f;
                        blackOverlay.FadeOut(500);
                        State = SceneState.FadeIn;
                        break;
                    }

                // Once the overlay has fully faded out, it is hidden and set to Z 1.0, and editing
                // begins in Scene.
                case SceneState.FadeIn:
                    {
                        if (blackOverlay.IsFadedOut == true)
                        {
                            blackOverlay.Z = 1.0f;
                            blackOverlay.Visible = false;
                            State = SceneState.Scene;
                        }
                        break;
                    }

                case SceneState.EditDescription:
                    {
                        // GetTextInput receives the current description, and its result replaces
                        // the description every frame. This continues until levelDescriptionButton
                        // is clicked again in processMouseInput.
                        currentLevel.Description = GetTextInput(currentLevel.Description);
                        levelDescriptionBox.Text = currentLevel.Description;
                        break;
                    }


                case SceneState.Scene:
                    {
                        // Everything shown in Scene is recomputed from currentLevel each frame.
                        // Code that replaces or edits currentLevel therefore needs no explicit
                        // refresh call.
                        updateCustomerLabels();
                        updateCheckBoxes();

                        // A level outside Levels can only be added; a level inside it can be
                        // copied or deleted. The slot is shown one-based, so index 0 reads as "1".
                        if (globalVariables.Levels.GetIndex(currentLevel) == -1)
                        {
                            levelSlotLabel.Text = "(new)";
                            copyToNewButton.Visible = false;
                            deleteCurrentLevelButton.Visible = false;
                            addToLevelsButton.Visible = true;
                        }
                        else
                        {
                            int levelSlot = globalVariables.Levels.GetIndex(currentLevel);
                            levelSlotLabel.Text = String.Format("{0}", levelSlot + 1);
                            copyToNewButton.Visible = true;
                            deleteCurrentLevelButton.Visible = true;
                            addToLevelsButton.Visible = false;
                        }

                        // The description box is rewritten from the level every frame, so text
                        // typed in EditDescription stays visible after leaving that state.
                        levelDescriptionBox.Text = currentLevel.Description;
                        updateCustomerList();
                        updateLevelMenu();

                        // Only the Minutes and Seconds parts of LevelTime are shown. For example,
                        // 110 seconds reads "1 min 50 sec", and any whole hours would not appear.
                        levelDurationLabel.Text = String.Format("{0} min {1} sec", currentLevel.LevelTime.Minutes, currentLevel.LevelTime.Seconds);
                        levelPatienceTickLabel.Text = currentLevel.patienceTickMs + " ms";


                        // Shows whether the browsed catalogue item is on the regular menu (yellow
                        // "Menu") or the specials (orange "Special"). The regular menu is checked
                        // first. The marker's click handlers take an item out of one list when
                        // they add it to the other.
                        if (currentLevel.LevelMenu.Contains(orderMenu[orderMenuIndex]))
                        {
                            menuIndicator.Visible = true;
                            menuIndicator.Text = "Menu";
                            menuIndicator.FontColor = Color.Yellow;
                        }
                        else if (currentLevel.SpecialMenu.Contains(orderMenu[orderMenuIndex]))
                        {
                            menuIndicator.Visible = true;
                            menuIndicator.FontColor = Color.Orange;
                            menuIndicator.Text = "Special";
                        }
                        else
                        {
                            menuIndicator.Visible = false;
                        }





                        // Score targets are shown as plain numbers, built by string concatenation.
                        okTargetLabel.Text = "" + currentLevel.OkScoreLimit;
                        expertTargetLabel.Text = "" + currentLevel.ExpertScoreLimit;
                        break;
                    }

                // Keeps the ten list labels and the index label current each frame. It marks
                // selected storage sprites with storageMode and updates every sprite of the
                // current storage level.
                case SceneState.Storage:
                    {
                        updateTextList();
                        // storageLevelIndex is shown zero-based, unlike the one-based bakery slot
                        // label.
                        storage_levelIndexLabel.Text = storageLevelIndex.ToString();

                        if (currentStorageLevel != null)
                        {
                            foreach (Sprite spr in currentStorageLevel.StorageItems)
                            {
                                if (spr.Selected == true)
                                {
                                    spr.debugState = Sprite.DebugState.storageMode;
                                }

                                spr.Update(gameTime);
                            }
                        }

                        break;
                    }

                case SceneState.FadeOut:
                    {
                        // ChangeScene begins only after the overlay has fully faded in, so the
                        // scene switch happens behind the overlay.
                        if (blackOverlay.IsFadedIn == true)
                        {
                            State = SceneState.ChangeScene;
                        }
                        break;
                    }

                case SceneState.ChangeScene:
                    {
                        // Only MainMenu and Bakery load a scene; any other nextGameState leaves
                        // the scene sitting in ChangeScene.
                        if (nextGameState == Game1.GameState.MainMenu)
                        {
                            globalVariables.game.SceneMan.LoadScene("MainMenu");
                        }
                        if (nextGameState == Game1.GameState.Bakery)
                        {
                            // Start dem Game
                            globalVariables.game.SceneMan.LoadScene("Bakery");
                        }
                        break;
                    }
            }

            base.Update(gameTime);
        }

        /// <summary>
        /// Lists the queue in order with zero-based numbers and each type's enum name, such as "0.
        /// Rascal" and "1. Hermit", or a placeholder when the queue is empty.
        /// </summary>
        private void updateCustomerList()
        {
            if (currentLevel.customerQueue.Count > 0)
            {
                string itemText = "";
                for (int i = 0; i < currentLevel.customerQueue.Count; i++)
                {
                    itemText += i + ". " + currentLevel.customerQueue[i] + Environment.NewLine;
                }
                customerList.Text = itemText;
            }
            else
            {
                customerList.Text = "(no Customers)";
            }
        }

        /// <summary>
        /// Randomly sorts the content of a given list
        /// </summary>
        /// <typeparam name="T">List of kind T</typeparam>
        /// <param name="list">List to sort</param>
        private void Shuffle<T>(ref List<T> list)
        {
            // This is a Fisher-Yates shuffle: walking n down from the end, each position swaps
            // with a random index at or before it. For three items, n=2 swaps index 2 with a k in
            // 0..2, then n=1 swaps index 1 with a k in 0..1, and the loop stops. Lists of 0 or 1
            // items are unchanged.
            int n = list.Count;
            while (n > 1)
            {
                n--;
                int k = globalVariables.rnd.Next(n + 1);
                T value = list[k];
                list[k] = list[n];
                list[n] = value;
            }
        }

        /// <summary>
        /// Replaces currentLevel with a new BakeryLevel that is not in Levels and fills it with
        /// random customers and menu items. Stations, time, patience and score targets are then
        /// derived from those choices. The previously edited level object is not touched.
        /// </summary>
        private void randomizeLevel()
        {
            currentLevel = new BakeryLevel();

            List<Customer.CustomerType> availableCustomers = new List<Customer.CustomerType>();
            availableCustomers.Add(Customer.CustomerType.ForestLady);
            availableCustomers.Add(Customer.CustomerType.Rascal);

            // Next(3, 11) excludes 11, so the queue gets 3 to 10 customers. Next(0, 2) yields 0 or
            // 1, so each customer is ForestLady or Rascal.
            int amount = rnd.Next(3, 11);
            for (int i = 0; i < amount; i++)
            {
                currentLevel.customerQueue.Add(availableCustomers[rnd.Next(0, 2)]);
            }

            // Menu size runs from 5 up to the whole catalogue. The full size copies orderMenu
            // directly. Any smaller size draws distinct items by reshuffling the shrinking pool
            // and taking its first entry each time. The menu therefore always holds at least five
            // items.
            int amountOfItemsOnMenu = rnd.Next(5, orderMenu.Count + 1);

            if (amountOfItemsOnMenu == orderMenu.Count)
            {
                currentLevel.LevelMenu = new List<Item>(orderMenu);
            }
            else
            {
                List<Item> menu = new List<Item>(orderMenu);
                for (int i = 0; i < amountOfItemsOnMenu; i++)
                {
                    Shuffle(ref menu);
                    currentLevel.LevelMenu.Add(menu[0]);
                    menu.RemoveAt(0);
                }
            }

            // Stations and ingredients are switched on from words in the chosen item names, so
            // this must come after the menu is chosen.
            activateRequiredHotspots();

            int simplest = getSimplest();
            int complex = getMostComplex();

            int average = complexityAverage();


            // Worked example: 5 customers and an average of 3 images per menu item give 20*5+10 =
            // 110 seconds. The patience tick falls between 2000 and 2999 ms, the OK target is 15
            // and the expert target is 30.
            currentLevel.LevelTime = new TimeSpan(0, 0, (20 * currentLevel.customerQueue.Count) + 10);
            currentLevel.patienceTickMs = rnd.Next(2000, 3000);
            currentLevel.OkScoreLimit = currentLevel.customerQueue.Count * average;
            currentLevel.ExpertScoreLimit = currentLevel.customerQueue.Count * average * 2;
        }

        /// <summary>
        /// Averages Images.Count over LevelMenu as a float and truncates toward zero. For example,
        /// items with 2, 3 and 3 images give 8/3 = 2.67, returned as 2. Its callers run after
        /// randomizeLevel has put at least five items on the menu.
        /// </summary>
        private int complexityAverage()
        {
            float average = 0;
            foreach (Item i in currentLevel.LevelMenu)
            {
                average += i.Images.Count;
            }
            average /= currentLevel.LevelMenu.Count;

            return (int)average;
        }

        /// <summary>
        /// Returns the smallest Images.Count on the menu. The search starts from 10, so the result
        /// never exceeds 10, and an empty menu gives 10.
        /// </summary>
        private int getSimplest()
        {
            int simplest = 10;

            foreach (Item i in currentLevel.LevelMenu)
            {
                if (i.Images.Count < simplest)
                {
                    simplest = i.Images.Count;
                }
            }

            return simplest;
        }

        /// <summary>
        /// Returns the largest Images.Count on the menu, or 0 for an empty menu.
        /// </summary>
        private int getMostComplex()
        {
            int complex = 0;

            foreach (Item i in currentLevel.LevelMenu)
            {
                if (i.Images.Count > complex)
                {
                    complex = i.Images.Count;
                }
            }

            return complex;
        }

        /// <summary>
        /// Reports whether any menu item's lowercased Name contains the word as a substring,
        /// stopping at the first hit. Callers pass lowercase words. With substring matching, "ber"
        /// matches any name containing "berry", and "cake" matches any name containing "pancake".
        /// </summary>
        private Boolean containsWord(string word)
        {
            Boolean status = false;
            foreach (Item i in currentLevel.LevelMenu)
            {
                if (i.Name.ToLower().Contains(word))
                {
                    status = true;
                    break;
                }
            }
            return status;
        }

        /// <summary>
        /// Turns on the station and ingredient flags implied by words in the menu item names. Flags
        /// are only ever set to true here, never cleared, so a flag already on stays on.
        /// </summary>
        private void activateRequiredHotspots()
        {
            if (containsWord("cake"))
            {
                currentLevel.cakeDough = true;
            }

            if (containsWord("bun"))
            {
                currentLevel.bunDough = true;
            }

            if (containsWord("cookie"))
            {
                currentLevel.cookieDough = true;
            }

            if (containsWord("donut"))
            {
                currentLevel.donutDough = true;
                currentLevel.deepFrier1 = true;
            }

            if (containsWord("cone"))
            {
                currentLevel.deepFrier1 = true;
                currentLevel.coneDough = true;
            }

            if (containsWord("blue"))
            {
                currentLevel.blueGlaze = true;
            }

            if (containsWord("pink"))
            {
                currentLevel.pinkGlaze = true;
            }

            if (containsWord("cream"))
            {
                currentLevel.whippedCream = true;
                currentLevel.creamGlaze = true;
            }

            if (containsWord("rain"))
            {
                currentLevel.rainbowSprinkle = true;
            }

            if (containsWord("choco") || containsWord("ganache"))
            {
                currentLevel.chocoGanache = true;
                currentLevel.chocoSprinkle = true;
            }

            if (containsWord("pancake"))
            {
                currentLevel.pancakeDough = true;
                currentLevel.butter = true;
                currentLevel.fryingPan1 = true;
            }

            if (containsWord("ber"))
            {
                currentLevel.strawberries = true;
            }

            if (containsWord("cinnamon"))
            {
                currentLevel.cinnamon = true;
            }

            if (containsWord("sugar"))
            {
                currentLevel.sugar = true;
            }

            if (containsWord("toast"))
            {
                currentLevel.batterBowl = true;
                currentLevel.cuttingBoard = true;
                currentLevel.butter = true;
                currentLevel.fryingPan1 = true;
            }

            if (containsWord("jam"))
            {
                currentLevel.jam = true;
            }

            if (containsWord("lemon"))
            {
                currentLevel.lemonCurd = true;
            }

            // Any one drink word turns on all three drink flags together.
            if (containsWord("coffee") || containsWord("cocoa") || containsWord("tea"))
            {
                currentLevel.coffee = true;
                currentLevel.cocoa = true;
                currentLevel.tea = true;
            }

            if (containsWord("syrup"))
            {
                currentLevel.syrup = true;
            }



            // Plate flags follow the truncated average image count. An average of 2 turns on
            // plate2; an average of 3 or more also turns on plate3 and oven2. plate4 is never set
            // here.
            if (complexityAverage() >= 2)
            {
                currentLevel.plate2 = true;
            }

            if (complexityAverage() >= 3)
            {
                currentLevel.plate3 = true;
                currentLevel.oven2 = true;
            }

        }

        /// <summary>
        /// Handles the wheel for every customer type button. Wheel up while hovering appends that
        /// type to the end of the queue. Wheel down removes the type's last occurrence, scanning
        /// from the end and stopping after one removal; if the type is absent, nothing changes. For
        /// example, [Rascal, Hermit, Rascal] with wheel down on the Rascal button leaves [Rascal,
        /// Hermit].
        /// </summary>
        private void processCustomerButtons()
        {
            //caretaker
            if (addCaretakerButton.Hovering && this.MouseWheelUp())
            {
                currentLevel.customerQueue.Add(Customer.CustomerType.Caretaker);
            }
            if (addCaretakerButton.Hovering && this.MouseWheelDown() && currentLevel.customerQueue.Count > 0)
            {
                for (int i = currentLevel.customerQueue.Count - 1; i >= 0; i--)
                {
                    if (currentLevel.customerQueue[i] == Customer.CustomerType.Caretaker)
                    {
                        currentLevel.customerQueue.RemoveAt(i);
                        break;
                    }
                }
            }


            //DesertCaravaner
            if (addDesertCaravanerButton.Hovering && this.MouseWheelUp())
            {
                currentLevel.customerQueue.Add(Customer.CustomerType.DesertCaravaner);
            }
            if (addDesertCaravanerButton.Hovering && this.MouseWheelDown() && currentLevel.customerQueue.Count > 0)
            {
                for (int i = currentLevel.customerQueue.Count - 1; i >= 0; i--)
                {
                    if (currentLevel.customerQueue[i] == Customer.CustomerType.DesertCaravaner)
                    {
                        currentLevel.customerQueue.RemoveAt(i);
                        break;
                    }
                }
            }


            //DesertMusician
            if (addDesertMusicianButton.Hovering && this.MouseWheelUp())
            {
                currentLevel.customerQueue.Add(Customer.CustomerType.DesertMusician);
            }
            if (addDesertMusicianButton.Hovering && this.MouseWheelDown() && currentLevel.customerQueue.Count > 0)
            {
                for (int i = currentLevel.customerQueue.Count - 1; i >= 0; i--)
                {
                    if (currentLevel.customerQueue[i] == Customer.CustomerType.DesertMusician)
                    {
                        currentLevel.customerQueue.RemoveAt(i);
                        break;
                    }
                }
            }


            //ForestGuardian
            if (addForestGuardianButton.Hovering && this.MouseWheelUp())
            {
                currentLevel.customerQueue.Add(Customer.CustomerType.ForestGuardian);
            }
            if (addForestGuardianButton.Hovering && this.MouseWheelDown() && currentLevel.customerQueue.Count > 0)
            {
                for (int i = currentLevel.customerQueue.Count - 1; i >= 0; i--)
                {
                    if (currentLevel.customerQueue[i] == Customer.CustomerType.ForestGuardian)
                    {
                        currentLevel.customerQueue.RemoveAt(i);
                        break;
                    }
                }
            }


            // ForestLady
            if (addForestLadyButton.Hovering && this.MouseWheelUp())
            {
                currentLevel.customerQueue.Add(Customer.CustomerType.ForestLady);
            }
            if (addForestLadyButton.Hovering && this.MouseWheelDown() && currentLevel.customerQueue.Count > 0)
            {
                for (int i = currentLevel.customerQueue.Count - 1; i >= 0; i--)
                {
                    if (currentLevel.customerQueue[i] == Customer.CustomerType.ForestLady)
                    {
                        currentLevel.customerQueue.RemoveAt(i);
                        break;
                    }
                }
            }


            //Hermit
            if (addHermitButton.Hovering && this.MouseWheelUp())
            {
                currentLevel.customerQueue.Add(Customer.CustomerType.Hermit);
            }
            if (addHermitButton.Hovering && this.MouseWheelDown() && currentLevel.customerQueue.Count > 0)
            {
                for (int i = currentLevel.customerQueue.Count - 1; i >= 0; i--)
                {
                    if (currentLevel.customerQueue[i] == Customer.CustomerType.Hermit)
                    {
                        currentLevel.customerQueue.RemoveAt(i);
                        break;
                    }
                }
            }

            //MountainClimber
            if (addMountainClimberButton.Hovering && this.MouseWheelUp())
            {
                currentLevel.customerQueue.Add(Customer.CustomerType.MountainClimber);
            }
            if (addMountainClimberButton.Hovering && this.MouseWheelDown() && currentLevel.customerQueue.Count > 0)
            {
                for (int i = currentLevel.customerQueue.Count - 1; i >= 0; i--)
                {
                    if (currentLevel.customerQueue[i] == Customer.CustomerType.MountainClimber)
                    {
                        currentLevel.customerQueue.RemoveAt(i);
                        break;
                    }
                }
            }


            //MountainHerder
            if (addMountainHerderButton.Hovering && this.MouseWheelUp())
            {
                currentLevel.customerQueue.Add(Customer.CustomerType.MountainHerder);
            }
            if (addMountainHerderButton.Hovering && this.MouseWheelDown() && currentLevel.customerQueue.Count > 0)
            {
                for (int i = currentLevel.customerQueue.Count - 1; i >= 0; i--)
                {
                    if (currentLevel.customerQueue[i] == Customer.CustomerType.MountainHerder)
                    {
                        currentLevel.customerQueue.RemoveAt(i);
                        break;
                    }
                }
            }

            // Rascal
            if (addRascalButton.Hovering && this.MouseWheelUp())
            {
                currentLevel.customerQueue.Add(Customer.CustomerType.Rascal);
            }
            if (addRascalButton.Hovering && this.MouseWheelDown() && currentLevel.customerQueue.Count > 0)
            {
                for (int i = currentLevel.customerQueue.Count - 1; i >= 0; i--)
                {
                    if (currentLevel.customerQueue[i] == Customer.CustomerType.Rascal)
                    {
                        currentLevel.customerQueue.RemoveAt(i);
                        break;
                    }
                }
            }


            //WaterDude
            if (addWaterDudeButton.Hovering && this.MouseWheelUp())
            {
                currentLevel.customerQueue.Add(Customer.CustomerType.WaterDude);
            }
            if (addWaterDudeButton.Hovering && this.MouseWheelDown() && currentLevel.customerQueue.Count > 0)
            {
                for (int i = currentLevel.customerQueue.Count - 1; i >= 0; i--)
                {
                    if (currentLevel.customerQueue[i] == Customer.CustomerType.WaterDude)
                    {
                        currentLevel.customerQueue.RemoveAt(i);
                        break;
                    }
                }
            }


            //WaterTraveller
            if (addWaterTravellerButton.Hovering && this.MouseWheelUp())
            {
                currentLevel.customerQueue.Add(Customer.CustomerType.WaterTraveller);
            }
            if (addWaterTravellerButton.Hovering && this.MouseWheelDown() && currentLevel.customerQueue.Count > 0)
            {
                for (int i = currentLevel.customerQueue.Count - 1; i >= 0; i--)
                {
                    if (currentLevel.customerQueue[i] == Customer.CustomerType.WaterTraveller)
                    {
                        currentLevel.customerQueue.RemoveAt(i);
                        break;
                    }
                }
            }


            //WinterHunter
            if (addWinterHunterButton.Hovering && this.MouseWheelUp())
            {
                currentLevel.customerQueue.Add(Customer.CustomerType.WinterHunter);
            }
            if (addWinterHunterButton.Hovering && this.MouseWheelDown() && currentLevel.customerQueue.Count > 0)
            {
                for (int i = currentLevel.customerQueue.Count - 1; i >= 0; i--)
                {
                    if (currentLevel.customerQueue[i] == Customer.CustomerType.WinterHunter)
                    {
                        currentLevel.customerQueue.RemoveAt(i);
                        break;
                    }
                }
            }


            //WinterTrekker
            if (addWinterTrekkerButton.Hovering && this.MouseWheelUp())
            {
                currentLevel.customerQueue.Add(Customer.CustomerType.WinterTrekker);
            }
            if (addWinterTrekkerButton.Hovering && this.MouseWheelDown() && currentLevel.customerQueue.Count > 0)
            {
                for (int i = currentLevel.customerQueue.Count - 1; i >= 0; i--)
                {
                    if (currentLevel.customerQueue[i] == Customer.CustomerType.WinterTrekker)
                    {
                        currentLevel.customerQueue.RemoveAt(i);
                        break;
                    }
                }
            }

            //Random
            if (addRandomCustomerButton.Hovering && this.MouseWheelUp())
            {
                // Random is handled like the named types here even though customerTypes leaves it
                // out. The queue can therefore hold Random entries, which randomCustomerLabel
                // counts.
                currentLevel.customerQueue.Add(Customer.CustomerType.Random);
            }
            if (addRandomCustomerButton.Hovering && this.MouseWheelDown() && currentLevel.customerQueue.Count > 0)
            {
                for (int i = currentLevel.customerQueue.Count - 1; i >= 0; i--)
                {
                    if (currentLevel.customerQueue[i] == Customer.CustomerType.Random)
                    {
                        currentLevel.customerQueue.RemoveAt(i);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Maps a placed item's VariableName, which is a cursor name, to the text stored in
        /// ItemList; key A compares and stores these strings. The two flour variants share one
        /// description, as do the two sugar variants, so each pair counts as one list entry. Any
        /// other name gives "No Description".
        /// </summary>
        private String getItemDescription(String variableName)
        {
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
        /// Outside debug mode, this first assigns hover and click state to sprites. It then acts on
        /// that state for the current State and finally runs base.processMouseInput.
        /// </summary>
        protected override void processMouseInput()
        {
            if (!debugMode)
            {
                switch (State)
                {
                    case SceneState.Storage:
                        // Both hover passes run only with the default cursor chosen; with an item
                        // cursor, a left click places an item further down instead. elementList is
                        // passed the "Storage" tag here, while other states pass no tags.
                        if (cursorIndex == 0)
                        {
                            assignMouseEvents(currentStorageLevel.StorageItems, new String[0]);
                        }

                        if (cursorIndex == 0)
                        {
                            assignMouseEvents(elementList, new String[] { "Storage" });
                        }
                        break;
                    default:
                        assignMouseEvents(elementList, new String[0]);
                        break;
                }
            }

            switch (State)
            {
                case SceneState.EditDescription:
                    // The button that entered EditDescription also leaves it, getting its "Edit"
                    // text back.
                    if (levelDescriptionButton.Clicked)
                    {
                        levelDescriptionButton.Text = "Edit";
                        State = SceneState.Scene;
                    }
                    break;

                case SceneState.Storage:
                    {
                        // Saving empties the unsaved marker, while every other storage action
                        // below sets it to "*".
                        if (storage_saveLevelsToFileButton.Clicked)
                        {
                            storage_saveIndicator.Text = "";
                            globalVariables.SaveStorageLevelsToXML();
                        }

                        // New keys use Count+1, so with three storage levels the new one is stored
                        // as "Level4". The new level becomes current, and its index is read back
                        // with GetIndex.
                        if (storage_newEmptyLevelButton.Clicked)
                        {
                            currentStorageLevel = new StorageLevel();
                            String key = String.Format("Level{0}", globalVariables.StorageLevels.Count + 1);
                            globalVariables.StorageLevels.Add(key, currentStorageLevel);
                            storageLevelIndex = globalVariables.StorageLevels.GetIndex(currentStorageLevel);
                            storage_saveIndicator.Text = "*";
                        }

                        // Puts a duplicate of the current storage level directly after it. Since
                        // the collection is only appended to by key, every level is copied to a
                        // list, the copy is inserted there, and the collection is cleared and
                        // refilled. Each key is built from LastIndex at the moment of adding, so
                        // keys are renumbered in list order. The copy then becomes current.
                        if (storage_duplicateLevelButton.Clicked)
                        {
                            StorageLevel copy = currentStorageLevel.Duplicate();

                            //INSERT LEVEL
                            int currentIndex = globalVariables.StorageLevels.GetIndex(currentStorageLevel);

                            List<StorageLevel> templist = new List<StorageLevel>();

                            foreach (StorageLevel level in globalVariables.StorageLevels)
                            {
                                templist.Add(level);
                            }

                            // For example, levels A, B, C with B current become A, B, copy, C.
                            templist.Insert(currentIndex + 1, copy);

                            globalVariables.StorageLevels.Clear();

                            foreach (StorageLevel level in templist)
                            {
                                String key = String.Format("Level{0}", globalVariables.StorageLevels.LastIndex + 1);
                                globalVariables.StorageLevels.Add(key, level);
                            }

                            currentStorageLevel = globalVariables.StorageLevels[currentIndex + 1];
                            storageLevelIndex = currentIndex + 1;
                            storage_saveIndicator.Text = "*";
                        }

                        // Deletion uses the same copy-out, clear and refill pattern. It then
                        // selects the previous level, or the first one if the deleted level was
                        // first. If none remain, a new empty level is added under "Level1", so
                        // Storage mode always has a current level.
                        if (storage_deleteCurrentLevelButton.Clicked)
                        {
                            List<StorageLevel> templist = new List<StorageLevel>();

                            foreach (StorageLevel level in globalVariables.StorageLevels)
                            {
                                templist.Add(level);
                            }

                            int currentIndex = globalVariables.StorageLevels.GetIndex(currentStorageLevel);
                            // Remove works by object, so only the current level leaves the list.
                            templist.Remove(currentStorageLevel);

                            globalVariables.StorageLevels.Clear();

                            foreach (StorageLevel level in templist)
                            {
                                String key = String.Format("Level{0}", globalVariables.StorageLevels.LastIndex + 1);
                                globalVariables.StorageLevels.Add(key, level);
                            }

                            if (currentIndex > 0)
                            {
                                storageLevelIndex = currentIndex - 1;
                                currentStorageLevel = globalVariables.StorageLevels[storageLevelIndex];
                            }
                            else if (globalVariables.StorageLevels.Count > 0)
                            {
                                storageLevelIndex = 0;
                                currentStorageLevel = globalVariables.StorageLevels[storageLevelIndex];
                            }
                            else
                            {
                                currentStorageLevel = new StorageLevel();
                                globalVariables.StorageLevels.Add("Level1", currentStorageLevel);
                                storageLevelIndex = 0;
                            }

                            storage_saveIndicator.Text = "*";
                        }

                        // Next wraps from LastIndex to 0. The old level's sprites leave debug mode
                        // with debugState reset to normal, and the new level's sprites enter debug
                        // mode, so only the shown level's sprites stay in debug mode.
                        if (storage_nextLevelButton.Clicked)
                        {
                            if (storageLevelIndex == globalVariables.StorageLevels.LastIndex)
                            {
                                storageLevelIndex = 0;
                            }
                            else
                            {
                                storageLevelIndex++;
                            }

                            foreach (Sprite spr in currentStorageLevel.StorageItems)
                            {
                                spr.DebugMode = false;
                                spr.debugState = Sprite.DebugState.normal;
                            }

                            currentStorageLevel = globalVariables.StorageLevels[storageLevelIndex];
                            storage_levelIndexLabel.Text = storageLevelIndex.ToString();

                            foreach (Sprite spr in currentStorageLevel.StorageItems)
                            {
                                spr.DebugMode = true;
                            }
                        }

                        // Mirror of next: index 0 wraps to LastIndex, with the same debug mode
                        // handoff between the two levels' sprites.
                        if (storage_previousLevelButton.Clicked)
                        {
                            if (storageLevelIndex == 0)
                            {
                                storageLevelIndex = globalVariables.StorageLevels.LastIndex;
                            }
                            else
                            {
                                storageLevelIndex--;
                            }

                            foreach (Sprite spr in currentStorageLevel.StorageItems)
                            {
                                spr.DebugMode = false;
                                spr.debugState = Sprite.DebugState.normal;
                            }

                            currentStorageLevel = globalVariables.StorageLevels[storageLevelIndex];
                            storage_levelIndexLabel.Text = storageLevelIndex.ToString();

                            foreach (Sprite spr in currentStorageLevel.StorageItems)
                            {
                                spr.DebugMode = true;
                            }

                        }

                        // Clears only the items-to-find list; placed sprites stay where they are.
                        if (storage_clearItemListButton.Clicked)
                        {
                            currentStorageLevel.ItemList.Clear();
                            updateTextList();
                            storage_saveIndicator.Text = "*";
                        }

                        //CURSOR SWITCHING
                        if (MouseWheelUp())
                        {
                            // Wheel up and down step through allCursorNames with wraparound. With
                            // 66 names, up from 65 returns to 0, and down from 0 goes to 65.
                            cursorIndex++;

                            if (cursorIndex >= allCursorNames.Count)
                            {
                                cursorIndex = 0;
                            }

                            globalVariables.mouseCursor.SetCursor(allCursorNames[cursorIndex]);

                            // The default cursor is drawn with offset (6, 3), and item cursors use
                            // no offset.
                            if (cursorIndex == 0)
                            {
                                globalVariables.mouseCursor.Offset = new Vector2(6, 3);
                            }
                            else
                            {
                                globalVariables.mouseCursor.Offset = new Vector2(0, 0);
                            }
                        }

                        if (MouseWheelDown())
                        {
                            cursorIndex--;

                            if (cursorIndex < 0)
                            {
                                cursorIndex = allCursorNames.Count - 1;
                            }

                            globalVariables.mouseCursor.SetCursor(allCursorNames[cursorIndex]);

                            if (cursorIndex == 0)
                            {
                                globalVariables.mouseCursor.Offset = new Vector2(6, 3);
                            }
                            else
                            {
                                globalVariables.mouseCursor.Offset = new Vector2(0, 0);
                            }
                        }

                        // Placing deselects every existing item, so the new one is the only
                        // selection. The new sprite sits at the mouse position, takes its name and
                        // texture from the current cursor, uses storageMode, and joins the current
                        // storage level.
                        if (LeftClick() && cursorIndex != 0)
                        {
                            foreach (Sprite spr in currentStorageLevel.StorageItems)
                            {
                                spr.Selected = false;
                            }

                            Sprite storageItem = new Sprite(globalVariables);
                            storageItem.VariableName = globalVariables.mouseCursor.Name;
                            storageItem.Position = new Vector2(currentMouseState.X, currentMouseState.Y);
                            storageItem.DebugMode = true;
                            storageItem.Selected = true;
                            storageItem.debugState = Sprite.DebugState.storageMode;
                            storageItem.Z = 0.5f;

                            storageItem.Image = globalVariables.TexLib.GetTexture(globalVariables.mouseCursor.Name);

                            currentStorageLevel.StorageItems.Add(storageItem);
                            storage_saveIndicator.Text = "*";
                        }

                        break;
                    }
                case SceneState.Scene:
                    {
                        // Customer wheel edits are checked each Scene frame before the click
                        // handling below.
                        processCustomerButtons();

                        // Entering EditDescription relabels the button "Done", and Update then
                        // routes keyboard text into the description.
                        if (levelDescriptionButton.Clicked)
                        {
                            levelDescriptionButton.Text = "Done";
                            State = SceneState.EditDescription;
                        }

                        // Copies the current level with the BakeryLevel copy constructor and
                        // inserts the copy right after it, rebuilding Levels and renumbering keys
                        // as storage duplication does. The copy becomes current. If currentLevel
                        // is not in Levels, GetIndex gives -1 and the copy goes to the front.
                        if (copyToNewButton.Clicked)
                        {
                            BakeryLevel copy = new BakeryLevel(currentLevel);

                            //INSERT LEVEL
                            int currentIndex = globalVariables.Levels.GetIndex(currentLevel);

                            List<BakeryLevel> templist = new List<BakeryLevel>();

                            foreach (BakeryLevel level in globalVariables.Levels)
                            {
                                templist.Add(level);
                            }

                            templist.Insert(currentIndex + 1, copy);

                            globalVariables.Levels.Clear();

                            foreach (BakeryLevel level in templist)
                            {
                                String key = String.Format("Level{0}", globalVariables.Levels.LastIndex + 1);
                                globalVariables.Levels.Add(key, level);
                            }


                            currentLevel = globalVariables.Levels[currentIndex + 1];
                            saveMarker.Visible = true;
                        }

                        // Appends the current level under a key built from LastIndex and shows the
                        // unsaved marker. Because the level now has an index, Update then hides
                        // this button and shows copy and delete.
                        if (addToLevelsButton.Clicked)
                        {
                            saveMarker.Visible = true;
                            String key = String.Format("Level{0}", globalVariables.Levels.LastIndex + 1);
                            globalVariables.Levels.Add(key, currentLevel);
                        }

                        // After removal, the previous level becomes current. When the first level
                        // is deleted, currentLevel still holds the removed level, and Update shows
                        // it as "(new)".
                        if (deleteCurrentLevelButton.Clicked)
                        {
                            int currentIndex = globalVariables.Levels.GetIndex(currentLevel);
                            globalVariables.Levels.Remove(currentLevel);
                            if (currentIndex > 0)
                            {
                                currentLevel = globalVariables.Levels[currentIndex - 1];
                            }
                        }

                        // A fresh level replaces the current one but is not added to Levels.
                        if (newEmptyLevelButton.Clicked)
                        {
                            currentLevel = new BakeryLevel();
                        }

                        // Reloads Levels from XML and hides the unsaved marker. The first loaded
                        // level becomes current if there is one; otherwise currentLevel stays as
                        // it was.
                        if (loadLevelsFromXMLButton.Clicked)
                        {
                            saveMarker.Visible = false;
                            globalVariables.LoadLevelsFromXML();
                            if (globalVariables.Levels.Count > 0)
                            {
                                currentLevel = globalVariables.Levels[0];
                            }
                        }

                        // Writing Levels to XML hides the unsaved marker.
                        if (saveLevelsToXMLButton.Clicked)
                        {
                            globalVariables.SaveLevelsToXML();
                            saveMarker.Visible = false;
                        }

                        // The wheel over addCustomerButton cycles customerTypes with wraparound
                        // and relabels the button. A click appends the type currently shown.
                        if (addCustomerButton.Hovering && this.MouseWheelUp())
                        {
                            if (customerTypeIndex < customerTypes.Count - 1)
                            {
                                customerTypeIndex++;
                            }
                            else
                            {
                                customerTypeIndex = 0;
                            }
                            addCustomerButton.Text = customerTypes[customerTypeIndex].ToString();
                        }

                        if (addCustomerButton.Hovering && this.MouseWheelDown())
                        {
                            if (customerTypeIndex > 0)
                            {
                                customerTypeIndex--;
                            }
                            else
                            {
                                customerTypeIndex = customerTypes.Count - 1;
                            }
                            addCustomerButton.Text = customerTypes[customerTypeIndex].ToString();
                        }

                        if (addCustomerButton.Clicked)
                        {
                            currentLevel.customerQueue.Add(customerTypes[customerTypeIndex]);
                        }

                        // Land checkboxes act as radio buttons: each sets Land to its own number,
                        // and updateCheckBoxes lights only the matching box.
                        if (landForestCheckbox.Clicked)
                        {
                            currentLevel.Land = 1;
                        }

                        if (landWaterCheckbox.Clicked)
                        {
                            currentLevel.Land = 2;
                        }

                        if (landDesertCheckbox.Clicked)
                        {
                            currentLevel.Land = 3;
                        }

                        if (landWinterCheckbox.Clicked)
                        {
                            currentLevel.Land = 4;
                        }

                        if (landMountainCheckbox.Clicked)
                        {
                            currentLevel.Land = 5;
                        }

                        // HasShop flips through Toggle, and its box image follows on the next
                        // Scene refresh.
                        if (hasShopCheckbox.Clicked)
                        {
                            Toggle(ref currentLevel.HasShop);
                        }

                        if (randomizeLevelButton.Clicked)
                        {
                            randomizeLevel();
                        }

                        // Expert goes down only while above OK and above 0, and OK goes up only
                        // while below expert. The wheel therefore never pushes OK above expert or
                        // either target below 0 from a valid start. For example, with OK 10 and
                        // expert 10, expert can rise but not fall, and OK can fall but not rise.
                        if (expertTargetButton.Hovering && this.MouseWheelUp())
                        {
                            currentLevel.ExpertScoreLimit++;
                        }
                        if (expertTargetButton.Hovering && this.MouseWheelDown() && currentLevel.ExpertScoreLimit > 0 && currentLevel.ExpertScoreLimit > currentLevel.OkScoreLimit)
                        {
                            currentLevel.ExpertScoreLimit--;
                        }


                        if (okTargetButton.Hovering && this.MouseWheelUp() && currentLevel.OkScoreLimit < currentLevel.ExpertScoreLimit)
                        {
                            currentLevel.OkScoreLimit++;
                        }
                        if (okTargetButton.Hovering && this.MouseWheelDown() && currentLevel.OkScoreLimit > 0)
                        {
                            currentLevel.OkScoreLimit--;
                        }

                        // The patience tick changes in steps of 50 ms, and lowering is allowed
                        // only while it is above 0.
                        if (levelPatienceTickButton.Hovering && this.MouseWheelUp())
                        {
                            currentLevel.patienceTickMs += 50;
                        }
                        if (levelPatienceTickButton.Hovering && this.MouseWheelDown() && currentLevel.patienceTickMs > 0)
                        {
                            currentLevel.patienceTickMs -= 50;
                        }

                        // Level duration changes in steps of 5 seconds, and lowering is allowed
                        // only while it is not zero.
                        if (levelDurationButton.Hovering && this.MouseWheelUp())
                        {
                            currentLevel.LevelTime += new TimeSpan(0, 0, 5);
                        }
                        if (levelDurationButton.Hovering && this.MouseWheelDown() && currentLevel.LevelTime != TimeSpan.Zero)
                        {
                            currentLevel.LevelTime -= new TimeSpan(0, 0, 5);
                        }



                        // Wheel down moves forward through orderMenu and wheel up moves back, both
                        // wrapping. Draw shows the chosen item on the marker.
                        if (currentMenuItemMarker.Hovering && this.MouseWheelDown())
                        {
                            if (orderMenuIndex < orderMenu.Count - 1)
                            {
                                orderMenuIndex++;
                            }
                            else
                            {
                                orderMenuIndex = 0;
                            }
                        }
                        if (currentMenuItemMarker.Hovering && this.MouseWheelUp())
                        {
                            if (orderMenuIndex > 0)
                            {
                                orderMenuIndex--;
                            }
                            else
                            {
                                orderMenuIndex = orderMenu.Count - 1;
                            }
                        }

                        //ADD til MENU GEDRÜCKT?
                        if (currentMenuItemMarker.Clicked)
                        {
                            // A left click toggles the item on the regular menu, taking it off the
                            // specials first when adding. For example, a special that is
                            // left-clicked moves to the regular menu, and a second left click
                            // leaves it on neither list.
                            if (!currentLevel.LevelMenu.Contains(orderMenu[orderMenuIndex]))
                            {
                                if (currentLevel.SpecialMenu.Contains(orderMenu[orderMenuIndex]))
                                {
                                    currentLevel.SpecialMenu.Remove(orderMenu[orderMenuIndex]);
                                }

                                currentLevel.LevelMenu.Add(orderMenu[orderMenuIndex]);
                            }
                            else
                            {
                                currentLevel.LevelMenu.Remove(orderMenu[orderMenuIndex]);
                            }

                        }
                        // A right click mirrors the left-click logic for SpecialMenu, taking the
                        // item off the regular menu first when adding it to the specials.
                        if (currentMenuItemMarker.RightClicked)
                        {
                            if (!currentLevel.SpecialMenu.Contains(orderMenu[orderMenuIndex]))
                            {
                                if (currentLevel.LevelMenu.Contains(orderMenu[orderMenuIndex]))
                                {
                                    currentLevel.LevelMenu.Remove(orderMenu[orderMenuIndex]);
                                }

                                currentLevel.SpecialMenu.Add(orderMenu[orderMenuIndex]);
                            }
                            else
                            {
                                currentLevel.SpecialMenu.Remove(orderMenu[orderMenuIndex]);
                            }

                        }

                        // Only the regular menu is cleared; specials stay.
                        if (clearMenuButton.Clicked)
                        {
                            currentLevel.LevelMenu.Clear();
                        }


                        // A click on these two buttons also appends a customer, in addition to
                        // their wheel handling in processCustomerButtons.
                        if (addRascalButton.Clicked)
                        {
                            currentLevel.customerQueue.Add(Customer.CustomerType.Rascal);
                        }

                        if (addForestLadyButton.Clicked)
                        {
                            currentLevel.customerQueue.Add(Customer.CustomerType.ForestLady);
                        }

                        if (clearCustomersButton.Clicked)
                        {
                            currentLevel.customerQueue.Clear();
                        }

                        // Next wraps from LastIndex to 0. A level not in Levels jumps to the first
                        // one, and with no levels nothing changes.
                        if (nextLevelSlotButton.Clicked)
                        {
                            int currentSlot = globalVariables.Levels.GetIndex(currentLevel);

                            if (currentSlot != -1)
                            {
                                if (currentSlot == globalVariables.Levels.LastIndex)
                                {
                                    currentSlot = 0;
                                }
                                else
                                {
                                    currentSlot += 1;
                                }

                                currentLevel = globalVariables.Levels[currentSlot];
                            }
                            else if (globalVariables.Levels.Count > 0)
                            {
                                currentLevel = globalVariables.Levels[0];
                            }

                        }

                        // Previous wraps from 0 to LastIndex, and it treats levels outside Levels
                        // the same way next does.
                        if (previousLevelSlotButton.Clicked)
                        {
                            int currentSlot = globalVariables.Levels.GetIndex(currentLevel);

                            if (currentSlot != -1)
                            {
                                if (currentSlot == 0)
                                {
                                    currentSlot = globalVariables.Levels.LastIndex;
                                }
                                else
                                {
                                    currentSlot -= 1;
                                }

                                currentLevel = globalVariables.Levels[currentSlot];
                            }
                            else if (globalVariables.Levels.Count > 0)
                            {
                                currentLevel = globalVariables.Levels[0];
                            }

                        }

                        // Hands the current level to the game through globalVariables and starts
                        // the fade-out toward Bakery.
                        if (playCurrentButton.Clicked)
                        {
                            globalVariables.TestingLevel = true;
                            globalVariables.CurrentTestingLevel = currentLevel;
                            DebugMode = false;
                            ChangeTo(Game1.GameState.Bakery);
                        }

                        // The first six flags flip through Toggle and the rest through
                        // toggleCheckBox. Either way, updateCheckBoxes sets the images from the
                        // flags on the next Scene frame.
                        if (oven2Checkbox.Clicked)
                        {
                            Toggle(ref currentLevel.oven2);
                        }

                        if (pancakeCheckbox.Clicked)
                        {
                            Toggle(ref currentLevel.pancakeDough);
                        }

                        if (bunCheckbox.Clicked)
                        {
                            Toggle(ref currentLevel.bunDough);
                        }

                        if (coneCheckbox.Clicked)
                        {
                            Toggle(ref currentLevel.coneDough);
                        }

                        if (cookieCheckbox.Clicked)
                        {
                            Toggle(ref currentLevel.cookieDough);
                        }

                        if (donutCheckbox.Clicked)
                        {
                            Toggle(ref currentLevel.donutDough);
                        }

                        if (cakeCheckbox.Clicked)
                        {
                            toggleCheckBox(cakeCheckbox, ref currentLevel.cakeDough);
                        }

                        if (strawberriesCheckbox.Clicked)
                        {
                            toggleCheckBox(strawberriesCheckbox, ref currentLevel.strawberries);
                        }

                        if (sugarCheckbox.Clicked)
                        {
                            toggleCheckBox(sugarCheckbox, ref currentLevel.sugar);
                        }

                        if (cinnamonCheckbox.Clicked)
                        {
                            toggleCheckBox(cinnamonCheckbox, ref currentLevel.cinnamon);
                        }

                        if (jamCheckbox.Clicked)
                        {
                            toggleCheckBox(jamCheckbox, ref currentLevel.jam);
                        }

                        if (chocoGanacheCheckbox.Clicked)
                        {
                            toggleCheckBox(chocoGanacheCheckbox, ref currentLevel.chocoGanache);
                        }

                        if (lemonCurdCheckbox.Clicked)
                        {
                            toggleCheckBox(lemonCurdCheckbox, ref currentLevel.lemonCurd);
                        }

                        if (whippedCreamCheckbox.Clicked)
                        {
                            toggleCheckBox(whippedCreamCheckbox, ref currentLevel.whippedCream);
                        }

                        if (plate2Checkbox.Clicked)
                        {
                            toggleCheckBox(plate2Checkbox, ref currentLevel.plate2);
                        }

                        if (plate3Checkbox.Clicked)
                        {
                            toggleCheckBox(plate3Checkbox, ref currentLevel.plate3);
                        }

                        if (plate4Checkbox.Clicked)
                        {
                            toggleCheckBox(plate4Checkbox, ref currentLevel.plate4);
                        }

                        if (pinkGlazeCheckbox.Clicked)
                        {
                            toggleCheckBox(pinkGlazeCheckbox, ref currentLevel.pinkGlaze);
                        }

                        if (blueGlazeCheckbox.Clicked)
                        {
                            toggleCheckBox(blueGlazeCheckbox, ref currentLevel.blueGlaze);
                        }

                        if (creamGlazeCheckbox.Clicked)
                        {
                            toggleCheckBox(creamGlazeCheckbox, ref currentLevel.creamGlaze);
                        }

                        if (syrupCheckbox.Clicked)
                        {
                            toggleCheckBox(syrupCheckbox, ref currentLevel.syrup);
                        }

                        if (chocoSprinkleCheckbox.Clicked)
                        {
                            toggleCheckBox(chocoSprinkleCheckbox, ref currentLevel.chocoSprinkle);
                        }

                        if (rainbowSprinkleCheckbox.Clicked)
                        {
                            toggleCheckBox(rainbowSprinkleCheckbox, ref currentLevel.rainbowSprinkle);
                        }

                        if (butterCheckbox.Clicked)
                        {
                            toggleCheckBox(butterCheckbox, ref currentLevel.butter);
                        }

                        if (batterBowlCheckbox.Clicked)
                        {
                            toggleCheckBox(batterBowlCheckbox, ref currentLevel.batterBowl);
                        }

                        if (dmCoffeeCheckbox.Clicked)
                        {
                            toggleCheckBox(dmCoffeeCheckbox, ref currentLevel.coffee);
                        }

                        if (dmCocoaCheckbox.Clicked)
                        {
                            toggleCheckBox(dmCocoaCheckbox, ref currentLevel.cocoa);
                        }

                        if (dmTeaCheckbox.Clicked)
                        {
                            toggleCheckBox(dmTeaCheckbox, ref currentLevel.tea);
                        }

                        if (deepFrier1Checkbox.Clicked)
                        {
                            toggleCheckBox(deepFrier1Checkbox, ref currentLevel.deepFrier1);
                        }

                        if (deepFrier2Checkbox.Clicked)
                        {
                            toggleCheckBox(deepFrier2Checkbox, ref currentLevel.deepFrier2);
                        }

                        if (fryingPan1Checkbox.Clicked)
                        {
                            toggleCheckBox(fryingPan1Checkbox, ref currentLevel.fryingPan1);
                        }

                        if (fryingPan2Checkbox.Clicked)
                        {
                            toggleCheckBox(fryingPan2Checkbox, ref currentLevel.fryingPan2);
                        }

                        if (cuttingBoardCheckbox.Clicked)
                        {
                            toggleCheckBox(cuttingBoardCheckbox, ref currentLevel.cuttingBoard);
                        }





                        break;
                    }
            }

            base.processMouseInput();
        }

        /// <summary>
        /// Records the target and starts the fade-out, unless a fade-out or scene change is already
        /// under way. Repeated Escape presses or play clicks therefore neither restart the fade nor
        /// change the target.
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
        /// Draws the overlay, then the extras for the current state, then the base scene. Base
        /// drawing is skipped while State is Init, that is, until the first Update has set up
        /// labels and started the fade.
        /// </summary>
        public override void Draw(SpriteBatch spriteBatch)
        {
            blackOverlay.Draw(spriteBatch);

            switch (State)
            {
                case SceneState.Scene:
                    {
                        // The browsed catalogue item is drawn centred on currentMenuItemMarker
                        // through the Item's own Draw, with 0.5f and 1 as the last two arguments.
                        orderMenu[orderMenuIndex].Draw(spriteBatch, currentMenuItemMarker.Position + new Vector2(currentMenuItemMarker.Width / 2, currentMenuItemMarker.Height / 2), 0.5f, 1);
                        break;
                    }


                case SceneState.Storage:
                    {
                        // Storage items belong to the StorageLevel rather than to the layout, so
                        // they are drawn here explicitly.
                        if (currentStorageLevel != null)
                        {
                            foreach (Sprite spr in currentStorageLevel.StorageItems)
                            {
                                spr.Draw(spriteBatch);
                            }
                        }
                        break;
                    }
            }

            if (State != SceneState.Init)
            {
                base.Draw(spriteBatch);
            }
        }

        /// <summary>
        /// Blanks all ten list labels, then writes ItemList entries into them in order, so a
        /// shorter list leaves the trailing labels empty. It indexes textList by ItemList position,
        /// so it depends on ItemList holding no more than ten entries, the cap that key A checks.
        /// </summary>
        private void updateTextList()
        {
            foreach (Sprite spr in textList)
            {
                spr.Text = "";
            }

            for (int i = 0; i < currentStorageLevel.ItemList.Count; i++)
            {
                textList[i].Text = currentStorageLevel.ItemList[i];
            }

        }

        /// <summary>
        /// In debug mode, F1 switches between Layout and a reloaded scene. Outside debug mode,
        /// Storage has its own keys and F1 elsewhere restarts the scene. Escape and Tab are checked
        /// afterward, then base.processKeyboardInput runs.
        /// </summary>
        protected override void processKeyboardInput()
        {
            if (DebugMode)
            {
                if (KeyPressed(Keys.F1))
                {
                    if (State != SceneState.Layout)
                    {
                        // From any state other than Layout, F1 reloads into Layout. From Layout it
                        // reloads into Init, which also leaves debug mode.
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
                // Storage-mode keys act on currentStorageLevel and its placed sprites.
                if (State == SceneState.Storage)
                {
                    if (KeyPressed(Keys.Delete))
                    {
                        // Ctrl+Delete removes every placed item. Plain Delete removes only the
                        // selected ones, walking backward so that RemoveAt does not shift entries
                        // still to be checked.
                        if (KeyDown(Keys.LeftControl) || KeyDown(Keys.RightControl))
                        {
                            //CLEAR STORAGE!
                            currentStorageLevel.StorageItems.Clear();
                        }
                        else
                        {
                            //DELETE SELECTED OBJECTS!
                            for (int i = currentStorageLevel.StorageItems.Count - 1; i >= 0; i--)
                            {
                                if (currentStorageLevel.StorageItems[i].Selected == true)
                                {
                                    currentStorageLevel.StorageItems.RemoveAt(i);
                                }
                            }

                        }
                    }

                    // Key A toggles each selected item's description in ItemList. If the
                    // description is absent and there are fewer than ten entries, it is added.
                    // Otherwise RemoveImteToFind is called with it, which includes the case of a
                    // full list. For example, with ten entries, pressing A on a new item takes the
                    // removal path instead of adding.
                    if (KeyPressed(Keys.A))
                    {
                        foreach (Sprite spr in currentStorageLevel.StorageItems)
                        {
                            if (spr.Selected == true)
                            {
                                Boolean contained = false;
                                foreach (string desc in currentStorageLevel.ItemList)
                                {
                                    if (desc == getItemDescription(spr.VariableName))
                                    {
                                        contained = true;
                                    }
                                }

                                if (contained == false && currentStorageLevel.ItemList.Count < 10)
                                {
                                    currentStorageLevel.AddItemToFind(getItemDescription(spr.VariableName));
                                }
                                else
                                {
                                    currentStorageLevel.RemoveImteToFind(getItemDescription(spr.VariableName));
                                }

                            }
                        }
                        updateTextList();
                    }

                    // D goes back to the default cursor with offset (6, 3), so clicks select items
                    // instead of placing them.
                    if (KeyPressed(Keys.D))
                    {
                        globalVariables.mouseCursor.SetCursor("defaultCursor");
                        globalVariables.mouseCursor.Offset = new Vector2(6, 3);
                        cursorIndex = 0;
                    }

                }
                else if (KeyPressed(Keys.F1))
                {
                    // Outside Storage and debug mode, F1 restarts the scene, which replays the
                    // fade-in.
                    Restart();

                }
            }

            // Escape leaves for the main menu from any state, turning debug mode off first.
            if (KeyPressed(Keys.Escape))
            {
                DebugMode = false;
                ChangeTo(Game1.GameState.MainMenu);
            }

            //Don't switch when in DebugMode!
            if (DebugMode == false)
            {
                // Tab from Scene shows the Storage and ListTexts layers, hides DefaultTag and puts
                // the storage sprites into debug storageMode. From any other state, including
                // EditDescription, Tab reverses that, resets the cursor with offset (13, 8) and
                // returns to Scene.
                if (KeyPressed(Keys.Tab))
                {
                    if (State == SceneState.Scene)
                    {
                        showLayer("Storage");
                        showLayer("ListTexts");
                        hideLayer("DefaultTag");

                        foreach (Sprite spr in currentStorageLevel.StorageItems)
                        {
                            spr.debugState = Sprite.DebugState.storageMode;
                            spr.DebugMode = true;
                        }

                        State = SceneState.Storage;
                    }
                    else
                    {
                        hideLayer("Storage");
                        hideLayer("ListTexts");
                        showLayer("DefaultTag");

                        foreach (Sprite spr in currentStorageLevel.StorageItems)
                        {
                            spr.DebugMode = false;
                        }

                        globalVariables.mouseCursor.SetCursor("defaultCursor");
                        globalVariables.mouseCursor.Offset = new Vector2(13, 8);
                        cursorIndex = 0;
                        State = SceneState.Scene;
                    }
                }
            }

            base.processKeyboardInput();
        }
    }
}
