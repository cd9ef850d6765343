/*
 * Runs one bakery oven: it takes raw dough from the player's cursor or from a flying sprite,
 * counts down a cooking timer, turns the dough into its baked item and raises Ready once the door
 * animation has finished opening. Cook, or the FlyIn step of Update, moves the oven into Cooking,
 * and Update then runs Cooking and DoorOpening back to Ready. ProcessRightClick sends the item
 * inside to a waiting customer. bindSprites has to be called before Reset, Cook or Update, since
 * those use the bound sprites. cookItem is shared by every path, and its name selects both the
 * visible oven sprite and the baked result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ABakingSuccess
{
    public class Oven
    {
        private Global globalVariables;
        /// <summary>
        /// Raised from Update when the door finishes opening after a batch; subscribers receive
        /// EventArgs.Empty.
        /// </summary>
        public event EventHandler Ready;
        private Sprite ovenHotspot;
        private Sprite ovenGrid;
        private Sprite ovenBread;
        private Sprite ovenBun;
        private Sprite ovenCake;
        private Sprite ovenCookie;
        /// <summary>
        /// Set by FlyCook and cleared when it reaches the oven; while non-null it is drawn and
        /// moved each frame.
        /// </summary>
        private Sprite flyInSprite;
        /// <summary>
        /// The item carried by the flying sprite, held here until it lands and becomes cookItem.
        /// </summary>
        private Item flyCookItem;
        private Sprite ovenAnim;      // the animation of the oven door with the grill

        private int defaultCookingTimeMs = 3000;      // default cooking time in ms
        private int cookingTimeMs = 3000;             // cooking time (can be modified via CookingSpeed)
        private int remainingCookingTimeMs = 3000;   // time remaining for cooking in remaining ms

        /// <summary>
        /// Null means nothing is inside; while cooking it holds the dough item and after the timer
        /// the baked item.
        /// </summary>
        public Item cookItem;     // item being cooked inside oven
        public OvenState State;
        /// <summary>
        /// Source of the three customers that ProcessRightClick considers.
        /// </summary>
        private BakeryScene Bakery;

        // true, when the oven can be clicked (is completely idle)
        public bool CanClick
        {
            // Both conditions are needed: a Ready oven whose door animation is still playing
            // cannot be clicked.
            get
            {
                if (State == OvenState.Ready && !ovenAnim.Animating)
                    return true;
                return false;
            }
        }

        // true, when the oven is empty and ready to be used
        public bool IsEmpty
        {
            // A Ready oven that still holds a finished item is not empty; FlyCook relies on this
            // to refuse a second item.
            get
            {
                if (State == OvenState.Ready && cookItem == null)
                    return true;
                return false;
            }
        }

        // sets the cooking time as a factor of the default cooking time
        public float CookingSpeed 
        { 
            set 
            { 
                // Also restarts the countdown. Example: value 0.5 with the 3000 ms default gives
                // 1500 ms and 2 gives 6000 ms; the int cast truncates any fraction.
                cookingTimeMs = (int)(defaultCookingTimeMs * value);
                remainingCookingTimeMs = cookingTimeMs;
            } 
        }

        // cooking time in ms
        public int CookingTimeMs
        {
            get { return cookingTimeMs; }
            // Setting it also restarts the countdown, so a change mid-cook starts the batch over
            // with the new length.
            set { cookingTimeMs = value;
                  remainingCookingTimeMs = value;
            }
        }

        public Oven(Global globalVariables, BakeryScene Bakery)
        {
            this.globalVariables = globalVariables;
            this.Bakery = Bakery;
            State = OvenState.Ready;
            cookItem = null;
        }

        // bind Oven-specific sprites
        public void bindSprites(Sprite ovenHotspot, Sprite ovenAnim, Sprite ovenGrid, Sprite ovenBread, Sprite ovenBun, Sprite ovenCake, Sprite ovenCookie)
        {
            this.ovenHotspot = ovenHotspot;
            this.ovenGrid = ovenGrid;
            this.ovenBread = ovenBread;
            this.ovenBun = ovenBun;
            this.ovenCake = ovenCake;
            this.ovenCookie = ovenCookie;
            this.ovenAnim = ovenAnim;
        }

        // reset Oven to initial state
        public void Reset()
        {
            // Returns the oven to Ready and empty, dropping any item in progress or in flight and
            // hiding all four item sprites; the cooking length itself is kept.
            State = OvenState.Ready;
            remainingCookingTimeMs = cookingTimeMs;
            ovenBread.Visible = false;
            ovenBun.Visible = false;
            ovenCake.Visible = false;
            ovenCookie.Visible = false;
            flyInSprite = null;
            flyCookItem = null;
            cookItem = null;
        }

        /// <summary>
        /// The cursor gets the item looked up by name in the shared Items table, then the oven is
        /// emptied and its sprites hidden. Called only from Cook when the player clicks with empty
        /// hands.
        /// </summary>
        private void giveCooking()
        {
            // remove dough from oven and give it to player
            globalVariables.mouseCursor.HeldItem = globalVariables.Items[cookItem.Name];
            cookItem = null;
            updateCookingImage();
            // play sound: giving out baked item
            globalVariables.PlaySound("SFX_Goblet_pick_up_Mara_Lind");
        }

        /// <summary>
        /// Looks up the held item by name in Items, so the oven stores the shared table entry, then
        /// clears the cursor.
        /// </summary>
        private void placeCooking()
        {
            // place the currently held-dough in the oven
            cookItem = globalVariables.Items[globalVariables.mouseCursor.HeldItem.Name];
            globalVariables.mouseCursor.ClearHeldItem();
            updateCookingImage();
        }

        private void placeFlyCooking()
        {
            // place the currently held-dough of a flyIn command in the oven
            cookItem = flyCookItem;
            flyCookItem = null;
            updateCookingImage();
        }

        /// <summary>
        /// Acts only when the hotspot was right-clicked and something is inside. A customer
        /// qualifies if it can be served and its order has the same name as the oven's item; among
        /// those the one with the lowest Patience gets it. Ties go to the first in left, middle,
        /// right order because the comparison is strict. Example: Patience 40, 25, 25 picks the
        /// middle customer.
        /// </summary>
        public void ProcessRightClick()
        {
            if (ovenHotspot.RightClicked && cookItem != null)
            {
                List<Customer> servableCustomers = new List<Customer>(); 
                if (Bakery.customerLeft.CanServe && Bakery.customerLeft.OrderItem.Name == cookItem.Name)
                    servableCustomers.Add(Bakery.customerLeft);
                if (Bakery.customerMid.CanServe && Bakery.customerMid.OrderItem.Name == cookItem.Name)
                    servableCustomers.Add(Bakery.customerMid);
                if (Bakery.customerRight.CanServe && Bakery.customerRight.OrderItem.Name == cookItem.Name)
                    servableCustomers.Add(Bakery.customerRight);

                if (servableCustomers.Count > 0)
                {
                    int j = 0;
                    for (int i = 0; i < servableCustomers.Count; i++)
                    {
                        if (servableCustomers[i].Patience < servableCustomers[j].Patience)
                            j = i;
                    }
                    // The item starts its flight with its image centred on the hotspot, using
                    // integer halves. The oven is emptied at once, without changing State.
                    servableCustomers[j].FlyServe( cookItem, 
                        ovenHotspot.Position + new Vector2(ovenHotspot.Width/2- cookItem.Image.Width/2, ovenHotspot.Height/2 - cookItem.Image.Height / 2));
                    cookItem = null;
                    updateCookingImage();
                }
            }
        }

        public void FlyCook(Item cookItem, Vector2 StartPos)
        {
            // Ignored unless the oven is Ready and empty. Builds a sprite from the item's image at
            // StartPos with depth 0.2; Update moves it in and loads the item when it arrives.
            if (IsEmpty)
            {
                flyCookItem = cookItem;
                flyInSprite = new Sprite(globalVariables);
                flyInSprite.Image = cookItem.Image;
                flyInSprite.Position = StartPos;
                flyInSprite.Z = 0.2f;
                State = OvenState.FlyIn;
                globalVariables.PlaySound("SFX_BS_Woosh_9_Sam_Rowley");
            }
        }

        // processes the cooking (via mouse dragging & dropping)
        public void Cook(Item item)
        {
            // Only a Ready oven reacts. With empty hands and an item inside, the item is handed
            // out; with a held item and the door still, only breadDough, bunDough, cakeDough and
            // cookieDough are accepted, and any other held item is ignored.
            if (State == OvenState.Ready)
            {
                if (item == null && cookItem != null && !ovenAnim.Animating)
                {
                    giveCooking();
                    return;
                }
                if (item != null && !ovenAnim.Animating)
                {
                    if (cookItem == null)
                    {
                        if (item.Name == "breadDough" || item.Name == "bunDough" || item.Name == "cakeDough" || item.Name == "cookieDough")
                        {
                            placeCooking();
                            // Starting the door animation here, and in the swap branch, keeps
                            // CanClick false until it ends.
                            ovenAnim.Animating = true;
                            State = OvenState.Cooking;
                            // play sound: cooking process started
                            globalVariables.PlaySound("SFX_BS_oven_cooking");
                            globalVariables.PlaySound("SFX_BS_oven_close");
                            return;
                        }
                    }
                    else
                    {
                        // With an item already inside, the held dough and the oven's content trade
                        // places, so the player ends up holding what was in the oven, for example
                        // a baked bread, while the new dough starts cooking.
                        if (item.Name == "breadDough" || item.Name == "bunDough" || item.Name == "cakeDough" || item.Name == "cookieDough")
                        {
                            // swap the currently held dough with the one in the oven
                            globalVariables.Swap(ref globalVariables.mouseCursor.HeldItem, ref cookItem);
                            updateCookingImage();
                            ovenAnim.Animating = true;
                            State = OvenState.Cooking;
                            // play sound: cooking process started
                            globalVariables.PlaySound("SFX_BS_oven_cooking");
                            globalVariables.PlaySound("SFX_BS_oven_close");
                            return;
                        }
                    }
                }
            }
        }

        public void Update(GameTime gameTime)
        {
            switch (State)
            {
                case OvenState.FlyIn:
                    // The landing point centres the sprite on the hotspot. The item is loaded only
                    // once the position equals that point exactly; until then the sprite keeps
                    // moving toward it.
                    Vector2 finalPos = ovenHotspot.Position + new Vector2(ovenHotspot.Width / 2 - flyInSprite.Width / 2, ovenHotspot.Height / 2 - flyInSprite.Height / 2);
                    if (flyInSprite.Position == finalPos)
                    {
                        flyInSprite = null;
                        placeFlyCooking();
                        ovenAnim.Animating = true;
                        // play sound: cooking process flown in
                        globalVariables.PlaySound("SFX_BS_oven_cooking");
                        globalVariables.PlaySound("SFX_BS_oven_close");
 
                        State = OvenState.Cooking;
                    }
                    else
                    {
                        flyInSprite.MoveToward(finalPos, gameTime, 2500); // moving towards the oven
                        flyInSprite.Update(gameTime);
                    }
                    break;
                case OvenState.Cooking:
                    // Counts down by the frame's elapsed milliseconds. Example: at about 16 ms per
                    // frame, 3000 ms runs out on roughly the 188th Update.
                    remainingCookingTimeMs -= gameTime.ElapsedGameTime.Milliseconds;  // elaspse cooking time
                    if (remainingCookingTimeMs <= 0)
                    {
                        // The timer is refilled for the next batch and the door animation plays
                        // backward to open; the dough becomes its baked item before the image
                        // update so the baked texture shows.
                        remainingCookingTimeMs = cookingTimeMs;
                        ovenAnim.AnimationMode = Sprite.AnimationModes.Backward;
                        ovenAnim.Animating = true;
                        updateCookItem();
                        updateCookingImage();
                        // play sound: cooking process finished
                        globalVariables.PlaySound("SFX_BS_oven_open");
                        State = OvenState.DoorOpening;
                    }
                    break;
                case OvenState.DoorOpening:
                    // Once the opening animation stops, Ready is raised, the mode goes back to
                    // PlayOnce so the next Cook plays the animation forward again, and the oven
                    // accepts input.
                    if (!ovenAnim.Animating)
                    {
                        onReady();
                        ovenAnim.AnimationMode = Sprite.AnimationModes.PlayOnce;
                        State = OvenState.Ready;
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Raises Ready only when at least one handler is attached.
        /// </summary>
        private void onReady()
        {
            if (Ready != null)
            {
                Ready(this, EventArgs.Empty);
            }
        }

        public void Draw(SpriteBatch spriteBatch)
        {
            // Only the flying sprite is drawn here, and only during a fly-in.
            if (flyInSprite != null)
                flyInSprite.Draw(spriteBatch);
        }

        /// <summary>
        /// Shows exactly one of the four item sprites, with the raw texture for a dough name and
        /// the baked texture for a finished name; null hides all four. An unknown name leaves the
        /// sprites as they were.
        /// </summary>
        private void updateCookingImage()
        {
            if (cookItem == null)
            {
                ovenBread.Visible = false;
                ovenBun.Visible = false;
                ovenCake.Visible = false;
                ovenCookie.Visible = false;
                return;
            }

            switch (cookItem.Name)
            {
                case "breadDough":
                    ovenBread.Image = globalVariables.TexLib["bky_bg_in_bread_raw"];
                    ovenBread.Visible = true;
                    ovenBun.Visible = false;
                    ovenCake.Visible = false;
                    ovenCookie.Visible = false;
                    break;
                case "bread":
                    ovenBread.Image = globalVariables.TexLib["bky_bg_in_bread_baked"];
                    ovenBread.Visible = true;
                    ovenBun.Visible = false;
                    ovenCake.Visible = false;
                    ovenCookie.Visible = false;
                    break;
                case "bunDough":
                    ovenBun.Image = globalVariables.TexLib["bky_bg_in_bun_raw"];
                    ovenBread.Visible = false;
                    ovenBun.Visible = true;
                    ovenCake.Visible = false;
                    ovenCookie.Visible = false;
                    break;
                case "bun":
                    ovenBun.Image = globalVariables.TexLib["bky_bg_in_bun_baked"];
                    ovenBread.Visible = false;
                    ovenBun.Visible = true;
                    ovenCake.Visible = false;
                    ovenCookie.Visible = false;
                    break;
                case "cakeDough":
                    ovenCake.Image = globalVariables.TexLib["bky_bg_in_cake_raw"];
                    ovenBread.Visible = false;
                    ovenBun.Visible = false;
                    ovenCake.Visible = true;
                    ovenCookie.Visible = false;
                    break;
                case "cake":
                    ovenCake.Image = globalVariables.TexLib["bky_bg_in_cake_baked"];
                    ovenBread.Visible = false;
                    ovenBun.Visible = false;
                    ovenCake.Visible = true;
                    ovenCookie.Visible = false;
                    break;
                case "cookieDough":
                    ovenCookie.Image = globalVariables.TexLib["bky_bg_in_cookie_raw"];
                    ovenBread.Visible = false;
                    ovenBun.Visible = false;
                    ovenCake.Visible = false;
                    ovenCookie.Visible = true;
                    break;
                case "cookie":
                    ovenCookie.Image = globalVariables.TexLib["bky_bg_in_cookie_baked"];
                    ovenBread.Visible = false;
                    ovenBun.Visible = false;
                    ovenCake.Visible = false;
                    ovenCookie.Visible = true;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Turns a dough item into its baked counterpart from Items; any other name, such as an
        /// already baked item, is left unchanged. Expects cookItem to be non-null.
        /// </summary>
        private void updateCookItem()
        {
            switch (cookItem.Name)
            {
                case "breadDough":
                    cookItem = globalVariables.Items["bread"];
                    break;
                case "bunDough":
                    cookItem = globalVariables.Items["bun"];
                    break;
                case "cakeDough":
                    cookItem = globalVariables.Items["cake"];
                    break;
                case "cookieDough":
                    cookItem = globalVariables.Items["cookie"];
                    break;
                default:
                    break;
            }
        }


        /// <summary>
        /// Ready is the only state in which Cook responds; FlyIn, Cooking and DoorOpening are
        /// advanced by Update.
        /// </summary>
        public enum OvenState
        {
            Ready,
            Cooking,
            DoorOpening,
            FlyIn,

        }
    }
}
