/*
 * Creates three sprites in code and then walks elementList once, storing each element in the scene
 * field whose name equals its VariableName. The three built sprites get their textures from
 * globalVariables.TexLib, along with fixed positions, Z values and, for one overline, a scale.
 * bindSprites reads elementList, so it only binds sprites that are already in the list when it
 * runs. onRightClick invokes q when q is set and does nothing otherwise.
 */
using System;


using System.Xml.Serialization;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using ABakingSuccess;

namespace ABakingSuccess
{
	public partial class BakeryScene: Scene
	{
		/// <summary>
		/// Works in two phases. First it constructs the two overline sprites and the level-pass
		/// banner directly, without adding them to elementList. Then it scans elementList once and
		/// copies matching elements into fields. A field whose name matches no element keeps
		/// whatever value it held before the call. Calling the method again re-creates the three
		/// built sprites and re-binds any matches, so fields bound to elements that have since left
		/// the list are not cleared.
		/// </summary>
		private void bindSprites()
		{
			// Both overlines use the same "bky_overline" texture and the same Z value, so they
			// share one depth. Only this one is given Scale 0.9; the expert overline keeps
			// whatever Scale the Sprite constructor leaves.
			this.uiOverlinePassed = new Sprite(this.globalVariables);
			this.uiOverlinePassed.Image = this.globalVariables.TexLib["bky_overline"];
			this.uiOverlinePassed.Position = new Vector2(412f, 718f);
			this.uiOverlinePassed.Scale = 0.9f;
			this.uiOverlinePassed.Z = 0.4489999f;
			this.uiOverlineExpert = new Sprite(this.globalVariables);
			this.uiOverlineExpert.Image = this.globalVariables.TexLib["bky_overline"];
			this.uiOverlineExpert.Position = new Vector2(407f, 742f);
			this.uiOverlineExpert.Z = 0.4489999f;
			this.levelPassBanner = new Sprite(this.globalVariables);
			this.levelPassBanner.Z = 0.3f;
			// Visible is set to true even though the position below starts the banner above the
			// screen. Its starting place keeps it out of view, not this flag.
			this.levelPassBanner.Visible = true;
			// The texture is assigned before Position because the next line reads Width and
			// Height. Those reads must see the sprite with its image in place, so this assignment
			// has to stay ahead of that line.
			this.levelPassBanner.Image = this.globalVariables.TexLib["level_cleared"];
			// Centres the banner on x = 512 and puts its top at minus its own height, so its
			// bottom edge sits at y = 0 and the whole banner starts just above the top edge.
			// Example: a banner 400 wide and 150 high is placed at (312, -150).
			this.levelPassBanner.Position = new Vector2(512 - this.levelPassBanner.Width / 2, -this.levelPassBanner.Height);
			// Each element is checked against every name through separate if statements, with no
			// else and no break. Every sprite therefore goes through all the tests, and the order
			// of the tests has no effect. If two elements share a VariableName, the one later in
			// elementList overwrites the field. An element whose name matches no test is not
			// stored anywhere.
			foreach (Sprite sprite in this.elementList)
			{
				// String == is an ordinal, case-sensitive equality check. It returns false instead
				// of throwing when VariableName is null, so an element with no name simply binds
				// nothing.
				if (sprite.VariableName == "outsideWaterAnim")
				{
					this.outsideWaterAnim = sprite;
				}
				// Matching is whole-string equality, not a prefix check. "cuttingBoard" does not
				// catch "cuttingBoardBread" or "cuttingBoardBread2"; those two have their own
				// tests further down.
				if (sprite.VariableName == "cuttingBoard")
				{
					this.cuttingBoard = sprite;
				}
				if (sprite.VariableName == "bakeryBg")
				{
					this.bakeryBg = sprite;
				}
				if (sprite.VariableName == "machineContainerAnim")
				{
					this.machineContainerAnim = sprite;
				}
				if (sprite.VariableName == "bakeryRef")
				{
					this.bakeryRef = sprite;
				}
				if (sprite.VariableName == "cuttingKnife")
				{
					this.cuttingKnife = sprite;
				}
				if (sprite.VariableName == "drinkMaster")
				{
					this.drinkMaster = sprite;
				}
				if (sprite.VariableName == "glazeBrush")
				{
					this.glazeBrush = sprite;
				}
				if (sprite.VariableName == "ovenGridLow")
				{
					this.ovenGridLow = sprite;
				}
				if (sprite.VariableName == "fryingPanBack")
				{
					this.fryingPanBack = sprite;
				}
				if (sprite.VariableName == "burnerFlame")
				{
					this.burnerFlame = sprite;
				}
				if (sprite.VariableName == "fryingPanFront")
				{
					this.fryingPanFront = sprite;
				}
				// Each plate number is bound through several distinct names, such as "plate2",
				// "plate2Hotspot", "plate2anim" and "plate2HotspotAdd". Each needs its own exact
				// test, because none of these names matches another.
				if (sprite.VariableName == "plate2")
				{
					this.plate2 = sprite;
				}
				if (sprite.VariableName == "plate3")
				{
					this.plate3 = sprite;
				}
				if (sprite.VariableName == "plate4")
				{
					this.plate4 = sprite;
				}
				if (sprite.VariableName == "cookingPotBack")
				{
					this.cookingPotBack = sprite;
				}
				if (sprite.VariableName == "cookingPotFront")
				{
					this.cookingPotFront = sprite;
				}
				if (sprite.VariableName == "burner")
				{
					this.burner = sprite;
				}
				if (sprite.VariableName == "ovenHigh")
				{
					this.ovenHigh = sprite;
				}
				if (sprite.VariableName == "ovenGridHigh")
				{
					this.ovenGridHigh = sprite;
				}
				if (sprite.VariableName == "ovenBreadHigh")
				{
					this.ovenBreadHigh = sprite;
				}
				if (sprite.VariableName == "ovenBreadLow")
				{
					this.ovenBreadLow = sprite;
				}
				if (sprite.VariableName == "ovenBunHigh")
				{
					this.ovenBunHigh = sprite;
				}
				if (sprite.VariableName == "ovenBunLow")
				{
					this.ovenBunLow = sprite;
				}
				if (sprite.VariableName == "ovenCakeHigh")
				{
					this.ovenCakeHigh = sprite;
				}
				if (sprite.VariableName == "ovenCakeLow")
				{
					this.ovenCakeLow = sprite;
				}
				if (sprite.VariableName == "ovenCookieHigh")
				{
					this.ovenCookieHigh = sprite;
				}
				if (sprite.VariableName == "ovenCookieLow")
				{
					this.ovenCookieLow = sprite;
				}
				if (sprite.VariableName == "cuttingBoardBread")
				{
					this.cuttingBoardBread = sprite;
				}
				if (sprite.VariableName == "cuttingBoardBread2")
				{
					this.cuttingBoardBread2 = sprite;
				}
				if (sprite.VariableName == "frenchToastBack")
				{
					this.frenchToastBack = sprite;
				}
				if (sprite.VariableName == "batter")
				{
					this.batter = sprite;
				}
				if (sprite.VariableName == "blueGlaze")
				{
					this.blueGlaze = sprite;
				}
				if (sprite.VariableName == "butter")
				{
					this.butter = sprite;
				}
				if (sprite.VariableName == "chocolateGanache")
				{
					this.chocolateGanache = sprite;
				}
				if (sprite.VariableName == "chocoSprinkle")
				{
					this.chocoSprinkle = sprite;
				}
				if (sprite.VariableName == "cinnamon")
				{
					this.cinnamon = sprite;
				}
				if (sprite.VariableName == "creamGlaze")
				{
					this.creamGlaze = sprite;
				}
				if (sprite.VariableName == "jam")
				{
					this.jam = sprite;
				}
				if (sprite.VariableName == "lemonCurd")
				{
					this.lemonCurd = sprite;
				}
				if (sprite.VariableName == "mapleSyrup")
				{
					this.mapleSyrup = sprite;
				}
				if (sprite.VariableName == "pinkGlaze")
				{
					this.pinkGlaze = sprite;
				}
				if (sprite.VariableName == "rainbowSprinkle")
				{
					this.rainbowSprinkle = sprite;
				}
				if (sprite.VariableName == "strawberries")
				{
					this.strawberries = sprite;
				}
				if (sprite.VariableName == "sugar")
				{
					this.sugar = sprite;
				}
				if (sprite.VariableName == "whippedCream")
				{
					this.whippedCream = sprite;
				}
				if (sprite.VariableName == "cookiePlate")
				{
					this.cookiePlate = sprite;
				}
				if (sprite.VariableName == "cookies")
				{
					this.cookies = sprite;
				}
				if (sprite.VariableName == "outsideBg")
				{
					this.outsideBg = sprite;
				}
				if (sprite.VariableName == "outsideSky")
				{
					this.outsideSky = sprite;
				}
				if (sprite.VariableName == "breadInBatterAnim")
				{
					this.breadInBatterAnim = sprite;
				}
				// "butterMeltAnim" and "butterMeltAnim2" are different strings, so they fill two
				// separate fields. An element named with the suffix never lands in this field.
				if (sprite.VariableName == "butterMeltAnim")
				{
					this.butterMeltAnim = sprite;
				}
				if (sprite.VariableName == "coneFryFrontAnim")
				{
					this.coneFryFrontAnim = sprite;
				}
				if (sprite.VariableName == "coneFryBackAnim")
				{
					this.coneFryBackAnim = sprite;
				}
				if (sprite.VariableName == "conveyorAnim")
				{
					this.conveyorAnim = sprite;
				}
				if (sprite.VariableName == "donutFryFront")
				{
					this.donutFryFront = sprite;
				}
				if (sprite.VariableName == "donutFryBack")
				{
					this.donutFryBack = sprite;
				}
				if (sprite.VariableName == "flourPoofAnim")
				{
					this.flourPoofAnim = sprite;
				}
				if (sprite.VariableName == "doughMixAnim")
				{
					this.doughMixAnim = sprite;
				}
				if (sprite.VariableName == "doughSpurtAnim")
				{
					this.doughSpurtAnim = sprite;
				}
				if (sprite.VariableName == "cocoaAnim")
				{
					this.cocoaAnim = sprite;
				}
				if (sprite.VariableName == "coffeeAnim")
				{
					this.coffeeAnim = sprite;
				}
				if (sprite.VariableName == "teaAnim")
				{
					this.teaAnim = sprite;
				}
				if (sprite.VariableName == "cuttingBreadAnim")
				{
					this.cuttingBreadAnim = sprite;
				}
				if (sprite.VariableName == "breadButton")
				{
					this.breadButton = sprite;
				}
				if (sprite.VariableName == "bunButton")
				{
					this.bunButton = sprite;
				}
				if (sprite.VariableName == "cakeButton")
				{
					this.cakeButton = sprite;
				}
				if (sprite.VariableName == "coneButton")
				{
					this.coneButton = sprite;
				}
				if (sprite.VariableName == "cookieButton")
				{
					this.cookieButton = sprite;
				}
				if (sprite.VariableName == "donutButton")
				{
					this.donutButton = sprite;
				}
				if (sprite.VariableName == "pancakeButton")
				{
					this.pancakeButton = sprite;
				}
				if (sprite.VariableName == "ovenDoorLow")
				{
					this.ovenDoorLow = sprite;
				}
				if (sprite.VariableName == "ovenDoorHigh")
				{
					this.ovenDoorHigh = sprite;
				}
				if (sprite.VariableName == "pancakeFryFront")
				{
					this.pancakeFryFront = sprite;
				}
				if (sprite.VariableName == "pancakeFryBack")
				{
					this.pancakeFryBack = sprite;
				}
				if (sprite.VariableName == "trashAnim")
				{
					this.trashAnim = sprite;
				}
				// The five dough fields bind only to the exact names "dough1" through "dough5". A
				// name that differs in case, such as "Dough1", compiles fine but leaves its field
				// unset.
				if (sprite.VariableName == "dough1")
				{
					this.dough1 = sprite;
				}
				if (sprite.VariableName == "dough2")
				{
					this.dough2 = sprite;
				}
				if (sprite.VariableName == "dough3")
				{
					this.dough3 = sprite;
				}
				if (sprite.VariableName == "dough4")
				{
					this.dough4 = sprite;
				}
				if (sprite.VariableName == "dough5")
				{
					this.dough5 = sprite;
				}
				if (sprite.VariableName == "ovenHotspotHigh")
				{
					this.ovenHotspotHigh = sprite;
				}
				if (sprite.VariableName == "ovenHotspotLow")
				{
					this.ovenHotspotLow = sprite;
				}
				// Each customer slot binds four sprites: the customer, the bubble, the meter and
				// the meter background. "customer1meter" does not equal "customer1meterBg", so the
				// meter and its background can never be swapped by these tests.
				if (sprite.VariableName == "customer1")
				{
					this.customer1 = sprite;
				}
				if (sprite.VariableName == "customer1bubble")
				{
					this.customer1bubble = sprite;
				}
				if (sprite.VariableName == "customer1meterBg")
				{
					this.customer1meterBg = sprite;
				}
				if (sprite.VariableName == "customer1meter")
				{
					this.customer1meter = sprite;
				}
				if (sprite.VariableName == "customer2")
				{
					this.customer2 = sprite;
				}
				if (sprite.VariableName == "customer2bubble")
				{
					this.customer2bubble = sprite;
				}
				if (sprite.VariableName == "customer2meterBg")
				{
					this.customer2meterBg = sprite;
				}
				if (sprite.VariableName == "customer2meter")
				{
					this.customer2meter = sprite;
				}
				if (sprite.VariableName == "customer3")
				{
					this.customer3 = sprite;
				}
				if (sprite.VariableName == "customer3bubble")
				{
					this.customer3bubble = sprite;
				}
				if (sprite.VariableName == "customer3meterBg")
				{
					this.customer3meterBg = sprite;
				}
				if (sprite.VariableName == "customer3meter")
				{
					this.customer3meter = sprite;
				}
				if (sprite.VariableName == "plate1Hotspot")
				{
					this.plate1Hotspot = sprite;
				}
				if (sprite.VariableName == "plate1anim")
				{
					this.plate1anim = sprite;
				}
				if (sprite.VariableName == "plate2Hotspot")
				{
					this.plate2Hotspot = sprite;
				}
				if (sprite.VariableName == "plate2anim")
				{
					this.plate2anim = sprite;
				}
				if (sprite.VariableName == "plate3Hotspot")
				{
					this.plate3Hotspot = sprite;
				}
				if (sprite.VariableName == "plate3anim")
				{
					this.plate3anim = sprite;
				}
				if (sprite.VariableName == "plate4Hotspot")
				{
					this.plate4Hotspot = sprite;
				}
				if (sprite.VariableName == "plate4anim")
				{
					this.plate4anim = sprite;
				}
				if (sprite.VariableName == "frenchToastFront")
				{
					this.frenchToastFront = sprite;
				}
				if (sprite.VariableName == "rawFrenchToastFront")
				{
					this.rawFrenchToastFront = sprite;
				}
				if (sprite.VariableName == "rawFrenchToastBack")
				{
					this.rawFrenchToastBack = sprite;
				}
				if (sprite.VariableName == "butterMeltAnim2")
				{
					this.butterMeltAnim2 = sprite;
				}
				// These four tests run in the order 1, 2, 4, 3. Because every test is independent,
				// that order changes nothing about which field receives which element.
				if (sprite.VariableName == "plate1HotspotAdd")
				{
					this.plate1HotspotAdd = sprite;
				}
				if (sprite.VariableName == "plate2HotspotAdd")
				{
					this.plate2HotspotAdd = sprite;
				}
				if (sprite.VariableName == "plate4HotspotAdd")
				{
					this.plate4HotspotAdd = sprite;
				}
				if (sprite.VariableName == "plate3HotspotAdd")
				{
					this.plate3HotspotAdd = sprite;
				}
				if (sprite.VariableName == "uiPlatform")
				{
					this.uiPlatform = sprite;
				}
				if (sprite.VariableName == "uiClock")
				{
					this.uiClock = sprite;
				}
				if (sprite.VariableName == "uiClockHand")
				{
					this.uiClockHand = sprite;
				}
				if (sprite.VariableName == "uiStartButton")
				{
					this.uiStartButton = sprite;
				}
				if (sprite.VariableName == "uiStartWindow")
				{
					this.uiStartWindow = sprite;
				}
				if (sprite.VariableName == "uiStartWindowLevelLabel")
				{
					this.uiStartWindowLevelLabel = sprite;
				}
				if (sprite.VariableName == "uiStartWindowLevelDescription")
				{
					this.uiStartWindowLevelDescription = sprite;
				}
				if (sprite.VariableName == "uiStartWindowSalesGoalText")
				{
					this.uiStartWindowSalesGoalText = sprite;
				}
				if (sprite.VariableName == "uiStartWindowSalesGoalLabel")
				{
					this.uiStartWindowSalesGoalLabel = sprite;
				}
				if (sprite.VariableName == "uiStartWindowPerfectGoalText")
				{
					this.uiStartWindowPerfectGoalText = sprite;
				}
				if (sprite.VariableName == "uiStartWindowPerfectGoalLabel")
				{
					this.uiStartWindowPerfectGoalLabel = sprite;
				}
				if (sprite.VariableName == "uiStartWindowDaytimeText")
				{
					this.uiStartWindowDaytimeText = sprite;
				}
				if (sprite.VariableName == "uiStartWindowDaytimeLabel")
				{
					this.uiStartWindowDaytimeLabel = sprite;
				}
				// "uiFay", "uiFayFace" and "uiFayEyes" are three exact names. An element called
				// "uiFayFace" binds only to uiFayFace, never to uiFay.
				if (sprite.VariableName == "uiFay")
				{
					this.uiFay = sprite;
				}
				if (sprite.VariableName == "uiCashText")
				{
					this.uiCashText = sprite;
				}
				if (sprite.VariableName == "uiPaper")
				{
					this.uiPaper = sprite;
				}
				if (sprite.VariableName == "uiCashLabel")
				{
					this.uiCashLabel = sprite;
				}
				if (sprite.VariableName == "uiSalesGoalText")
				{
					this.uiSalesGoalText = sprite;
				}
				if (sprite.VariableName == "uiSalesGoalLabel")
				{
					this.uiSalesGoalLabel = sprite;
				}
				if (sprite.VariableName == "uiPerfectGoalText")
				{
					this.uiPerfectGoalText = sprite;
				}
				if (sprite.VariableName == "uiPerfectGoalLabel")
				{
					this.uiPerfectGoalLabel = sprite;
				}
				if (sprite.VariableName == "shopMerchant")
				{
					this.shopMerchant = sprite;
				}
				if (sprite.VariableName == "shopBubble")
				{
					this.shopBubble = sprite;
				}
				if (sprite.VariableName == "shopBubbleTextBox")
				{
					this.shopBubbleTextBox = sprite;
				}
				if (sprite.VariableName == "shopItemSlot1")
				{
					this.shopItemSlot1 = sprite;
				}
				if (sprite.VariableName == "shopItemSlot2")
				{
					this.shopItemSlot2 = sprite;
				}
				if (sprite.VariableName == "shopItemSlot3")
				{
					this.shopItemSlot3 = sprite;
				}
				if (sprite.VariableName == "shopItemSlot4")
				{
					this.shopItemSlot4 = sprite;
				}
				if (sprite.VariableName == "shopItemSelectedBorder")
				{
					this.shopItemSelectedBorder = sprite;
				}
				if (sprite.VariableName == "shopItemCancelButton")
				{
					this.shopItemCancelButton = sprite;
				}
				if (sprite.VariableName == "shopItemOkButton")
				{
					this.shopItemOkButton = sprite;
				}
				if (sprite.VariableName == "shopItemSelectedArrow")
				{
					this.shopItemSelectedArrow = sprite;
				}
				// The shopItem tests are spread through the shop group and mixed with other names.
				// That is harmless because each comparison stands alone. "shopItem1" and
				// "shopItemSlot1" are separate strings bound to separate fields.
				if (sprite.VariableName == "shopItem1")
				{
					this.shopItem1 = sprite;
				}
				if (sprite.VariableName == "shopUtensils")
				{
					this.shopUtensils = sprite;
				}
				if (sprite.VariableName == "shopOvenMitt")
				{
					this.shopOvenMitt = sprite;
				}
				if (sprite.VariableName == "shopSign")
				{
					this.shopSign = sprite;
				}
				if (sprite.VariableName == "shopCurtains")
				{
					this.shopCurtains = sprite;
				}
				if (sprite.VariableName == "shopItem2")
				{
					this.shopItem2 = sprite;
				}
				if (sprite.VariableName == "shopItem3")
				{
					this.shopItem3 = sprite;
				}
				if (sprite.VariableName == "shopItem4")
				{
					this.shopItem4 = sprite;
				}
				if (sprite.VariableName == "trashHotspot")
				{
					this.trashHotspot = sprite;
				}
				if (sprite.VariableName == "coffeeHotspot")
				{
					this.coffeeHotspot = sprite;
				}
				if (sprite.VariableName == "cocoaHotspot")
				{
					this.cocoaHotspot = sprite;
				}
				if (sprite.VariableName == "teaHotspot")
				{
					this.teaHotspot = sprite;
				}
				if (sprite.VariableName == "shopBought1")
				{
					this.shopBought1 = sprite;
				}
				if (sprite.VariableName == "shopBought2")
				{
					this.shopBought2 = sprite;
				}
				if (sprite.VariableName == "shopBought3")
				{
					this.shopBought3 = sprite;
				}
				if (sprite.VariableName == "shopBought4")
				{
					this.shopBought4 = sprite;
				}
				if (sprite.VariableName == "customer1Hotspot")
				{
					this.customer1Hotspot = sprite;
				}
				if (sprite.VariableName == "customer2Hotspot")
				{
					this.customer2Hotspot = sprite;
				}
				if (sprite.VariableName == "customer3Hotspot")
				{
					this.customer3Hotspot = sprite;
				}
				if (sprite.VariableName == "uiFayFace")
				{
					this.uiFayFace = sprite;
				}
				if (sprite.VariableName == "uiFayEyes")
				{
					this.uiFayEyes = sprite;
				}
				if (sprite.VariableName == "optionsFadeBg")
				{
					this.optionsFadeBg = sprite;
				}
				if (sprite.VariableName == "optionsRestartLevelButton")
				{
					this.optionsRestartLevelButton = sprite;
				}
				if (sprite.VariableName == "optionsMainMenuButton")
				{
					this.optionsMainMenuButton = sprite;
				}
				if (sprite.VariableName == "optionsBg")
				{
					this.optionsBg = sprite;
				}
				// "optionsMusicSlider" and "optionsMusicSliderBox" are compared exactly, so the
				// slider and its box each get their own element. The same holds for the SFX pair.
				if (sprite.VariableName == "optionsMusicSlider")
				{
					this.optionsMusicSlider = sprite;
				}
				if (sprite.VariableName == "optionsSFXSlider")
				{
					this.optionsSFXSlider = sprite;
				}
				if (sprite.VariableName == "optionsFullscreenButton")
				{
					this.optionsFullscreenButton = sprite;
				}
				if (sprite.VariableName == "optionsFullscreenTick")
				{
					this.optionsFullscreenTick = sprite;
				}
				if (sprite.VariableName == "optionsHelpButton")
				{
					this.optionsHelpButton = sprite;
				}
				if (sprite.VariableName == "optionsOkButton")
				{
					this.optionsOkButton = sprite;
				}
				if (sprite.VariableName == "optionsMusicSliderBox")
				{
					this.optionsMusicSliderBox = sprite;
				}
				if (sprite.VariableName == "optionsSFXSliderBox")
				{
					this.optionsSFXSliderBox = sprite;
				}
				if (sprite.VariableName == "uiPlatformMenuButton")
				{
					this.uiPlatformMenuButton = sprite;
				}
				if (sprite.VariableName == "cookiesHotspot")
				{
					this.cookiesHotspot = sprite;
				}
				// "uiTimeBoost" and "uiTimeBoostHighlight" differ only by a suffix, and exact
				// equality keeps them apart. The same pattern applies to "uiTimeHurry" and its
				// highlight below.
				if (sprite.VariableName == "uiTimeBoost")
				{
					this.uiTimeBoost = sprite;
				}
				if (sprite.VariableName == "uiTimeBoostHighlight")
				{
					this.uiTimeBoostHighlight = sprite;
				}
				if (sprite.VariableName == "orderSymbol1")
				{
					this.orderSymbol1 = sprite;
				}
				if (sprite.VariableName == "orderSymbol2")
				{
					this.orderSymbol2 = sprite;
				}
				if (sprite.VariableName == "orderSymbol3")
				{
					this.orderSymbol3 = sprite;
				}
				// To bind a new element, declare a field on BakeryScene and add one more test with
				// the exact VariableName. A mistyped string here still compiles but leaves the
				// field at its previous value.
				if (sprite.VariableName == "uiTimeHurry")
				{
					this.uiTimeHurry = sprite;
				}
				if (sprite.VariableName == "uiTimeHurryHighlight")
				{
					this.uiTimeHurryHighlight = sprite;
				}
			}
		}

		/// <summary>
		/// Invokes q with this scene as the sender and EventArgs.Empty, passing no data of its own.
		/// </summary>
		private void onRightClick()
		{
			// The null check lets the call return quietly when q has not been set. Invoking a null
			// delegate would throw a NullReferenceException.
			if (this.q != null)
			{
				this.q(this, EventArgs.Empty);
			}
		}
	}
}
