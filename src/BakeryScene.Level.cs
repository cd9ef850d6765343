/*
 * Sets up, runs and closes one bakery level: it builds the menu of orderable items, shows only the
 * stations the current level enables, and deals a shuffled queue of customers with their orders.
 * The score goals are derived from those orders, and the start window later displays them. When
 * the level ends, the grade, passed state and top score are written back to the player's profile,
 * and the UI is closed. The level-cleared and level-perfected banners share one sprite, which a
 * small state machine slides across the 1024x768 screen and fades out.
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
        /// <summary>
        /// Rebuilds orderMenu from scratch on each call, looking up each item by its key in
        /// globalVariables.Items. The items keep the order in which they are added here.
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
        /// The daytime label formats only the Minutes and Seconds parts of LevelTime, with the
        /// seconds padded to two digits. For example, 2 minutes 5 seconds shows as "2:05". Both
        /// goal labels read limits that loadLevel computes from the shuffled orders, so loadLevel
        /// has to run first for the labels to show this level's values.
        /// </summary>
        private void showStartWindow()
        {
            uiStartWindowDaytimeLabel.Text = string.Format("{0}:{1:D2}", CurrentLevel.LevelTime.Minutes, CurrentLevel.LevelTime.Seconds);
            uiStartWindowPerfectGoalLabel.Text = CurrentLevel.ExpertScoreLimit.ToString();
            uiStartWindowSalesGoalLabel.Text = CurrentLevel.OkScoreLimit.ToString();

            // The start window layer and the character sprite fade in together over 300 ms. The
            // eyes are hidden so that only the base sprite appears.
            fadeInLayer("StartWindow", 300);
            uiFayEyes.Visible = false;
            uiFay.FadeIn(300);            
        }

        /// <summary>
        /// Mirrors showStartWindow with the same 300 ms timing. It also hides the face sprite,
        /// which showStartWindow does not touch.
        /// </summary>
        private void hideStartWindow()
        {
            fadeOutLayer("StartWindow", 300);
            uiFayEyes.Visible = false;
            uiFayFace.Visible = false;
            uiFay.FadeOut(300);
        }

        /// <summary>
        /// Displays the appropriate endlevel banner. Need to provide CurrentLevel.
        /// </summary>
        private void showEndWindow()
        {
            // The grade passed to the end screen is 2 at or above ExpertScoreLimit, 1 at or above
            // OkScoreLimit, and 0 otherwise. For example, with limits 14 and 10, a score of 12
            // gives grade 1. Every branch fades the music out over one second before the screen
            // appears.
            int grade = 0;
            if (Score >= CurrentLevel.ExpertScoreLimit)
            {
                globalVariables.FadeOutMusic(1000);
                grade = 2;
            }
            else if(Score >= CurrentLevel.OkScoreLimit)
            {
                globalVariables.FadeOutMusic(1000);
                grade = 1;
            }
            else
            {
                globalVariables.FadeOutMusic(1000);
                grade = 0;
            }

            // The end screen receives the raw score with its maximum and the served and total
            // customer counts, so it can show ratios as well as the grade.
            endLevelScreen.Show(grade, Score, MaximumScore, CustomersServed, TotalCustomers);

            uiFay.FadeIn(300);
        }

        /// <summary>
        /// This is the public counterpart of showEndWindow. It hides the end screen and the
        /// character's face and eyes, then fades the base character sprite out over 300 ms.
        /// </summary>
        public void hideEndWindow()
        {
            endLevelScreen.Hide();
            uiFayEyes.Visible = false;
            uiFayFace.Visible = false;
            uiFay.FadeOut(300);
        }
                
        /// <summary>
        /// Each ingredient or station flag on CurrentLevel switches the matching sprites on or off,
        /// so every level starts with only its own tools in view. The flags are read again on each
        /// call, which means nothing carries over from a previous level's layout.
        /// </summary>
        private void loadLevel()
        {            
            if (CurrentLevel.batterBowl)
            {
                batter.Visible = true;
            }
            else
            {
                batter.Visible = false;
                // The bread-in-batter animation is only ever hidden here, never shown. When the
                // bowl is enabled, that animation keeps whatever visibility it already had.
                breadInBatterAnim.Visible = false;
            }

            if (CurrentLevel.blueGlaze)
            {
                blueGlaze.Visible = true;
            }
            else
            {
                blueGlaze.Visible = false;
            }

            if (CurrentLevel.bunDough)
            {
                bunButton.Visible = true;
            }
            else
            {
                bunButton.Visible = false;
            }

            if (CurrentLevel.butter)
            {
                butter.Visible = true;
            }
            else
            {
                butter.Visible = false;
            }

            if (CurrentLevel.cakeDough)
            {
                cakeButton.Visible = true;
            }
            else
            {
                cakeButton.Visible = false;
            }
                        
            if (CurrentLevel.chocoGanache)
            {
                chocolateGanache.Visible = true;
            }
            else
            {
                chocolateGanache.Visible = false;
            }

            if (CurrentLevel.chocoSprinkle)
            {
                chocoSprinkle.Visible = true;
            }
            else
            {
                chocoSprinkle.Visible = false;
            }

            if (CurrentLevel.cinnamon)
            {
                cinnamon.Visible = true;
            }
            else
            {
                cinnamon.Visible = false;
            }

            if (CurrentLevel.cocoa)
            {
                cocoaAnim.Visible = true;
            }
            else
            {
                cocoaAnim.Visible = false;
            }

            if (CurrentLevel.coffee)
            {
                coffeeAnim.Visible = true;
            }
            else
            {
                coffeeAnim.Visible = false;
            }

            if (CurrentLevel.tea)
            {
                teaAnim.Visible = true;
            }
            else
            {
                teaAnim.Visible = false;
            }

            // The shared drink machine stays visible when at least one of coffee, tea or cocoa is
            // enabled. It is hidden only when all three are off.
            if ((!CurrentLevel.coffee) && (!CurrentLevel.tea) && (!CurrentLevel.cocoa))
            {
                drinkMaster.Visible = false;
            }
            else
            {
                drinkMaster.Visible = true;
            }

            if (CurrentLevel.coneDough)
            {
                coneButton.Visible = true;
            }
            else
            {
                coneButton.Visible = false;
            }

            if (CurrentLevel.cookieDough)
            {
                cookieButton.Visible = true;
            }
            else
            {
                cookieButton.Visible = false;
            }

            if (CurrentLevel.creamGlaze)
            {
                creamGlaze.Visible = true;
            }
            else
            {
                creamGlaze.Visible = false;
            }

            if (CurrentLevel.cuttingBoard)
            {
                cuttingBoard.Visible = true;
                cuttingKnife.Visible = true;
            }
            else
            {
                cuttingBoard.Visible = false;
                cuttingKnife.Visible = false;
            }

            if (CurrentLevel.deepFrier1)
            {
                cookingPotFront.Visible = true;
            }
            else
            {
                cookingPotFront.Visible = false;
                // The burner flame, like the batter animation, is only hidden here. Enabling the
                // front deep frier does not turn the flame on.
                burnerFlame.Visible = false;
            }
            
            if (CurrentLevel.deepFrier2)
            {
                cookingPotBack.Visible = true;
            }
            else
            {
                cookingPotBack.Visible = false;
            }

            if (CurrentLevel.donutDough)
            {
                donutButton.Visible = true;
            }
            else
            {
                donutButton.Visible = false;
            }
                                                             
            if (CurrentLevel.fryingPan1)
            {
                fryingPanFront.Visible = true;
            }
            else
            {
                fryingPanFront.Visible = false;
            }

            if (CurrentLevel.fryingPan2)
            {
                fryingPanBack.Visible = true;
            }
            else
            {
                fryingPanBack.Visible = false;
            }

            // The burner serves both deep friers and both frying pans. It is hidden only when all
            // four are disabled.
            if ((!CurrentLevel.deepFrier1)
                && (!CurrentLevel.deepFrier2)
                && (!CurrentLevel.fryingPan1)
                && (!CurrentLevel.fryingPan2))
            {
                burner.Visible = false;
            }
            else
            {
                burner.Visible = true;
            }

            if (CurrentLevel.jam)
            {
                jam.Visible = true;
            }
            else
            {
                jam.Visible = false;
            }

            if (CurrentLevel.lemonCurd)
            {
                lemonCurd.Visible = true;
            }
            else
            {
                lemonCurd.Visible = false;
            }

            // The second oven is made up of four sprites (hotspot, body, grid and door). They are
            // toggled together so that a half-visible oven never appears.
            if (CurrentLevel.oven2)
            {
                ovenHotspotHigh.Visible = true;
                ovenHigh.Visible = true;
                ovenGridHigh.Visible = true;
                ovenDoorHigh.Visible = true;
            }
            else
            {
                ovenHotspotHigh.Visible = false;
                ovenHigh.Visible = false;
                ovenGridHigh.Visible = false;
                ovenDoorHigh.Visible = false;
            }

            if (CurrentLevel.pancakeDough)
            {
                pancakeButton.Visible = true;
            }
            else
            {
                pancakeButton.Visible = false;
            }

            if (CurrentLevel.pinkGlaze)
            {
                pinkGlaze.Visible = true;
            }
            else
            {
                pinkGlaze.Visible = false;
            }

            // A single glaze brush serves the blue, pink and cream glazes. It shows when any one
            // of them is enabled.
            if ((!CurrentLevel.blueGlaze)
                && (!CurrentLevel.pinkGlaze)
                && (!CurrentLevel.creamGlaze))
            {
                glazeBrush.Visible = false;
            }
            else
            {
                glazeBrush.Visible = true;
            }
                        
            // Each extra plate pairs its sprite with a hotspot. Hiding both together keeps a
            // disabled plate from still being a drop target.
            if (CurrentLevel.plate2)
            {
                plate2.Visible = true;
                plate2Hotspot.Visible = true;
            }
            else
            {
                plate2.Visible = false;
                plate2Hotspot.Visible = false;
            }

            if (CurrentLevel.plate3)
            {
                plate3.Visible = true;
                plate3Hotspot.Visible = true;
            }
            else
            {
                plate3.Visible = false;
                plate3Hotspot.Visible = false;
            }

            if (CurrentLevel.plate4)
            {
                plate4.Visible = true;
                plate4Hotspot.Visible = true;
            }
            else
            {
                plate4.Visible = false;
                plate4Hotspot.Visible = false;
            }
                        
            if (CurrentLevel.rainbowSprinkle)
            {
                rainbowSprinkle.Visible = true;
            }
            else
            {
                rainbowSprinkle.Visible = false;
            }

            if (CurrentLevel.strawberries)
            {
                strawberries.Visible = true;
            }
            else
            {
                strawberries.Visible = false;
            }

            if (CurrentLevel.sugar)
            {
                sugar.Visible = true;
            }
            else
            {
                sugar.Visible = false;
            }

            if (CurrentLevel.syrup)
            {
                mapleSyrup.Visible = true;
            }
            else
            {
                mapleSyrup.Visible = false;
            }

            if (CurrentLevel.whippedCream)
            {
                whippedCream.Visible = true;
            }
            else
            {
                whippedCream.Visible = false;
            }

            // The level clock starts full: remainingLevelTime is reset to the full LevelTime for
            // each load.
            levelTime =  CurrentLevel.LevelTime;
            remainingLevelTime = levelTime;
            // All three customer slots get the same regular menu, special menu and patience tick.
            // These are assigned before GetOrderList is called below.
            customerLeft.LevelMenu = CurrentLevel.LevelMenu;
            customerMid.LevelMenu = CurrentLevel.LevelMenu;
            customerRight.LevelMenu = CurrentLevel.LevelMenu;

            customerLeft.SpecialMenu = CurrentLevel.SpecialMenu;
            customerMid.SpecialMenu = CurrentLevel.SpecialMenu;
            customerRight.SpecialMenu = CurrentLevel.SpecialMenu;

            customerLeft.patienceTickMs = CurrentLevel.patienceTickMs;
            customerMid.patienceTickMs = CurrentLevel.patienceTickMs;
            customerRight.patienceTickMs = CurrentLevel.patienceTickMs;

            // The queue is copied into a new list before shuffling, so CurrentLevel.customerQueue
            // keeps its configured order for later loads and for the customer count.
            List<Customer.CustomerType> customerQueueShuffle = new List<Customer.CustomerType>(CurrentLevel.customerQueue);
            Shuffle(ref customerQueueShuffle);
                        
            customerStack = new Stack<Customer.CustomerType>();
            List<Item> orderList;
            // Walking the shuffled list backwards and pushing onto two stacks leaves element 0 on
            // top of both. For example, shuffled types [A, B, C] are pushed C, B, A, so A and its
            // order list are popped first. The two stacks stay in step, so the Nth pop from each
            // belongs to the same customer.
            for (int i = customerQueueShuffle.Count - 1; i >= 0; i--)
            {
                orderList = customerMid.GetOrderList(customerQueueShuffle[i]);
                orderStack.Push(orderList);
                customerStack.Push(customerQueueShuffle[i]);
                
            }

            // The maximum score is 3 points per image of every item in every order list held by
            // orderStack. For example, two orders of items with 2 and 3 images give (2 + 3) * 3 =
            // 15.
            int maxval = 0;
            List<List<Item>> _temp = orderStack.ToList<List<Item>>();
            foreach (List<Item> level in _temp)
            {
                foreach (Item i in level)
                {
                    maxval += i.Images.Count * 3;
                }
            }

            // The expert goal is 95% of the maximum and the OK goal is 65%, both rounded half away
            // from zero. With a maximum of 15, that gives round(14.25) = 14 and round(9.75) = 10.
            // These values overwrite the limits stored on CurrentLevel.
            CurrentLevel.ExpertScoreLimit = (int)Math.Round(maxval * 0.95f, 0, MidpointRounding.AwayFromZero);
            MaximumScore = maxval;
            CurrentLevel.OkScoreLimit = (int)Math.Round(maxval * 0.65f, 0, MidpointRounding.AwayFromZero);
            // The total comes from the level's own queue, which has the same length as the
            // shuffled copy. The served count restarts at zero.
            TotalCustomers = CurrentLevel.customerQueue.Count;
            CustomersServed = 0;

            // Land 4 turns winter clothes on for all three customers. Land 2 turns water clothes
            // on and winter clothes off. Any other Land value turns both off.
            if (CurrentLevel.Land == 4)
            {
                customerLeft.WinterClothes = true;
                customerMid.WinterClothes = true;
                customerRight.WinterClothes = true;                
            }
            else if (CurrentLevel.Land == 2)
            {
                customerLeft.WaterClothes = true;
                customerMid.WaterClothes = true;
                customerRight.WaterClothes = true;
                customerLeft.WinterClothes = false;
                customerMid.WinterClothes = false;
                customerRight.WinterClothes = false;
            }
            else
            {
                customerLeft.WaterClothes = false;
                customerMid.WaterClothes = false;
                customerRight.WaterClothes = false;
                customerLeft.WinterClothes = false;
                customerMid.WinterClothes = false;
                customerRight.WinterClothes = false;
            }
                        
            // The outside background is chosen by Land: 1, 2, 3, 4 and 5 each pick their own
            // texture key. Any other value leaves outsideBg showing whatever image it already had.
            if (CurrentLevel.Land == 1)
            {
                outsideBg.Image = globalVariables.TexLib["bky_bg_forest"];
            }
            // The water animation is visible and running only on Land 2. For every other Land it
            // is hidden and stopped, so it does not carry over from a previous water level.
            if (CurrentLevel.Land == 2)
            {
                outsideBg.Image = globalVariables.TexLib["bky_bg_water"];
                outsideWaterAnim.Visible = true;
                outsideWaterAnim.Animating = true;
            }
            else
            {
                outsideWaterAnim.Visible = false;
                outsideWaterAnim.Animating = false;
            }
            if (CurrentLevel.Land == 3)
            {
                outsideBg.Image = globalVariables.TexLib["bky_bg_desert"];
            }
            if (CurrentLevel.Land == 4)
            {
                outsideBg.Image = globalVariables.TexLib["bky_bg_winter"];
            }
            if (CurrentLevel.Land == 5)
            {
                outsideBg.Image = globalVariables.TexLib["bky_bg_mountain"];
            }

            uiStartWindowLevelDescription.Text = CurrentLevel.Description;
            // GetIndex counts from zero, so 1 is added to show a level number that starts at 1.
            uiStartWindowLevelLabel.Text = String.Format("Level {0}", globalVariables.Levels.GetIndex(CurrentLevel) + 1);

            // When the profile holds at least one time boost, one is spent at load time and the
            // profile is saved straight away. This activates five seconds of boost for the level.
            if (globalVariables.PlayerProfile.TimeBoosts > 0)
            {
                timeBoost = true;
                remainingBoostTime = new TimeSpan(0, 0, 5);
                globalVariables.PlayerProfile.TimeBoosts--;
                globalVariables.PlayerProfile.SaveProfile();
            }

            // Each utensil level and each oven mitt level takes 0.025 off the speed factor shared
            // by every machine. For example, utensils at level 2 and mitts at level 2 give 0.1, so
            // each speed becomes 0.9. Without CurrentLevelInfo, the speeds are not touched here.
            float levelBonusFromUtensils;

            if (CurrentLevelInfo != null)
            {

                levelBonusFromUtensils = 0
                    + (CurrentLevelInfo.UtensilsLevel * 0.025f) + (CurrentLevelInfo.OvenMittLevel * 0.025f);

                doughMachine.MixingSpeed = 1 - levelBonusFromUtensils;
                oven1.CookingSpeed = 1 - levelBonusFromUtensils;
                oven2.CookingSpeed = 1 - levelBonusFromUtensils;
                board.SlicingSpeed = 1 - levelBonusFromUtensils;
                fryPan1.CookingSpeed = 1 - levelBonusFromUtensils;
                fryPan2.CookingSpeed = 1 - levelBonusFromUtensils;
                deepFrier1.CookingSpeed = 1 - levelBonusFromUtensils;
                deepFrier2.CookingSpeed = 1 - levelBonusFromUtensils;
            }
        }

        /// <summary>
        /// Progress is recorded only when CurrentLevelInfo exists. The hand is cleared and the UI
        /// closing starts in every case.
        /// </summary>
        private void endLevel()
        {
            if (CurrentLevelInfo != null)
            {
                // The stored grade is only ever raised, never lowered, so replaying a perfected
                // level with a lower score keeps grade 2. The first pass of an Open level copies
                // shoppings to the next level and marks this one Passed. Later passes skip the
                // copy because the state is no longer Open.
                if (Score >= CurrentLevel.ExpertScoreLimit)
                {
                    if (CurrentLevelInfo.grade < 2)
                    {
                        CurrentLevelInfo.grade = 2;
                    }
                    if (CurrentLevelInfo.State == LevelInfo.LevelState.Open)
                    {
                        copyShoppingsToNextLevel();
                        CurrentLevelInfo.State = LevelInfo.LevelState.Passed;
                    }
                }
                else if (Score >= CurrentLevel.OkScoreLimit)
                {
                    if (CurrentLevelInfo.grade < 1)
                    {
                        CurrentLevelInfo.grade = 1;
                    }
                    if (CurrentLevelInfo.State == LevelInfo.LevelState.Open)
                    {
                        copyShoppingsToNextLevel();
                        CurrentLevelInfo.State = LevelInfo.LevelState.Passed;
                    }

                }

                // The top score is updated independently of the grade, so even a run below the OK
                // goal can set a new best.
                if (Score > CurrentLevelInfo.topScore)
                {
                    CurrentLevelInfo.topScore = Score;
                }

                // The profile is saved once, after the grade, state and top score have all been
                // updated.
                globalVariables.PlayerProfile.SaveProfile();

            }
            // The scene enters HideUI after hideUI has started closing the clock.
            ClearHand();
            hideUI();
            State = SceneState.HideUI;
        }

        /// <summary>
        /// This only starts the platform animation from the Hidden state. Calls made while the UI
        /// is already appearing or visible do nothing.
        /// </summary>
        private void showUI()
        {
            if (uiState == UIState.Hidden)
            {
                uiState = UIState.PlatformAppears;
            }
        }

        /// <summary>
        /// Closing is only started from the Visible state. The clock animation is reset and played
        /// backward, with its opening sound, so that it closes. Calls in any other state leave
        /// everything unchanged.
        /// </summary>
        private void hideUI()
        {
            if (uiState == UIState.Visible)
            {
                globalVariables.PlaySound("SFX_BS_clock_open");
                uiClock.AnimationMode = Sprite.AnimationModes.Backward;
                uiClock.ResetAnimation();
                uiClock.Animating = true;
                uiState = UIState.ClockCloses;
            }
        }

        /// <summary>
        /// The passed and expert banners share levelPassBanner and differ only in sound, texture
        /// and the flag they set. Each fades in over 700 ms while updateBanner slides it in from
        /// below.
        /// </summary>
        private void displayPassedBanner()
        {
            globalVariables.PlaySound("SFX_BS_lvl_cleared");
            levelPassBanner.Image = globalVariables.TexLib["level_cleared"];
            levelPassBanner.FadeIn(700);
            bannerState = BakeryScene.BannerState.Appear;
            passedBannerShown = true;
        }

        private void displayExpertBanner()
        {
            globalVariables.PlaySound("SFX_BS_lvl_perfect");
            levelPassBanner.Image = globalVariables.TexLib["level_perfected"];
            levelPassBanner.FadeIn(700);
            bannerState = BakeryScene.BannerState.Appear;
            expertBannerShown = true;
        }

        /// <summary>
        /// This runs every frame. It moves the shared banner through Hidden, Appear, Middle and
        /// Disappear, then calls the sprite's own Update so that its fades progress.
        /// </summary>
        private void updateBanner(GameTime gameTime)
        {
            Vector2 temp;
            switch (bannerState)
            {
                case BannerState.Hidden:
                    levelPassBanner.Z = 0.3f;
                    // While hidden, the banner is centred horizontally and parked one full banner
                    // height below the 768-pixel-high screen, ready to slide up.
                    levelPassBanner.Position = new Vector2((1024 / 2) - levelPassBanner.Width / 2, 768 + levelPassBanner.Height);
                    break;
                case BannerState.Appear:
                    // The target is the screen centre. For example, a 400x200 banner goes to (512
                    // - 200, 384 - 100) = (312, 284). The state changes to Middle only once
                    // Position equals this point exactly.
                    temp = new Vector2((1024 / 2) - levelPassBanner.Width / 2, (768 / 2) - levelPassBanner.Height / 2);
                    if (levelPassBanner.Position != temp)
                    {
                        levelPassBanner.MoveToward(temp, gameTime, 800);
                    }
                    else
                    {
                        bannerState = BannerState.Middle;
                    }
                    break;
                case BannerState.Middle:
                    // The banner holds in the middle until r_middleCooldownMs, reduced by each
                    // frame's elapsed milliseconds, reaches zero or below. The countdown is then
                    // reloaded from middleCooldownMs so that the next banner holds for the same
                    // time.
                    r_middleCooldownMs -= gameTime.ElapsedGameTime.Milliseconds;
                    if (r_middleCooldownMs <= 0)
                    {
                        levelPassBanner.FadeOut(500);
                        bannerState = BannerState.Disappear;
                        r_middleCooldownMs = middleCooldownMs;
                    }
                    break;
                case BannerState.Disappear:
                    // The banner fades out over 500 ms while it moves up to a point one banner
                    // height above the top of the screen.
                    temp = new Vector2((1024 / 2) - levelPassBanner.Width / 2, -levelPassBanner.Height);
                    if (levelPassBanner.Position != temp)
                    {
                        levelPassBanner.MoveToward(temp, gameTime, 800);
                    }
                    else
                    {
                        // On arrival, the banner snaps back below the bottom edge so that the next
                        // Appear slides it in from there.
                        levelPassBanner.Position = new Vector2((1024 / 2) - levelPassBanner.Width / 2, 768 + levelPassBanner.Height);
                        bannerState = BannerState.Hidden;
                    }
                    break;
            }
            levelPassBanner.Update(gameTime);
        }
    }
}
