/*
 * Runs one stove pan through a private cooking state machine driven by clicks, a fly-in placement
 * and per-frame polling. Butter dropped on an empty pan melts. French toast or pancake dough,
 * placed by clicking while holding it or through FlyCook, then cooks for a time set by
 * CookingSpeed, after which the pan holds the finished item and raises Ready. The item leaves into
 * the mouse cursor on a left click with an empty hand, or goes by right click to the matching
 * customer with the least patience. bindSprites must run before ProcessClick, ProcessRightClick or
 * Update, since all three read the bound sprites; the held item and the item library are shared
 * through Global.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace ABakingSuccess
{
    public class FryingPan
    {
        #region Declarations
        /// <summary>
        /// All are set by bindSprites except flyInSprite, which FlyCook creates and Update discards
        /// when it lands; flyCookItem records what the flying sprite carries.
        /// </summary>
        Sprite fryingPan, butterMeltAnim, flyInSprite;
        Item flyCookItem;

        Sprite pancakeAnim, frenchToastRaw, frenchToast;

        /// <summary>
        /// Base cook length; cookingTimeMs is the value actually used, and it is always rescaled
        /// from this base rather than from its own previous value.
        /// </summary>
        int defaultCookingTimeMs = 3000;
        int cookingTimeMs = 3000;

        /// <summary>
        /// Raised each time a cook finishes, before panItem is filled and before State becomes
        /// Ready, so HasFood is still false inside a handler.
        /// </summary>
        public event EventHandler Ready;

        public float CookingSpeed 
        {
            // For example, a speed of 0.5 gives 1500 ms and 1.25 gives 3750 ms; the cast
            // truncates, and the new value only affects cooks started after it is set.
            set { cookingTimeMs = (int)(defaultCookingTimeMs * value); }
        }

        /// <summary>
        /// Defines the condition in which the pan will proceed with cooking
        /// </summary>
        public bool CanCook
        {
            get 
            {
                // Only the melted-butter state accepts food, and this is the gate FlyCook checks.
                if (State == PanState.Butter)
                    return true;
                return false;
            }
        }

        public bool CanClick
        {
            get 
            {
                // These are the only states with a case in ProcessClick, so a click while butter
                // melts, food flies in or food cooks does nothing.
                if (State == PanState.Empty ||
                    State == PanState.Butter ||
                    State == PanState.Ready)
                    return true;

                return false;
            }
        }

        public bool HasFood
        {
            get 
            {
                // panItem is set only in Update on entering Ready and cleared when the item is
                // taken, so the two conditions normally agree.
                if (State == PanState.Ready && panItem != null)
                    return true;
                return false;
            }
        }

        /// <summary>
        /// FlyIn covers the time between FlyCook and placement; ButterMelt and the two cook states
        /// end on their own in Update, while Empty, Butter and Ready wait for a click or FlyCook.
        /// </summary>
        private enum PanState
        {
            Empty,
            FlyIn,
            ButterMelt,
            Butter,
            CookFrenchToast,
            CookPancake,
            Ready,
        }

        private PanState State;

        Item panItem;
        Global globalVariables;
        BakeryScene Bakery;
        #endregion

        #region Initialization and Setup

        /// <summary>
        /// Sprites are not set here; bindSprites must follow before the pan is used.
        /// </summary>
        public FryingPan(Global globalVariables, BakeryScene Bakery)
        {
            this.globalVariables = globalVariables;
            this.Bakery = Bakery;

            panItem = null;
            State = PanState.Empty;
        }

        public void bindSprites(Sprite fryingPan, Sprite butterMeltAnim, Sprite pancakeAnim, Sprite frenchToastRaw, Sprite frenchToast)
        {
            this.fryingPan = fryingPan;
            this.butterMeltAnim = butterMeltAnim;
            this.pancakeAnim = pancakeAnim;
            // Set once here, so every pancake cook uses cross-faded animation frames.
            this.pancakeAnim.CrossFadeAnimationFrames = true;

            this.frenchToastRaw = frenchToastRaw;
            this.frenchToast = frenchToast;
        }

        private void onReady()
        {
            // Invokes subscribers with this pan as sender; with no subscribers nothing is raised.
            if (Ready != null)
                Ready(this, EventArgs.Empty);
        }

        #endregion

        #region Core Methods
        /// <summary>
        /// Outside Butter the call does nothing; otherwise only the item is remembered and its
        /// image launched from StartPos, and the cook itself starts in placeFlyCooking when the
        /// sprite lands.
        /// </summary>
        public void FlyCook(Item cookItem, Vector2 StartPos)
        {
            if (CanCook)
            {
                flyCookItem = cookItem;

                flyInSprite = new Sprite(globalVariables);
                flyInSprite.Image = cookItem.Image;
                flyInSprite.Position = StartPos;
                flyInSprite.Z = 0.2f;
                State = PanState.FlyIn;
                // Play fly in  
                globalVariables.PlaySound("SFX_BS_Woosh_9_Sam_Rowley");
            }
        }

        /// <summary>
        /// Mirrors the Butter case of ProcessClick for the two cookable items, so a flown-in item
        /// and a clicked-in one start the same cook with the same duration.
        /// </summary>
        private void placeFlyCooking()
        {
            if (flyCookItem.Name == "pancakeDough")
            {
                butterMeltAnim.Visible = false;
                pancakeAnim.Visible = true;
                pancakeAnim.AnimationDuration = new TimeSpan(0, 0, 0, 0, cookingTimeMs);
                pancakeAnim.Animating = true;
                State = PanState.CookPancake;

                globalVariables.PlaySound("SFX_BS_sizzling_pan");
            }

            if (flyCookItem.Name == "rawFrenchToast")
            {
                butterMeltAnim.Visible = false;
                frenchToastRaw.Visible = true;
                frenchToast.Visible = true;
                frenchToastRaw.FadeOut(cookingTimeMs);
                State = PanState.CookFrenchToast;

                globalVariables.PlaySound("SFX_BS_sizzling_pan");
            }
        }

        public void ProcessRightClick()
        {
            // panItem stands in for a Ready check here, since it is non-null only while cooked
            // food sits in the pan.
            if (fryingPan.RightClicked && panItem != null)
            {
                List<Customer> serveableCustomers = new List<Customer>();

                // Customers are gathered left, mid, right, each only if it can be served and its
                // order's Name matches the pan's item.
                if (Bakery.customerLeft.CanServe &&
                    Bakery.customerLeft.OrderItem.Name == panItem.Name)
                {
                    serveableCustomers.Add(Bakery.customerLeft);
                }

                if (Bakery.customerMid.CanServe &&
                    Bakery.customerMid.OrderItem.Name == panItem.Name)
                {
                    serveableCustomers.Add(Bakery.customerMid);
                }

                if (Bakery.customerRight.CanServe &&
                    Bakery.customerRight.OrderItem.Name == panItem.Name)
                {
                    serveableCustomers.Add(Bakery.customerRight);
                }

                if (serveableCustomers.Count > 0) // If there is a valid customer
                {
                    int customerWhoWantsMost = 0;

                    //We want the customer that has the least amount of patience
                    for (int i = 0; i < serveableCustomers.Count; i++)
                    {
                        // Strict less-than keeps the earliest customer on ties: with patience left
                        // 5, mid 3 and right 3, mid is picked.
                        if (serveableCustomers[i].Patience < serveableCustomers[customerWhoWantsMost].Patience)
                            customerWhoWantsMost = i;
                    }

                    // Offsets the pan's position so the item image is centred on the pan; a
                    // 200-wide pan and an 80-wide image give an x offset of 100 - 40 = 60.
                    Vector2 CenterCut = fryingPan.Position +
                                new Vector2(fryingPan.Width / 2 - panItem.Image.Width / 2,
                                            fryingPan.Height / 2 - panItem.Image.Height / 2);

                    //then fly cook to customer
                    serveableCustomers[customerWhoWantsMost].FlyServe(panItem, CenterCut);
                    // The pan empties as soon as the item is handed to FlyServe.
                    panItem = null;
                    frenchToast.Visible = false;
                    pancakeAnim.Visible = false;
                    State = PanState.Empty;
                }

            }
        }

        public void ProcessClick()
        {
            switch (State)
            {
                case PanState.Empty:

                    // A click on any of the five pan sprites counts as a click on the pan; the
                    // held butter is consumed.
                    if ((fryingPan.Clicked ||
                        butterMeltAnim.Clicked ||
                        pancakeAnim.Clicked ||
                        frenchToastRaw.Clicked ||
                        frenchToast.Clicked) &&
                        IsHolding("butter"))
                    {
                        ClearHand();
                        butterMeltAnim.Visible = true;
                        butterMeltAnim.Animating = true;

                        State = PanState.ButterMelt;
                        //PlayButter Sound
                        globalVariables.PlaySound("SFX_BS_sizzling_butter");
                    }
                    break;

                case PanState.Butter:

                    // The two item checks are separate ifs, but the first clears the hand, so at
                    // most one runs per click; holding anything else does nothing.
                    if (fryingPan.Clicked || butterMeltAnim.Clicked || pancakeAnim.Clicked || frenchToastRaw.Clicked || frenchToast.Clicked)
                    {

                        //Check if french toast 
                        if (IsHolding("rawFrenchToast"))
                        {
                            ClearHand();
                            butterMeltAnim.Visible = false;
                            frenchToastRaw.Visible = true;
                            frenchToast.Visible = true;
                            frenchToastRaw.FadeOut(cookingTimeMs);
                            State = PanState.CookFrenchToast;

                            globalVariables.PlaySound("SFX_BS_sizzling_pan");
                        }

                        if (IsHolding("pancakeDough"))
                        {
                            ClearHand();
                            butterMeltAnim.Visible = false;
                            pancakeAnim.Visible = true;
                            pancakeAnim.AnimationDuration = new TimeSpan(0, 0, 0, 0, cookingTimeMs);
                            pancakeAnim.Animating = true;
                            State = PanState.CookPancake;

                            globalVariables.PlaySound("SFX_BS_sizzling_pan");
                        }
                    }

                    break;

                case PanState.Ready:

                    if (fryingPan.Clicked || butterMeltAnim.Clicked || pancakeAnim.Clicked || frenchToastRaw.Clicked || frenchToast.Clicked)
                    {
                        // Picking up requires an empty hand, so GetItem never replaces an item
                        // already held.
                        if (!IsHolding() && panItem != null)
                        {
                            frenchToast.Visible = false;
                            pancakeAnim.Visible = false;
                            GetItem();
                            State = PanState.Empty;
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Polled every frame; each timed state ends when a flag on the animating or fading sprite
        /// changes, not by counting time here.
        /// </summary>
        public void Update(GameTime gameTime)
        {
            switch (State)
            {
                case PanState.Empty:
                    break;

                case PanState.FlyIn:
                    Vector2 CenterCut = fryingPan.Position +
                                new Vector2(fryingPan.Width / 2 - flyInSprite.Width / 2,
                                            fryingPan.Height / 2 - flyInSprite.Height / 2);

                    // The pan leaves FlyIn only when Position equals CenterCut exactly, so
                    // MoveToward at speed 2500 has to finish on the target point; CenterCut is
                    // recomputed each frame from the pan's current position.
                    if (flyInSprite.Position == CenterCut)
                    {
                        flyInSprite = null;
                        placeFlyCooking();
                    }
                    else
                    {
                        flyInSprite.MoveToward(CenterCut, gameTime, 2500);
                        flyInSprite.Update(gameTime);
                    }
                   
                    break;

                case PanState.ButterMelt:
                    // The butter becomes usable only once the melt animation stops on its own.
                    if (!butterMeltAnim.Animating)
                    {
                        State = PanState.Butter;
                    }
                    break;

                case PanState.CookFrenchToast:
                    // Both toast sprites became visible when cooking started and only the raw one
                    // fades, so the fade-out over cookingTimeMs is the cook, and its end marks it
                    // done.
                    if (frenchToastRaw.IsFadedOut)
                    {
                        onReady();
                        // The finished item is looked up by name in the global Items library
                        // rather than derived from what went in.
                        panItem = globalVariables.Items["frenchToast"];
                        State = PanState.Ready;
                    }
                    break;

                case PanState.CookPancake:
                    if (!pancakeAnim.Animating)
                    {
                        onReady();
                        panItem = globalVariables.Items["pancake"];
                        State = PanState.Ready;
                    }
                    break;
            }
        }

        public void Draw(SpriteBatch spriteBatch)
        {
            // Only the fly-in sprite is drawn here, since it is the one sprite this class creates;
            // it is null outside FlyIn.
            if (flyInSprite != null)
                flyInSprite.Draw(spriteBatch);
        }
        #endregion

        #region Helper Methods
        public void Reset()
        {
        }

        private bool IsHolding(string itemName)
        {
            if (globalVariables.mouseCursor.HeldItem != null &&
                globalVariables.mouseCursor.HeldItem.Name == itemName)
                return true;

            return false;
        }

        private bool IsHolding()
        {
            if (globalVariables.mouseCursor.HeldItem != null)
                return true;

            return false;
        }

        private void GetItem()
        {
            if (panItem != null)
            {
                // The cursor receives the library entry fetched by name, then the pan is emptied
                // and the pick-up sound plays; with nothing in the pan the call does nothing.
                globalVariables.mouseCursor.HeldItem = globalVariables.Items[panItem.Name];
                panItem = null;
                globalVariables.PlaySound("SFX_Goblet_pick_up_Mara_Lind");
            }
        }

        private void GetItem(string itemName)
        {
            globalVariables.mouseCursor.HeldItem = globalVariables.Items[itemName];
        }

        private void ClearHand()
        {
            // Called whenever an ingredient goes into the pan, so the held ingredient is used up.
            globalVariables.mouseCursor.ClearHeldItem();
        }
        #endregion
    }
}
