/*
 * Loads the bakery's animations into the shared texture library and rebuilds the scene for a fresh
 * run of the current level. CacheAnimations adds each animation to globalVariables.TexLib only
 * when its key is missing, so calling it again loads nothing new. Init clears and reloads the
 * scene's sprites from the XML named by sceneName, then picks the Layout or Init state. Restart
 * calls Init(false) first, so every kitchen component and customer is bound to sprites from the
 * fresh load. It then picks the level, resets score, banners, shop, boost, tutorial and intro
 * state, and calls base.Restart last.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace ABakingSuccess
{
    public partial class BakeryScene : Scene
    {
        #region Fields
#endregion

        #region CacheAnimations
        /// <summary>
        /// Every block follows one pattern: the same string is both the TexLib key and the resource
        /// name given to ResMan.LoadAnimation, and the load happens only if the key is absent. A
        /// new animation needs one more block whose key matches the resource name exactly, since
        /// the key is the name used to look it up later.
        /// </summary>
        private void CacheAnimations()
        {
            // The Contains guard skips loading when the key is already present, whether from an
            // earlier call of this method or from anything else that added it.
            if (!globalVariables.TexLib.Contains("bky_anim_bread_batter"))
            {
                globalVariables.TexLib.AddBase("bky_anim_bread_batter",
                    globalVariables.ResMan.LoadAnimation("bky_anim_bread_batter"));
            }
			if (!globalVariables.TexLib.Contains("bky_anim_butter_melt"))
			{
				globalVariables.TexLib.AddBase("bky_anim_butter_melt",
					globalVariables.ResMan.LoadAnimation("bky_anim_butter_melt"));
			}
			// Cone, donut and pancake frying, and the oven door, each have two separately keyed
			// animations (_1 and _2), so each of the pair is cached on its own.
			if (!globalVariables.TexLib.Contains("bky_anim_cone_frying_1"))
			{
				globalVariables.TexLib.AddBase("bky_anim_cone_frying_1",
					globalVariables.ResMan.LoadAnimation("bky_anim_cone_frying_1"));
			}
			if (!globalVariables.TexLib.Contains("bky_anim_cone_frying_2"))
			{
				globalVariables.TexLib.AddBase("bky_anim_cone_frying_2",
					globalVariables.ResMan.LoadAnimation("bky_anim_cone_frying_2"));
			}
			if (!globalVariables.TexLib.Contains("bky_anim_conveyor_belt"))
			{
				globalVariables.TexLib.AddBase("bky_anim_conveyor_belt",
					globalVariables.ResMan.LoadAnimation("bky_anim_conveyor_belt"));
			}
			if (!globalVariables.TexLib.Contains("bky_anim_donut_frying_1"))
			{
				globalVariables.TexLib.AddBase("bky_anim_donut_frying_1",
					globalVariables.ResMan.LoadAnimation("bky_anim_donut_frying_1"));
			}
			if (!globalVariables.TexLib.Contains("bky_anim_donut_frying_2"))
			{
				globalVariables.TexLib.AddBase("bky_anim_donut_frying_2",
					globalVariables.ResMan.LoadAnimation("bky_anim_donut_frying_2"));
			}
			if (!globalVariables.TexLib.Contains("bky_anim_dough_flour"))
			{
				globalVariables.TexLib.AddBase("bky_anim_dough_flour",
					globalVariables.ResMan.LoadAnimation("bky_anim_dough_flour"));
			}
			if (!globalVariables.TexLib.Contains("bky_anim_dough_machine_tank"))
			{
				globalVariables.TexLib.AddBase("bky_anim_dough_machine_tank",
					globalVariables.ResMan.LoadAnimation("bky_anim_dough_machine_tank"));
			}
			if (!globalVariables.TexLib.Contains("bky_anim_dough_mixer"))
			{
				globalVariables.TexLib.AddBase("bky_anim_dough_mixer",
					globalVariables.ResMan.LoadAnimation("bky_anim_dough_mixer"));
			}
			if (!globalVariables.TexLib.Contains("bky_anim_dough_spurt"))
			{
				globalVariables.TexLib.AddBase("bky_anim_dough_spurt",
					globalVariables.ResMan.LoadAnimation("bky_anim_dough_spurt"));
			}
			if (!globalVariables.TexLib.Contains("bky_anim_drink_cocoa"))
			{
				globalVariables.TexLib.AddBase("bky_anim_drink_cocoa",
					globalVariables.ResMan.LoadAnimation("bky_anim_drink_cocoa"));
			}
			if (!globalVariables.TexLib.Contains("bky_anim_drink_coffee"))
			{
				globalVariables.TexLib.AddBase("bky_anim_drink_coffee",
					globalVariables.ResMan.LoadAnimation("bky_anim_drink_coffee"));
			}
			if (!globalVariables.TexLib.Contains("bky_anim_drink_tea"))
			{
				globalVariables.TexLib.AddBase("bky_anim_drink_tea",
					globalVariables.ResMan.LoadAnimation("bky_anim_drink_tea"));
			}
			if (!globalVariables.TexLib.Contains("bky_anim_knife_slicing"))
			{
				globalVariables.TexLib.AddBase("bky_anim_knife_slicing",
					globalVariables.ResMan.LoadAnimation("bky_anim_knife_slicing"));
			}
			// The bky_anim_order_* keys form one group, one animation per orderable item type;
			// cached like the others, they can be looked up once the method has run.
			if (!globalVariables.TexLib.Contains("bky_anim_order_bread"))
			{
				globalVariables.TexLib.AddBase("bky_anim_order_bread",
					globalVariables.ResMan.LoadAnimation("bky_anim_order_bread"));
			}
			if (!globalVariables.TexLib.Contains("bky_anim_order_bun"))
			{
				globalVariables.TexLib.AddBase("bky_anim_order_bun",
					globalVariables.ResMan.LoadAnimation("bky_anim_order_bun"));
			}
			if (!globalVariables.TexLib.Contains("bky_anim_order_cake"))
			{
				globalVariables.TexLib.AddBase("bky_anim_order_cake",
					globalVariables.ResMan.LoadAnimation("bky_anim_order_cake"));
			}
			if (!globalVariables.TexLib.Contains("bky_anim_order_cone"))
			{
				globalVariables.TexLib.AddBase("bky_anim_order_cone",
					globalVariables.ResMan.LoadAnimation("bky_anim_order_cone"));
			}
			if (!globalVariables.TexLib.Contains("bky_anim_order_cookie"))
			{
				globalVariables.TexLib.AddBase("bky_anim_order_cookie",
					globalVariables.ResMan.LoadAnimation("bky_anim_order_cookie"));
			}
			if (!globalVariables.TexLib.Contains("bky_anim_order_donut"))
			{
				globalVariables.TexLib.AddBase("bky_anim_order_donut",
					globalVariables.ResMan.LoadAnimation("bky_anim_order_donut"));
			}
			if (!globalVariables.TexLib.Contains("bky_anim_order_pancake"))
			{
				globalVariables.TexLib.AddBase("bky_anim_order_pancake",
					globalVariables.ResMan.LoadAnimation("bky_anim_order_pancake"));
			}
			if (!globalVariables.TexLib.Contains("bky_anim_oven_door_1"))
			{
				globalVariables.TexLib.AddBase("bky_anim_oven_door_1",
					globalVariables.ResMan.LoadAnimation("bky_anim_oven_door_1"));
			}
			if (!globalVariables.TexLib.Contains("bky_anim_oven_door_2"))
			{
				globalVariables.TexLib.AddBase("bky_anim_oven_door_2",
					globalVariables.ResMan.LoadAnimation("bky_anim_oven_door_2"));
			}
			if (!globalVariables.TexLib.Contains("bky_anim_pancake_frying_1"))
			{
				globalVariables.TexLib.AddBase("bky_anim_pancake_frying_1",
					globalVariables.ResMan.LoadAnimation("bky_anim_pancake_frying_1"));
			}
			if (!globalVariables.TexLib.Contains("bky_anim_pancake_frying_2"))
			{
				globalVariables.TexLib.AddBase("bky_anim_pancake_frying_2",
					globalVariables.ResMan.LoadAnimation("bky_anim_pancake_frying_2"));
			}
			if (!globalVariables.TexLib.Contains("bky_anim_trash_lid"))
			{
				globalVariables.TexLib.AddBase("bky_anim_trash_lid",
					globalVariables.ResMan.LoadAnimation("bky_anim_trash_lid"));
			}
			// From here the keys cover topping and finish variants per item (glazes, icings,
			// fillings); each variant is its own animation rather than one recolored at runtime.
			if (!globalVariables.TexLib.Contains("bky_anim_bun_blue_glaze"))
			{
				globalVariables.TexLib.AddBase("bky_anim_bun_blue_glaze",
					globalVariables.ResMan.LoadAnimation("bky_anim_bun_blue_glaze"));
			}
			if (!globalVariables.TexLib.Contains("bky_anim_bun_cream_glaze"))
			{
				globalVariables.TexLib.AddBase("bky_anim_bun_cream_glaze",
					globalVariables.ResMan.LoadAnimation("bky_anim_bun_cream_glaze"));
			}
			if (!globalVariables.TexLib.Contains("bky_anim_bun_pink_glaze"))
			{
				globalVariables.TexLib.AddBase("bky_anim_bun_pink_glaze",
					globalVariables.ResMan.LoadAnimation("bky_anim_bun_pink_glaze"));
			}
			if (!globalVariables.TexLib.Contains("bky_anim_cake_berries"))
			{
				globalVariables.TexLib.AddBase("bky_anim_cake_berries",
					globalVariables.ResMan.LoadAnimation("bky_anim_cake_berries"));
			}
			if (!globalVariables.TexLib.Contains("bky_anim_cake_blue_icing"))
			{
				globalVariables.TexLib.AddBase("bky_anim_cake_blue_icing",
					globalVariables.ResMan.LoadAnimation("bky_anim_cake_blue_icing"));
			}
			if (!globalVariables.TexLib.Contains("bky_anim_cake_choco"))
			{
				globalVariables.TexLib.AddBase("bky_anim_cake_choco",
					globalVariables.ResMan.LoadAnimation("bky_anim_cake_choco"));
			}
			if (!globalVariables.TexLib.Contains("bky_anim_cake_cream"))
			{
				globalVariables.TexLib.AddBase("bky_anim_cake_cream",
					globalVariables.ResMan.LoadAnimation("bky_anim_cake_cream"));
			}
			if (!globalVariables.TexLib.Contains("bky_anim_cake_cream_icing"))
			{
				globalVariables.TexLib.AddBase("bky_anim_cake_cream_icing",
					globalVariables.ResMan.LoadAnimation("bky_anim_cake_cream_icing"));
			}
			if (!globalVariables.TexLib.Contains("bky_anim_cake_jam"))
			{
				globalVariables.TexLib.AddBase("bky_anim_cake_jam",
					globalVariables.ResMan.LoadAnimation("bky_anim_cake_jam"));
			}
			if (!globalVariables.TexLib.Contains("bky_anim_cake_lemon"))
			{
				globalVariables.TexLib.AddBase("bky_anim_cake_lemon",
					globalVariables.ResMan.LoadAnimation("bky_anim_cake_lemon"));
			}
			if (!globalVariables.TexLib.Contains("bky_anim_cake_pink_icing"))
			{
				globalVariables.TexLib.AddBase("bky_anim_cake_pink_icing",
					globalVariables.ResMan.LoadAnimation("bky_anim_cake_pink_icing"));
			}
			if (!globalVariables.TexLib.Contains("bky_anim_cone_choco"))
			{
				globalVariables.TexLib.AddBase("bky_anim_cone_choco",
					globalVariables.ResMan.LoadAnimation("bky_anim_cone_choco"));
			}
			if (!globalVariables.TexLib.Contains("bky_anim_cone_cream"))
			{
				globalVariables.TexLib.AddBase("bky_anim_cone_cream",
					globalVariables.ResMan.LoadAnimation("bky_anim_cone_cream"));
			}
			if (!globalVariables.TexLib.Contains("bky_anim_cone_lemon"))
			{
				globalVariables.TexLib.AddBase("bky_anim_cone_lemon",
					globalVariables.ResMan.LoadAnimation("bky_anim_cone_lemon"));
			}
			if (!globalVariables.TexLib.Contains("bky_anim_cookie_blue_icing"))
			{
				globalVariables.TexLib.AddBase("bky_anim_cookie_blue_icing",
					globalVariables.ResMan.LoadAnimation("bky_anim_cookie_blue_icing"));
			}
			if (!globalVariables.TexLib.Contains("bky_anim_cookie_choco"))
			{
				globalVariables.TexLib.AddBase("bky_anim_cookie_choco",
					globalVariables.ResMan.LoadAnimation("bky_anim_cookie_choco"));
			}
			if (!globalVariables.TexLib.Contains("bky_anim_cookie_cream_icing"))
			{
				globalVariables.TexLib.AddBase("bky_anim_cookie_cream_icing",
					globalVariables.ResMan.LoadAnimation("bky_anim_cookie_cream_icing"));
			}
			if (!globalVariables.TexLib.Contains("bky_anim_cookie_jam"))
			{
				globalVariables.TexLib.AddBase("bky_anim_cookie_jam",
					globalVariables.ResMan.LoadAnimation("bky_anim_cookie_jam"));
			}
			if (!globalVariables.TexLib.Contains("bky_anim_cookie_lemon"))
			{
				globalVariables.TexLib.AddBase("bky_anim_cookie_lemon",
					globalVariables.ResMan.LoadAnimation("bky_anim_cookie_lemon"));
			}
			if (!globalVariables.TexLib.Contains("bky_anim_cookie_pink_icing"))
			{
				globalVariables.TexLib.AddBase("bky_anim_cookie_pink_icing",
					globalVariables.ResMan.LoadAnimation("bky_anim_cookie_pink_icing"));
			}
			if (!globalVariables.TexLib.Contains("bky_anim_donut_blue"))
			{
				globalVariables.TexLib.AddBase("bky_anim_donut_blue",
					globalVariables.ResMan.LoadAnimation("bky_anim_donut_blue"));
			}
			if (!globalVariables.TexLib.Contains("bky_anim_donut_cream"))
			{
				globalVariables.TexLib.AddBase("bky_anim_donut_cream",
					globalVariables.ResMan.LoadAnimation("bky_anim_donut_cream"));
			}
			if (!globalVariables.TexLib.Contains("bky_anim_donut_pink"))
			{
				globalVariables.TexLib.AddBase("bky_anim_donut_pink",
					globalVariables.ResMan.LoadAnimation("bky_anim_donut_pink"));
			}
			// This key and bky_pancake_condiments have no "_anim_" segment, so any lookup must use
			// these exact strings.
			if (!globalVariables.TexLib.Contains("bky_drink_cream"))
			{
				globalVariables.TexLib.AddBase("bky_drink_cream",
					globalVariables.ResMan.LoadAnimation("bky_drink_cream"));
			}
			if (!globalVariables.TexLib.Contains("bky_anim_ftoast_butter"))
			{
				globalVariables.TexLib.AddBase("bky_anim_ftoast_butter",
					globalVariables.ResMan.LoadAnimation("bky_anim_ftoast_butter"));
			}
			if (!globalVariables.TexLib.Contains("bky_anim_ftoast_cream"))
			{
				globalVariables.TexLib.AddBase("bky_anim_ftoast_cream",
					globalVariables.ResMan.LoadAnimation("bky_anim_ftoast_cream"));
			}
			if (!globalVariables.TexLib.Contains("bky_anim_ftoast_jam"))
			{
				globalVariables.TexLib.AddBase("bky_anim_ftoast_jam",
					globalVariables.ResMan.LoadAnimation("bky_anim_ftoast_jam"));
			}
			if (!globalVariables.TexLib.Contains("bky_pancake_condiments"))
			{
				globalVariables.TexLib.AddBase("bky_pancake_condiments",
					globalVariables.ResMan.LoadAnimation("bky_pancake_condiments"));
			}
		}
#endregion

        #region Init
        /// <summary>
        /// enterLayout true keeps the current DebugMode and enters SceneState.Layout; false turns
        /// debug mode off and enters SceneState.Init, which is the path Restart takes.
        /// </summary>
        private void Init(bool enterLayout)
        {
            // The list is emptied first so sprites from a previous load are not kept alongside the
            // ones about to be read.
            elementList.Clear();
            loadSpritesFromXML(sceneName);
            bindSprites();
            // When debug mode is already on, it is set off and back on so the DebugMode setter
            // runs again against the sprites just loaded.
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
#endregion

        #region Restart
        /// <summary>
        /// Init(false) must run before any bindSprites call below, because those calls read
        /// elementList and the scene's sprite fields as they stand after the reload.
        /// </summary>
        public override void Restart()
        {
            Init(false);
            q = null;
            // The dough machine and the three customers are kept as objects and only rebound and
            // Reset; ovens, plates, board, drink machine, bowl, pans and friers are replaced with
            // new instances, so any state they held is dropped.
            doughMachine.bindSprites(elementList);
            doughMachine.Reset();
            // oven1 gets the "Low" sprite set and oven2 the "High" set; each oven is handed its
            // hotspot, door, grid and one sprite per bakeable item.
            oven1 = new Oven(globalVariables, this);
            oven1.bindSprites(ovenHotspotLow, ovenDoorLow, ovenGridLow, ovenBreadLow, ovenBunLow, ovenCakeLow, ovenCookieLow);
            oven2 = new Oven(globalVariables, this);
            oven2.bindSprites(ovenHotspotHigh, ovenDoorHigh, ovenGridHigh, ovenBreadHigh, ovenBunHigh, ovenCakeHigh, ovenCookieHigh);
            customerLeft.bindSprites(customer1, customer1bubble, customer1meterBg, customer1meter);
            customerLeft.Reset();
            customerMid.bindSprites(customer2, customer2bubble, customer2meterBg, customer2meter);
            customerMid.Reset();
            customerRight.bindSprites(customer3, customer3bubble, customer3meterBg, customer3meter);
            customerRight.Reset();
            // Each plate receives its number (1 to 4) together with the matching plateN sprites,
            // so the number and the sprites stay paired.
            prepPlate1 = new Plate(globalVariables, 1, this);
            prepPlate1.bindSprites(plate1Hotspot, plate1anim, plate1HotspotAdd); 
            prepPlate2 = new Plate(globalVariables, 2, this);
            prepPlate2.bindSprites(plate2Hotspot, plate2anim, plate2HotspotAdd);
            prepPlate3 = new Plate(globalVariables, 3, this);
            prepPlate3.bindSprites(plate3Hotspot, plate3anim, plate3HotspotAdd);
            prepPlate4 = new Plate(globalVariables, 4, this);
            prepPlate4.bindSprites(plate4Hotspot, plate4anim, plate4HotspotAdd);
            board = new CuttingBoard(globalVariables, this);
            board.bindSprites(cuttingBoard, cuttingKnife, cuttingBoardBread, cuttingBoardBread2, cuttingBreadAnim);
            drinkMachine = new DrinkMachine(globalVariables, this);
            drinkMachine.bindSprites(coffeeAnim, cocoaAnim, teaAnim, coffeeHotspot, cocoaHotspot, teaHotspot);
            batterBowl = new BatterBowl(globalVariables, this);
            batterBowl.bindSprites(batter, breadInBatterAnim);
            // The two pans and the two friers are built the same way, front sprites for the first
            // and back sprites for the second.
            fryPan1 = new FryingPan(globalVariables, this);
            fryPan1.bindSprites(fryingPanFront, butterMeltAnim, pancakeFryFront, rawFrenchToastFront, frenchToastFront);
            fryPan2 = new FryingPan(globalVariables, this);
            fryPan2.bindSprites(fryingPanBack, butterMeltAnim2, pancakeFryBack, rawFrenchToastBack, frenchToastBack);
            deepFrier1 = new DeepFrier(globalVariables, this);
            deepFrier1.bindSprites(cookingPotFront, coneFryFrontAnim, donutFryFront, burnerFlame);
            deepFrier2 = new DeepFrier(globalVariables, this);
            // Only the front frier is given the burner flame sprite; the back frier gets null in
            // that slot.
            deepFrier2.bindSprites(cookingPotBack, coneFryBackAnim, donutFryBack, null);

            // The spawn countdown restarts at the full interval, so the first customer appears one
            // customerSpawnTimeMs after restart.
            remainingCustomerSpawnTimeMs = customerSpawnTimeMs;
            // Both stacks are emptied before randomizeStack refills customerStack through its ref
            // parameter; orderStack is left empty here.
            customerStack.Clear();
            orderStack.Clear();
            randomizeStack(ref customerStack);
            // Clearing the cursor's held item and the clickable list keeps items or sprites from
            // the previous run from carrying over.
            globalVariables.mouseCursor.ClearHeldItem();
            clickableSprites.Clear();
            // In testing mode CurrentLevelInfo is null, so code reading it must handle the null
            // case; otherwise it comes from the player's profile.
            if (globalVariables.TestingLevel)
            {
                CurrentLevel = globalVariables.CurrentTestingLevel;
                CurrentLevelInfo = null;
            }
            else
            {
                // The same index is used for globalVariables.Levels and PlayerProfile.BakeryData,
                // so both must have an entry at CurrentBakeryLevelIndex.
                CurrentLevel = globalVariables.Levels[globalVariables.CurrentBakeryLevelIndex];
                CurrentLevelInfo = globalVariables.PlayerProfile.BakeryData[globalVariables.CurrentBakeryLevelIndex];
            }
            // loadLevel runs after CurrentLevel is chosen and before the goal labels below read
            // OkScoreLimit and ExpertScoreLimit from it.
            loadLevel();

            Score = 0;
            // Concatenating with "" turns the number into label text; for example a fresh Score of
            // 0 shows "0".
            uiCashLabel.Text = "" + Score;
            uiSalesGoalLabel.Text = "" + CurrentLevel.OkScoreLimit;
            uiPerfectGoalLabel.Text = "" + CurrentLevel.ExpertScoreLimit;
            // Both shown flags go back to false so the passed and expert banners can appear again
            // on this run.
            bannerState = BannerState.Hidden;
            passedBannerShown = false;
            expertBannerShown = false;
            statusText = "Status: Scene Restarted";
            shopState = ShopState.Disabled;
            selectedShopSlot = 0;
            // The shop leave countdown restarts at its full length of shopLeaveTimeMs.
            r_shopLeaveTimeMs = shopLeaveTimeMs;
            uiState = UIState.Hidden;
            // The boost timer restarts at five seconds (0 hours, 0 minutes, 5 seconds).
            remainingBoostTime = new TimeSpan(0, 0, 5);
            boostState = BoostState.Hidden;
            hurryState = HurryState.Hidden;
            // The Tutorial and Introductor are created before createTutorials and createIntros,
            // which fill them for this run.
            tutorial = new Tutorial(globalVariables, this);
            createTutorials();
            introductor = new Introductor(globalVariables, this);
            createIntros();
            flyingMoney.Clear();
            endLevelScreen = new EndLevelScreen(globalVariables, this);
            // The base restart runs only after all of this scene's own state has been rebuilt.
            base.Restart();
        }
        #endregion
    }
}
