/*
 * Runs three drink stations (coffee, cocoa and tea), each a small state machine driven by two
 * flags: idle, brewing while its animation plays, and ready. A left click on an idle station with
 * an empty hand starts brewing. Update notices that the animation has stopped and marks the drink
 * ready. Another left click then picks the drink up into the mouse cursor's hand, while a right
 * click sends it straight to a waiting customer. bindSprites must be called before any click or
 * update method, since all of them read the bound sprites; held items, the item table and sound
 * playback come from the shared Global object.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ABakingSuccess
{
    /// <summary>
    /// Handles all of the machines in the core of the bakery that make cocoa, coffee and tea.
    /// </summary>
    public class DrinkMachine
    {
        /// <summary>
        /// Animations played while each drink brews; their Animating flag is what Update watches to
        /// finish brewing.
        /// </summary>
        Sprite coffeeAnim;
        Sprite cocoaAnim;
        Sprite teaAnim;

        /// <summary>
        /// Clickable areas for each station; their Clicked and RightClicked flags drive
        /// ProcessClick and ProcessRightClick, and their position and size place a served drink.
        /// </summary>
        Sprite coffeeHotspot;
        Sprite cocoaHotspot;
        Sprite teaHotspot;

        /// <summary>
        /// Raised from Update when a coffee finishes brewing; the cocoa and tea stations raise no
        /// event.
        /// </summary>
        public event EventHandler CoffeeReady;
        private void onCoffeeReady()
        {
            if (CoffeeReady != null)
            {
                CoffeeReady(this, EventArgs.Empty);
            }
        }

        BakeryScene Bakery;

        /// <summary>
        /// True whenever the coffee animation is not running, regardless of whether a cup is ready.
        /// </summary>
        public bool CanClickCoffee
        {
            get
            {
                return coffeeAnim.Animating ? false : true;
            }
        }

        /// <summary>
        /// This class never sets both flags at once: makingCoffee lasts from the brew click until
        /// Update sees the animation stop, then coffeeReady takes over until the cup is picked up
        /// or served.
        /// </summary>
        bool coffeeReady;
        bool makingCoffee;

        /// <summary>
        /// Taken together, the two tests return true whenever no cocoa is brewing, ready or not,
        /// and false only while it brews.
        /// </summary>
        public bool CanClickCocoa
        {
            get
            {
                if (cocoaReady && !makingCocoa) return true;
                if (!cocoaReady && !makingCocoa) return true;
                return false;
            }
        }

        bool cocoaReady;
        bool makingCocoa;

        /// <summary>
        /// Same result as CanClickCocoa: false only while tea is brewing.
        /// </summary>
        public bool CanClickTea
        {
            get
            {
                if (teaReady && !makingTea) return true;
                if (!teaReady && !makingTea) return true;
                return false;
            }
        }

        bool teaReady;
        bool makingTea;

        /// <summary>
        /// Shared game state holding the item table, the cursor's held item and sound playback.
        /// </summary>
        Global globalVariables;

        /// <summary>
        /// Creates a drink machine
        /// </summary>
        public DrinkMachine(Global globalVariables, BakeryScene Bakery)
        {
            this.globalVariables = globalVariables;
            this.Bakery = Bakery;
        }

        /// <summary>
        /// Sets the different sprites required for the machine to work.
        /// </summary>
        public void bindSprites(Sprite coffeeAnim, Sprite cocoaAnim, Sprite teaAnim, Sprite coffeeHotspot, Sprite cocoaHotspot, Sprite teaHotspot)
        {
            this.coffeeAnim = coffeeAnim;
            this.cocoaAnim = cocoaAnim;
            this.teaAnim = teaAnim;

            this.coffeeHotspot = coffeeHotspot;
            this.cocoaHotspot = cocoaHotspot;
            this.teaHotspot = teaHotspot;
        }

        /// <summary>
        /// Serves a ready drink directly, without the player carrying it, to a customer who can be
        /// served and whose order has the drink's name. If no customer matches, the drink stays
        /// ready and nothing changes. Holding any item blocks this path entirely.
        /// </summary>
        public void ProcessRightClick()
        {
            if (coffeeHotspot.RightClicked && coffeeReady && !IsHolding())
            {
                Item i = globalVariables.Items["coffee"];

                // Only the three fixed customer slots are checked, in left, mid, right order.
                List<Customer> potentialCustomers = new List<Customer>();
                if(Bakery.customerLeft.CanServe == true && Bakery.customerLeft.OrderItem.Name == i.Name) potentialCustomers.Add(Bakery.customerLeft);
                if (Bakery.customerMid.CanServe == true && Bakery.customerMid.OrderItem.Name == i.Name) potentialCustomers.Add(Bakery.customerMid);
                if (Bakery.customerRight.CanServe == true && Bakery.customerRight.OrderItem.Name == i.Name) potentialCustomers.Add(Bakery.customerRight);

                if (potentialCustomers.Count > 0)
                {
                    // Picks the lowest Patience; the strict less-than keeps the earlier slot on
                    // ties, so patience 5, 3, 3 for left, mid, right picks mid at index 1.
                    int chosedCustomer = 0;
                    for (int x = 0; x < potentialCustomers.Count; x++)
                    {
                        if (potentialCustomers[x].Patience < potentialCustomers[chosedCustomer].Patience)
                        {
                            chosedCustomer = x;
                        }
                    }

                    // The drink starts flying from the hotspot's centre: half the hotspot size
                    // minus half the image size, so a 64-wide hotspot and a 32-wide image give an
                    // x offset of 16 from its left edge.
                    potentialCustomers[chosedCustomer].FlyServe(i, (coffeeHotspot.Position + new Vector2((coffeeHotspot.Width / 2) - (i.Image.Width / 2), (coffeeHotspot.Height / 2) - (i.Image.Height / 2))));
                    // Emptying the machine: the animation returns to its start and the ready flag
                    // is dropped, putting the station back to idle.
                    coffeeAnim.ResetAnimation();
                    coffeeReady = false;
                }
            }
            // Cocoa and tea repeat the coffee steps with their own item, hotspot and animation;
            // the three checks are independent, so several stations could serve in one call.
            if (cocoaHotspot.RightClicked && cocoaReady && !IsHolding())
            {
                Item i = globalVariables.Items["cocoa"];

                List<Customer> potentialCustomers = new List<Customer>();
                if (Bakery.customerLeft.CanServe == true && Bakery.customerLeft.OrderItem.Name == i.Name) potentialCustomers.Add(Bakery.customerLeft);
                if (Bakery.customerMid.CanServe == true && Bakery.customerMid.OrderItem.Name == i.Name) potentialCustomers.Add(Bakery.customerMid);
                if (Bakery.customerRight.CanServe == true && Bakery.customerRight.OrderItem.Name == i.Name) potentialCustomers.Add(Bakery.customerRight);

                if (potentialCustomers.Count > 0)
                {
                    int chosedCustomer = 0;
                    for (int x = 0; x < potentialCustomers.Count; x++)
                    {
                        if (potentialCustomers[x].Patience < potentialCustomers[chosedCustomer].Patience)
                        {
                            chosedCustomer = x;
                        }
                    }

                    potentialCustomers[chosedCustomer].FlyServe(i, (cocoaHotspot.Position + new Vector2((cocoaHotspot.Width / 2) - (i.Image.Width / 2), (cocoaHotspot.Height / 2) - (i.Image.Height / 2))));
                    cocoaAnim.ResetAnimation();
                    cocoaReady = false;
                }
            }
            if (teaHotspot.RightClicked && teaReady && !IsHolding())
            {
                Item i = globalVariables.Items["tea"];

                List<Customer> potentialCustomers = new List<Customer>();
                if (Bakery.customerLeft.CanServe == true && Bakery.customerLeft.OrderItem.Name == i.Name) potentialCustomers.Add(Bakery.customerLeft);
                if (Bakery.customerMid.CanServe == true && Bakery.customerMid.OrderItem.Name == i.Name) potentialCustomers.Add(Bakery.customerMid);
                if (Bakery.customerRight.CanServe == true && Bakery.customerRight.OrderItem.Name == i.Name) potentialCustomers.Add(Bakery.customerRight);

                if (potentialCustomers.Count > 0)
                {
                    int chosedCustomer = 0;
                    for (int x = 0; x < potentialCustomers.Count; x++)
                    {
                        if (potentialCustomers[x].Patience < potentialCustomers[chosedCustomer].Patience)
                        {
                            chosedCustomer = x;
                        }
                    }

                    potentialCustomers[chosedCustomer].FlyServe(i, (teaHotspot.Position + new Vector2((teaHotspot.Width / 2) - (i.Image.Width / 2), (teaHotspot.Height / 2) - (i.Image.Height / 2))));
                    teaAnim.ResetAnimation();
                    teaReady = false;
                }
            }
        }

        /// <summary>
        /// handles user clicking stuff.
        /// </summary>
        public void ProcessClick()
        {
            if (coffeeHotspot.Clicked)
            {
                if (!IsHolding())
                {
                    // Brewing starts only from idle; a click while brewing matches neither branch.
                    if (!coffeeReady && !makingCoffee)
                    {
                        makingCoffee = true;
                        coffeeAnim.Animating = true;
                        globalVariables.PlaySound("SFX_BS_button-28_Soundjay");
                        globalVariables.PlaySound("SFX_BS_pour_drink");
                    }
                    else if (coffeeReady)
                    {
                        // Picking up resets the animation and hands the cursor the coffee entry
                        // from the shared item table.
                        coffeeAnim.ResetAnimation();
                        GetItem("coffee");
                        globalVariables.PlaySound("SFX_Goblet_pick_up_Mara_Lind");
                        coffeeReady = false;
                    }
                }
                else if (IsHolding("coffee"))
                {
                    if (!coffeeReady && !makingCoffee)
                    {
                        // Returning a held coffee skips brewing: the animation jumps to its last
                        // frame so it shows a full cup, and the station becomes ready at once.
                        coffeeAnim.SetAnimationFrame(coffeeAnim.GetNumberOfFrames() - 1);
                        coffeeReady = true;
                        ClearHand();
                    }
                }
            }
            if (cocoaHotspot.Clicked)
            {
                if (!IsHolding())
                {
                    if (!cocoaReady && !makingCocoa)
                    {
                        makingCocoa = true;
                        cocoaAnim.Animating = true;
                        globalVariables.PlaySound("SFX_BS_button-28_Soundjay");
                        globalVariables.PlaySound("SFX_BS_pour_drink");
                    }
                    else if (cocoaReady)
                    {
                        cocoaAnim.ResetAnimation();
                        GetItem("cocoa");
                        cocoaReady = false;
                        globalVariables.PlaySound("SFX_Goblet_pick_up_Mara_Lind");
                    }
                }
                else if (IsHolding("cocoa"))
                {
                    if (!cocoaReady && !makingCocoa)
                    {
                        cocoaAnim.SetAnimationFrame(cocoaAnim.GetNumberOfFrames() - 1);
                        cocoaReady = true;
                        ClearHand();
                    }
                }
            }
            // Tea follows the same pattern as coffee and cocoa.
            if (teaHotspot.Clicked)
            {
                if (!IsHolding())
                {
                    if (!teaReady && !makingTea)
                    {
                        makingTea = true;
                        teaAnim.Animating = true;
                        globalVariables.PlaySound("SFX_BS_button-28_Soundjay");
                        globalVariables.PlaySound("SFX_BS_pour_drink");
                    }
                    else if (teaReady)
                    {                       
                        teaAnim.ResetAnimation();
                        GetItem("tea");
                        teaReady = false;
                        globalVariables.PlaySound("SFX_Goblet_pick_up_Mara_Lind");
                    }
                }
                else if (IsHolding("tea"))
                {
                    if (!teaReady && !makingTea)
                    {
                        teaAnim.SetAnimationFrame(teaAnim.GetNumberOfFrames() - 1);
                        teaReady = true;
                        ClearHand();
                    }
                }
            }
        }

        /// <summary>
        /// Update needs to be regurgitated every frame to check that all the animations are working.
        /// </summary>
        public void Update(GameTime gameTime)
        {
            if (makingCoffee && !coffeeAnim.Animating)
            {
                // Listeners run before coffeeReady is set and makingCoffee is cleared.
                onCoffeeReady();
                coffeeReady = true;
                makingCoffee = false;
            }

            if (makingCocoa && !cocoaAnim.Animating)
            {
                cocoaReady = true;
                makingCocoa = false;
            }

            if (makingTea && !teaAnim.Animating)
            {
                teaReady = true;
                makingTea = false;
            }
        }

        /// <summary>
        /// Does nothing in this class.
        /// </summary>
        public void Draw(SpriteBatch spriteBatch)
        {

        }

        /// <summary>
        /// Does nothing in this class.
        /// </summary>
        public void Reset()
        {

        }

        /// <summary>
        /// Checks to see if the player is holding a certain item.
        /// </summary>
        private bool IsHolding(string itemName)
        {
            // Compares by Name, so any held item with that name counts; an empty hand gives false.
            if (globalVariables.mouseCursor.HeldItem != null && globalVariables.mouseCursor.HeldItem.Name == itemName)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Checks to see if the player is holding an item.
        /// </summary>
        private bool IsHolding()
        {
            if (globalVariables.mouseCursor.HeldItem != null)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Puts an item from the global items list in the player's hand.
        /// </summary>
        private void GetItem(string itemName)
        {
            // Uses the same key strings as ProcessRightClick, so a picked-up drink matches
            // customer orders by the same name.
            globalVariables.mouseCursor.HeldItem = globalVariables.Items[itemName];
        }

        /// <summary>
        /// Clears the player's hand.
        /// </summary>
        private void ClearHand()
        {
            globalVariables.mouseCursor.ClearHeldItem();
        }
    }
}
