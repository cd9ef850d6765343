/*
 * Routes each frame's mouse and keyboard input for the bakery scene according to the current
 * SceneState. processMouseInput works in two passes. The first pass, skipped in DebugMode, decides
 * which sprites get click, right-click and hover flags for the current state. The second pass
 * reacts to those flags: options buttons and volume sliders, shop purchases, the start button, and
 * the gameplay hotspots for ingredients, stations, customers and the trash. Most gameplay branches
 * read and change the item held on globalVariables.mouseCursor through GetItem, ClearHand and
 * IsHolding. Both overrides call their base implementation after their own handling.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace ABakingSuccess
{
    public partial class BakeryScene : Scene
    {
        /// <summary>
        /// Process left and right clicks
        /// </summary>
        protected override void processMouseInput()
        {
            // With DebugMode on, this flag-assigning pass is skipped, and the second switch below
            // reads whatever flags the sprites already hold.
            if (DebugMode == false)
            {
                switch (State)
                {
                    case SceneState.Shop:
                        // In the shop, only elements tagged "Shop" and "ShopSelection" are handed
                        // out for left clicks, so the gameplay hotspots are not passed in while
                        // the shop is open.
                        assignLeftClickToVisibleWithTag(elementList, "Shop");
                        assignLeftClickToVisibleWithTag(elementList, "ShopSelection");
                        break;
                    case SceneState.Scene:
                        // Every element's click, right-click and hover flags are cleared before
                        // assignMouseEvents runs on clickableSprites. Any element outside
                        // clickableSprites therefore stays unclicked and unhovered for this frame.
                        foreach (Sprite s in elementList)
                        {
                            s.Clicked = false;
                            s.RightClicked = false;
                            s.Hovering = false;
                        }
                        assignMouseEvents(clickableSprites);
                        break;
                    case SceneState.Intro:
                        // The intro and tutorial objects do their own mouse handling instead of
                        // this scene assigning flags.
                        introductor.ProcessMouseEvents();
                        break;
                    case SceneState.Tutorial:
                        bool waitExtern = tutorial.WaitsExternalInput;
                        tutorial.ProcessMouseEvents();
                        break;
                    case SceneState.PostGame:
                        // The end screen's elements get mouse events only while the screen exists
                        // and is in its Visible state.
                        if (endLevelScreen != null && endLevelScreen.State == EndLevelScreen.ScreenState.Visible)
                        {
                            assignMouseEvents(endLevelScreen.elementList);
                        }
                        break;
                    case SceneState.Pregame:
                        // Before the game starts, only the elements tagged "StartWindow" get mouse
                        // events.
                        assignMouseEvents(elementList, "StartWindow");
                        break;
                    case SceneState.Menu:
                        // While the help menu is open, only its elements receive events. Hover is
                        // cleared on all scene elements so nothing underneath stays highlighted.
                        // Otherwise only the elements tagged "Options" are active.
                        if (helpMenu.Enabled == true)
                        {
                            assignMouseEvents(helpMenu.elementList);
                            foreach (Sprite s in elementList)
                                s.Hovering = false;
                            helpMenu.ProcessClick();
                        }
                        else
                            assignMouseEvents(elementList, "Options");
                        break;
                }
            }
            // Second pass: act on the flags assigned above for the current state.
            switch (State)         //Process mouse hotspots
            {
                case SceneState.Menu:
                    // Each options button is checked with its own if, not else-if, so the checks
                    // are independent of one another.
                    if (optionsHelpButton.Clicked)
                    {
                        globalVariables.PlaySound("SFX_BS_button-30_Soundjay");
                        helpMenu.Enable();
                    }
                    if (optionsMainMenuButton.Clicked)
                    {
                        ChangeTo(Game1.GameState.MainMenu);
                        globalVariables.PlaySound("SFX_BS_button-30_Soundjay");
                    }
                    if (optionsRestartLevelButton.Clicked)
                    {
                        // Restarting the level is done by changing to the Bakery game state again.
                        ChangeTo(Game1.GameState.Bakery);
                        globalVariables.PlaySound("SFX_BS_button-30_Soundjay");
                    }
                    if (optionsOkButton.Clicked)
                    {
                        // Closing the options saves the profile first, so volume and fullscreen
                        // changes made in the menu are stored before play resumes.
                        hideOptions();
                        globalVariables.PlayerProfile.SaveProfile();
                        State = SceneState.Scene;
                        globalVariables.PlaySound("SFX_BS_button-30_Soundjay");
                    }
                    if (optionsFullscreenButton.Clicked)
                    {
                        // When windowed mode is disabled, the fullscreen button only plays a
                        // different sound and leaves the display mode as it is.
                        if (globalVariables.game.DisableWindowed == true)
                        {
                            globalVariables.PlaySound("SFX_BS_button-11_SoundJay");
                        }
                        else
                        {
                            globalVariables.PlaySound("SFX_BS_button-30_Soundjay");
                            globalVariables.game.graphics.ToggleFullScreen();
                            // The profile stores the IsFullScreen value read back after the
                            // toggle, not an assumed flip.
                            globalVariables.PlayerProfile.Fullscreen = globalVariables.game.graphics.IsFullScreen;
                        }
                    }
                    if (optionsMusicSlider.Dragging == true)
                    {
                        // The knob travels from the box's left edge to the box's right edge minus
                        // the knob's width, so it never leaves the box. Example: box X 100, width
                        // 200, knob width 20 gives minpos 100 and maxpos 280.
                        int minpos = optionsMusicSliderBox.X;
                        int maxpos = (optionsMusicSliderBox.X + optionsMusicSliderBox.Width) - optionsMusicSlider.Width;
                        // Subtracting DragOffset keeps the point where the knob was grabbed under
                        // the cursor instead of snapping the knob's corner to it.
                        Vector2 newpos = MousePosition - optionsMusicSlider.DragOffset;
                        // Y is pinned to the knob's current Y, so dragging only moves it
                        // horizontally.
                        newpos = new Vector2(newpos.X, optionsMusicSlider.Y);
                        if (newpos.X < minpos)
                            newpos = new Vector2(minpos, newpos.Y);
                        if (newpos.X > maxpos)
                            newpos = new Vector2(maxpos, newpos.Y);
                        optionsMusicSlider.Position = newpos;
                        // The knob's fraction along its track is mapped to 0.12–1.0. The numerator
                        // is a float, so the division is not integer division. Example with the
                        // box above and the knob at X 190: 90/180 = 0.5, so val = 0.12 + 0.44 =
                        // 0.56. At minpos the sum is exactly 0.12f, and the next check turns that
                        // into 0, which mutes the sound.
                        float val = 0.12f + ((Math.Abs(minpos - newpos.X) / Math.Abs(minpos - maxpos)) * 0.88f);
                        if (val == 0.12f)
                            val = 0.0f;
                        // Raising to the fourth power puts most of the knob travel at low volumes.
                        // The example value 0.56 becomes about 0.098, while 1.0 stays 1.0.
                        float setting = (float)Math.Pow(val, 4.0);
                        globalVariables.PlayerProfile.MusicVolume = setting;

                    }
                    // Same mapping as the music slider, applied to the sound-effects volume.
                    if (optionsSFXSlider.Dragging == true)
                    {
                        // This flag records that a drag is in progress, so the else-if below can
                        // tell when the drag has just ended.
                        soundSliderDragged = true;
                        int minpos = optionsSFXSliderBox.X;
                        int maxpos = (optionsSFXSliderBox.X + optionsSFXSliderBox.Width) - optionsSFXSlider.Width;
                        Vector2 newpos = MousePosition - optionsSFXSlider.DragOffset;
                        newpos = new Vector2(newpos.X, optionsSFXSlider.Y);
                        if (newpos.X < minpos)
                            newpos = new Vector2(minpos, newpos.Y);
                        if (newpos.X > maxpos)
                            newpos = new Vector2(maxpos, newpos.Y);
                        optionsSFXSlider.Position = newpos;
                        float val = 0.12f + ((Math.Abs(minpos - newpos.X) / Math.Abs(minpos - maxpos)) * 0.88f);
                        if (val == 0.12f)
                            val = 0.0f;
                        float setting = (float)Math.Pow(val, 4.0);
                        globalVariables.PlayerProfile.SoundVolume = setting;

                    }
                    else if (soundSliderDragged == true)
                    {
                        // When the drag ends, the flag is cleared and the bell sound plays once.
                        // It plays again only after another drag.
                        soundSliderDragged = false;
                        globalVariables.PlaySound("SFX_BS_cleared_bell");
                    }
                    break;

                case SceneState.Shop:
                    // Once a purchase has put the shop into Disappear, clicks on shop items are
                    // ignored.
                    if (shopState != ShopState.Disappear)
                    {
                        // A slot reacts to clicks on either its frame or its item picture. A null
                        // shopBought image means the item has not been bought. In that case the
                        // selection highlight moves there, selectedShopSlot records the slot and
                        // the bubble describes the item. If the item was already bought, only the
                        // bubble text changes and the current selection stays.
                        if (shopItemSlot1.Clicked || shopItem1.Clicked)
                        {
                            if (shopBought1.Image == null)
                            {
                                positionShopSelection(shopItemSlot1.Position);
                                selectedShopSlot = 1;
                                shopBubbleTextBox.Text = getShopUtensilsText();
                                globalVariables.PlaySound("SFX_BS_button-30_Soundjay");
                            }
                            else
                                shopBubbleTextBox.Text = "You already have that! Please choose something else.";
                        }
                        // Slot 2 follows the same select-or-refuse pattern as slot 1, with the
                        // sign's text.
                        if (shopItemSlot2.Clicked || shopItem2.Clicked)
                        {
                            if (shopBought2.Image == null)
                            {
                                positionShopSelection(shopItemSlot2.Position);
                                selectedShopSlot = 2;
                                shopBubbleTextBox.Text = getShopSignText();
                                globalVariables.PlaySound("SFX_BS_button-30_Soundjay");
                            }
                            else
                                shopBubbleTextBox.Text = "You already have that! Please choose something else.";
                        }
                        // Slot 3 follows the same pattern, with the oven mitt's text.
                        if (shopItemSlot3.Clicked || shopItem3.Clicked)
                        {
                            if (shopBought3.Image == null)
                            {
                                positionShopSelection(shopItemSlot3.Position);
                                selectedShopSlot = 3;
                                shopBubbleTextBox.Text = getShopOvenMittText();
                                globalVariables.PlaySound("SFX_BS_button-30_Soundjay");
                            }
                            else
                                shopBubbleTextBox.Text = "You already have that! Please choose something else.";
                        }
                        // Slot 4 follows the same pattern, with the curtains' text.
                        if (shopItemSlot4.Clicked || shopItem4.Clicked)
                        {
                            if (shopBought4.Image == null)
                            {
                                positionShopSelection(shopItemSlot4.Position);
                                selectedShopSlot = 4;
                                shopBubbleTextBox.Text = getShopCurtainsText();
                                globalVariables.PlaySound("SFX_BS_button-30_Soundjay");
                            }
                            else
                                shopBubbleTextBox.Text = "You already have that! Please choose something else.";
                        }
                        // Cancel clears the selection back to 0, so a following OK press buys
                        // nothing.
                        if (shopItemCancelButton.Clicked)
                        {
                            globalVariables.PlaySound("SFX_BS_button-30_Soundjay");
                            shopBubbleTextBox.Text = "Please select something to trade!";
                            selectedShopSlot = 0;
                            hideShopSelection();
                        }
                        // OK always hides the selection. If selectedShopSlot is 0, nothing else
                        // happens and the shop stays open. For slots 1 to 4, the matching upgrade
                        // level rises by one, the level is marked as visited and the profile is
                        // saved at once. The shop then moves to Disappear.
                        if (shopItemOkButton.Clicked)
                        {
                            globalVariables.PlaySound("SFX_BS_button-30_Soundjay");
                            hideShopSelection();
                            if (selectedShopSlot == 1)              //Utensils option
                            {
                                updateShopItemGraphic(1);
                                shopUtensils.FadeIn(1000);
                                shopBubbleTextBox.Text = "Pleasure doing business with you!";
                                CurrentLevelInfo.shopVisited = true;
                                CurrentLevelInfo.UtensilsLevel++;
                                // Saving right after the increment stores the purchase
                                // immediately.
                                globalVariables.PlayerProfile.SaveProfile();
                                // Disappear stops the check above from handling any further shop
                                // clicks.
                                shopState = ShopState.Disappear;
                            }
                            if (selectedShopSlot == 2)              //Shop Sign option
                            {
                                updateShopItemGraphic(2);
                                shopSign.FadeIn(1000);
                                shopBubbleTextBox.Text = "Pleasure doing business with you!";
                                CurrentLevelInfo.shopVisited = true;
                                CurrentLevelInfo.SignLevel++;
                                globalVariables.PlayerProfile.SaveProfile();
                                shopState = ShopState.Disappear;
                            }
                            if (selectedShopSlot == 3)              //Oven Mitts option
                            {
                                updateShopItemGraphic(3);
                                shopOvenMitt.FadeIn(1000);
                                shopBubbleTextBox.Text = "Pleasure doing business with you!";
                                CurrentLevelInfo.shopVisited = true;
                                CurrentLevelInfo.OvenMittLevel++;
                                globalVariables.PlayerProfile.SaveProfile();
                                shopState = ShopState.Disappear;
                            }
                            if (selectedShopSlot == 4)              //Curtains option
                            {
                                updateShopItemGraphic(4);
                                shopCurtains.FadeIn(1000);
                                shopBubbleTextBox.Text = "Pleasure doing business with you!";
                                CurrentLevelInfo.shopVisited = true;
                                CurrentLevelInfo.CurtainLevel++;
                                globalVariables.PlayerProfile.SaveProfile();
                                shopState = ShopState.Disappear;
                            }
                        }
                    }
                    break;

                case SceneState.Pregame:
                    // The start button acts only when its Alpha is 255, so clicks while it is
                    // partly transparent are ignored.
                    if (uiStartButton.Clicked && uiStartButton.Alpha == 255)
                    {
                        globalVariables.PlaySound("SFX_BS_button-30_Soundjay");
                        hideStartWindow();
                        // The platform is shifted down by its own height before it is made visible
                        // and showUI runs.
                        uiPlatform.Position += new Vector2(0, uiPlatform.Height);
                        uiPlatform.Visible = true;
                        showUI();
                        // Moving to ShowUI means this Pregame branch no longer runs on later
                        // frames.
                        State = SceneState.ShowUI;
                    }
                    break;
                case SceneState.PostGame:
                    endLevelScreen.ProcessMouseEvents();
                    break;
                // The tutorial shares the full gameplay handling with the normal scene.
                case SceneState.Tutorial:
                case SceneState.Scene:
                    // A right click counts on release: pressed last frame and released this frame.
                    // This makes it fire once per click, not on every frame the button is held.
                    if (previousMouseState.RightButton == ButtonState.Pressed && currentMouseState.RightButton == ButtonState.Released)               //Right Click
                    {
                        
                        // In the tutorial, right clicks are handled only when the tutorial allows
                        // them. Every right-click branch below sits inside this check.
                        if (State == SceneState.Scene || tutorial.CanRightClick == true)
                        {
                        onRightClick();

                        // With an empty hand, each station gets the right click and handles it
                        // itself.
                        if (IsHolding() == false)
                        {
                            batterBowl.ProcessRightClick();
                            doughMachine.processRightClick();

                            prepPlate1.ProcessRightClick();
                            prepPlate2.ProcessRightClick();
                            prepPlate3.ProcessRightClick();
                            prepPlate4.ProcessRightClick();
                            drinkMachine.ProcessRightClick();

                            oven1.ProcessRightClick();
                            oven2.ProcessRightClick();
                            fryPan1.ProcessRightClick();
                            fryPan2.ProcessRightClick();
                            deepFrier1.ProcessRightClick();
                            deepFrier2.ProcessRightClick();

                            board.ProcessRightClick();
                        }
                        else if (IsHolding("cookieDough") || IsHolding("cakeDough") || IsHolding("bunDough") || IsHolding("breadDough"))
                        {
                            // The start point is the cursor minus half the item's image size,
                            // which is where the held image is drawn centred. Example: a 64×48
                            // image at cursor (400,300) starts flying from (368,276).
                            Vector2 position = globalVariables.mouseCursor.Position - new Vector2(globalVariables.mouseCursor.HeldItem.Image.Width / 2, globalVariables.mouseCursor.HeldItem.Image.Height / 2);
                            if (oven1.IsEmpty)
                            {
                                oven1.FlyCook(globalVariables.mouseCursor.HeldItem, position);
                                ClearHand();
                            }
                            else if (CurrentLevel.oven2 && oven2.IsEmpty)
                            {
                                oven2.FlyCook(globalVariables.mouseCursor.HeldItem, position);
                                ClearHand();
                            }
                        }
                        else if (IsHoldingCondiment())
                        {
                            // Right-clicking while holding a condiment simply empties the hand.
                            ClearHand();
                        }
                        else if (IsHolding("donutDough") || IsHolding("coneDough"))
                        {
                            Vector2 position = globalVariables.mouseCursor.Position - new Vector2(globalVariables.mouseCursor.HeldItem.Image.Width / 2, globalVariables.mouseCursor.HeldItem.Image.Height / 2);
                            if (CurrentLevel.deepFrier1 && deepFrier1.IsEmpty)
                            {
                                deepFrier1.FlyCook(globalVariables.mouseCursor.HeldItem, position);
                                ClearHand();
                            }
                            else if (CurrentLevel.deepFrier2 && deepFrier2.IsEmpty)
                            {
                                deepFrier2.FlyCook(globalVariables.mouseCursor.HeldItem, position);
                                ClearHand();
                            }
                        }
                        else if (IsHolding("pancakeDough") || IsHolding("rawFrenchToast"))
                        {
                            Vector2 position = globalVariables.mouseCursor.Position - new Vector2(globalVariables.mouseCursor.HeldItem.Image.Width / 2, globalVariables.mouseCursor.HeldItem.Image.Height / 2);
                            if (CurrentLevel.fryingPan1 && fryPan1.CanCook)
                            {
                                fryPan1.FlyCook(globalVariables.mouseCursor.HeldItem, position);
                                ClearHand();
                            }
                            else if (CurrentLevel.fryingPan2 && fryPan2.CanCook)
                            {
                                fryPan2.FlyCook(globalVariables.mouseCursor.HeldItem, position);
                                ClearHand();
                            }
                        }
                        else
                        {
                            // Any other held item is served to a customer who can be served and
                            // whose order name matches the held item. If nobody matches, the item
                            // stays in hand.
                            List<Customer> custom = new List<Customer>();
                            if (customerLeft.CanServe && customerLeft.OrderItem.Name == globalVariables.mouseCursor.HeldItem.Name)
                                custom.Add(customerLeft);
                            if (customerMid.CanServe && customerMid.OrderItem.Name == globalVariables.mouseCursor.HeldItem.Name)
                                custom.Add(customerMid);
                            if (customerRight.CanServe && customerRight.OrderItem.Name == globalVariables.mouseCursor.HeldItem.Name)
                                custom.Add(customerRight);
                            if (custom.Count > 0)
                            {
                                // The match with the lowest Patience is served. The comparison is
                                // strict, so on a tie the first match in left, mid, right order
                                // wins. Example: left 40 and right 25 both match, so the list is
                                // [left, right], shortest ends at 1 and the right customer is
                                // served.
                                int shortest = 0;
                                for (int i = 0; i < custom.Count; i++)
                                {
                                    if (custom[i].Patience < custom[shortest].Patience)
                                        shortest = i;
                                }
                                Vector2 position = globalVariables.mouseCursor.Position - new Vector2(globalVariables.mouseCursor.HeldItem.Image.Width / 2, globalVariables.mouseCursor.HeldItem.Image.Height / 2);
                                custom[shortest].FlyServe(globalVariables.mouseCursor.HeldItem, position);
                                ClearHand();
                            }
                        }
                        }
                    }
                    // A treat can be taken only with an empty hand and at least one stored cookie.
                    // The count drops by one and is saved at once.
                    if (cookiesHotspot.Clicked && !IsHolding() && globalVariables.PlayerProfile.Cookies > 0)
                    {
                        GetItem("treat");
                        globalVariables.PlayerProfile.Cookies--;
                        globalVariables.PlayerProfile.SaveProfile();
                        globalVariables.PlaySound("SFX_Goblet_pick_up_Mara_Lind");
                    }
                    // The menu button opens the options the same way the Escape key does.
                    if (uiPlatformMenuButton.Clicked)
                    {
                        globalVariables.PlaySound("SFX_BS_button-30_Soundjay");
                        showOptions();
                        State = SceneState.Menu;
                    }
                    

                    // The dough machine's click handling is called every frame in these states,
                    // with no click check here.
                    doughMachine.ProcessClick();

                    // Trashing a menu item costs one point per entry in its Images list, but Score
                    // never goes below 0. The flying-money effect shows the amount actually lost.
                    // Example: Score 3 with a 5-image item shows 3 and leaves 0; with Score 0, no
                    // money flies. The held item is cleared and the animation restarts even when
                    // the hand held nothing.
                    if (trashHotspot.Clicked)
                    {
                        globalVariables.PlaySound("SFX_BS_trash");
                        if(IsHoldingMenuItem())
                        {
                            if (Score >= globalVariables.mouseCursor.HeldItem.Images.Count)
                            {
                                Score -= globalVariables.mouseCursor.HeldItem.Images.Count;
                                addFlyingMoney(globalVariables.mouseCursor.HeldItem.Images.Count);
                            }
                            else
                            {
                                if(Score>0)
                                    addFlyingMoney(Score);
                                Score = 0;
                            }
                        }
                        trashAnim.ResetAnimation();
                        trashAnim.Animating = true;
                        globalVariables.mouseCursor.ClearHeldItem();
                    }

                    // The low oven hotspot feeds oven1 and the high one feeds oven2, passing
                    // whatever is held.
                    if (ovenHotspotLow.Clicked)
                    {
                        oven1.Cook(globalVariables.mouseCursor.HeldItem);
                    }
                    if (ovenHotspotHigh.Clicked)
                    {
                        oven2.Cook(globalVariables.mouseCursor.HeldItem);
                    }
                    // Hovering a plate's add hotspot also marks the plate's main hotspot as
                    // hovered, so the two highlight together.
                    if(plate1HotspotAdd.Hovering)
                    {
                        plate1Hotspot.Hovering = true;
                    }
                    if (plate2HotspotAdd.Hovering)
                    {
                        plate2Hotspot.Hovering = true;
                    }
                    if (plate3HotspotAdd.Hovering)
                    {
                        plate3Hotspot.Hovering = true;
                    }
                    if (plate4HotspotAdd.Hovering)
                    {
                        plate4Hotspot.Hovering = true;
                    }
                    // Customer hover is copied to the bubble sprite and the Customer object. The
                    // Customer is set true or false every frame, while the bubble is only ever set
                    // true here.
                    if(customer1Hotspot.Hovering)
                    {
                        customer1bubble.Hovering = true;
                        customerLeft.Hovering = true;
                    }
                    else
                    {
                        customerLeft.Hovering = false;
                    }
                    if (customer2Hotspot.Hovering)
                    {
                        customer2bubble.Hovering = true;
                        customerMid.Hovering = true;
                    }
                    else
                    {
                        customerMid.Hovering = false;
                    }
                    if (customer3Hotspot.Hovering)
                    {
                        customer3bubble.Hovering = true;
                        customerRight.Hovering = true;
                    }
                    else
                    {
                        customerRight.Hovering = false;
                    }

                    // A click on any of a customer's five sprites resolves that customer's order.
                    if(customer1Hotspot.Clicked || customer1.Clicked || customer1bubble.Clicked || customer1meter.Clicked || customer1meterBg.Clicked)
                    {
                        customerLeft.ResolveOrder();
                    }
                    if(customer2Hotspot.Clicked || customer2.Clicked || customer2bubble.Clicked || customer2meter.Clicked || customer2meterBg.Clicked)
                    {
                        customerMid.ResolveOrder();
                    }
                    if(customer3Hotspot.Clicked || customer3.Clicked || customer3bubble.Clicked || customer3meter.Clicked || customer3meterBg.Clicked)
                    {
                        customerRight.ResolveOrder();
                    }


                    // Clicking a glaze picks it up with a sound if it is not already held.
                    // Clicking it again while holding it empties the hand. Most ingredients below
                    // follow this same toggle.
                    if (blueGlaze.Clicked)
                    {
                        if (IsHolding("blueGlaze") == false)
                        {
                            GetItem("blueGlaze");
                            globalVariables.PlaySound("SFX_Goblet_pick_up_Mara_Lind");
                        }
                        else
                        {
                            ClearHand();
                        }

                    }
                    if (creamGlaze.Clicked)
                    {
                        if (IsHolding("creamGlaze") == false)
                        {
                            GetItem("creamGlaze");
                            globalVariables.PlaySound("SFX_Goblet_pick_up_Mara_Lind");
                        }
                        else
                        {
                            ClearHand();
                        }

                    }
                    if (pinkGlaze.Clicked)
                    {
                        if (IsHolding("pinkGlaze") == false)
                        {
                            GetItem("pinkGlaze");
                            globalVariables.PlaySound("SFX_Goblet_pick_up_Mara_Lind");
                        }
                        else
                        {
                            ClearHand();
                        }

                    }

                    // The glaze brush is hidden while any of the three glazes is held. It
                    // reappears only if the level has at least one glaze; otherwise its visibility
                    // is left untouched.
                    if (globalVariables.mouseCursor.HeldItem != null && (globalVariables.mouseCursor.HeldItem.Name == "blueGlaze" || globalVariables.mouseCursor.HeldItem.Name == "creamGlaze" || globalVariables.mouseCursor.HeldItem.Name == "pinkGlaze"))
                    {
                        glazeBrush.Visible = false;
                    }
                    else
                    {
                        if (CurrentLevel.blueGlaze || CurrentLevel.pinkGlaze || CurrentLevel.creamGlaze)
                        {
                            glazeBrush.Visible = true;
                        }
                    }


                    if (butter.Clicked)
                    {
                        if (IsHolding("butter") == false)
                        {
                            GetItem("butter");
                            globalVariables.PlaySound("SFX_Goblet_pick_up_Mara_Lind");
                        }
                        else
                        {
                            ClearHand();
                        }

                    }
                    if (mapleSyrup.Clicked)
                    {
                        if (IsHolding("mapleSyrup") == false)
                        {
                            GetItem("mapleSyrup");
                            globalVariables.PlaySound("SFX_Goblet_pick_up_Mara_Lind");
                        }
                        else
                        {
                            ClearHand();
                        }

                    }
                    // The syrup sprite is hidden while syrup is held and shown again only when the
                    // level has syrup.
                    if ( IsHolding("mapleSyrup"))
                    {
                        mapleSyrup.Visible = false;
                    }
                    else
                    {
                        if (CurrentLevel.syrup)
                        {
                            mapleSyrup.Visible = true;
                        }
                    }
                    if (chocoSprinkle.Clicked)
                    {
                        if (IsHolding("chocoSprinkle") == false)
                        {
                            GetItem("chocoSprinkle");
                            globalVariables.PlaySound("SFX_Goblet_pick_up_Mara_Lind");
                        }
                        else
                        {
                            ClearHand();
                        }

                    }
                    if (rainbowSprinkle.Clicked)
                    {
                        if (IsHolding("rainbowSprinkle") == false)
                        {
                            GetItem("rainbowSprinkle");
                            globalVariables.PlaySound("SFX_Goblet_pick_up_Mara_Lind");
                        }
                        else
                        {
                            ClearHand();
                        }

                    }
                    if (whippedCream.Clicked)
                    {
                        if (IsHolding("whippedCream") == false)
                        {
                            GetItem("whippedCream");
                            globalVariables.PlaySound("SFX_Goblet_pick_up_Mara_Lind");
                        }
                        else
                        {
                            ClearHand();
                        }

                    }
                    // The whipped cream sprite is hidden while it is held and shown again only
                    // when the level has whipped cream.
                    if (IsHolding("whippedCream"))
                    {
                        whippedCream.Visible = false;
                    }
                    else
                    {
                        if (CurrentLevel.whippedCream)
                        {
                            whippedCream.Visible = true;
                        }
                    }

                    if (jam.Clicked)
                    {
                        if (IsHolding("jam") == false)
                        {
                            GetItem("jam");
                            globalVariables.PlaySound("SFX_Goblet_pick_up_Mara_Lind");
                        }
                        else
                        {
                            ClearHand();
                        }

                    }
                    if (cinnamon.Clicked)
                    {
                        if (IsHolding("cinnamon") == false)
                        {
                            GetItem("cinnamon");
                            globalVariables.PlaySound("SFX_Goblet_pick_up_Mara_Lind");
                        }
                        else
                        {
                            ClearHand();
                        }

                    }
                    // Sugar and strawberries toggle like the others but play no pick-up sound.
                    if (sugar.Clicked)
                    {
                        if (IsHolding("sugar") == false)
                        {
                            GetItem("sugar");
                        }
                        else
                        {
                            ClearHand();
                        }

                    }
                    if (strawberries.Clicked)
                    {
                        // The strawberries sprite hands out an item named "strawberry".
                        if (IsHolding("strawberry") == false)
                        {
                            GetItem("strawberry");
                        }
                        else
                        {
                            ClearHand();
                        }

                    }
                    if (chocolateGanache.Clicked)
                    {
                        if (IsHolding("chocoGanache") == false)
                        {
                            GetItem("chocoGanache");
                            globalVariables.PlaySound("SFX_Goblet_pick_up_Mara_Lind");
                        }
                        else
                        {
                            ClearHand();
                        }

                    }
                    // The ganache sprite is hidden while it is held and shown again only when the
                    // level has ganache.
                    if (IsHolding("chocoGanache"))
                    {
                        chocolateGanache.Visible = false;
                    }
                    else
                    {
                        if (CurrentLevel.chocoGanache)
                        {
                            chocolateGanache.Visible = true;
                        }
                    }

                    // The lemon curd sprite hands out an item named "lemonGanache", and the
                    // visibility check below uses that same name.
                    if (lemonCurd.Clicked)
                    {
                        if (IsHolding("lemonGanache") == false)
                        {
                            GetItem("lemonGanache");
                            globalVariables.PlaySound("SFX_Goblet_pick_up_Mara_Lind");
                        }
                        else
                        {
                            ClearHand();
                        }

                    }
                    if (IsHolding("lemonGanache"))
                    {
                        lemonCurd.Visible = false;
                    }
                    else
                    {
                        if (CurrentLevel.lemonCurd)
                        {
                            lemonCurd.Visible = true;
                        }
                    }
                    // Each plate reacts to clicks on either its main hotspot or its add hotspot.
                    if (plate1Hotspot.Clicked ||plate1HotspotAdd.Clicked)
                    {
                        prepPlate1.ProcessClick();
                    }

                    if (plate2Hotspot.Clicked || plate2HotspotAdd.Clicked)
                    {
                        prepPlate2.ProcessClick();
                    }

                    if (plate3Hotspot.Clicked || plate3HotspotAdd.Clicked)
                    {
                        prepPlate3.ProcessClick();
                    }

                    if (plate4Hotspot.Clicked || plate4HotspotAdd.Clicked)
                    {
                        prepPlate4.ProcessClick();
                    }

                    // Any of the four cutting-board sprites passes the click to the board.
                    if (cuttingBoard.Clicked || cuttingBoardBread.Clicked || cuttingBoardBread2.Clicked || cuttingBreadAnim.Clicked)
                    {
                        board.ProcessClick();
                    }

                    // The knife does not toggle. Clicking it always puts the knife in hand.
                    if (cuttingKnife.Clicked)
                    {
                        GetItem("knife");
                        globalVariables.PlaySound("SFX_Goblet_pick_up_Mara_Lind");
                    }

                    if (IsHolding("knife"))
                    {
                        cuttingKnife.Visible = false;
                    }
                    else
                    {
                        // The knife sprite comes back only when the bread-cutting animation is not
                        // running and the level has a cutting board.
                        if (!cuttingBreadAnim.Animating && CurrentLevel.cuttingBoard)
                        {
                            cuttingKnife.Visible = true;
                        }
                    }

                    // The remaining stations get their click handling every frame, with no click
                    // check here.
                    drinkMachine.ProcessClick();

                    batterBowl.ProcessClick();

                    fryPan1.ProcessClick();
                    fryPan2.ProcessClick();

                    deepFrier1.ProcessClick();
                    deepFrier2.ProcessClick();


                    break;
            }
            // The base handling runs after all of this scene's own handling.
            base.processMouseInput();
        }

        /// <summary>
        /// Process keyboardInput
        /// </summary>
        protected override void processKeyboardInput()
        {
            // Escape is handled only in the Scene and Menu states and is ignored in every other
            // state.
            switch (State)
            {
                case SceneState.Scene:             //Escape Key - Scene
                    if (KeyPressed(Keys.Escape))
                    {
                        showOptions();
                        State = SceneState.Menu;
                    }
                    break;

                case SceneState.Menu:              //Escape Key - Options Menu
                    if (KeyPressed(Keys.Escape))
                    {
                        // In the menu, Escape first closes the help menu if it is open. Otherwise
                        // it saves and returns to play, the same way the OK button does.
                        if (helpMenu.Enabled == true)
                            helpMenu.Disable();
                        else
                        {
                            hideOptions();
                            globalVariables.PlayerProfile.SaveProfile();
                            State = SceneState.Scene;
                        }
                    }
                    break;
            }
            base.processKeyboardInput();
        }

        /// <summary>
        /// The scene's overall phases. This file handles input for Intro, Tutorial, Pregame, Scene,
        /// Menu, Shop and PostGame, and moves the state to ShowUI, Menu and Scene.
        /// </summary>
        private enum SceneState
        {
            Layout,
            Init,
            FadeIn,
            Intro,
            Tutorial,
            Pregame,
            ShowUI,
            Scene,
            Menu,
            Shop,
            HideUI,
            PostGame,
            FadeOut,
            ChangeScene
        };

        /// <summary>
        /// The shop's phases. In this file, shop clicks are handled only while the state is not
        /// Disappear, and a completed purchase sets Disappear.
        /// </summary>
        private enum ShopState
        {
            Init,
            Appear,
            Shop,
            Disappear,
            Disabled
        }

        /// <summary>
        /// Phases of the boost display, listed in the order Appear, Pulse, Disappear, Hidden.
        /// </summary>
        private enum BoostState
        {
            Appear,
            Pulse,
            Disappear,
            Hidden
        }

        /// <summary>
        /// Phases of the hurry display, with the same four steps as BoostState.
        /// </summary>
        private enum HurryState
        {
            Appear,
            Pulse,
            Disappear,
            Hidden
        }

        /// <summary>
        /// Phases of the banner, starting from Hidden.
        /// </summary>
        private enum BannerState
        {
            Hidden,
            Appear,
            Middle,
            Disappear
        };

        /// <summary>
        /// This enum is public, unlike the other state enums here, which are private.
        /// </summary>
        public enum FayExpression
        {
            Sad,
            Neutral,
            Happy
        };

        /// <summary>
        /// Steps of the blink cycle; EyeOpening has two separate steps.
        /// </summary>
        private enum BlinkState
        {
            Waiting,
            EyeClosing,
            EyeOpening,
            EyeOpening2
        };
    }
}
