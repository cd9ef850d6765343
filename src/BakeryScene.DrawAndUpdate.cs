/*
 * Runs the bakery scene's per-frame update and draw, plus helpers for shop graphics, held items,
 * option sliders, coin effects, score overlines, clouds and the hurry warning. Update first
 * advances the overlay, end screen, coins, overlines and help menu every frame. Outside the
 * options menu it also advances customers, stations and the pending-score counter, then runs a
 * state machine. That machine goes Init → FadeIn → Intro, Tutorial, Shop or Pregame, later ShowUI
 * → Scene → HideUI → PostGame, with FadeOut → ChangeScene loading the next scene. State, Score,
 * blackOverlay and CurrentLevel/CurrentLevelInfo are shared by most methods, and ChangeTo is the
 * entry point that starts a scene change.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace ABakingSuccess
{
    public partial class BakeryScene : Scene
    {
        #region Internal Methods
        /// <summary>
        /// Maps each stored upgrade level (0–5) to the texture for the matching land. A level of 0
        /// hides the utensils, sign and mitt, but the curtains fall back to the plain bakery
        /// curtain instead of being hidden. A value outside 0–5 matches no case and leaves that
        /// sprite as it was. Init calls this before the fade-in, and it does nothing when there is
        /// no level info.
        /// </summary>
        private void initShoppedItemGraphics()
        {
            if(CurrentLevelInfo == null)
                return;

            switch (CurrentLevelInfo.UtensilsLevel) {
                case 0: shopUtensils.Visible = false; break;
                case 1: shopUtensils.Visible = true; shopUtensils.Image = globalVariables.TexLib["shop_item_tools_forest"]; break;
                case 2: shopUtensils.Visible = true; shopUtensils.Image = globalVariables.TexLib["shop_item_tools_water"]; break;
                case 3: shopUtensils.Visible = true; shopUtensils.Image = globalVariables.TexLib["shop_item_tools_desert"]; break;
                case 4: shopUtensils.Visible = true; shopUtensils.Image = globalVariables.TexLib["shop_item_tools_winter"]; break;
                case 5: shopUtensils.Visible = true; shopUtensils.Image = globalVariables.TexLib["shop_item_tools_mountain"]; break;
            }
            
            switch (CurrentLevelInfo.SignLevel) {
                case 0: shopSign.Visible = false; break;
                case 1: shopSign.Visible = true; shopSign.Image = globalVariables.TexLib["shop_item_sign_forest"]; break;
                case 2: shopSign.Visible = true; shopSign.Image = globalVariables.TexLib["shop_item_sign_water"]; break;
                case 3: shopSign.Visible = true; shopSign.Image = globalVariables.TexLib["shop_item_sign_desert"]; break;
                case 4: shopSign.Visible = true; shopSign.Image = globalVariables.TexLib["shop_item_sign_winter"]; break;
                case 5: shopSign.Visible = true; shopSign.Image = globalVariables.TexLib["shop_item_sign_mountain"]; break;
            }

            switch (CurrentLevelInfo.OvenMittLevel) {
                case 0: shopOvenMitt.Visible = false; break;
                case 1: shopOvenMitt.Visible = true; shopOvenMitt.Image = globalVariables.TexLib["shop_item_mitt_forest"]; break;
                case 2: shopOvenMitt.Visible = true; shopOvenMitt.Image = globalVariables.TexLib["shop_item_mitt_water"]; break;
                case 3: shopOvenMitt.Visible = true; shopOvenMitt.Image = globalVariables.TexLib["shop_item_mitt_desert"]; break;
                case 4: shopOvenMitt.Visible = true; shopOvenMitt.Image = globalVariables.TexLib["shop_item_mitt_winter"]; break;
                case 5: shopOvenMitt.Visible = true; shopOvenMitt.Image = globalVariables.TexLib["shop_item_mitt_mountain"]; break;
            }

            switch (CurrentLevelInfo.CurtainLevel) {
                case 0: shopCurtains.Visible = true; shopCurtains.Image = globalVariables.TexLib["shop_item_curtain_bakery"]; break;
                case 1: shopCurtains.Visible = true; shopCurtains.Image = globalVariables.TexLib["shop_item_curtain_forest"]; break;
                case 2: shopCurtains.Visible = true; shopCurtains.Image = globalVariables.TexLib["shop_item_curtain_water"]; break;
                case 3: shopCurtains.Visible = true; shopCurtains.Image = globalVariables.TexLib["shop_item_curtain_desert"]; break;
                case 4: shopCurtains.Visible = true; shopCurtains.Image = globalVariables.TexLib["shop_item_curtain_winter"]; break;
                case 5: shopCurtains.Visible = true; shopCurtains.Image = globalVariables.TexLib["shop_item_curtain_mountain"]; break;
            }
        }

        /// <summary>
        /// Shows the bought icon on a shop slot when the stored level for that item has reached the
        /// current land. For example, in land 3 a SignLevel of 3 or more sets the icon, and a
        /// SignLevel of 2 clears the image. Slots 1–4 follow the order utensils, sign, mitt,
        /// curtain, the same order updateShopItemGraphic uses.
        /// </summary>
        private void initSold()
        {
            if(CurrentLevelInfo == null)
                return;

            if (CurrentLevelInfo.UtensilsLevel >= CurrentLevel.Land) {
                shopBought1.Image = globalVariables.TexLib["shop_icon_bought"];
            } else {
                shopBought1.Image = null;
            }

            if (CurrentLevelInfo.SignLevel >= CurrentLevel.Land) {
                shopBought2.Image = globalVariables.TexLib["shop_icon_bought"];
            } else {
                shopBought2.Image = null;
            }

            if (CurrentLevelInfo.OvenMittLevel >= CurrentLevel.Land) {
                shopBought3.Image = globalVariables.TexLib["shop_icon_bought"];
            } else {
                shopBought3.Image = null;
            }

            if (CurrentLevelInfo.CurtainLevel >= CurrentLevel.Land) {
                shopBought4.Image = globalVariables.TexLib["shop_icon_bought"];
            } else {
                shopBought4.Image = null;
            }
        }
        
        /// <summary>
        /// Chooses the four shop icons for the current land 1–5. Any other land value leaves the
        /// icons from the previous call in place.
        /// </summary>
        private void initShopGraphics()
        {
            if (CurrentLevel.Land == 1) {
                shopItem1.Image = globalVariables.TexLib["shop_icon_tools_forest"];
                shopItem2.Image = globalVariables.TexLib["shop_icon_sign_forest"];
                shopItem3.Image = globalVariables.TexLib["shop_icon_mitt_forest"];
                shopItem4.Image = globalVariables.TexLib["shop_icon_curtain_forest"];
            }
            if (CurrentLevel.Land == 2) {
                shopItem1.Image = globalVariables.TexLib["shop_icon_tools_water"];
                shopItem2.Image = globalVariables.TexLib["shop_icon_sign_water"];
                shopItem3.Image = globalVariables.TexLib["shop_icon_mitt_water"];
                shopItem4.Image = globalVariables.TexLib["shop_icon_curtain_water"];
            }
            if (CurrentLevel.Land == 3) {
                shopItem1.Image = globalVariables.TexLib["shop_icon_tools_desert"];
                shopItem2.Image = globalVariables.TexLib["shop_icon_sign_desert"];
                shopItem3.Image = globalVariables.TexLib["shop_icon_mitt_desert"];
                shopItem4.Image = globalVariables.TexLib["shop_icon_curtain_desert"];
            }
            if (CurrentLevel.Land == 4) {
                shopItem1.Image = globalVariables.TexLib["shop_icon_tools_winter"];
                shopItem2.Image = globalVariables.TexLib["shop_icon_sign_winter"];
                shopItem3.Image = globalVariables.TexLib["shop_icon_mitt_winter"];
                shopItem4.Image = globalVariables.TexLib["shop_icon_curtain_winter"];
            }
            if (CurrentLevel.Land == 5) {
                shopItem1.Image = globalVariables.TexLib["shop_icon_tools_mountain"];
                shopItem2.Image = globalVariables.TexLib["shop_icon_sign_mountain"];
                shopItem3.Image = globalVariables.TexLib["shop_icon_mitt_mountain"];
                shopItem4.Image = globalVariables.TexLib["shop_icon_curtain_mountain"];
            }
        }

        /// <summary>
        /// After a purchase, swaps the in-scene sprite for slot 1–4 (utensils, sign, mitt,
        /// curtains) to the current land's texture. Visible is not touched, so a sprite hidden by
        /// initShoppedItemGraphics at level 0 stays hidden unless something else shows it. Slots
        /// outside 1–4 and lands outside 1–5 change nothing.
        /// </summary>
        private void updateShopItemGraphic(int slot)
        {
            switch (slot) {
                case 1:
                    if (CurrentLevel.Land == 1) {
                        shopUtensils.Image = globalVariables.TexLib["shop_item_tools_forest"];
                    }
                    if (CurrentLevel.Land == 2) {
                        shopUtensils.Image = globalVariables.TexLib["shop_item_tools_water"];
                    }
                    if (CurrentLevel.Land == 3) {
                        shopUtensils.Image = globalVariables.TexLib["shop_item_tools_desert"];
                    }
                    if (CurrentLevel.Land == 4) {
                        shopUtensils.Image = globalVariables.TexLib["shop_item_tools_winter"];
                    }
                    if (CurrentLevel.Land == 5) {
                        shopUtensils.Image = globalVariables.TexLib["shop_item_tools_mountain"];
                    }
                    break;
                case 2:
                    if (CurrentLevel.Land == 1) {
                        shopSign.Image = globalVariables.TexLib["shop_item_sign_forest"];
                    }
                    if (CurrentLevel.Land == 2) {
                        shopSign.Image = globalVariables.TexLib["shop_item_sign_water"];
                    }
                    if (CurrentLevel.Land == 3) {
                        shopSign.Image = globalVariables.TexLib["shop_item_sign_desert"];
                    }
                    if (CurrentLevel.Land == 4) {
                        shopSign.Image = globalVariables.TexLib["shop_item_sign_winter"];
                    }
                    if (CurrentLevel.Land == 5) {
                        shopSign.Image = globalVariables.TexLib["shop_item_sign_mountain"];
                    }
                    break;
                case 3:
                    if (CurrentLevel.Land == 1) {
                        shopOvenMitt.Image = globalVariables.TexLib["shop_item_mitt_forest"];
                    }
                    if (CurrentLevel.Land == 2) {
                        shopOvenMitt.Image = globalVariables.TexLib["shop_item_mitt_water"];
                    }
                    if (CurrentLevel.Land == 3) {
                        shopOvenMitt.Image = globalVariables.TexLib["shop_item_mitt_desert"];
                    }
                    if (CurrentLevel.Land == 4) {
                        shopOvenMitt.Image = globalVariables.TexLib["shop_item_mitt_winter"];
                    }
                    if (CurrentLevel.Land == 5) {
                        shopOvenMitt.Image = globalVariables.TexLib["shop_item_mitt_mountain"];
                    }
                    break;
                case 4:
                    if (CurrentLevel.Land == 1) {
                        shopCurtains.Image = globalVariables.TexLib["shop_item_curtain_forest"];
                    }
                    if (CurrentLevel.Land == 2) {
                        shopCurtains.Image = globalVariables.TexLib["shop_item_curtain_water"];
                    }
                    if (CurrentLevel.Land == 3) {
                        shopCurtains.Image = globalVariables.TexLib["shop_item_curtain_desert"];
                    }
                    if (CurrentLevel.Land == 4) {
                        shopCurtains.Image = globalVariables.TexLib["shop_item_curtain_winter"];
                    }
                    if (CurrentLevel.Land == 5) {
                        shopCurtains.Image = globalVariables.TexLib["shop_item_curtain_mountain"];
                    }
                    break;
            }
        }

        /// <summary>
        /// Shuffles the list in place. n runs from Count-1 down to 1, and each pass swaps element n
        /// with a random index k in [0, n]. For a list of 3, the first pass picks k from 0–2 for
        /// the last slot, then from 0–1 for the middle one. Lists of 0 or 1 items come back
        /// unchanged.
        /// </summary>
        private void Shuffle<T>(ref List<T> list)
        {
            // Fisher-Yates
            int n = list.Count;
            while(n > 1) {
                n--;
                int k = globalVariables.rnd.Next(n + 1);
                T val = list[k];
                list[k] = list[n];
                list[n] = val;
            }
        }

        /// <summary>
        /// Makes the glaze brush visible again and empties the cursor's hand, so the glaze can be
        /// picked up afresh.
        /// </summary>
        private void resetGlaze()
        {
            glazeBrush.Visible = true;
            globalVariables.mouseCursor.ClearHeldItem();
        }

        /// <summary>
        /// ToList returns the items in pop order, top first. After the shuffle they are pushed back
        /// in list order, so the list's last item ends up on top. The count and contents stay the
        /// same; only the order changes.
        /// </summary>
        private void randomizeStack(ref Stack<Customer.CustomerType> stack)
        {
            List<Customer.CustomerType> list;
            list = stack.ToList();
            Shuffle(ref list);
            stack.Clear();
            foreach (Customer.CustomerType ctype in list) {
                stack.Push(ctype);
            }
        }

        /// <summary>
        /// The offsets are relative to the chosen slot's position. A slot at (100, 200) puts OK at
        /// (114, 271), Cancel at (148, 271), the border at (101, 202) and the arrow above it at
        /// (129, 184). All four pieces are then made visible.
        /// </summary>
        private void positionShopSelection(Vector2 slotPos)
        {
            Vector2 ok = new Vector2(14, 71);
            Vector2 cancel = new Vector2(48, 71);
            Vector2 border = new Vector2(1, 2);
            Vector2 arrow = new Vector2(29, -16);

            shopItemOkButton.Position = slotPos + ok;
            shopItemCancelButton.Position = slotPos + cancel;
            shopItemSelectedBorder.Position = slotPos + border;
            shopItemSelectedArrow.Position = slotPos + arrow;

            shopItemOkButton.Visible = true;
            shopItemCancelButton.Visible = true;
            shopItemSelectedArrow.Visible = true;
            shopItemSelectedBorder.Visible = true;
        }

        private void hideShopSelection()
        {
            hideLayer("ShopSelection");
        }

        private void showShopSelection()
        {
            showLayer("ShopSelection");
        }

        /// <summary>
        /// Collects each distinct customer type from the level's queue, shuffles them and spawns
        /// the first one at the middle counter with the tutorial step's order item. The queue must
        /// hold at least one type, or ctypes[0] is out of range.
        /// </summary>
        private void spawnTutorialCustomer()
        {
            List<Customer.CustomerType> ctypes;
            ctypes = new List<Customer.CustomerType>();
            foreach (Customer.CustomerType cType in CurrentLevel.customerQueue) {
                if (!ctypes.Contains(cType)) {
                    ctypes.Add(cType);
                }
            }
            Shuffle(ref ctypes);

            customerMid.Spawn(ctypes[0], tutorial.CurrentPart.orderItem);
        }

        private void showOptions()
        {
            // Refreshes the knob positions before the 300 ms fade-in so the sliders match the
            // profile's current volumes.
            updateSliderPositions();
            fadeInLayer("Options", 300);
        }
        
        private void hideOptions()
        {
            fadeOutLayer("Options", 300);
        }

        /// <summary>
        /// Places each volume knob using the fourth root of the stored volume. x = box.X + (v^0.25
        /// − 0.12) × (box width − knob width) / 0.88. A volume of 1 gives 1.0, which puts the knob
        /// at the right end of its travel. A volume of 0.0625 gives 0.5, or about 43% of the
        /// travel. Volumes small enough that the root falls below 0.12 would give an x left of the
        /// box, so they are clamped to box.X. The result is truncated to whole pixels.
        /// </summary>
        private void updateSliderPositions()
        {
            float val;
            float newX;
            val = (float)Math.Pow(globalVariables.PlayerProfile.MusicVolume, 0.25);
            newX = optionsMusicSliderBox.X + ((val - 0.12f) * (optionsMusicSliderBox.Width - optionsMusicSlider.Width) / 0.88f);
            if (newX < optionsMusicSliderBox.X)
                newX = optionsMusicSliderBox.X;
            optionsMusicSlider.Position = new Vector2((int)newX, optionsMusicSlider.Position.Y);

            val = (float)Math.Pow(globalVariables.PlayerProfile.SoundVolume, 0.25);
            newX = optionsSFXSliderBox.X + ((val - 0.12f) * (optionsSFXSliderBox.Width - optionsSFXSlider.Width) / 0.88f);
            if (newX < optionsSFXSliderBox.X)
                newX = optionsSFXSliderBox.X;
            optionsSFXSlider.Position = new Vector2((int)newX, optionsSFXSlider.Position.Y);
        }

        /// <summary>
        /// Linear scan of elementList with an exact tag match. It returns a new list, which is
        /// empty when nothing matches.
        /// </summary>
        private List<Sprite> getSpritesWithTag(string tag)
        {
            List<Sprite> s = new List<Sprite>();
            foreach (Sprite sprite in elementList) {
                if (sprite.Tag == tag)
                    s.Add(sprite);
            }
            return s;
        }

        /// <summary>
        /// True when the held item's name equals the name of any item on this level's order menu.
        /// </summary>
        private bool IsHoldingMenuItem()
        {
            foreach (Item item in orderMenu)
                if (IsHolding(item.Name))
                    return true;
            return false;
        }
        
        /// <summary>
        /// The condiment set is this fixed list of fourteen names, so a new condiment must be added
        /// here for the check to include it.
        /// </summary>
        private bool IsHoldingCondiment()
        {
            if (IsHolding("lemonGanache") ||
                IsHolding("chocoGanache") ||
                IsHolding("strawberry") ||
                IsHolding("cinnamon") ||
                IsHolding("sugar") ||
                IsHolding("jam") ||
                IsHolding("whippedCream") ||
                IsHolding("blueGlaze") ||
                IsHolding("pinkGlaze") ||
                IsHolding("creamGlaze") ||
                IsHolding("mapleSyrup") ||
                IsHolding("rainbowSprinkle") ||
                IsHolding("chocoSprinkle") ||
                IsHolding("butter")) {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Carries the four upgrade levels into the next level's profile entry and saves the
        /// profile. This assumes BakeryData is indexed in step with Levels. Nothing happens for the
        /// last level or when the current level isn't found (index -1). CurrentLevelInfo must be
        /// non-null here, since it is read without a check.
        /// </summary>
        private void copyShoppingsToNextLevel()
        {
            int indexCurr = globalVariables.Levels.GetIndex(CurrentLevel);
            if (indexCurr < globalVariables.Levels.Count - 1 && indexCurr != -1) {
                BakeryLevelInfo info = globalVariables.PlayerProfile.BakeryData[indexCurr + 1];
                info.UtensilsLevel = CurrentLevelInfo.UtensilsLevel;
                info.SignLevel = CurrentLevelInfo.SignLevel;
                info.OvenMittLevel = CurrentLevelInfo.OvenMittLevel;
                info.CurtainLevel = CurrentLevelInfo.CurtainLevel;
                globalVariables.PlayerProfile.SaveProfile();
            }
        }
        #endregion

        #region Utilities
        // IsHolding and GetItem are used to simplify access to the mouseCursor and Item library
        private bool IsHolding(string itemName)
        {
            // With an empty hand the result is false for any name.
            if (globalVariables.mouseCursor.HeldItem != null &&
                globalVariables.mouseCursor.HeldItem.Name == itemName) {
                return true;
            } else {
                return false;
            }
        }

        // For when you don't care what the held item's name is
        private bool IsHolding()
        {
            // True for any held item, whatever its name.
            if (globalVariables.mouseCursor.HeldItem != null) {
                return true;
            } else {
                return false;
            }
        }

        private void GetItem(string itemName)
        {
            // Replaces whatever the cursor held with the library's entry for this name.
            globalVariables.mouseCursor.HeldItem = globalVariables.Items[itemName];
        }

        private void ClearHand()
        {
            globalVariables.mouseCursor.ClearHeldItem();
        }
        #endregion

        #region Scene Management
        public void ChangeTo(Game1.GameState nextState)
        {
            // Requests made while a fade-out or scene change is already under way are ignored, so
            // the first target stays in effect.
            if (State != SceneState.FadeOut && State != SceneState.ChangeScene) {
                nextGameState = nextState;
                FadeOut();
            }
        }

        public void FadeOut()
        {
            // The overlay is hidden and then faded in over 500 ms, so the screen darkens from
            // clear. Update's FadeOut case waits for IsFadedIn before switching to ChangeScene.
            blackOverlay.Visible = false;
            blackOverlay.Z = 0f;
            blackOverlay.FadeIn(500);
            State = SceneState.FadeOut;
        }
        #endregion

        #region Rendering
        public override void Draw(SpriteBatch spriteBatch)
        {
            // The end screen, overlines, coins and the rest are drawn explicitly, in this order,
            // before base.Draw. The overlines are drawn only during active play.
            endLevelScreen.Draw(spriteBatch);

            if (State == SceneState.Scene) {
                uiOverlinePassed.Draw(spriteBatch);
                uiOverlineExpert.Draw(spriteBatch);
            }
            
            foreach (Sprite s in flyingMoney) {
                s.Draw(spriteBatch);
            }

            bakeryRef.Draw(spriteBatch);

            // Banners, the tutorial, the intro and the help menu are skipped in debug mode.
            if (!debugMode) {
                levelPassBanner.Draw(spriteBatch);
                tutorial.Draw(spriteBatch);
                introductor.Draw(spriteBatch);
                helpMenu.Draw(spriteBatch);
            }


            customerLeft.Draw(spriteBatch);
            customerMid.Draw(spriteBatch);
            customerRight.Draw(spriteBatch);

            prepPlate1.Draw(spriteBatch);
            prepPlate2.Draw(spriteBatch);
            prepPlate3.Draw(spriteBatch);
            prepPlate4.Draw(spriteBatch);

            oven1.Draw(spriteBatch);
            oven2.Draw(spriteBatch);

            doughMachine.Draw(spriteBatch);

            deepFrier1.Draw(spriteBatch);
            deepFrier2.Draw(spriteBatch);

            fryPan1.Draw(spriteBatch);
            fryPan2.Draw(spriteBatch);

            blackOverlay.Draw(spriteBatch);

            // The scene's element list is not drawn during Init, before the first Update has set
            // up the level and the overlay fade.
            if (State != SceneState.Init)
                base.Draw(spriteBatch);

        }

        private Texture2D getFlyingMoneyImage(int amount)
        {
            // Amounts 1–6 map to the matching coin picture; any other amount returns null.
            switch (amount) {
                default: return null;
                case 1: return globalVariables.TexLib["coin_01b"];
                case 2: return globalVariables.TexLib["coin_02b"];
                case 3: return globalVariables.TexLib["coin_03b"];
                case 4: return globalVariables.TexLib["coin_04b"];
                case 5: return globalVariables.TexLib["coin_05b"];
                case 6: return globalVariables.TexLib["coin_06b"];
            }
        }

        /// <summary>
        /// Creates a coin sprite centred on the trash hotspot and raised 50 px, placed 0.01 below
        /// the trash animation's Z. It starts invisible and fades in over 200 ms. updateFlyingMoney
        /// moves it and removes it later. An amount outside 1–6 leaves the sprite with no image.
        /// </summary>
        private void addFlyingMoney(int amount)
        {
            Sprite f = new Sprite(globalVariables);
            f.PixelPerfect = false;
            f.Image = getFlyingMoneyImage(amount);
            f.Center(trashHotspot);
            f.Position = new Vector2(f.Position.X, f.Position.Y - 50);
            f.Z = trashAnim.Z - 0.01f;
            f.Visible = false;
            f.FadeIn(200);

            flyingMoney.Add(f);
        }

        private void updateFlyingMoney(GameTime gameTime)
        {
            // The loop runs backwards so RemoveAt(i) doesn't shift items that haven't been visited
            // yet.
            for (int i = flyingMoney.Count - 1; i >= 0; i--) {
                Sprite f = flyingMoney[i];
                // Each coin travels straight down at its own X to 50 px below the hotspot's Y.
                Vector2 target = new Vector2(f.X, trashHotspot.Y + 50);

                if (f.Position != target) {
                    // Moves at speed 100 and starts the 800 ms fade-out as soon as the 200 ms
                    // fade-in finishes, so the coin fades while it falls. A sprite is only updated
                    // while it is still moving, and it is dropped once it sits on the target.
                    f.MoveToward(target, gameTime, 100);
                    f.Update(gameTime);
                    if (f.IsFadedIn) {
                        f.FadeOut(800);
                    }
                } else {
                    flyingMoney.RemoveAt(i);
                }
            }

        }

        private void updateOverlines(GameTime gameTime)
        {
            // A score of 0 hides both lines at once, with no fade.
            if (Score == 0) {
                uiOverlinePassed.Visible = false;
                uiOverlineExpert.Visible = false;
            }

            if (Score < CurrentLevel.OkScoreLimit) {
                if (uiOverlinePassed.IsFadedIn)
                    uiOverlinePassed.FadeOut(300);
                if (uiOverlineExpert.IsFadedIn)
                    uiOverlineExpert.FadeOut(300);
            }

            if (Score >= CurrentLevel.OkScoreLimit) {
                // The !Visible || IsFadedOut check lets the fade-in and sound start only on the
                // frame the threshold is first met, or after a fade-out. For example, with
                // OkScoreLimit 10, going from 9 to 10 points plays the sound once, and staying at
                // 10 doesn't replay it.
                if (!uiOverlinePassed.Visible || uiOverlinePassed.IsFadedOut) {
                    uiOverlinePassed.FadeIn(300);
                    globalVariables.PlaySound("SFX_BS_overline");
                }
            }

            if (Score >= CurrentLevel.ExpertScoreLimit) {
                if (!uiOverlineExpert.Visible || uiOverlineExpert.IsFadedOut) {
                    uiOverlineExpert.FadeIn(300);
                    globalVariables.PlaySound("SFX_BS_overline");
                }
            }

            uiOverlinePassed.Update(gameTime);
            uiOverlineExpert.Update(gameTime);
        }

        public void SetFayExpression(FayExpression expression)
        {
            // Neutral hides the face overlay instead of showing a third picture.
            switch (expression) {
                case FayExpression.Sad:
                    uiFayFace.Image = globalVariables.TexLib["characters_fay_reading_sad"];
                    uiFayFace.Visible = true;
                    break;
                case FayExpression.Neutral:
                    uiFayFace.Visible = false;
                    break;
                case FayExpression.Happy:
                    uiFayFace.Image = globalVariables.TexLib["characters_fay_reading_happy"];
                    uiFayFace.Visible = true;
                    break;
            }
        }
        #endregion


        public override void Update(GameTime gameTime)
        {
            // These objects advance every frame in every state, including the options menu, so
            // fades, coins and overlines keep running.
            blackOverlay.Update(gameTime);
            endLevelScreen.Update(gameTime);
            updateFlyingMoney(gameTime);
            updateOverlines(gameTime);
            helpMenu.Update(gameTime);

            if (State != SceneState.Menu) {        // don't process these objects while the options menu is active

                // Clouds stay still during Init.
                if (State != SceneState.Init) {
                    updateClouds(gameTime);
                }

                updateBanner(gameTime);

                // Because of the else-if, the expert banner is only considered once the passed
                // banner has been shown. A score that jumps past both limits shows the passed
                // banner first, and the expert banner waits for the banner to be hidden again.
                if (Score >= CurrentLevel.OkScoreLimit && !passedBannerShown) {
                    if (bannerState == BannerState.Hidden) {
                        displayPassedBanner();
                    }
                } else if (Score >= CurrentLevel.ExpertScoreLimit && !expertBannerShown) {
                    if (bannerState == BannerState.Hidden) {
                        displayExpertBanner();
                    }
                }

                // The flag is set every frame before the customers update, so leaving the Tutorial
                // state turns it off right away.
                if (State == SceneState.Tutorial) {
                    customerLeft.TutorialMode = true;
                    customerMid.TutorialMode = true;
                    customerRight.TutorialMode = true;
                } else {
                    customerLeft.TutorialMode = false;
                    customerMid.TutorialMode = false;
                    customerRight.TutorialMode = false;
                }

                customerLeft.Update(gameTime);
                customerMid.Update(gameTime);
                customerRight.Update(gameTime);

                prepPlate1.Update(gameTime);
                prepPlate2.Update(gameTime);
                prepPlate3.Update(gameTime);
                prepPlate4.Update(gameTime);

                board.Update(gameTime);
                drinkMachine.Update(gameTime);
                batterBowl.Update(gameTime);

                fryPan1.Update(gameTime);
                fryPan2.Update(gameTime);

                deepFrier1.Update(gameTime);
                deepFrier2.Update(gameTime);

                #region SCORE COOLDOWN TIMER UPDATE
                // Pending points move into Score one at a time. After each point the wait is 4×
                // the base cooldown while 3 or more remain, and 8× when fewer remain. With a base
                // of 10 ms and 5 pending, the first point lands after 10 ms, the next two after 40
                // ms each, and the last two after 80 ms each. While nothing is pending, the timer
                // resets to the base value.
                if (addToScore > 0) {
                    r_addToScoreCooldownMs -= gameTime.ElapsedGameTime.Milliseconds;
                    if (r_addToScoreCooldownMs <= 0) {
                        Score += 1;
                        addToScore -= 1;

                        if (addToScore < 3) {
                            r_addToScoreCooldownMs = addToScoreCooldownMs * 8;
                        } else {
                            r_addToScoreCooldownMs = addToScoreCooldownMs * 4;
                        }
                    }
                } else {
                    r_addToScoreCooldownMs = addToScoreCooldownMs;
                }
                #endregion

                doughMachine.Update(gameTime);

                oven1.Update(gameTime);
                oven2.Update(gameTime);
            }


            switch (State) {
                case SceneState.Init:
                    // start new song if at certain level
                    if (CurrentLevel.Land == 1) {
                        globalVariables.PlaySong("forest");
                    }

                    if (CurrentLevel.Land == 2) {
                        globalVariables.PlaySong("water");
                    }

                    if (CurrentLevel.Land == 3) {
                        globalVariables.PlaySong("desert");
                    }

                    if (CurrentLevel.Land == 4) {
                        globalVariables.PlaySong("winter");
                    }

                    if (CurrentLevel.Land == 5) {
                        globalVariables.PlaySong("mountains");
                    }

                    hideLayer("EndWindow");
                    hideLayer("StartWindow");
                    initShoppedItemGraphics();
                    updateCookiePlate();
                    blackOverlay.Visible = true;
                    blackOverlay.Z = 0f;
                    blackOverlay.FadeOut(500);
                    State = SceneState.FadeIn;
                    break;
                case SceneState.FadeIn:
                    blackOverlay.Z = 0f;
                    // Once the overlay has cleared it is disabled, and the scene moves to the
                    // first stage that applies. The order is the intro, then the tutorial, then
                    // the shop if the level has one not yet visited, and otherwise the start
                    // window. Intro and Tutorial end with the same fallback chain.
                    if (blackOverlay.IsFadedOut) {
                        blackOverlay.Z = 1f;
                        blackOverlay.Visible = false;
                        if (introductor != null) {
                            introductor.Start();
                            State = SceneState.Intro;
                        } else if (tutorial != null) {
                            tutorial.Start();
                            State = SceneState.Tutorial;
                        } else if (CurrentLevel.HasShop && CurrentLevelInfo != null && !CurrentLevelInfo.shopVisited) {
                            shopState = ShopState.Init;
                            State = SceneState.Shop;
                        } else {
                            showStartWindow();
                            State = SceneState.Pregame;
                        }
                    }
                    break;
                case SceneState.Intro:
                    introductor.Update(gameTime);
                    if (introductor.State == Introductor.IntroductorState.Disabled) {
                        if (tutorial != null) {
                            tutorial.Start();
                            State = SceneState.Tutorial;
                        } else if (CurrentLevel.HasShop && CurrentLevelInfo != null && !CurrentLevelInfo.shopVisited) {
                            shopState = ShopState.Init;
                            State = SceneState.Shop;
                        } else {
                            showStartWindow();
                            State = SceneState.Pregame;
                        }
                    }
                    break;
                case SceneState.Tutorial:
                    updateHovers();
                    tutorial.Update(gameTime);
                    if (tutorial.State == Tutorial.TutorialState.Disabled) {
                        if (CurrentLevel != null && CurrentLevel.HasShop && CurrentLevelInfo != null && !CurrentLevelInfo.shopVisited) {
                            shopState = ShopState.Init;
                            State = SceneState.Shop;
                        } else {
                            showStartWindow();
                            State = SceneState.Pregame;
                        }
                    }
                    break;
                case SceneState.Shop:
                    updateShop(gameTime);
                    break;
                case SceneState.Pregame:
                    // The blink only runs once Fay's portrait has finished fading in.
                    if (uiFay.IsFadedIn)
                        updateBlink(gameTime);
                    break;
                case SceneState.ShowUI:
                    updateUIPlatform(gameTime);
                    // ShowUI and HideUI wait for the UI platform's slide to finish. Play begins
                    // when it becomes visible, and the end window opens when it becomes hidden.
                    if (uiState == UIState.Visible) {
                        State = SceneState.Scene;
                    }
                    break;
                case SceneState.HideUI:
                    updateUIPlatform(gameTime);
                    if (uiState == UIState.Hidden) {
                        showEndWindow();
                        State = SceneState.PostGame;
                    }
                    break;
                case SceneState.Scene:
                    updateHovers();

                    updateScore();
                    updateCookiePlate();

                    // The spawn timer only counts down while customers remain. Spawns also stop
                    // once 6 seconds or less are left in the level.
                    if (customerStack.Count > 0) {
                        remainingCustomerSpawnTimeMs -= gameTime.ElapsedGameTime.Milliseconds;
                        if (remainingCustomerSpawnTimeMs <= 0 && remainingLevelTime > new TimeSpan(0, 0, 6)) {
                            // A random free counter is chosen, and one customer and one order are
                            // popped together, so orderStack must hold at least as many entries as
                            // customerStack. If all three counters are busy, the next try comes in
                            // 1000 ms.
                            List<Customer> nextRandomCustomerList = new List<Customer>();
                            if (!customerLeft.Enabled) { nextRandomCustomerList.Add(customerLeft); }
                            if (!customerMid.Enabled) { nextRandomCustomerList.Add(customerMid); }
                            if (!customerRight.Enabled) { nextRandomCustomerList.Add(customerRight); }
                            Shuffle(ref nextRandomCustomerList);

                            if (nextRandomCustomerList.Count > 0) {
                                nextRandomCustomerList[0].Spawn(customerStack.Pop(), orderStack.Pop());
                                remainingCustomerSpawnTimeMs = customerSpawnTimeMs;
                            } else {
                                remainingCustomerSpawnTimeMs = 1000;
                            }
                            
                        }
                    }

                    // While a time boost is active the level clock is not advanced; only the boost
                    // display updates.
                    if (timeBoost) {
                        if (boostState == BoostState.Hidden)
                            boostState = BoostState.Appear;

                        updateBoost(gameTime);
                    } else {
                        updateBoost(gameTime);
                        updateLevelClock(gameTime);
                    }

                    break;
                case SceneState.Menu:

                    // The fullscreen tick is matched to the current graphics mode each frame while
                    // the options menu is open.
                    if (globalVariables.game.graphics.IsFullScreen) {
                        optionsFullscreenTick.Image = globalVariables.TexLib["options_screen_setting_tick"];
                    } else {
                        optionsFullscreenTick.Image = null;
                    }

                    break;
                case SceneState.PostGame:
                    updateBlink(gameTime);

                    break;
                case SceneState.FadeOut:
                    // The change happens one frame after the overlay is fully opaque, so the new
                    // scene loads behind a black screen.
                    if (blackOverlay.IsFadedIn) {
                        State = SceneState.ChangeScene;
                    }
                    break;
                case SceneState.ChangeScene:
                    // A target not listed here does nothing, and the scene stays in ChangeScene,
                    // checking again every frame.
                    if (nextGameState == Game1.GameState.Bakery) {
                        Restart();
                    }
                    if (nextGameState == Game1.GameState.MainMenu) {
                        globalVariables.game.SceneMan.LoadScene("MainMenu");
                    }
                    if (nextGameState == Game1.GameState.LevelEditor) {
                        globalVariables.game.SceneMan.LoadScene("LevelEditor");
                    }
                    if (nextGameState == Game1.GameState.WorldMap) {
                        int index = globalVariables.Levels.GetIndex(CurrentLevel);
                        // Play cutscene 2 if it is not shown and we're going from level 3
                        if (index == 2 && !globalVariables.PlayerProfile.Cutscene2Shown) {
                            globalVariables.game.SceneMan.LoadCutscene(2, Game1.GameState.WorldMap);
                        } else {
                            globalVariables.game.SceneMan.LoadScene("WorldMap");
                        }
                    }
                    break;
            }

            // In the options menu only the keyboard, the mouse and the Options layer are updated,
            // which keeps the rest of the scene frozen.
            if (State != SceneState.Menu) {
                base.Update(gameTime);
            } else {
                processKeyboardInput();
                processMouseInput();

                UpdateLayer(gameTime, "Options");
            }
        }

        private void updateClouds(GameTime gameTime)
        {
            // Cloud layers drift left at speeds 10, 7 and 4 for large, medium and small. The
            // target is −Width, so a cloud keeps moving until its X drops to 100 − Width or less,
            // and then it jumps to x = 900. For example, a 200 px cloud moves until X ≤ −100 and
            // then reappears at 900.
            foreach (Sprite s in this.elementList) {
                if (s.Tag == "LargeClouds") {
                    if (s.Position.X > 100 - s.Width) {
                        s.MoveToward(new Vector2(-s.Width, s.Y), gameTime, 10);
                    } else {
                        s.Position = new Vector2(900, s.Y);
                    }
                }

                if (s.Tag == "MediumClouds") {
                    if (s.Position.X > 100 - s.Width) {
                        s.MoveToward(new Vector2(-s.Width, s.Y), gameTime, 7);
                    } else {
                        s.Position = new Vector2(900, s.Y);
                    }
                }

                if (s.Tag == "SmallClouds") {
                    if (s.Position.X > 100 - s.Width) {
                        s.MoveToward(new Vector2(-s.Width, s.Y), gameTime, 4);
                    } else {
                        s.Position = new Vector2(900, s.Y);
                    }
                }
            }
        }

        private void updateHurry(GameTime gameTime)
        {
            // Appear fades the warning in over 200 ms and switches straight to Pulse. Pulse
            // toggles the highlight between 500 ms fade-ins and fade-outs. Disappear waits until
            // the highlight has finished fading out, then fades the warning out and moves to
            // Hidden, where both sprites are hidden outright.
            switch (hurryState) {
                default:
                    break;
                case HurryState.Hidden:
                    uiTimeHurry.Visible = false;
                    uiTimeHurryHighlight.Visible = false;
                    break;
                case HurryState.Appear:
                    uiTimeHurry.FadeIn(200);
                    hurryState = HurryState.Pulse;
                    break;
                case HurryState.Pulse:
                    if (uiTimeHurryHighlight.IsFadedOut || !uiTimeHurryHighlight.Visible) {
                        uiTimeHurryHighlight.FadeIn(500);
                    } else if (uiTimeHurryHighlight.IsFadedIn) {
                        uiTimeHurryHighlight.FadeOut(500);
                    }
                    break;
                case HurryState.Disappear:
                    if (uiTimeHurryHighlight.IsFadedOut) {
                        uiTimeHurry.FadeOut(200);
                        hurryState = HurryState.Hidden;
                    }
                    break;
            }
        }
    }
}
