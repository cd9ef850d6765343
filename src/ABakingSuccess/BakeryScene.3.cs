using System;
using Microsoft.Xna.Framework;

namespace ABakingSuccess
{
    public partial class BakeryScene : Scene
    {
        #region Level flow
        private void updateUIPlatform(GameTime gameTime) { }
        private void updateLevelClock(GameTime gameTime) { }
        private void updateBoost(GameTime gameTime) { }
        private void updateBlink(GameTime gameTime) { }
        private void updateScore() { }
        private void updateCookiePlate() { }
        #endregion

        #region Making and serving
        private void updateHovers()
        {
            clickableSprites.Clear();

            clickableSprites.Add(breadButton);
            clickableSprites.Add(bunButton);
            clickableSprites.Add(cakeButton);
            clickableSprites.Add(coneButton);
            clickableSprites.Add(cookieButton);
            clickableSprites.Add(donutButton);
            clickableSprites.Add(pancakeButton);
            clickableSprites.Add(dough1);
            clickableSprites.Add(dough2);
            clickableSprites.Add(dough3);
            clickableSprites.Add(dough4);
            clickableSprites.Add(dough5);

            if (oven1.CanClick)
                clickableSprites.Add(ovenHotspotLow);
            if (CurrentLevel.oven2 && oven2.CanClick)
                clickableSprites.Add(ovenHotspotHigh);

            if (prepPlate1.CanClick)
                clickableSprites.Add(plate1Hotspot);
            if (prepPlate1.UseHotspotAdd)
                clickableSprites.Add(plate1HotspotAdd);
            if (CurrentLevel.plate2 && prepPlate2.CanClick)
                clickableSprites.Add(plate2Hotspot);
            if (CurrentLevel.plate2 && prepPlate2.UseHotspotAdd)
                clickableSprites.Add(plate2HotspotAdd);
            if (CurrentLevel.plate3 && prepPlate3.CanClick)
                clickableSprites.Add(plate3Hotspot);
            if (CurrentLevel.plate3 && prepPlate3.UseHotspotAdd)
                clickableSprites.Add(plate3HotspotAdd);
            if (CurrentLevel.plate4 && prepPlate4.CanClick)
                clickableSprites.Add(plate4Hotspot);
            if (CurrentLevel.plate4 && prepPlate4.UseHotspotAdd)
                clickableSprites.Add(plate4HotspotAdd);

            if (customerLeft.CanServe)
                clickableSprites.Add(customer1Hotspot);
            if (customerMid.CanServe)
                clickableSprites.Add(customer2Hotspot);
            if (customerRight.CanServe)
                clickableSprites.Add(customer3Hotspot);

            clickableSprites.Add(blueGlaze);
            clickableSprites.Add(pinkGlaze);
            clickableSprites.Add(creamGlaze);
            clickableSprites.Add(chocoSprinkle);
            clickableSprites.Add(rainbowSprinkle);
            clickableSprites.Add(sugar);
            clickableSprites.Add(cinnamon);
            clickableSprites.Add(butter);
            clickableSprites.Add(jam);
            clickableSprites.Add(chocolateGanache);
            clickableSprites.Add(lemonCurd);
            clickableSprites.Add(mapleSyrup);
            clickableSprites.Add(strawberries);
            clickableSprites.Add(whippedCream);

            if (CurrentLevel.cuttingBoard && board.CanClick)
            {
                clickableSprites.Add(cuttingBoard);
                clickableSprites.Add(cuttingKnife);
            }

            if (CurrentLevel.coffee && drinkMachine.CanClickCoffee)
                clickableSprites.Add(coffeeHotspot);
            if (CurrentLevel.cocoa && drinkMachine.CanClickCocoa)
                clickableSprites.Add(cocoaHotspot);
            if (CurrentLevel.tea && drinkMachine.CanClickTea)
                clickableSprites.Add(teaHotspot);

            if (CurrentLevel.batterBowl && batterBowl.CanClick)
                clickableSprites.Add(batter);

            if (CurrentLevel.fryingPan1 && fryPan1.CanClick)
                clickableSprites.Add(fryingPanFront);
            if (CurrentLevel.fryingPan2 && fryPan2.CanClick)
                clickableSprites.Add(fryingPanBack);
            if (CurrentLevel.deepFrier1 && deepFrier1.CanClick)
                clickableSprites.Add(cookingPotFront);
            if (CurrentLevel.deepFrier2 && deepFrier2.CanClick)
                clickableSprites.Add(cookingPotBack);

            clickableSprites.Add(trashHotspot);
            if (globalVariables.PlayerProfile.Cookies > 0)
                clickableSprites.Add(cookiesHotspot);
            clickableSprites.Add(uiPlatformMenuButton);
        }
        #endregion

        #region Shop
        private void updateShop(GameTime gameTime) { }
        private string getShopUtensilsText() { return ""; }
        private string getShopSignText() { return ""; }
        private string getShopOvenMittText() { return ""; }
        private string getShopCurtainsText() { return ""; }
        #endregion
    }
}
