/*
 * Runs the bakery scene's per-frame state machines: the UI platform with its scroll and clock, the
 * level timer, the time boost, Fay's blinking, the score and cookie plate, the list of clickable
 * sprites, and the shop. Each update method is meant to run once per frame. Each one advances its
 * own state field (uiState, hurryState, boostState, BState, shopState) by one step, and only after
 * the fade, animation or timer it waits on has finished, so one sequence plays out over many
 * frames. These methods never set entry states such as UIState.PlatformAppears,
 * UIState.ClockCloses, BoostState.Appear, ShopState.Init or ShopState.Disappear; once one of them
 * is set, its chain runs to its end. updateLevelClock ends the level through endLevel, and
 * updateShop hands over to the start window and SceneState.Pregame.
 */
using System;
using Microsoft.Xna.Framework;

namespace ABakingSuccess
{
    public partial class BakeryScene : Scene
    {
        #region Level flow
        /// <summary>
        /// Updates the UI platform.
        /// </summary>
        /// <param name="gameTime">The delta time</param>
        private void updateUIPlatform(GameTime gameTime)
        {
            // The opening order is PlatformAppears, ScrollOpens, ListTextsAppear, ClockAppears,
            // ClockOpens, then Visible. The closing order is ClockCloses, ClockDisappears,
            // ListTextsDisappear, ScrollCloses, PlatformDisappears, then Hidden. Each step waits
            // for the previous fade, move or animation to finish before it moves on.
            switch (uiState)
            {
                case UIState.Hidden:
                    // Hidden is applied again on every frame while it lasts. It puts every part
                    // back into its start pose, so the next PlatformAppears always begins from the
                    // same point.
                    uiPlatform.Visible = false;
                    uiPlatform.Position = new Vector2(uiPlatform.X, 768);
                    // The paper opens by playing its frames backward and closes with PlayOnce.
                    // Resetting here makes the next opening start from the correct end of the
                    // strip.
                    uiPaper.AnimationMode = Sprite.AnimationModes.Backward;
                    uiPaper.ResetAnimation();
                    uiPaper.Animating = false;

                    uiClock.AnimationMode = Sprite.AnimationModes.PlayOnce;
                    uiClock.Visible = false;
                    uiClock.ResetAnimation();
                    uiClock.Animating = false;
                    uiClockHand.Visible = false;
                    uiClockHand.EulerAngle = 0;
                    hideLayer("ListTexts");
                    break;
                case UIState.PlatformAppears:
                    uiPlatform.Visible = true;
                    // The platform rises at speed 100 until its top sits its own height above y
                    // 768; for example, a Height of 200 gives a target y of 568. The else branch
                    // runs only once Position equals that target exactly.
                    if (uiPlatform.Position != new Vector2(uiPlatform.X, 768 - uiPlatform.Height))
                    {
                        uiPlatform.MoveToward(new Vector2(uiPlatform.X, 768 - uiPlatform.Height), gameTime, 100);
                    }
                    else
                    {
                        // The menu button and the paper appear only after the platform has fully
                        // arrived.
                        uiPlatformMenuButton.Visible = true;
                        uiPaper.Visible = true;
                        uiPaper.Animating = true;
                        uiState = UIState.ScrollOpens;
                        globalVariables.PlaySound("SFX_BS_page_flip");
                    }
                    break;
                case UIState.ScrollOpens:
                    if (uiPaper.Animating == false)
                    {
                        fadeInLayer("ListTexts", 300);
                        uiState = UIState.ListTextsAppear;
                    }
                    break;
                case UIState.ListTextsAppear:
                    // The whole ListTexts layer was faded in together, so uiCashLabel's fade state
                    // is used as the check for the whole layer.
                    if (uiCashLabel.IsFadedIn == true)
                    {
                        uiClock.FadeIn(300);
                        uiState = UIState.ClockAppears;
                    }
                    break;
                case UIState.ClockAppears:
                    if (uiClock.IsFadedIn == true)
                    {
                        uiClock.Animating = true;
                        uiState = UIState.ClockOpens;
                        globalVariables.PlaySound("SFX_BS_clock_open");
                    }
                    break;
                case UIState.ClockOpens:
                    // At frame 5 of the clock animation the separate hand sprite is shown while
                    // opening and hidden while closing. The hand is a sprite of its own so that
                    // updateLevelClock can rotate it.
                    if (uiClock.CurrentFrame == 5)
                    {
                        uiClockHand.Visible = true;
                    }

                    if (uiClock.Animating == false)
                    {
                        uiState = UIState.Visible;
                    }
                    break;
                case UIState.ClockCloses:
                    if (uiClock.CurrentFrame == 5)
                    {
                        uiClockHand.Visible = false;
                    }
                    if (uiClock.Animating == false)
                    {
                        // The clock fades out only after its animation has stopped. Only then do
                        // the list texts fade, and after them the paper closes.
                        uiClock.FadeOut(300);
                        uiState = UIState.ClockDisappears;
                    }
                    break;
                case UIState.ClockDisappears:
                    if (uiClock.IsFadedOut == true)
                    {
                        fadeOutLayer("ListTexts", 300);
                        uiState = UIState.ListTextsDisappear;
                    }
                    break;
                case UIState.ListTextsDisappear:
                    if (uiCashLabel.IsFadedOut == true)
                    {
                        // Closing plays the paper forward once from a reset, which mirrors the
                        // backward opening set up in Hidden.
                        uiPaper.AnimationMode = Sprite.AnimationModes.PlayOnce;
                        uiPaper.ResetAnimation();
                        uiPaper.Animating = true;
                        uiState = UIState.ScrollCloses;
                        globalVariables.PlaySound("SFX_BS_page_flip");
                    }
                    break;
                case UIState.ScrollCloses:
                    if (uiPaper.Animating == false)
                    {
                        uiState = UIState.PlatformDisappears;
                        // The button and paper are hidden before the platform starts sliding down.
                        uiPlatformMenuButton.Visible = false;
                        uiPaper.Visible = false;
                    }
                    break;
                case UIState.PlatformDisappears:
                    // The platform slides back down to y 768, the same y that Hidden keeps it at.
                    if (uiPlatform.Position != new Vector2(uiPlatform.X, 768))
                    {
                        uiPlatform.MoveToward(new Vector2(uiPlatform.X, 768), gameTime, 100);
                    }
                    else
                    {
                        uiState = UIState.Hidden;
                    }
                    break;
                // Visible is a resting state and changes nothing until another state is set.
                case UIState.Visible:
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Counts the level time down and turns the clock hand; warns under 5 seconds and ends the level at zero
        /// or once every customer is served.
        /// </summary>
        /// <param name="gameTime">The delta time.</param>
        private void updateLevelClock(GameTime gameTime)
        {
            remainingLevelTime -= gameTime.ElapsedGameTime;
            // The warning can fire only while hurryState is Hidden. Switching it to Appear
            // therefore stops the sound from replaying on every later frame under 5 seconds.
            if (remainingLevelTime < new TimeSpan(0, 0, 5) && hurryState == HurryState.Hidden)
            {
                hurryState = HurryState.Appear;
                globalVariables.PlaySound("SFX_BS_time_warning");
            }
            // Play continues while time remains and at least one customer is still queued or
            // enabled at the left, middle or right spot. Running out of time or running out of
            // customers both end the level.
            if (remainingLevelTime > TimeSpan.Zero
                && (customerStack.Count > 0 || customerLeft.Enabled || customerMid.Enabled || customerRight.Enabled))
            {
                // The hand sweeps from 0 degrees at full time to 360 as time runs out. For
                // example, a levelTime of 120 s with 30 s left gives 0.25, then rangle 90, then a
                // hand angle of 270.
                double angle = remainingLevelTime.TotalMilliseconds / levelTime.TotalMilliseconds;
                float rangle = (float)angle * 360;
                uiClockHand.EulerAngle = 360 - rangle;
            }
            else
            {
                // Ending the level hides the hurry warning, rings the alarm, sends all three
                // counter customers away, and then calls endLevel.
                hurryState = HurryState.Hidden;
                globalVariables.PlaySound("SFX_BS_alarm_clock_bell_GB");
                customerLeft.LeaveAfterLevel();
                customerMid.LeaveAfterLevel();
                customerRight.LeaveAfterLevel();
                endLevel();
            }
            // updateHurry runs on every call, including the frame that ends the level, after
            // hurryState has been set to Hidden.
            updateHurry(gameTime);
        }

        /// <summary>
        /// Updates the time boost visuals and counts the boost down.
        /// </summary>
        /// <param name="gameTime">The delta time.</param>
        private void updateBoost(GameTime gameTime)
        {
            switch (boostState)
            {
                case BoostState.Hidden:
                    uiTimeBoost.Visible = false;
                    uiTimeBoostHighlight.Visible = false;
                    break;
                case BoostState.Appear:
                    uiTimeBoost.FadeIn(200);
                    globalVariables.PlaySound("SFX_BS_time_boost");
                    boostState = BoostState.Pulse;
                    break;
                case BoostState.Pulse:
                    // The highlight fades in and out over 500 ms each way, a 1 s pulse. The
                    // Visible check starts the first fade when the highlight is still hidden from
                    // the Hidden state.
                    if (uiTimeBoostHighlight.IsFadedOut == true || uiTimeBoostHighlight.Visible == false)
                    {
                        uiTimeBoostHighlight.FadeIn(500);
                    }
                    else if (uiTimeBoostHighlight.IsFadedIn == true)
                    {
                        uiTimeBoostHighlight.FadeOut(500);
                    }
                    // The boost time counts down only in Pulse, so the Appear frame costs no boost
                    // time.
                    remainingBoostTime -= gameTime.ElapsedGameTime;
                    if (remainingBoostTime <= TimeSpan.Zero)
                    {
                        // timeBoost turns off as soon as the timer expires, before the visuals
                        // have finished fading.
                        timeBoost = false;
                        boostState = BoostState.Disappear;
                    }
                    break;
                case BoostState.Disappear:
                    // The icon fades out only after the highlight is fully faded out. A highlight
                    // that is fully in is made to fade out first. While the highlight is mid-fade,
                    // neither branch runs and the state waits.
                    if (uiTimeBoostHighlight.IsFadedOut == true)
                    {
                        uiTimeBoost.FadeOut(200);
                        boostState = BoostState.Hidden;
                    }
                    else if (uiTimeBoostHighlight.IsFadedIn == true)
                    {
                        uiTimeBoostHighlight.FadeOut(500);
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Updates the blink state of Fay's eyes.
        /// </summary>
        private void updateBlink(GameTime gameTime)
        {
            // A blink shows eyes_1, then eyes_2, then eyes_1, then hides the eyes, with
            // blinkAnimDelayMs between steps.
            string closedEyes1 = "characters_fay_reading_eyes_1";
            string closedEyes2 = "characters_fay_reading_eyes_2";
            switch (BState)
            {
                case BlinkState.Waiting:
                    uiFayEyes.Visible = false;
                    blinkTimer -= gameTime.ElapsedGameTime;
                    if (blinkTimer <= TimeSpan.Zero)
                    {
                        uiFayEyes.Visible = true;
                        uiFayEyes.Image = globalVariables.TexLib[closedEyes1];
                        BState = BlinkState.EyeClosing;
                        // The next wait is a random 1 to 3 whole seconds, because Random.Next
                        // excludes the upper bound of 4.
                        blinkTimer = new TimeSpan(0, 0, globalVariables.rnd.Next(1, 4));
                    }
                    break;
                case BlinkState.EyeClosing:
                    // This uses the Milliseconds component of the elapsed time. For any frame
                    // shorter than a second, that is the frame's whole elapsed time in whole
                    // milliseconds. r_blinkAnimDelayMs is refilled after each step, so it is full
                    // again when the next blink starts.
                    r_blinkAnimDelayMs -= gameTime.ElapsedGameTime.Milliseconds;
                    if (r_blinkAnimDelayMs <= 0)
                    {
                        uiFayEyes.Visible = true;
                        uiFayEyes.Image = globalVariables.TexLib[closedEyes2];
                        r_blinkAnimDelayMs = blinkAnimDelayMs;
                        BState = BlinkState.EyeOpening;
                    }
                    break;
                case BlinkState.EyeOpening:
                    r_blinkAnimDelayMs -= gameTime.ElapsedGameTime.Milliseconds;
                    if (r_blinkAnimDelayMs <= 0)
                    {
                        uiFayEyes.Visible = true;
                        uiFayEyes.Image = globalVariables.TexLib[closedEyes1];
                        r_blinkAnimDelayMs = blinkAnimDelayMs;
                        BState = BlinkState.EyeOpening2;
                    }
                    break;
                case BlinkState.EyeOpening2:
                    r_blinkAnimDelayMs -= gameTime.ElapsedGameTime.Milliseconds;
                    if (r_blinkAnimDelayMs <= 0)
                    {
                        uiFayEyes.Visible = false;
                        r_blinkAnimDelayMs = blinkAnimDelayMs;
                        BState = BlinkState.Waiting;
                    }
                    break;
                default: break;
            }
        }

        /// <summary>
        /// Shows the score on the UI platform's paper.
        /// </summary>
        private void updateScore()
        {
            uiCashLabel.Text = (Score).ToString();
        }

        /// <summary>
        /// Shows as many cookies on the cookie plate as the player has left.
        /// </summary>
        private void updateCookiePlate()
        {
            // A cookie count outside 0 to 3 matches no case and leaves the plate sprite unchanged.
            switch (globalVariables.PlayerProfile.Cookies)
            {
                case 0: cookies.Visible = false; break;
                case 1: cookies.Visible = true; cookies.Image = globalVariables.TexLib["bky_cookie_01"]; break;
                case 2: cookies.Visible = true; cookies.Image = globalVariables.TexLib["bky_cookie_02"]; break;
                case 3: cookies.Visible = true; cookies.Image = globalVariables.TexLib["bky_cookie_03"]; break;
            }
        }
        #endregion

        #region Making and serving
        /// <summary>
        /// Rebuilds the list of sprites that can currently be clicked. Ingredient buttons, dough,
        /// toppings, the trash and the menu button are always in it. Each station is added only
        /// when the level has it (the CurrentLevel flag) and the station reports it can be clicked.
        /// </summary>
        private void updateHovers()
        {
            // Clearing first drops any station that stopped being clickable since the last call.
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

            // oven1 and prepPlate1 have no level flag, so they are available in every level.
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

            // Each customer hotspot is clickable only while that customer can be served.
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

            // The board and the knife are added together, under the same condition.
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
            // The cookie hotspot is clickable only when the player has cookies, which matches
            // updateCookiePlate hiding the plate at 0.
            if (globalVariables.PlayerProfile.Cookies > 0)
                clickableSprites.Add(cookiesHotspot);
            clickableSprites.Add(uiPlatformMenuButton);
        }
        #endregion

        #region Shop
        /// <summary>
        /// Updates the shop: it fades in, waits for a purchase, then gives way to the start window.
        /// </summary>
        /// <param name="gameTime">The delta time</param>
        private void updateShop(GameTime gameTime)
        {
            // Init does all the setup in a single frame. Appear then waits for the merchant's fade
            // to finish, and the Shop state changes nothing here. Disappear counts
            // r_shopLeaveTimeMs down before closing the shop.
            switch (shopState)
            {
                case ShopState.Init:
                    initShopGraphics();
                    initSold();
                    hideShopSelection();
                    // The bubble text is reset each time the shop opens.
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
                    // When the timer runs out, the shop layer fades out, the shop is disabled, and
                    // the scene returns to the pregame start window.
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
            // Casting Land to LevelInfo.Lands makes {0} print the enum member's name, or the plain
            // number when Land matches no member. The four shop texts share this pattern.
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
