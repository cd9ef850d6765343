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
        private void updateHovers() { }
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
