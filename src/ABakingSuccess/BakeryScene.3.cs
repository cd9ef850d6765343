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
        /// <summary>
        /// Updates the shop: it fades in, waits for a purchase, then gives way to the start window.
        /// </summary>
        /// <param name="gameTime">The delta time</param>
        private void updateShop(GameTime gameTime)
        {
            switch (shopState)
            {
                case ShopState.Init:
                    initShopGraphics();
                    initSold();
                    hideShopSelection();
                    shopBubbleTextBox.Text = "Please select something to trade!";
                    fadeInLayer("Shop", 300);
                    shopState = ShopState.Appear;
                    break;
                case ShopState.Appear:
                    if (shopMerchant.IsFadedIn == true)
                    {
                        shopState = ShopState.Shop;
                    }
                    break;
                case ShopState.Shop:
                    break;
                case ShopState.Disappear:
                    r_shopLeaveTimeMs -= gameTime.ElapsedGameTime.Milliseconds;
                    if (r_shopLeaveTimeMs <= 0)
                    {
                        fadeOutLayer("Shop", 300);
                        shopState = ShopState.Disabled;
                        showStartWindow();
                        State = SceneState.Pregame;
                    }
                    break;
                default:
                    break;
            }
        }

        private string getShopUtensilsText()
        {
            return String.Format("Utensils from the {0}! With them you mix, bake, slice and fry 2.5 % faster.", (LevelInfo.Lands)CurrentLevel.Land);
        }

        private string getShopSignText()
        {
            return String.Format("A shop sign from the {0}! Customers will see it and wait longer for their orders.", (LevelInfo.Lands)CurrentLevel.Land);
        }

        private string getShopOvenMittText()
        {
            return String.Format("Oven mitts from the {0}! With them you mix, bake, slice and fry 2.5 % faster.", (LevelInfo.Lands)CurrentLevel.Land);
        }

        private string getShopCurtainsText()
        {
            return String.Format("Curtains from the {0}! They make your bakery cosy, so customers wait longer for their orders.", (LevelInfo.Lands)CurrentLevel.Land);
        }
        #endregion
    }
}
