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
		private void bindSprites()
		{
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
			this.levelPassBanner.Visible = true;
			this.levelPassBanner.Image = this.globalVariables.TexLib["level_cleared"];
			this.levelPassBanner.Position = new Vector2((float)(512 - this.levelPassBanner.Width / 2), (float)(-(float)this.levelPassBanner.Height));
			foreach (Sprite sprite in this.elementList)
			{
				bool flag = sprite.VariableName == "outsideWaterAnim";
				if (flag)
				{
					this.outsideWaterAnim = sprite;
				}
				bool flag2 = sprite.VariableName == "cuttingBoard";
				if (flag2)
				{
					this.cuttingBoard = sprite;
				}
				bool flag3 = sprite.VariableName == "bakeryBg";
				if (flag3)
				{
					this.bakeryBg = sprite;
				}
				bool flag4 = sprite.VariableName == "machineContainerAnim";
				if (flag4)
				{
					this.machineContainerAnim = sprite;
				}
				bool flag5 = sprite.VariableName == "bakeryRef";
				if (flag5)
				{
					this.bakeryRef = sprite;
				}
				bool flag6 = sprite.VariableName == "cuttingKnife";
				if (flag6)
				{
					this.cuttingKnife = sprite;
				}
				bool flag7 = sprite.VariableName == "drinkMaster";
				if (flag7)
				{
					this.drinkMaster = sprite;
				}
				bool flag8 = sprite.VariableName == "glazeBrush";
				if (flag8)
				{
					this.glazeBrush = sprite;
				}
				bool flag9 = sprite.VariableName == "ovenGridLow";
				if (flag9)
				{
					this.ovenGridLow = sprite;
				}
				bool flag10 = sprite.VariableName == "fryingPanBack";
				if (flag10)
				{
					this.fryingPanBack = sprite;
				}
				bool flag11 = sprite.VariableName == "burnerFlame";
				if (flag11)
				{
					this.burnerFlame = sprite;
				}
				bool flag12 = sprite.VariableName == "fryingPanFront";
				if (flag12)
				{
					this.fryingPanFront = sprite;
				}
				bool flag13 = sprite.VariableName == "plate2";
				if (flag13)
				{
					this.plate2 = sprite;
				}
				bool flag14 = sprite.VariableName == "plate3";
				if (flag14)
				{
					this.plate3 = sprite;
				}
				bool flag15 = sprite.VariableName == "plate4";
				if (flag15)
				{
					this.plate4 = sprite;
				}
				bool flag16 = sprite.VariableName == "cookingPotBack";
				if (flag16)
				{
					this.cookingPotBack = sprite;
				}
				bool flag17 = sprite.VariableName == "cookingPotFront";
				if (flag17)
				{
					this.cookingPotFront = sprite;
				}
				bool flag18 = sprite.VariableName == "burner";
				if (flag18)
				{
					this.burner = sprite;
				}
				bool flag19 = sprite.VariableName == "ovenHigh";
				if (flag19)
				{
					this.ovenHigh = sprite;
				}
				bool flag20 = sprite.VariableName == "ovenGridHigh";
				if (flag20)
				{
					this.ovenGridHigh = sprite;
				}
				bool flag21 = sprite.VariableName == "ovenBreadHigh";
				if (flag21)
				{
					this.ovenBreadHigh = sprite;
				}
				bool flag22 = sprite.VariableName == "ovenBreadLow";
				if (flag22)
				{
					this.ovenBreadLow = sprite;
				}
				bool flag23 = sprite.VariableName == "ovenBunHigh";
				if (flag23)
				{
					this.ovenBunHigh = sprite;
				}
				bool flag24 = sprite.VariableName == "ovenBunLow";
				if (flag24)
				{
					this.ovenBunLow = sprite;
				}
				bool flag25 = sprite.VariableName == "ovenCakeHigh";
				if (flag25)
				{
					this.ovenCakeHigh = sprite;
				}
				bool flag26 = sprite.VariableName == "ovenCakeLow";
				if (flag26)
				{
					this.ovenCakeLow = sprite;
				}
				bool flag27 = sprite.VariableName == "ovenCookieHigh";
				if (flag27)
				{
					this.ovenCookieHigh = sprite;
				}
				bool flag28 = sprite.VariableName == "ovenCookieLow";
				if (flag28)
				{
					this.ovenCookieLow = sprite;
				}
				bool flag29 = sprite.VariableName == "cuttingBoardBread";
				if (flag29)
				{
					this.cuttingBoardBread = sprite;
				}
				bool flag30 = sprite.VariableName == "cuttingBoardBread2";
				if (flag30)
				{
					this.cuttingBoardBread2 = sprite;
				}
				bool flag31 = sprite.VariableName == "frenchToastBack";
				if (flag31)
				{
					this.frenchToastBack = sprite;
				}
				bool flag32 = sprite.VariableName == "batter";
				if (flag32)
				{
					this.batter = sprite;
				}
				bool flag33 = sprite.VariableName == "blueGlaze";
				if (flag33)
				{
					this.blueGlaze = sprite;
				}
				bool flag34 = sprite.VariableName == "butter";
				if (flag34)
				{
					this.butter = sprite;
				}
				bool flag35 = sprite.VariableName == "chocolateGanache";
				if (flag35)
				{
					this.chocolateGanache = sprite;
				}
				bool flag36 = sprite.VariableName == "chocoSprinkle";
				if (flag36)
				{
					this.chocoSprinkle = sprite;
				}
				bool flag37 = sprite.VariableName == "cinnamon";
				if (flag37)
				{
					this.cinnamon = sprite;
				}
				bool flag38 = sprite.VariableName == "creamGlaze";
				if (flag38)
				{
					this.creamGlaze = sprite;
				}
				bool flag39 = sprite.VariableName == "jam";
				if (flag39)
				{
					this.jam = sprite;
				}
				bool flag40 = sprite.VariableName == "lemonCurd";
				if (flag40)
				{
					this.lemonCurd = sprite;
				}
				bool flag41 = sprite.VariableName == "mapleSyrup";
				if (flag41)
				{
					this.mapleSyrup = sprite;
				}
				bool flag42 = sprite.VariableName == "pinkGlaze";
				if (flag42)
				{
					this.pinkGlaze = sprite;
				}
				bool flag43 = sprite.VariableName == "rainbowSprinkle";
				if (flag43)
				{
					this.rainbowSprinkle = sprite;
				}
				bool flag44 = sprite.VariableName == "strawberries";
				if (flag44)
				{
					this.strawberries = sprite;
				}
				bool flag45 = sprite.VariableName == "sugar";
				if (flag45)
				{
					this.sugar = sprite;
				}
				bool flag46 = sprite.VariableName == "whippedCream";
				if (flag46)
				{
					this.whippedCream = sprite;
				}
				bool flag47 = sprite.VariableName == "cookiePlate";
				if (flag47)
				{
					this.cookiePlate = sprite;
				}
				bool flag48 = sprite.VariableName == "cookies";
				if (flag48)
				{
					this.cookies = sprite;
				}
				bool flag49 = sprite.VariableName == "outsideBg";
				if (flag49)
				{
					this.outsideBg = sprite;
				}
				bool flag50 = sprite.VariableName == "outsideSky";
				if (flag50)
				{
					this.outsideSky = sprite;
				}
				bool flag51 = sprite.VariableName == "breadInBatterAnim";
				if (flag51)
				{
					this.breadInBatterAnim = sprite;
				}
				bool flag52 = sprite.VariableName == "butterMeltAnim";
				if (flag52)
				{
					this.butterMeltAnim = sprite;
				}
				bool flag53 = sprite.VariableName == "coneFryFrontAnim";
				if (flag53)
				{
					this.coneFryFrontAnim = sprite;
				}
				bool flag54 = sprite.VariableName == "coneFryBackAnim";
				if (flag54)
				{
					this.coneFryBackAnim = sprite;
				}
				bool flag55 = sprite.VariableName == "conveyorAnim";
				if (flag55)
				{
					this.conveyorAnim = sprite;
				}
				bool flag56 = sprite.VariableName == "donutFryFront";
				if (flag56)
				{
					this.donutFryFront = sprite;
				}
				bool flag57 = sprite.VariableName == "donutFryBack";
				if (flag57)
				{
					this.donutFryBack = sprite;
				}
				bool flag58 = sprite.VariableName == "flourPoofAnim";
				if (flag58)
				{
					this.flourPoofAnim = sprite;
				}
				bool flag59 = sprite.VariableName == "doughMixAnim";
				if (flag59)
				{
					this.doughMixAnim = sprite;
				}
				bool flag60 = sprite.VariableName == "doughSpurtAnim";
				if (flag60)
				{
					this.doughSpurtAnim = sprite;
				}
				bool flag61 = sprite.VariableName == "cocoaAnim";
				if (flag61)
				{
					this.cocoaAnim = sprite;
				}
				bool flag62 = sprite.VariableName == "coffeeAnim";
				if (flag62)
				{
					this.coffeeAnim = sprite;
				}
				bool flag63 = sprite.VariableName == "teaAnim";
				if (flag63)
				{
					this.teaAnim = sprite;
				}
				bool flag64 = sprite.VariableName == "cuttingBreadAnim";
				if (flag64)
				{
					this.cuttingBreadAnim = sprite;
				}
				bool flag65 = sprite.VariableName == "breadButton";
				if (flag65)
				{
					this.breadButton = sprite;
				}
				bool flag66 = sprite.VariableName == "bunButton";
				if (flag66)
				{
					this.bunButton = sprite;
				}
				bool flag67 = sprite.VariableName == "cakeButton";
				if (flag67)
				{
					this.cakeButton = sprite;
				}
				bool flag68 = sprite.VariableName == "coneButton";
				if (flag68)
				{
					this.coneButton = sprite;
				}
				bool flag69 = sprite.VariableName == "cookieButton";
				if (flag69)
				{
					this.cookieButton = sprite;
				}
				bool flag70 = sprite.VariableName == "donutButton";
				if (flag70)
				{
					this.donutButton = sprite;
				}
				bool flag71 = sprite.VariableName == "pancakeButton";
				if (flag71)
				{
					this.pancakeButton = sprite;
				}
				bool flag72 = sprite.VariableName == "ovenDoorLow";
				if (flag72)
				{
					this.ovenDoorLow = sprite;
				}
				bool flag73 = sprite.VariableName == "ovenDoorHigh";
				if (flag73)
				{
					this.ovenDoorHigh = sprite;
				}
				bool flag74 = sprite.VariableName == "pancakeFryFront";
				if (flag74)
				{
					this.pancakeFryFront = sprite;
				}
				bool flag75 = sprite.VariableName == "pancakeFryBack";
				if (flag75)
				{
					this.pancakeFryBack = sprite;
				}
				bool flag76 = sprite.VariableName == "trashAnim";
				if (flag76)
				{
					this.trashAnim = sprite;
				}
				bool flag77 = sprite.VariableName == "dough1";
				if (flag77)
				{
					this.dough1 = sprite;
				}
				bool flag78 = sprite.VariableName == "dough2";
				if (flag78)
				{
					this.dough2 = sprite;
				}
				bool flag79 = sprite.VariableName == "dough3";
				if (flag79)
				{
					this.dough3 = sprite;
				}
				bool flag80 = sprite.VariableName == "dough4";
				if (flag80)
				{
					this.dough4 = sprite;
				}
				bool flag81 = sprite.VariableName == "dough5";
				if (flag81)
				{
					this.dough5 = sprite;
				}
				bool flag82 = sprite.VariableName == "ovenHotspotHigh";
				if (flag82)
				{
					this.ovenHotspotHigh = sprite;
				}
				bool flag83 = sprite.VariableName == "ovenHotspotLow";
				if (flag83)
				{
					this.ovenHotspotLow = sprite;
				}
				bool flag84 = sprite.VariableName == "customer1";
				if (flag84)
				{
					this.customer1 = sprite;
				}
				bool flag85 = sprite.VariableName == "customer1bubble";
				if (flag85)
				{
					this.customer1bubble = sprite;
				}
				bool flag86 = sprite.VariableName == "customer1meterBg";
				if (flag86)
				{
					this.customer1meterBg = sprite;
				}
				bool flag87 = sprite.VariableName == "customer1meter";
				if (flag87)
				{
					this.customer1meter = sprite;
				}
				bool flag88 = sprite.VariableName == "customer2";
				if (flag88)
				{
					this.customer2 = sprite;
				}
				bool flag89 = sprite.VariableName == "customer2bubble";
				if (flag89)
				{
					this.customer2bubble = sprite;
				}
				bool flag90 = sprite.VariableName == "customer2meterBg";
				if (flag90)
				{
					this.customer2meterBg = sprite;
				}
				bool flag91 = sprite.VariableName == "customer2meter";
				if (flag91)
				{
					this.customer2meter = sprite;
				}
				bool flag92 = sprite.VariableName == "customer3";
				if (flag92)
				{
					this.customer3 = sprite;
				}
				bool flag93 = sprite.VariableName == "customer3bubble";
				if (flag93)
				{
					this.customer3bubble = sprite;
				}
				bool flag94 = sprite.VariableName == "customer3meterBg";
				if (flag94)
				{
					this.customer3meterBg = sprite;
				}
				bool flag95 = sprite.VariableName == "customer3meter";
				if (flag95)
				{
					this.customer3meter = sprite;
				}
				bool flag96 = sprite.VariableName == "plate1Hotspot";
				if (flag96)
				{
					this.plate1Hotspot = sprite;
				}
				bool flag97 = sprite.VariableName == "plate1anim";
				if (flag97)
				{
					this.plate1anim = sprite;
				}
				bool flag98 = sprite.VariableName == "plate2Hotspot";
				if (flag98)
				{
					this.plate2Hotspot = sprite;
				}
				bool flag99 = sprite.VariableName == "plate2anim";
				if (flag99)
				{
					this.plate2anim = sprite;
				}
				bool flag100 = sprite.VariableName == "plate3Hotspot";
				if (flag100)
				{
					this.plate3Hotspot = sprite;
				}
				bool flag101 = sprite.VariableName == "plate3anim";
				if (flag101)
				{
					this.plate3anim = sprite;
				}
				bool flag102 = sprite.VariableName == "plate4Hotspot";
				if (flag102)
				{
					this.plate4Hotspot = sprite;
				}
				bool flag103 = sprite.VariableName == "plate4anim";
				if (flag103)
				{
					this.plate4anim = sprite;
				}
				bool flag104 = sprite.VariableName == "frenchToastFront";
				if (flag104)
				{
					this.frenchToastFront = sprite;
				}
				bool flag105 = sprite.VariableName == "rawFrenchToastFront";
				if (flag105)
				{
					this.rawFrenchToastFront = sprite;
				}
				bool flag106 = sprite.VariableName == "rawFrenchToastBack";
				if (flag106)
				{
					this.rawFrenchToastBack = sprite;
				}
				bool flag107 = sprite.VariableName == "butterMeltAnim2";
				if (flag107)
				{
					this.butterMeltAnim2 = sprite;
				}
				bool flag108 = sprite.VariableName == "plate1HotspotAdd";
				if (flag108)
				{
					this.plate1HotspotAdd = sprite;
				}
				bool flag109 = sprite.VariableName == "plate2HotspotAdd";
				if (flag109)
				{
					this.plate2HotspotAdd = sprite;
				}
				bool flag110 = sprite.VariableName == "plate4HotspotAdd";
				if (flag110)
				{
					this.plate4HotspotAdd = sprite;
				}
				bool flag111 = sprite.VariableName == "plate3HotspotAdd";
				if (flag111)
				{
					this.plate3HotspotAdd = sprite;
				}
				bool flag112 = sprite.VariableName == "uiPlatform";
				if (flag112)
				{
					this.uiPlatform = sprite;
				}
				bool flag113 = sprite.VariableName == "uiClock";
				if (flag113)
				{
					this.uiClock = sprite;
				}
				bool flag114 = sprite.VariableName == "uiClockHand";
				if (flag114)
				{
					this.uiClockHand = sprite;
				}
				bool flag115 = sprite.VariableName == "uiStartButton";
				if (flag115)
				{
					this.uiStartButton = sprite;
				}
				bool flag116 = sprite.VariableName == "uiStartWindow";
				if (flag116)
				{
					this.uiStartWindow = sprite;
				}
				bool flag117 = sprite.VariableName == "uiStartWindowLevelLabel";
				if (flag117)
				{
					this.uiStartWindowLevelLabel = sprite;
				}
				bool flag118 = sprite.VariableName == "uiStartWindowLevelDescription";
				if (flag118)
				{
					this.uiStartWindowLevelDescription = sprite;
				}
				bool flag119 = sprite.VariableName == "uiStartWindowSalesGoalText";
				if (flag119)
				{
					this.uiStartWindowSalesGoalText = sprite;
				}
				bool flag120 = sprite.VariableName == "uiStartWindowSalesGoalLabel";
				if (flag120)
				{
					this.uiStartWindowSalesGoalLabel = sprite;
				}
				bool flag121 = sprite.VariableName == "uiStartWindowPerfectGoalText";
				if (flag121)
				{
					this.uiStartWindowPerfectGoalText = sprite;
				}
				bool flag122 = sprite.VariableName == "uiStartWindowPerfectGoalLabel";
				if (flag122)
				{
					this.uiStartWindowPerfectGoalLabel = sprite;
				}
				bool flag123 = sprite.VariableName == "uiStartWindowDaytimeText";
				if (flag123)
				{
					this.uiStartWindowDaytimeText = sprite;
				}
				bool flag124 = sprite.VariableName == "uiStartWindowDaytimeLabel";
				if (flag124)
				{
					this.uiStartWindowDaytimeLabel = sprite;
				}
				bool flag125 = sprite.VariableName == "uiFay";
				if (flag125)
				{
					this.uiFay = sprite;
				}
				bool flag126 = sprite.VariableName == "uiCashText";
				if (flag126)
				{
					this.uiCashText = sprite;
				}
				bool flag127 = sprite.VariableName == "uiPaper";
				if (flag127)
				{
					this.uiPaper = sprite;
				}
				bool flag128 = sprite.VariableName == "uiCashLabel";
				if (flag128)
				{
					this.uiCashLabel = sprite;
				}
				bool flag129 = sprite.VariableName == "uiSalesGoalText";
				if (flag129)
				{
					this.uiSalesGoalText = sprite;
				}
				bool flag130 = sprite.VariableName == "uiSalesGoalLabel";
				if (flag130)
				{
					this.uiSalesGoalLabel = sprite;
				}
				bool flag131 = sprite.VariableName == "uiPerfectGoalText";
				if (flag131)
				{
					this.uiPerfectGoalText = sprite;
				}
				bool flag132 = sprite.VariableName == "uiPerfectGoalLabel";
				if (flag132)
				{
					this.uiPerfectGoalLabel = sprite;
				}
				bool flag133 = sprite.VariableName == "shopMerchant";
				if (flag133)
				{
					this.shopMerchant = sprite;
				}
				bool flag134 = sprite.VariableName == "shopBubble";
				if (flag134)
				{
					this.shopBubble = sprite;
				}
				bool flag135 = sprite.VariableName == "shopBubbleTextBox";
				if (flag135)
				{
					this.shopBubbleTextBox = sprite;
				}
				bool flag136 = sprite.VariableName == "shopItemSlot1";
				if (flag136)
				{
					this.shopItemSlot1 = sprite;
				}
				bool flag137 = sprite.VariableName == "shopItemSlot2";
				if (flag137)
				{
					this.shopItemSlot2 = sprite;
				}
				bool flag138 = sprite.VariableName == "shopItemSlot3";
				if (flag138)
				{
					this.shopItemSlot3 = sprite;
				}
				bool flag139 = sprite.VariableName == "shopItemSlot4";
				if (flag139)
				{
					this.shopItemSlot4 = sprite;
				}
				bool flag140 = sprite.VariableName == "shopItemSelectedBorder";
				if (flag140)
				{
					this.shopItemSelectedBorder = sprite;
				}
				bool flag141 = sprite.VariableName == "shopItemCancelButton";
				if (flag141)
				{
					this.shopItemCancelButton = sprite;
				}
				bool flag142 = sprite.VariableName == "shopItemOkButton";
				if (flag142)
				{
					this.shopItemOkButton = sprite;
				}
				bool flag143 = sprite.VariableName == "shopItemSelectedArrow";
				if (flag143)
				{
					this.shopItemSelectedArrow = sprite;
				}
				bool flag144 = sprite.VariableName == "shopItem1";
				if (flag144)
				{
					this.shopItem1 = sprite;
				}
				bool flag145 = sprite.VariableName == "shopUtensils";
				if (flag145)
				{
					this.shopUtensils = sprite;
				}
				bool flag146 = sprite.VariableName == "shopOvenMitt";
				if (flag146)
				{
					this.shopOvenMitt = sprite;
				}
				bool flag147 = sprite.VariableName == "shopSign";
				if (flag147)
				{
					this.shopSign = sprite;
				}
				bool flag148 = sprite.VariableName == "shopCurtains";
				if (flag148)
				{
					this.shopCurtains = sprite;
				}
				bool flag149 = sprite.VariableName == "shopItem2";
				if (flag149)
				{
					this.shopItem2 = sprite;
				}
				bool flag150 = sprite.VariableName == "shopItem3";
				if (flag150)
				{
					this.shopItem3 = sprite;
				}
				bool flag151 = sprite.VariableName == "shopItem4";
				if (flag151)
				{
					this.shopItem4 = sprite;
				}
				bool flag152 = sprite.VariableName == "trashHotspot";
				if (flag152)
				{
					this.trashHotspot = sprite;
				}
				bool flag153 = sprite.VariableName == "coffeeHotspot";
				if (flag153)
				{
					this.coffeeHotspot = sprite;
				}
				bool flag154 = sprite.VariableName == "cocoaHotspot";
				if (flag154)
				{
					this.cocoaHotspot = sprite;
				}
				bool flag155 = sprite.VariableName == "teaHotspot";
				if (flag155)
				{
					this.teaHotspot = sprite;
				}
				bool flag156 = sprite.VariableName == "shopBought1";
				if (flag156)
				{
					this.shopBought1 = sprite;
				}
				bool flag157 = sprite.VariableName == "shopBought2";
				if (flag157)
				{
					this.shopBought2 = sprite;
				}
				bool flag158 = sprite.VariableName == "shopBought3";
				if (flag158)
				{
					this.shopBought3 = sprite;
				}
				bool flag159 = sprite.VariableName == "shopBought4";
				if (flag159)
				{
					this.shopBought4 = sprite;
				}
				bool flag160 = sprite.VariableName == "customer1Hotspot";
				if (flag160)
				{
					this.customer1Hotspot = sprite;
				}
				bool flag161 = sprite.VariableName == "customer2Hotspot";
				if (flag161)
				{
					this.customer2Hotspot = sprite;
				}
				bool flag162 = sprite.VariableName == "customer3Hotspot";
				if (flag162)
				{
					this.customer3Hotspot = sprite;
				}
				bool flag163 = sprite.VariableName == "uiFayFace";
				if (flag163)
				{
					this.uiFayFace = sprite;
				}
				bool flag164 = sprite.VariableName == "uiFayEyes";
				if (flag164)
				{
					this.uiFayEyes = sprite;
				}
				bool flag165 = sprite.VariableName == "optionsFadeBg";
				if (flag165)
				{
					this.optionsFadeBg = sprite;
				}
				bool flag166 = sprite.VariableName == "optionsRestartLevelButton";
				if (flag166)
				{
					this.optionsRestartLevelButton = sprite;
				}
				bool flag167 = sprite.VariableName == "optionsMainMenuButton";
				if (flag167)
				{
					this.optionsMainMenuButton = sprite;
				}
				bool flag168 = sprite.VariableName == "optionsBg";
				if (flag168)
				{
					this.optionsBg = sprite;
				}
				bool flag169 = sprite.VariableName == "optionsMusicSlider";
				if (flag169)
				{
					this.optionsMusicSlider = sprite;
				}
				bool flag170 = sprite.VariableName == "optionsSFXSlider";
				if (flag170)
				{
					this.optionsSFXSlider = sprite;
				}
				bool flag171 = sprite.VariableName == "optionsFullscreenButton";
				if (flag171)
				{
					this.optionsFullscreenButton = sprite;
				}
				bool flag172 = sprite.VariableName == "optionsFullscreenTick";
				if (flag172)
				{
					this.optionsFullscreenTick = sprite;
				}
				bool flag173 = sprite.VariableName == "optionsHelpButton";
				if (flag173)
				{
					this.optionsHelpButton = sprite;
				}
				bool flag174 = sprite.VariableName == "optionsOkButton";
				if (flag174)
				{
					this.optionsOkButton = sprite;
				}
				bool flag175 = sprite.VariableName == "optionsMusicSliderBox";
				if (flag175)
				{
					this.optionsMusicSliderBox = sprite;
				}
				bool flag176 = sprite.VariableName == "optionsSFXSliderBox";
				if (flag176)
				{
					this.optionsSFXSliderBox = sprite;
				}
				bool flag177 = sprite.VariableName == "uiPlatformMenuButton";
				if (flag177)
				{
					this.uiPlatformMenuButton = sprite;
				}
				bool flag178 = sprite.VariableName == "cookiesHotspot";
				if (flag178)
				{
					this.cookiesHotspot = sprite;
				}
				bool flag179 = sprite.VariableName == "uiTimeBoost";
				if (flag179)
				{
					this.uiTimeBoost = sprite;
				}
				bool flag180 = sprite.VariableName == "uiTimeBoostHighlight";
				if (flag180)
				{
					this.uiTimeBoostHighlight = sprite;
				}
				bool flag181 = sprite.VariableName == "orderSymbol1";
				if (flag181)
				{
					this.orderSymbol1 = sprite;
				}
				bool flag182 = sprite.VariableName == "orderSymbol2";
				if (flag182)
				{
					this.orderSymbol2 = sprite;
				}
				bool flag183 = sprite.VariableName == "orderSymbol3";
				if (flag183)
				{
					this.orderSymbol3 = sprite;
				}
				bool flag184 = sprite.VariableName == "uiTimeHurry";
				if (flag184)
				{
					this.uiTimeHurry = sprite;
				}
				bool flag185 = sprite.VariableName == "uiTimeHurryHighlight";
				if (flag185)
				{
					this.uiTimeHurryHighlight = sprite;
				}
			}
		}

		private void onRightClick()
		{
			bool flag = this.q != null;
			if (flag)
			{
				this.q(this, EventArgs.Empty);
			}
		}
	}
}
