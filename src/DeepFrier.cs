/*
 * Runs a frying pot that turns cone or donut dough into a cooked cone or donut and serves the
 * result. Dough arrives either from the player's hand, which starts cooking at once, or through
 * FlyCook, which animates the dough sprite into the pot in Update before cooking starts. While
 * cooking, Update keeps the burner flame faded in. When the cooking animation stops, it raises
 * Ready, stores the cooked item and fades the flame out. The cooked item can then be picked up by
 * left click, or sent by right click to the matching customer with the least patience.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ABakingSuccess {
    public class DeepFrier {
        Sprite pot;
        Sprite coneFryAnim;
        Sprite donutFryAnim;
        Sprite burnerFlame;

        Sprite flyInSprite;

        Item flyCookItem;
        Item frierItem;

        /// <summary>
        /// Base duration of one cooking animation; cookingSpeedMs holds the scaled value that is
        /// actually applied.
        /// </summary>
        int defaultCookingSpeedMs = 3000;
        int cookingSpeedMs = 3000;
        /// <summary>
        /// Scales the base duration: a value of 0.5 gives 1500 ms and 2 gives 6000 ms. The new
        /// value takes effect the next time an animation starts, since each start reassigns
        /// AnimationDuration.
        /// </summary>
        public float CookingSpeed { set {
                cookingSpeedMs = (int)(defaultCookingSpeedMs * value);
            }
        }

        Global globalVariables;
        BakeryScene Bakery;

        public DeepFrier(Global globalVariables, BakeryScene Bakery) {
            this.globalVariables = globalVariables;
            this.Bakery = Bakery;
            frierItem = null;
            State = FrierState.Empty;
        }

        /// <summary>
        /// Empty and Ready accept clicks; FlyIn and the two cooking states only advance through
        /// Update.
        /// </summary>
        enum FrierState {
            Empty,
            FlyIn,
            CookingCone,
            CookingDonut,
            Ready
        }

        public bool IsEmpty {
            get {
                if (State == FrierState.Empty) {
                    return true;
                } else {
                    return false;
                }
            }
        }

        public bool CanClick {
            get {
                if (State == FrierState.Empty || State == FrierState.Ready) {
                    return true;
                } else {
                    return false;
                }
            }
        }

        FrierState State;

        /// <summary>
        /// Raised once per batch, when a cooking animation finishes, before the cooked item is
        /// stored.
        /// </summary>
        public event EventHandler Ready;

        public void bindSprites(Sprite pot, Sprite coneFryAnim, Sprite donutFryAnim, Sprite burnerFlame) {
            this.pot = pot;
            this.coneFryAnim = coneFryAnim;
            this.coneFryAnim.AnimationDuration = new TimeSpan(0, 0, 0, 0, cookingSpeedMs);
            this.donutFryAnim = donutFryAnim;
            this.donutFryAnim.AnimationDuration = new TimeSpan(0, 0, 0, 0, cookingSpeedMs);

            this.burnerFlame = burnerFlame;
        }

        void onReady() {
            if (Ready != null) {
                Ready(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Ignored unless the pot is empty. The dough is kept in flyCookItem until the flying
        /// sprite arrives, and Draw renders the sprite in the meantime.
        /// </summary>
        public void FlyCook(Item cookItem, Vector2 StartPos) {
            if (IsEmpty) {
                flyCookItem = cookItem;
                flyInSprite = new Sprite(globalVariables);
                flyInSprite.Image = cookItem.Image;
                flyInSprite.Position = StartPos;
                flyInSprite.Z = 0.2f;
                State = FrierState.FlyIn; 
                globalVariables.PlaySound("SFX_BS_Woosh_9_Sam_Rowley");
            }
        }

        /// <summary>
        /// Starts cooking cone or donut dough once the flying sprite has landed, the same way a
        /// hand drop does; flyCookItem is cleared because the dough now lives in the animation.
        /// </summary>
        void placeFlyCooking() {
            if (flyCookItem.Name == "coneDough") {
                flyCookItem = null;
                coneFryAnim.Visible = true;
                coneFryAnim.AnimationDuration = new TimeSpan(0, 0, 0, 0, cookingSpeedMs);
                coneFryAnim.Animating = true;
                State = FrierState.CookingCone;
                globalVariables.PlaySound("SFX_BS_boiling_pot");
            } else if (flyCookItem.Name == "donutDough") {
                flyCookItem = null;
                donutFryAnim.Visible = true;
                donutFryAnim.AnimationDuration = new TimeSpan(0, 0, 0, 0, cookingSpeedMs);
                donutFryAnim.Animating = true;
                State = FrierState.CookingDonut;
                globalVariables.PlaySound("SFX_BS_boiling_pot");
            }
        }

        /// <summary>
        /// Serving needs a cooked item. The candidates are the three customers who can be served
        /// and who ordered an item with the same name.
        /// </summary>
        public void ProcessRightClick() {
            if (pot.RightClicked && frierItem != null) {
                List<Customer> CanServe = new List<Customer>();
                if (Bakery.customerLeft.CanServe && Bakery.customerLeft.OrderItem.Name == frierItem.Name) {
                    CanServe.Add(Bakery.customerLeft);
                }
                if (Bakery.customerMid.CanServe && Bakery.customerMid.OrderItem.Name == frierItem.Name) {
                    CanServe.Add(Bakery.customerMid);
                }
                if (Bakery.customerRight.CanServe && Bakery.customerRight.OrderItem.Name == frierItem.Name) {
                    CanServe.Add(Bakery.customerRight);
                }

                // Picks the lowest Patience. The strict comparison keeps the earlier candidate on
                // ties, so left beats mid and mid beats right: with patience 5, 3 and 3, the mid
                // customer is served.
                if (CanServe.Count > 0) {
                    int servedIndex = 0;
                    for (int a1 = 0; a1 < CanServe.Count; a1++) {
                        if (CanServe[a1].Patience < CanServe[servedIndex].Patience) {
                            servedIndex = a1;
                        }
                    }

                    // The item flies from the pot's centre, offset by half the item size; the pot
                    // returns to empty only if someone was served.
                    CanServe[servedIndex].FlyServe(frierItem, pot.Position + new Vector2(pot.Width / 2 - frierItem.Image.Width / 2, pot.Height / 2 - frierItem.Image.Height / 2));

                    frierItem = null;

                    coneFryAnim.Visible = false;
                    donutFryAnim.Visible = false;
                    State = FrierState.Empty;
                }                
            }
        }

        public void ProcessClick() {            
            if (State == FrierState.Empty) {
                if (pot.Clicked || coneFryAnim.Clicked || donutFryAnim.Clicked) {
                    if (IsHolding("coneDough")) {
                        ClearHand();

                        coneFryAnim.Visible = true;
                        coneFryAnim.AnimationDuration = new TimeSpan(0, 0, 0, 0, cookingSpeedMs);
                        coneFryAnim.Animating = true;
                        State = FrierState.CookingCone;
                        globalVariables.PlaySound("SFX_BS_boiling_pot");
                    } else if (IsHolding("donutDough")) {
                        ClearHand();

                        donutFryAnim.Visible = true;
                        donutFryAnim.AnimationDuration = new TimeSpan(0, 0, 0, 0, cookingSpeedMs);
                        donutFryAnim.Animating = true;
                        State = FrierState.CookingDonut;
                        globalVariables.PlaySound("SFX_BS_boiling_pot");
                    }
                }                
            } else if (State == FrierState.Ready) {
                if (pot.Clicked || coneFryAnim.Clicked || donutFryAnim.Clicked) {
                    if (IsHolding("coneDough")) {
                        ClearHand();
                        GetItem();
                        coneFryAnim.Visible = true;
                        coneFryAnim.AnimationDuration = new TimeSpan(0, 0, 0, 0, cookingSpeedMs);
                        coneFryAnim.Animating = true;
                        State = FrierState.CookingCone;
                        globalVariables.PlaySound("SFX_BS_boiling_pot");
                    } else if (IsHolding("donutDough")) {
                        ClearHand();
                        GetItem();
                        coneFryAnim.Visible = false;
                        donutFryAnim.Visible = true;
                        donutFryAnim.AnimationDuration = new TimeSpan(0, 0, 0, 0, cookingSpeedMs);
                        donutFryAnim.Animating = true;
                        State = FrierState.CookingDonut;
                        globalVariables.PlaySound("SFX_BS_boiling_pot");
                    } else if (!IsHolding()) {
                        GetItem();

                        coneFryAnim.Visible = false;
                        donutFryAnim.Visible = false;
                        State = FrierState.Empty;
                        globalVariables.PlaySound("SFX_Goblet_pick_up_Mara_Lind");
                    }
                }
            }
        }

        public void Update(GameTime gameTime) {
            switch (State) {
                case FrierState.FlyIn:
                    // The target centres the sprite horizontally and puts its bottom edge at the
                    // pot's mid-height: for a pot height of 120 and a sprite height of 40, the y
                    // offset is 20.
                    Vector2 FlyIn = pot.Position + new Vector2(pot.Width/2 - flyInSprite.Width/2, pot.Height/2 - flyInSprite.Height);
                    // Arrival is detected only by exact equality with the target position.
                    if (flyInSprite.Position == FlyIn) {
                        flyInSprite = null;
                        placeFlyCooking();
                    } else {
                        flyInSprite.MoveToward(FlyIn, gameTime, 2500);
                        flyInSprite.Update(gameTime);
                    }
                    break;
                case FrierState.CookingCone:
                    // The flame is optional. It is faded in whenever it is faded out or hidden, so
                    // a flame left off by an earlier batch comes back.
                    if (burnerFlame != null) {
                        if (burnerFlame.IsFadedOut || !burnerFlame.Visible) {
                            burnerFlame.FadeIn(300);
                        }
                    }
                    // The finished animation ends cooking. The stored item is the shared cone
                    // entry, and leaving the cooking state keeps this branch from running again.
                    if (!coneFryAnim.Animating) {
                        onReady();
                        frierItem = globalVariables.Items["cone"];
                        State = FrierState.Ready;
                        if (burnerFlame != null && (burnerFlame.IsFadedIn || burnerFlame.Visible)) {
                            burnerFlame.FadeOut(300);
                        }
                    }
                    break;
                case FrierState.CookingDonut:
                    if (burnerFlame != null) {
                        if (burnerFlame.IsFadedOut || !burnerFlame.Visible) {
                            burnerFlame.FadeIn(300);
                        }
                    }
                    if (!donutFryAnim.Animating) {
                        onReady();
                        frierItem = globalVariables.Items["donut"];
                        State = FrierState.Ready;
                        if (burnerFlame != null && (burnerFlame.IsFadedIn || burnerFlame.Visible)) {
                            burnerFlame.FadeOut(300);
                        }
                    }
                    break;
            }
        }

        public void Draw(SpriteBatch spriteBatch) {
            if (flyInSprite != null) {
                flyInSprite.Draw(spriteBatch);
            }
        }

        public void Reset() {
        }

        bool IsHolding(string itemName) {
            if (globalVariables.mouseCursor.HeldItem != null && globalVariables.mouseCursor.HeldItem.Name == itemName) {
                return true;
            } else {
                return false;
            }
        }

        bool IsHolding() {
            if (globalVariables.mouseCursor.HeldItem != null) {
                return true;
            } else {
                return false;
            }
        }

        /// <summary>
        /// Gives the hand the shared item with the cooked item's name, empties the pot's slot and
        /// plays the pick-up sound; it does nothing when the pot holds nothing.
        /// </summary>
        void GetItem() {
            if (frierItem != null) {
                globalVariables.mouseCursor.HeldItem = globalVariables.Items[frierItem.Name];
                frierItem = null;
                globalVariables.PlaySound("SFX_Goblet_pick_up_Mara_Lind");
            }
        }

        void GetItem(string itemName) {
            globalVariables.mouseCursor.HeldItem = globalVariables.Items[itemName];
        }

        void ClearHand() {
            globalVariables.mouseCursor.ClearHeldItem();
        }
    }
}
