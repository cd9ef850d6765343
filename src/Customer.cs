/*
 * Runs one customer slot in the bakery scene. It picks a customer type and order, fades the
 * customer in, and animates blinking and a patience meter. It accepts a served item, either held
 * on the cursor and passed to ResolveOrder or flown in through FlyServe, then awards score and
 * coins and fades the customer out. The owner calls bindSprites once to hand over the four shared
 * slot sprites, calls a Spawn overload to put the slot into Init, and then calls Update and Draw
 * every frame. Update is a state machine over CustomerState that does most of its work on
 * transitions. Patience runs from 13 down to 0 while waiting and selects the bubble, meter and
 * face art as well as the score multiplier.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;

namespace ABakingSuccess
{
    /// <summary>
    /// One reusable customer slot. Required call order: construct, then bindSprites before any
    /// Spawn or Update, because Reset, initCustomer and every Update branch dereference the bound
    /// sprites. After that, Spawn starts a visit, and Update and Draw run every frame until the
    /// slot returns to Disabled, where it can be spawned again.
    /// </summary>
    public class Customer
    {
        /// <summary>
        /// True in every state except Disabled, so a customer still fading out in Leave counts as
        /// enabled until the Leave branch of Update sees the background fully faded.
        /// </summary>
        public bool Enabled
        {
            get
            {
                if (State == CustomerState.Disabled)
                    return false;
                return true;
            }
        }

        /// <summary>
        /// Only the Wait state accepts a serve. FlyServe checks this, so a second fly-in during
        /// FlyServe, ShowMark or HideMark is ignored rather than queued.
        /// </summary>
        public bool CanServe
        {
            get
            {
                if (State == CustomerState.Wait)
                    return true;
                return false;
            }
        }

        /// <summary>
        /// When set, Wait no longer drains patience, completeOrder adds nothing to
        /// Bakery.addToScore and spawns no coin sprite, and ShowMark does not count the customer in
        /// Bakery.CustomersServed.
        /// </summary>
        public bool TutorialMode;

        #region -- Events
        /// <summary>
        /// Raised once per hover, when Hovering has stayed true in Wait for longer than
        /// showRecipeDelay. It is not raised again until the hover is broken.
        /// </summary>
        public event EventHandler RecipeHover;
        /// <summary>
        /// Raised on every Wait update in which Hovering is false, not only when a hover ends, so
        /// handlers must tolerate repeated calls.
        /// </summary>
        public event EventHandler RecipeHoverOff;
        #endregion

        /// <summary>
        /// Read-only view of the 0 to 13 patience scale. The class changes the value through ticks,
        /// serves, treats and wrong items.
        /// </summary>
        public int Patience
        {
            get { return patience; }
        }

        /// <summary>
        /// Each blink frame is held for 100 ms. r_blinkAnimDelayMs is the live countdown, and
        /// blinkAnimDelayMs is the value it is reloaded with after each frame change.
        /// </summary>
        private int blinkAnimDelayMs = 100;
        private int r_blinkAnimDelayMs = 100;

        /// <summary>
        /// The served mark stays up for 1000 ms before the customer leaves or moves on to the
        /// second order. r_showMarkDelayMs counts it down and is reloaded from showMarkDelayMs.
        /// </summary>
        private int showMarkDelayMs = 1000;
        private int r_showMarkDelayMs = 1000;

        /// <summary>
        /// Milliseconds per patience point. setCustomerPatience overwrites it on every spawn, and a
        /// full meter lasts 13 ticks before the customer walks out. For example, 13 × 5000 ms = 65
        /// s.
        /// </summary>
        public int patienceTickMs = 5000;
        /// <summary>
        /// Countdown toward the next patience loss. It is reloaded from patienceTickMs each time it
        /// reaches zero.
        /// </summary>
        private int remainingPatienceTickMs = 5000; //ticks to lose one patience
        private int patience = 13; //0-13

        /// <summary>
        /// Mark shown over the bubble after a serve. bindSprites creates it hidden, and
        /// completeOrder swaps its image for perfect, ok or bad before fading it in.
        /// </summary>
        private Sprite orderMark;

        /// <summary>
        /// flyInSprite carries the served item's image across the screen during FlyServe.
        /// flyServeItem is kept so that Draw can render the item's layered art on top of that
        /// sprite.
        /// </summary>
        private Sprite flyInSprite;
        private Item flyServeItem;

        private Global globalVariables;

        private Sprite customerBg;
        private Sprite customerBubble;
        private Sprite customerMeterBg;
        private Sprite customerMeter;
        private Sprite customerFace;
        private Sprite customerBlink;

        /// <summary>
        /// Time left before the next blink starts. It is re-rolled to 1 to 3 whole seconds each
        /// time a blink begins.
        /// </summary>
        private TimeSpan blinkTimer;

        /// <summary>
        /// Coin sprites that rise above the mark after a scored serve. Reset clears them.
        /// </summary>
        private List<Sprite> flyingMoney;

        private MoneyState MState;

        private enum MoneyState
        {
            Hidden, Active
        }

        /// <summary>
        /// Normal flow: Disabled, then Init (from Spawn), Arrive, Wait, then FlyServe or a direct
        /// serve, then ShowMark. From ShowMark the customer goes to Leave and Disabled, or with a
        /// second order to HideMark and back to Wait. Running out of patience or calling
        /// LeaveAfterLevel jumps from Wait straight to Leave.
        /// </summary>
        public enum CustomerState
        {
            Disabled, Init, Arrive, Wait, FlyServe, ShowMark, HideMark, Leave
        }

        /// <summary>
        /// None is the value after Reset. Random is only meaningful as a Spawn argument, because
        /// Spawn replaces it with one of the 13 concrete types before Init runs.
        /// </summary>
        public enum CustomerType
        {
            None, DesertCaravaner, DesertMusician, ForestGuardian, ForestLady, Caretaker, Hermit, Rascal, MountainClimber, MountainHerder,
            WaterDude, WaterTraveller, WinterHunter, WinterTrekker, Random
        }

        /// <summary>
        /// A blink runs Waiting, EyeClosing, EyeOpening, EyeOpening2 and back to Waiting. Each
        /// state after Waiting lasts one blink delay.
        /// </summary>
        private enum BlinkState
        {
            Waiting, EyeClosing, EyeOpening, EyeOpening2
        }

        private BlinkState BState;
        public CustomerState State;

        public CustomerType Type;
        /// <summary>
        /// The item being asked for. A Spawn overload may preset it. Otherwise initCustomer chooses
        /// it, and the Disabled branch of Update clears it every frame.
        /// </summary>
        public Item OrderItem;
        /// <summary>
        /// Optional follow-up order, usually a drink. It becomes OrderItem after the first serve,
        /// and the customer then waits again.
        /// </summary>
        Item secondOrderItem;

        /// <summary>
        /// Full fallback menu, used when LevelMenu or SpecialMenu are empty. It is built once in
        /// the constructor, so every key must already exist in globalVariables.Items by then.
        /// </summary>
        private List<Item> orderMenu;
        /// <summary>
        /// Filled by the caller and read when an order is chosen, so changes only affect customers
        /// spawned afterwards.
        /// </summary>
        public List<Item> LevelMenu;
        public List<Item> SpecialMenu;
        /// <summary>
        /// Items this customer type favours. It is rebuilt by createPreferredMenu on each init and
        /// by GetOrderList, and it is intersected with LevelMenu and SpecialMenu to pick an order.
        /// </summary>
        private List<Item> PreferredMenu;

        /// <summary>
        /// Set from outside while the cursor is over the bubble. In Wait it drives the recipe card
        /// delay.
        /// </summary>
        public bool Hovering;

        /// <summary>
        /// True while the recipe card replaces the bubble and meter. Draw and the Wait branch both
        /// read it.
        /// </summary>
        private bool showRecipe;

        /// <summary>
        /// A hover must last longer than this 1 second before the recipe card appears.
        /// r_showRecipeDelay counts it down and is refilled whenever the hover is broken.
        /// </summary>
        private TimeSpan showRecipeDelay;
        private TimeSpan r_showRecipeDelay;

        /// <summary>
        /// One label texture per layer of OrderItem.Images, in the same order. Draw indexes it by
        /// layer.
        /// </summary>
        private List<Texture2D> recipeLabels;

        /// <summary>
        /// Costume switches read by getCustomerImage. WinterClothes selects the _wa art for most
        /// types, and WaterClothes only affects WaterTraveller.
        /// </summary>
        public bool WinterClothes;
        public bool WaterClothes;

        BakeryScene Bakery;

        /// <summary>
        /// Builds menus and the face and blink sprites but leaves the slot Disabled and does not
        /// call Reset, because the bubble sprite Reset needs only arrives through bindSprites.
        /// </summary>
        public Customer(Global globalVariables, BakeryScene Bakery)
        {
            this.globalVariables = globalVariables;
            this.Bakery = Bakery;
            OrderItem = null;
            State = CustomerState.Disabled;
            Type = CustomerType.None;
            createOrderMenu();
            LevelMenu = new List<Item>();
            SpecialMenu = new List<Item>();
            PreferredMenu = new List<Item>();
            customerFace = new Sprite(globalVariables);
            customerBlink = new Sprite(globalVariables);
            showRecipeDelay = new TimeSpan(0, 0, 1);
            r_showRecipeDelay = new TimeSpan(0, 0, 1);
            MState = MoneyState.Hidden;
            flyingMoney = new List<Sprite>();
        }

        #region -- Customer

        /// <summary>
        /// Fallback menu of every orderable item, including the drinks. Order here does not matter
        /// because picks index into it at random.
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
        /// Clears PreferredMenu and refills it for the given type. Caretaker, Hermit and Rascal are
        /// left empty on purpose, as are None and Random, which match no case. Those types
        /// therefore always use the level or special fallback when an order is chosen.
        /// </summary>
        private void createPreferredMenu(CustomerType Type)
        {
            PreferredMenu.Clear();
            switch (Type)
            {
                case CustomerType.WinterTrekker:
                    PreferredMenu.Add(globalVariables.Items["cake"]);
                    PreferredMenu.Add(globalVariables.Items["cakeBlue"]);
                    PreferredMenu.Add(globalVariables.Items["cakeBlueChoco"]);
                    PreferredMenu.Add(globalVariables.Items["cakeBlueRainbow"]);
                    PreferredMenu.Add(globalVariables.Items["cakeChoco"]);
                    PreferredMenu.Add(globalVariables.Items["cakeChocoCake"]);
                    PreferredMenu.Add(globalVariables.Items["cakeChocoCakeBlue"]);
                    PreferredMenu.Add(globalVariables.Items["cakeChocoCakeBlueRain"]);
                    PreferredMenu.Add(globalVariables.Items["cakeChocoCakeBlueSchoco"]);
                    PreferredMenu.Add(globalVariables.Items["cakeChocoCakeCream"]);
                    PreferredMenu.Add(globalVariables.Items["cakeChocoCakeCreamRain"]);
                    PreferredMenu.Add(globalVariables.Items["cakeChocoCakeCreamSchoco"]);
                    PreferredMenu.Add(globalVariables.Items["cakeChocoCakePink"]);
                    PreferredMenu.Add(globalVariables.Items["cakeChocoCakePinkRain"]);
                    PreferredMenu.Add(globalVariables.Items["cakeChocoCakePinkSchoco"]);
                    PreferredMenu.Add(globalVariables.Items["cakeChocoCakeWcream"]);
                    PreferredMenu.Add(globalVariables.Items["cakeChocoCakeWcreamBer"]);
                    PreferredMenu.Add(globalVariables.Items["cakeCream"]);
                    PreferredMenu.Add(globalVariables.Items["cakeCreamChoco"]);
                    PreferredMenu.Add(globalVariables.Items["cakeCreamRainbow"]);
                    PreferredMenu.Add(globalVariables.Items["cakeJam"]);
                    PreferredMenu.Add(globalVariables.Items["cakeJamCake"]);
                    PreferredMenu.Add(globalVariables.Items["cakeJamCakeBlue"]);
                    PreferredMenu.Add(globalVariables.Items["cakeJamCakeBlueRain"]);
                    PreferredMenu.Add(globalVariables.Items["cakeJamCakeBlueSchoco"]);
                    PreferredMenu.Add(globalVariables.Items["cakeJamCakeCream"]);
                    PreferredMenu.Add(globalVariables.Items["cakeJamCakeCreamRain"]);
                    PreferredMenu.Add(globalVariables.Items["cakeJamCakeCreamSchoco"]);
                    PreferredMenu.Add(globalVariables.Items["cakeJamCakePink"]);
                    PreferredMenu.Add(globalVariables.Items["cakeJamCakePinkRain"]);
                    PreferredMenu.Add(globalVariables.Items["cakeJamCakePinkSchoco"]);
                    PreferredMenu.Add(globalVariables.Items["cakeJamCakeWcream"]);
                    PreferredMenu.Add(globalVariables.Items["cakeJamCakeWcreamBerrie"]);
                    PreferredMenu.Add(globalVariables.Items["cakeLemon"]);
                    PreferredMenu.Add(globalVariables.Items["cakeLemonCake"]);
                    PreferredMenu.Add(globalVariables.Items["cakeLemonCakeBlue"]);
                    PreferredMenu.Add(globalVariables.Items["cakeLemonCakeBlueRain"]);
                    PreferredMenu.Add(globalVariables.Items["cakeLemonCakeBlueSchoco"]);
                    PreferredMenu.Add(globalVariables.Items["cakeLemonCakeCream"]);
                    PreferredMenu.Add(globalVariables.Items["cakeLemonCakeCreamRain"]);
                    PreferredMenu.Add(globalVariables.Items["cakeLemonCakeCreamScho"]);
                    PreferredMenu.Add(globalVariables.Items["cakeLemonCakePink"]);
                    PreferredMenu.Add(globalVariables.Items["cakeLemonCakePinkRain"]);
                    PreferredMenu.Add(globalVariables.Items["cakeLemonCakePinkSchoco"]);
                    PreferredMenu.Add(globalVariables.Items["cakeLemonCakeWcream"]);
                    PreferredMenu.Add(globalVariables.Items["cakeLemonCakeWcreamBer"]);
                    PreferredMenu.Add(globalVariables.Items["cakePink"]);
                    PreferredMenu.Add(globalVariables.Items["cakePinkChoco"]);
                    PreferredMenu.Add(globalVariables.Items["cakePinkRainbow"]);
                    PreferredMenu.Add(globalVariables.Items["cakeWCream"]);
                    PreferredMenu.Add(globalVariables.Items["cakeWCreamBerry"]);
                    PreferredMenu.Add(globalVariables.Items["cakeWCreamBerryCake"]);
                    PreferredMenu.Add(globalVariables.Items["cakeWCreamBerryCakeWcr"]);
                    PreferredMenu.Add(globalVariables.Items["cakeWCreamBerryCakeWcrB"]);
                    break;
                case CustomerType.DesertCaravaner:
                    PreferredMenu.Add(globalVariables.Items["pancake"]);
                    PreferredMenu.Add(globalVariables.Items["pancakePancake"]);
                    PreferredMenu.Add(globalVariables.Items["pancakePancakeSyrup"]);
                    PreferredMenu.Add(globalVariables.Items["pancakePancakeButter"]);
                    PreferredMenu.Add(globalVariables.Items["pancakePancakeSyrupButter"]);
                    PreferredMenu.Add(globalVariables.Items["pancakeButter"]);
                    PreferredMenu.Add(globalVariables.Items["pancakeSyrup"]);
                    PreferredMenu.Add(globalVariables.Items["pancakeSyrupButter"]);
                    PreferredMenu.Add(globalVariables.Items["pancakeWcream"]);
                    PreferredMenu.Add(globalVariables.Items["pancakeWcreamBer"]);
                    break;
                case CustomerType.DesertMusician:
                    PreferredMenu.Add(globalVariables.Items["cone"]);
                    PreferredMenu.Add(globalVariables.Items["coneChoco"]);
                    PreferredMenu.Add(globalVariables.Items["coneCream"]);
                    PreferredMenu.Add(globalVariables.Items["coneJam"]);
                    PreferredMenu.Add(globalVariables.Items["coneLemon"]);
                    break;
                case CustomerType.ForestGuardian:
                    PreferredMenu.Add(globalVariables.Items["bread"]);
                    PreferredMenu.Add(globalVariables.Items["breadSlice"]);
                    PreferredMenu.Add(globalVariables.Items["breadSliceButter"]);
                    PreferredMenu.Add(globalVariables.Items["breadSliceJam"]);
                    PreferredMenu.Add(globalVariables.Items["frenchToast"]);
                    PreferredMenu.Add(globalVariables.Items["frenchToastCinnamon"]);
                    PreferredMenu.Add(globalVariables.Items["frenchToastJam"]);
                    PreferredMenu.Add(globalVariables.Items["frenchToastSugar"]);
                    PreferredMenu.Add(globalVariables.Items["frenchToastSugarCinnamon"]);
                    PreferredMenu.Add(globalVariables.Items["frenchToastSugarCinnamonWcream"]);
                    PreferredMenu.Add(globalVariables.Items["frenchToastWcream"]);
                    PreferredMenu.Add(globalVariables.Items["frenchToastWcreamBer"]);
                    break;
                case CustomerType.ForestLady:
                    PreferredMenu.Add(globalVariables.Items["bun"]);
                    PreferredMenu.Add(globalVariables.Items["bunBlueGlaze"]);
                    PreferredMenu.Add(globalVariables.Items["bunBlueGlazeChocoSprinkle"]);
                    PreferredMenu.Add(globalVariables.Items["bunBlueGlazeRainbowSprinkle"]);
                    PreferredMenu.Add(globalVariables.Items["bunCinnamon"]);
                    PreferredMenu.Add(globalVariables.Items["bunCinnamonSugar"]);
                    PreferredMenu.Add(globalVariables.Items["bunCreamGlaze"]);
                    PreferredMenu.Add(globalVariables.Items["bunCreamGlazeChocoSprinkle"]);
                    PreferredMenu.Add(globalVariables.Items["bunCreamGlazeRainbowSprinkle"]);
                    PreferredMenu.Add(globalVariables.Items["bunPinkGlaze"]);
                    PreferredMenu.Add(globalVariables.Items["bunPinkGlazeChocoSprinkle"]);
                    PreferredMenu.Add(globalVariables.Items["bunPinkGlazeRainbowSprinkle"]);
                    PreferredMenu.Add(globalVariables.Items["bunSugar"]);
                    break;
                case CustomerType.MountainClimber:
                    PreferredMenu.Add(globalVariables.Items["cakeChocoCake"]);
                    PreferredMenu.Add(globalVariables.Items["cakeChocoCakeBlue"]);
                    PreferredMenu.Add(globalVariables.Items["cakeChocoCakeBlueRain"]);
                    PreferredMenu.Add(globalVariables.Items["cakeChocoCakeBlueSchoco"]);
                    PreferredMenu.Add(globalVariables.Items["cakeChocoCakeCream"]);
                    PreferredMenu.Add(globalVariables.Items["cakeChocoCakeCreamRain"]);
                    PreferredMenu.Add(globalVariables.Items["cakeChocoCakeCreamSchoco"]);
                    PreferredMenu.Add(globalVariables.Items["cakeChocoCakePink"]);
                    PreferredMenu.Add(globalVariables.Items["cakeChocoCakePinkRain"]);
                    PreferredMenu.Add(globalVariables.Items["cakeChocoCakePinkSchoco"]);
                    PreferredMenu.Add(globalVariables.Items["cakeChocoCakeWcream"]);
                    PreferredMenu.Add(globalVariables.Items["cakeChocoCakeWcreamBer"]);
                    PreferredMenu.Add(globalVariables.Items["cakeJamCake"]);
                    PreferredMenu.Add(globalVariables.Items["cakeJamCakeBlue"]);
                    PreferredMenu.Add(globalVariables.Items["cakeJamCakeBlueRain"]);
                    PreferredMenu.Add(globalVariables.Items["cakeJamCakeBlueSchoco"]);
                    PreferredMenu.Add(globalVariables.Items["cakeJamCakeCream"]);
                    PreferredMenu.Add(globalVariables.Items["cakeJamCakeCreamRain"]);
                    PreferredMenu.Add(globalVariables.Items["cakeJamCakeCreamSchoco"]);
                    PreferredMenu.Add(globalVariables.Items["cakeJamCakePink"]);
                    PreferredMenu.Add(globalVariables.Items["cakeJamCakePinkRain"]);
                    PreferredMenu.Add(globalVariables.Items["cakeJamCakePinkSchoco"]);
                    PreferredMenu.Add(globalVariables.Items["cakeJamCakeWcream"]);
                    PreferredMenu.Add(globalVariables.Items["cakeJamCakeWcreamBerrie"]);
                    PreferredMenu.Add(globalVariables.Items["cakeLemonCake"]);
                    PreferredMenu.Add(globalVariables.Items["cakeLemonCakeBlue"]);
                    PreferredMenu.Add(globalVariables.Items["cakeLemonCakeBlueRain"]);
                    PreferredMenu.Add(globalVariables.Items["cakeLemonCakeBlueSchoco"]);
                    PreferredMenu.Add(globalVariables.Items["cakeLemonCakeCream"]);
                    PreferredMenu.Add(globalVariables.Items["cakeLemonCakeCreamRain"]);
                    PreferredMenu.Add(globalVariables.Items["cakeLemonCakeCreamScho"]);
                    PreferredMenu.Add(globalVariables.Items["cakeLemonCakePink"]);
                    PreferredMenu.Add(globalVariables.Items["cakeLemonCakePinkRain"]);
                    PreferredMenu.Add(globalVariables.Items["cakeLemonCakePinkSchoco"]);
                    PreferredMenu.Add(globalVariables.Items["cakeLemonCakeWcream"]);
                    PreferredMenu.Add(globalVariables.Items["cakeLemonCakeWcreamBer"]);
                    PreferredMenu.Add(globalVariables.Items["cakeWCreamBerryCake"]);
                    PreferredMenu.Add(globalVariables.Items["cakeWCreamBerryCakeWcr"]);
                    PreferredMenu.Add(globalVariables.Items["cakeWCreamBerryCakeWcrB"]);
                    break;
                case CustomerType.MountainHerder:
                    PreferredMenu.Add(globalVariables.Items["pancakePancake"]);
                    PreferredMenu.Add(globalVariables.Items["pancakePancakeSyrup"]);
                    PreferredMenu.Add(globalVariables.Items["pancakePancakeButter"]);
                    PreferredMenu.Add(globalVariables.Items["pancakePancakeSyrupButter"]);
                    break;
                case CustomerType.WaterDude:
                    PreferredMenu.Add(globalVariables.Items["donut"]);
                    PreferredMenu.Add(globalVariables.Items["donutBlue"]);
                    PreferredMenu.Add(globalVariables.Items["donutBlueChoco"]);
                    PreferredMenu.Add(globalVariables.Items["donutBlueRain"]);
                    PreferredMenu.Add(globalVariables.Items["donutCinnamon"]);
                    PreferredMenu.Add(globalVariables.Items["donutCinnamonSugar"]);
                    PreferredMenu.Add(globalVariables.Items["donutCream"]);
                    PreferredMenu.Add(globalVariables.Items["donutCreamChoco"]);
                    PreferredMenu.Add(globalVariables.Items["donutCreamRain"]);
                    PreferredMenu.Add(globalVariables.Items["donutPink"]);
                    PreferredMenu.Add(globalVariables.Items["donutPinkChoco"]);
                    PreferredMenu.Add(globalVariables.Items["donutPinkRain"]);
                    PreferredMenu.Add(globalVariables.Items["donutSugar"]);
                    break;
                case CustomerType.WaterTraveller:
                    PreferredMenu.Add(globalVariables.Items["cookie"]);
                    PreferredMenu.Add(globalVariables.Items["cookieBlue"]);
                    PreferredMenu.Add(globalVariables.Items["cookieBlueChoco"]);
                    PreferredMenu.Add(globalVariables.Items["cookieBlueRainbow"]);
                    PreferredMenu.Add(globalVariables.Items["cookieCream"]);
                    PreferredMenu.Add(globalVariables.Items["cookieCreamChoco"]);
                    PreferredMenu.Add(globalVariables.Items["cookieCreamRainbow"]);
                    PreferredMenu.Add(globalVariables.Items["cookieGanache"]);
                    PreferredMenu.Add(globalVariables.Items["cookieGanacheCookie"]);
                    PreferredMenu.Add(globalVariables.Items["cookieGanacheCookieBlue"]);
                    PreferredMenu.Add(globalVariables.Items["cookieGanacheCookieBlueRain"]);
                    PreferredMenu.Add(globalVariables.Items["cookieGanacheCookieBlueSchoco"]);
                    PreferredMenu.Add(globalVariables.Items["cookieGanacheCookieCream"]);
                    PreferredMenu.Add(globalVariables.Items["cookieGanacheCookieCreamRain"]);
                    PreferredMenu.Add(globalVariables.Items["cookieGanacheCookieCreamSchoco"]);
                    PreferredMenu.Add(globalVariables.Items["cookieGanacheCookiePink"]);
                    PreferredMenu.Add(globalVariables.Items["cookieGanacheCookiePinkRain"]);
                    PreferredMenu.Add(globalVariables.Items["cookieGanacheCookiePinkSchoco"]);
                    PreferredMenu.Add(globalVariables.Items["cookieJam"]);
                    PreferredMenu.Add(globalVariables.Items["cookieJamCookie"]);
                    PreferredMenu.Add(globalVariables.Items["cookieLemon"]);
                    PreferredMenu.Add(globalVariables.Items["cookieLemonCookie"]);
                    PreferredMenu.Add(globalVariables.Items["cookieLemonCookieBlue"]);
                    PreferredMenu.Add(globalVariables.Items["cookieLemonCookieBlueRain"]);
                    PreferredMenu.Add(globalVariables.Items["cookieLemonCookieBlueSchoco"]);
                    PreferredMenu.Add(globalVariables.Items["cookieLemonCookieCream"]);
                    PreferredMenu.Add(globalVariables.Items["cookieLemonCookieCreamRain"]);
                    PreferredMenu.Add(globalVariables.Items["cookieLemonCookieCreamSchoco"]);
                    PreferredMenu.Add(globalVariables.Items["cookieLemonCookiePink"]);
                    PreferredMenu.Add(globalVariables.Items["cookieLemonCookiePinkRain"]);
                    PreferredMenu.Add(globalVariables.Items["cookieLemonCookiePinkSchoco"]);
                    PreferredMenu.Add(globalVariables.Items["cookiePink"]);
                    PreferredMenu.Add(globalVariables.Items["cookiePinkChoco"]);
                    PreferredMenu.Add(globalVariables.Items["cookiePinkRainbow"]);
                    break;
                case CustomerType.WinterHunter:
                    PreferredMenu.Add(globalVariables.Items["cookieGanacheCookie"]);
                    PreferredMenu.Add(globalVariables.Items["cookieGanacheCookieBlue"]);
                    PreferredMenu.Add(globalVariables.Items["cookieGanacheCookieBlueRain"]);
                    PreferredMenu.Add(globalVariables.Items["cookieGanacheCookieBlueSchoco"]);
                    PreferredMenu.Add(globalVariables.Items["cookieGanacheCookieCream"]);
                    PreferredMenu.Add(globalVariables.Items["cookieGanacheCookieCreamRain"]);
                    PreferredMenu.Add(globalVariables.Items["cookieGanacheCookieCreamSchoco"]);
                    PreferredMenu.Add(globalVariables.Items["cookieGanacheCookiePink"]);
                    PreferredMenu.Add(globalVariables.Items["cookieGanacheCookiePinkRain"]);
                    PreferredMenu.Add(globalVariables.Items["cookieGanacheCookiePinkSchoco"]);
                    PreferredMenu.Add(globalVariables.Items["cookieJamCookie"]);
                    PreferredMenu.Add(globalVariables.Items["cookieLemonCookie"]);
                    PreferredMenu.Add(globalVariables.Items["cookieLemonCookieBlue"]);
                    PreferredMenu.Add(globalVariables.Items["cookieLemonCookieBlueRain"]);
                    PreferredMenu.Add(globalVariables.Items["cookieLemonCookieBlueSchoco"]);
                    PreferredMenu.Add(globalVariables.Items["cookieLemonCookieCream"]);
                    PreferredMenu.Add(globalVariables.Items["cookieLemonCookieCreamRain"]);
                    PreferredMenu.Add(globalVariables.Items["cookieLemonCookieCreamSchoco"]);
                    PreferredMenu.Add(globalVariables.Items["cookieLemonCookiePink"]);
                    PreferredMenu.Add(globalVariables.Items["cookieLemonCookiePinkRain"]);
                    PreferredMenu.Add(globalVariables.Items["cookieLemonCookiePinkSchoco"]);
                    break;
                case CustomerType.Caretaker:
                case CustomerType.Hermit:
                case CustomerType.Rascal:
                    break;
            }
        }

        /// <summary>
        /// Receives the four slot sprites owned by the scene and creates the order mark relative to
        /// the bubble. The bubble must already be positioned, because the mark copies its position
        /// once here and does not follow it later.
        /// </summary>
        public void bindSprites(Sprite customerBg, Sprite customerBubble, Sprite customerMeterBg, Sprite customerMeter)
        {
            this.customerBg = customerBg;
            this.customerBubble = customerBubble;
            this.customerMeterBg = customerMeterBg;
            this.customerMeter = customerMeter;
            orderMark = new Sprite(globalVariables);
            // Slightly lower Z than the bubble, so the mark layers consistently against it.
            orderMark.Z = customerBubble.Z - 0.01f;
            orderMark.Position = customerBubble.Position + new Vector2(4, 46);
            orderMark.Visible = false;
            orderMark.Image = globalVariables.TexLib["order_bad"];
        }

        /// <summary>
        /// Starts a new visit with a randomly chosen order. Reset wipes the previous visit first,
        /// and the actual setup waits for the next Update in Init.
        /// </summary>
        public void Spawn(CustomerType type)
        {
            Reset();
            if (type == CustomerType.Random)
            {
                // Random draws uniformly from the 13 concrete types, each with 1 chance in 13,
                // excluding None and Random.
                List<CustomerType> types = new List<CustomerType>();
                types.Add(CustomerType.Caretaker);
                types.Add(CustomerType.DesertCaravaner);
                types.Add(CustomerType.DesertMusician);
                types.Add(CustomerType.ForestGuardian);
                types.Add(CustomerType.ForestLady);
                types.Add(CustomerType.Hermit);
                types.Add(CustomerType.MountainClimber);
                types.Add(CustomerType.MountainHerder);
                types.Add(CustomerType.Rascal);
                types.Add(CustomerType.WaterDude);
                types.Add(CustomerType.WaterTraveller);
                types.Add(CustomerType.WinterHunter);
                types.Add(CustomerType.WinterTrekker);
                int index = globalVariables.rnd.Next(0, types.Count);
                Type = types[index];
            }
            else
            {
                Type = type;
            }
            // Only flags the slot. initCustomer runs on the next Update, so LevelMenu and
            // SpecialMenu may still be changed in between.
            State = CustomerState.Init;
        }

        /// <summary>
        /// Same as the one-argument Spawn, but the order is fixed. Because OrderItem is then
        /// non-null, selectCustomerOrder returns at once, so no random drink is added either.
        /// </summary>
        public void Spawn (CustomerType type, Item orderItem)
        {
            Reset();
            OrderItem = orderItem;
            if (type == CustomerType.Random)
            {
                List<CustomerType> types = new List<CustomerType>();
                types.Add(CustomerType.Caretaker);
                types.Add(CustomerType.DesertCaravaner);
                types.Add(CustomerType.DesertMusician);
                types.Add(CustomerType.ForestGuardian);
                types.Add(CustomerType.ForestLady);
                types.Add(CustomerType.Hermit);
                types.Add(CustomerType.MountainClimber);
                types.Add(CustomerType.MountainHerder);
                types.Add(CustomerType.Rascal);
                types.Add(CustomerType.WaterDude);
                types.Add(CustomerType.WaterTraveller);
                types.Add(CustomerType.WinterHunter);
                types.Add(CustomerType.WinterTrekker);
                int index = globalVariables.rnd.Next(0, types.Count);
                Type = types[index];
            }
            else
            {
                Type = type;
            }
            State = CustomerState.Init;
        }

        /// <summary>
        /// Accepts a prepared order list such as the one GetOrderList returns. One entry sets the
        /// main order, and two set the main and follow-up orders. An empty list or more than two
        /// entries leaves OrderItem null, so initCustomer picks one at random instead.
        /// </summary>
        public void Spawn(CustomerType type, List<Item> orders)
        {
            Reset();
            if (orders.Count == 1)
                OrderItem = orders[0];
            if (orders.Count == 2)
            {
                OrderItem = orders[0];
                secondOrderItem = orders[1];
            }
            if (type == CustomerType.Random)
            {
                List<CustomerType> types = new List<CustomerType>();
                types.Add(CustomerType.Caretaker);
                types.Add(CustomerType.DesertCaravaner);
                types.Add(CustomerType.DesertMusician);
                types.Add(CustomerType.ForestGuardian);
                types.Add(CustomerType.ForestLady);
                types.Add(CustomerType.Hermit);
                types.Add(CustomerType.MountainClimber);
                types.Add(CustomerType.MountainHerder);
                types.Add(CustomerType.Rascal);
                types.Add(CustomerType.WaterDude);
                types.Add(CustomerType.WaterTraveller);
                types.Add(CustomerType.WinterHunter);
                types.Add(CustomerType.WinterTrekker);
                int index = globalVariables.rnd.Next(0, types.Count);
                Type = types[index];
            }
            else
            {
                Type = type;
            }
            State = CustomerState.Init;
        }

        /// <summary>
        /// Raises RecipeHover with this customer as sender, skipping the call when nothing is
        /// subscribed.
        /// </summary>
        private void onRecipeHover()
        {
            if (RecipeHover != null)
                RecipeHover(this, EventArgs.Empty);
        }

        private void onRecipeHoverOff()
        {
            if (RecipeHoverOff != null)
                RecipeHoverOff(this, EventArgs.Empty);
        }

        /// <summary>
        /// Builds an order list for a type without changing this customer's order, as input for
        /// Spawn(type, orders). It does rebuild PreferredMenu as a side effect. The first entry is
        /// the main item, and a drink may follow as a second entry.
        /// </summary>
        public List<Item> GetOrderList(CustomerType type)
        {
            createPreferredMenu(type);

            List<Item> newOrder = new List<Item>();
            switch (type)
            {
                case CustomerType.Caretaker:
                case CustomerType.Hermit:
                case CustomerType.Rascal:
                    // Types with no preference use a 4-in-10 chance of picking from LevelMenu.
                    // Otherwise they pick from SpecialMenu, falling back to LevelMenu and then to
                    // the full orderMenu when those lists are empty.
                    if (globalVariables.rnd.Next(1, 11) <= 4)
                        if (LevelMenu.Count > 0)
                            newOrder.Add(LevelMenu[globalVariables.rnd.Next(0, LevelMenu.Count)]);
                        else
                            newOrder.Add(orderMenu[globalVariables.rnd.Next(0, orderMenu.Count)]);
                    else
                        if (SpecialMenu.Count > 0)
                            newOrder.Add(SpecialMenu[globalVariables.rnd.Next(0, SpecialMenu.Count)]);
                        else
                            if (LevelMenu.Count > 0)
                                newOrder.Add(LevelMenu[globalVariables.rnd.Next(0, LevelMenu.Count)]);
                            else
                                newOrder.Add(orderMenu[globalVariables.rnd.Next(0, orderMenu.Count)]);
                    break;
                case CustomerType.DesertCaravaner:
                case CustomerType.DesertMusician:
                case CustomerType.ForestGuardian:
                case CustomerType.ForestLady:
                case CustomerType.MountainClimber:
                case CustomerType.MountainHerder:
                case CustomerType.WaterDude:
                case CustomerType.WaterTraveller:
                case CustomerType.WinterHunter:
                case CustomerType.WinterTrekker:
                    // Preferred items on offer this level. An item in both LevelMenu and
                    // SpecialMenu is added twice and so is twice as likely to be picked. When
                    // nothing preferred is on offer, the same 40/60 fallback as the generic types
                    // applies.
                    List<Item> common = new List<Item>();
                    foreach (Item i in PreferredMenu)
                    {
                        if (LevelMenu.Contains(i))
                            common.Add(i);
                    }
                    foreach (Item i in PreferredMenu)
                    {
                        if (SpecialMenu.Contains(i))
                            common.Add(i);
                    }
                    if (common.Count > 0)
                    {
                        globalVariables.Shuffle(ref common);
                        newOrder.Add(common[globalVariables.rnd.Next(0, common.Count)]);
                    }
                    else
                    {
                        if (globalVariables.rnd.Next(1, 11) <= 4)
                            if (LevelMenu.Count > 0)
                                newOrder.Add(LevelMenu[globalVariables.rnd.Next(0, LevelMenu.Count)]);
                            else
                                newOrder.Add(orderMenu[globalVariables.rnd.Next(0, orderMenu.Count)]);
                        else
                            if (SpecialMenu.Count > 0)
                                newOrder.Add(SpecialMenu[globalVariables.rnd.Next(0, SpecialMenu.Count)]);
                            else
                                if (LevelMenu.Count > 0)
                                    newOrder.Add(LevelMenu[globalVariables.rnd.Next(0, LevelMenu.Count)]);
                                else
                                    newOrder.Add(orderMenu[globalVariables.rnd.Next(0, orderMenu.Count)]);
                    }
                    break;
            }
            #region --
            // Next(1, 101) < 30 passes for 1 to 29, a 29% chance of adding a drink. The drink is
            // added only if one of the five drinks is on LevelMenu or SpecialMenu. The main pick
            // may itself already be a drink.
            if (globalVariables.rnd.Next(1, 101) < 30)
            {
                List<Item> coffeeDrinks = new List<Item>();
                coffeeDrinks.Add(globalVariables.Items["cocoa"]);
                coffeeDrinks.Add(globalVariables.Items["cocoaWcream"]);
                coffeeDrinks.Add(globalVariables.Items["coffee"]);
                coffeeDrinks.Add(globalVariables.Items["coffeeWcream"]);
                coffeeDrinks.Add(globalVariables.Items["tea"]);

                List<Item> common = new List<Item>();
                foreach (Item coffeeItem in coffeeDrinks)
                {
                    if (LevelMenu.Contains(coffeeItem) || SpecialMenu.Contains(coffeeItem))
                        common.Add(coffeeItem);
                }

                if (common.Count > 0)
                {
                    globalVariables.Shuffle(ref common);
                    // After globalVariables.Shuffle reorders the candidates, the first one is
                    // taken.
                    newOrder.Add(common[0]);
                }
            }
            #endregion
            return newOrder;
        }

        /// <summary>
        /// Same selection rules as GetOrderList, but writes the main pick to OrderItem and the
        /// drink to secondOrderItem. It must run after createPreferredMenu, which initCustomer
        /// guarantees.
        /// </summary>
        private void selectCustomerOrder()
        {
            // A preset order from Spawn wins and also suppresses the drink roll below, so a second
            // order from Spawn(type, orders) survives.
            if (OrderItem != null)
                return;
            switch (Type)
            {
                case CustomerType.Caretaker:
                case CustomerType.Hermit:
                case CustomerType.Rascal:
                    if (globalVariables.rnd.Next(1, 11) <= 4)
                        if (LevelMenu.Count > 0)
                            OrderItem = LevelMenu[globalVariables.rnd.Next(0, LevelMenu.Count)];
                        else
                            OrderItem = orderMenu[globalVariables.rnd.Next(0, orderMenu.Count)];
                    else
                        if (SpecialMenu.Count > 0)
                            OrderItem = SpecialMenu[globalVariables.rnd.Next(0, SpecialMenu.Count)];
                        else
                            if (LevelMenu.Count > 0)
                                OrderItem = LevelMenu[globalVariables.rnd.Next(0, LevelMenu.Count)];
                            else
                                OrderItem = orderMenu[globalVariables.rnd.Next(0, orderMenu.Count)];
                    break;
                case CustomerType.DesertCaravaner:
                case CustomerType.DesertMusician:
                case CustomerType.ForestGuardian:
                case CustomerType.ForestLady:
                case CustomerType.MountainClimber:
                case CustomerType.MountainHerder:
                case CustomerType.WaterDude:
                case CustomerType.WaterTraveller:
                case CustomerType.WinterHunter:
                case CustomerType.WinterTrekker:
                    List<Item> common = new List<Item>();
                    foreach (Item i in PreferredMenu)
                    {
                        if (LevelMenu.Contains(i))
                            common.Add(i);
                    }
                    foreach (Item i in PreferredMenu)
                    {
                        if (SpecialMenu.Contains(i))
                            common.Add(i);
                    }
                    if (common.Count > 0)
                    {
                        globalVariables.Shuffle(ref common);
                        OrderItem = common[globalVariables.rnd.Next(0, common.Count)];
                    }
                    else
                    {
                        if (globalVariables.rnd.Next(1, 11) <= 4)
                            if (LevelMenu.Count > 0)
                                OrderItem = LevelMenu[globalVariables.rnd.Next(0, LevelMenu.Count)];
                            else
                                OrderItem = orderMenu[globalVariables.rnd.Next(0, orderMenu.Count)];
                        else
                            if (SpecialMenu.Count > 0)
                                OrderItem = SpecialMenu[globalVariables.rnd.Next(0, SpecialMenu.Count)];
                            else
                                if (LevelMenu.Count > 0)
                                    OrderItem = LevelMenu[globalVariables.rnd.Next(0, LevelMenu.Count)];
                                else
                                    OrderItem = orderMenu[globalVariables.rnd.Next(0, orderMenu.Count)];
                    }
                    break;
            }
            #region --
            // 29% drink roll. It overwrites secondOrderItem only when a drink on the level or
            // special menu was found.
            if (globalVariables.rnd.Next(1, 101) < 30)
            {
                List<Item> coffeeDrinks = new List<Item>();
                coffeeDrinks.Add(globalVariables.Items["cocoa"]);
                coffeeDrinks.Add(globalVariables.Items["cocoaWcream"]);
                coffeeDrinks.Add(globalVariables.Items["coffee"]);
                coffeeDrinks.Add(globalVariables.Items["coffeeWcream"]);
                coffeeDrinks.Add(globalVariables.Items["tea"]);

                List<Item> common = new List<Item>();
                foreach (Item coffeeItem in coffeeDrinks)
                {
                    if (LevelMenu.Contains(coffeeItem) || SpecialMenu.Contains(coffeeItem))
                        common.Add(coffeeItem);
                }

                if (common.Count > 0)
                {
                    globalVariables.Shuffle(ref common);
                    secondOrderItem = common[0];
                }
            }
            #endregion
        }

        /// <summary>
        /// Runs once from the Init branch of Update. It hides the slot sprites, chooses the menu,
        /// order and patience, and lays out the face for the current Type. The order of the calls
        /// below matters: the order must exist before the recipe labels are built, and
        /// customerBg.Image must be set before updateCustomerFace derives texture names from it.
        /// </summary>
        private void initCustomer(CustomerType type)
        {
            blinkTimer = new TimeSpan(0, 0, globalVariables.rnd.Next(1, 4));
            customerBg.Visible = false;
            customerBubble.Visible = false;
            customerMeter.Visible = false;
            customerMeterBg.Visible = false;
            // The face sits just below the background's Z and the blink overlay below the face, so
            // the layers stack the same way every visit.
            customerFace.Z = customerBg.Z - 0.01f;
            customerFace.Visible = false;
            customerBlink.Visible = false;
            customerBlink.Z = customerBg.Z - 0.02f;
            customerBubble.HoverImage = globalVariables.TexLib["bky_prder_bubble_hl"];

            // The preferred menu must be rebuilt before the order is chosen because selection
            // reads it. updateRecipeLabels dereferences OrderItem, which is guaranteed non-null
            // only after selectCustomerOrder.
            createPreferredMenu(Type);
            selectCustomerOrder();
            setCustomerPatience();
            updateRecipeLabels();
            // Meter and its background share one offset from the bubble so that the fill sits
            // exactly on its frame.
            customerMeter.Position = customerBubble.Position + new Vector2(23, 100);
            customerMeterBg.Position = customerBubble.Position + new Vector2(23, 100);
            // Must come before updateCustomerFace and updateBlink, because both build their
            // texture names from this image's name.
            customerBg.Image = getCustomerImage();

            updateCustomerFace();

            // Face and eye offsets are per-type art coordinates relative to customerBg. None and
            // Random have no case and keep the positions from Reset's fresh sprites.
            switch (Type)
            {
                case CustomerType.Caretaker:
                    customerFace.Position = customerBg.Position + new Vector2(80, 62);
                    customerBlink.Position = customerBg.Position + new Vector2(83, 65);
                    break;
                case CustomerType.WinterTrekker:
                    customerFace.Position = customerBg.Position + new Vector2(97, 98);
                    customerBlink.Position = customerBg.Position + new Vector2(92, 107);
                    break;
                case CustomerType.DesertCaravaner:
                    customerFace.Position = customerBg.Position + new Vector2(98, 95);
                    customerBlink.Position = customerBg.Position + new Vector2(103, 100);
                    break;
                case CustomerType.DesertMusician:
                    customerFace.Position = customerBg.Position + new Vector2(93, 70);
                    customerBlink.Position = customerBg.Position + new Vector2(94, 79);
                    break;
                case CustomerType.ForestGuardian:
                    customerFace.Position = customerBg.Position + new Vector2(103, 51);
                    customerBlink.Position = customerBg.Position + new Vector2(102, 55);
                    break;
                case CustomerType.ForestLady:
                    customerFace.Position = customerBg.Position + new Vector2(98, 54);
                    customerBlink.Position = customerBg.Position + new Vector2(98, 73);
                    break;
                case CustomerType.Hermit:
                    customerFace.Position = customerBg.Position + new Vector2(74, 65);
                    customerBlink.Position = customerBg.Position + new Vector2(73, 66);
                    break;
                case CustomerType.Rascal:
                    customerFace.Position = customerBg.Position + new Vector2(96, 115);
                    customerBlink.Position = customerBg.Position + new Vector2(92, 120);
                    break;
                case CustomerType.MountainClimber:
                    customerFace.Position = customerBg.Position + new Vector2(98, 94);
                    customerBlink.Position = customerBg.Position + new Vector2(102, 101);
                    break;
                case CustomerType.MountainHerder:
                    customerFace.Position = customerBg.Position + new Vector2(88, 89);
                    customerBlink.Position = customerBg.Position + new Vector2(90, 100);
                    break;
                case CustomerType.WaterDude:
                    customerFace.Position = customerBg.Position + new Vector2(94, 54);
                    customerBlink.Position = customerBg.Position + new Vector2(98, 58);
                    break;
                case CustomerType.WaterTraveller:
                    customerFace.Position = customerBg.Position + new Vector2(119, 68);
                    customerBlink.Position = customerBg.Position + new Vector2(118, 74);
                    break;
                case CustomerType.WinterHunter:
                    customerFace.Position = customerBg.Position + new Vector2(84, 69);
                    customerBlink.Position = customerBg.Position + new Vector2(86, 78);
                    break;
            }
        }

        /// <summary>
        /// Sets how fast patience drains for the type and then lengthens it with level upgrades.
        /// Every concrete type assigns a base here, so the level bonus never piles up across spawns
        /// of the same slot.
        /// </summary>
        private void setCustomerPatience()
        {
            switch (Type)
            {
                case CustomerType.ForestGuardian:
                    patienceTickMs = 5769;
                    break;
                case CustomerType.Caretaker:
                    patienceTickMs = 5769;
                    break;
                case CustomerType.WaterDude:
                    patienceTickMs = 5769;
                    break;
                case CustomerType.WinterHunter:
                    patienceTickMs = 5769;
                    break;
                case CustomerType.WinterTrekker:
                    patienceTickMs = 5769;
                    break;
                case CustomerType.DesertCaravaner:
                    patienceTickMs = 4230;
                    break;
                case CustomerType.ForestLady:
                    patienceTickMs = 4230;
                    break;
                case CustomerType.Hermit:
                    patienceTickMs = 4230;
                    break;
                case CustomerType.MountainHerder:
                    patienceTickMs = 4230;
                    break;
                case CustomerType.DesertMusician:
                    patienceTickMs = 5000;
                    break;
                case CustomerType.Rascal:
                    patienceTickMs = 5000;
                    break;
                case CustomerType.MountainClimber:
                    patienceTickMs = 5000;
                    break;
                case CustomerType.WaterTraveller:
                    patienceTickMs = 5000;
                    break;
            }
            if (Bakery.CurrentLevelInfo != null)
            {
                // Integer math applied per upgrade: level 13 adds the full 500 ms, and level 5
                // adds 500 × 5 / 13 = 192 ms. A 4230 ms type with both at 13 ticks every 5230 ms,
                // about 68 s for all 13 points.
                patienceTickMs += 500 * Bakery.CurrentLevelInfo.SignLevel / 13;
                patienceTickMs += 500 * Bakery.CurrentLevelInfo.CurtainLevel / 13;
            }
            // Starts the first tick with the full interval, replacing the value Reset copied from
            // the previous customer.
            remainingPatienceTickMs = patienceTickMs;
        }

        /// <summary>
        /// Drives the blink overlay from the countdown fields. The eye textures are named after the
        /// current background texture, so blinking follows costume changes automatically.
        /// </summary>
        private void updateBlink(GameTime gameTime)
        {
            // The _wa suffix is stripped so that both costumes share one eye set. For example,
            // cus_forest_lady_wa becomes cus_forest_lady, and the frames become
            // cus_forest_lady_eyes_1 and _eyes_2.
            string imgName = globalVariables.TexLib.GetTextureName(customerBg.Image);
            if (imgName.EndsWith("_wa"))
                imgName = imgName.Remove(imgName.Length - 3);
            string blinkImg1 = string.Format("{0}_eyes_1", imgName);
            string blinkImg2 = string.Format("{0}_eyes_2", imgName);
            switch (BState)
            {
                case BlinkState.Waiting:
                    customerBlink.Visible = false;
                    // Only this state uses blinkTimer. When it runs out, the first eye frame is
                    // shown at once and the next gap is rolled to 1 to 3 seconds.
                    blinkTimer -= gameTime.ElapsedGameTime;
                    if (blinkTimer <= TimeSpan.Zero)
                    {
                        customerBlink.Visible = true;
                        customerBlink.Image = globalVariables.TexLib[blinkImg1];
                        BState = BlinkState.EyeClosing;
                        blinkTimer = new TimeSpan(0, 0, globalVariables.rnd.Next(1, 4));
                    }
                    break;
                case BlinkState.EyeClosing:
                    // Uses the Milliseconds component of the elapsed time, which equals the whole
                    // frame time for frames shorter than one second.
                    r_blinkAnimDelayMs -= gameTime.ElapsedGameTime.Milliseconds;
                    if (r_blinkAnimDelayMs <= 0)
                    {
                        customerBlink.Visible = true;
                        customerBlink.Image = globalVariables.TexLib[blinkImg2];
                        r_blinkAnimDelayMs = blinkAnimDelayMs;
                        BState = BlinkState.EyeOpening;
                    }
                    break;
                case BlinkState.EyeOpening:
                    r_blinkAnimDelayMs -= gameTime.ElapsedGameTime.Milliseconds;
                    if (r_blinkAnimDelayMs <= 0)
                    {
                        customerBlink.Visible = true;
                        customerBlink.Image = globalVariables.TexLib[blinkImg1];
                        r_blinkAnimDelayMs = blinkAnimDelayMs;
                        BState = BlinkState.EyeOpening2;
                    }
                    break;
                // The last step hides the overlay and reloads the 100 ms countdown, so the next
                // blink starts from a clean delay.
                case BlinkState.EyeOpening2:
                    r_blinkAnimDelayMs -= gameTime.ElapsedGameTime.Milliseconds;
                    if (r_blinkAnimDelayMs <= 0)
                    {
                        customerBlink.Visible = false;
                        r_blinkAnimDelayMs = blinkAnimDelayMs;
                        BState = BlinkState.Waiting;
                    }
                    break;
            }
        }

        /// <summary>
        /// Selects one of three face textures from the background name. The suffix _1 is used for
        /// patience 10 to 13, _2 for 6 to 9 and _3 for 5 and below, the same bands that colour the
        /// bubble and set the score multiplier.
        /// </summary>
        private void updateCustomerFace()
        {
            string imgName = globalVariables.TexLib.GetTextureName(customerBg.Image);
            if (imgName.EndsWith("_wa"))
                imgName = imgName.Remove(imgName.Length - 3);
            string happyFace = String.Format("{0}_1", imgName);
            string mediumFace = String.Format("{0}_2", imgName);
            string unhappyFace = String.Format("{0}_3", imgName);

            if (patience >= 10)
                customerFace.Image = globalVariables.TexLib[happyFace];
            else
                if (patience >= 6 && patience < 10)
                {
                    customerFace.Visible = true;
                    customerFace.Image = globalVariables.TexLib[mediumFace];
                }
                else
                {
                    customerFace.Visible = true;
                    customerFace.Image = globalVariables.TexLib[unhappyFace];
                }
        }

        /// <summary>
        /// Starts the animated hand-over of serveItem from StartPos toward the bubble. Outside Wait
        /// the call does nothing. Scoring happens later, when the Update branch sees the sprite
        /// arrive and calls ResolveFlyOrder, and the served item is not compared with OrderItem.
        /// </summary>
        public void FlyServe(Item serveItem, Vector2 StartPos)
        {
            if (CanServe)
            {
                flyServeItem = serveItem;
                flyInSprite = new Sprite(globalVariables);
                flyInSprite.Image = serveItem.Image;
                flyInSprite.Position = StartPos;
                flyInSprite.Z = 0.2f;
                State = CustomerState.FlyServe;
                globalVariables.PlaySound("SFX_BS_Woosh_9_Sam_Rowley");
            }
        }

        /// <summary>
        /// Returns the slot to an empty Disabled customer with full patience. It replaces the face
        /// and blink sprites, so initCustomer must set their Z and positions again. customerBubble
        /// must already be bound.
        /// </summary>
        public void Reset()
        {
            State = CustomerState.Disabled;
            OrderItem = null;
            secondOrderItem = null;
            Type = CustomerType.None;
            patience = 13;
            // Uses whatever patienceTickMs was last set. setCustomerPatience replaces both values
            // when the next customer initialises.
            remainingPatienceTickMs = patienceTickMs;
            customerBubble.Image = globalVariables.TexLib["order_bubble_01"];
            customerBubble.HoverImage = globalVariables.TexLib["bky_prder_bubble_hl"];
            flyInSprite = null;
            flyServeItem = null;
            customerFace = new Sprite(globalVariables);
            customerBlink = new Sprite(globalVariables);
            showRecipe = false;
            Hovering = false;
            r_showRecipeDelay = showRecipeDelay;

            flyingMoney.Clear();
        }

        /// <summary>
        /// Maps Type and costume flags to the body texture. ForestGuardian, MountainClimber,
        /// MountainHerder, WinterHunter and WinterTrekker have a single look. None and Random
        /// return null.
        /// </summary>
        private Texture2D getCustomerImage()
        {
            switch (Type)
            {
                case CustomerType.DesertCaravaner:
                    if (WinterClothes)
                        return globalVariables.TexLib["cus_desert_caravaner_wa"];
                    else
                        return globalVariables.TexLib["cus_desert_caravaner"];
                case CustomerType.DesertMusician:
                    if (WinterClothes)
                        return globalVariables.TexLib["cus_desert_musician_wa"];
                    else
                        return globalVariables.TexLib["cus_desert_musician"];
                case CustomerType.ForestGuardian:
                    return globalVariables.TexLib["cus_forest_guardian"];
                case CustomerType.ForestLady:
                    if (WinterClothes)
                        return globalVariables.TexLib["cus_forest_lady_wa"];
                    else
                        return globalVariables.TexLib["cus_forest_lady"];
                case CustomerType.Caretaker:
                    if (WinterClothes)
                        return globalVariables.TexLib["cus_general_caretaker_wa"];
                    else
                        return globalVariables.TexLib["cus_general_caretaker"];
                case CustomerType.Hermit:
                    if (WinterClothes)
                        return globalVariables.TexLib["cus_general_hermit_wa"];
                    else
                        return globalVariables.TexLib["cus_general_hermit"];
                case CustomerType.Rascal:
                    if (WinterClothes)
                        return globalVariables.TexLib["cus_general_rascal_wa"];
                    else
                        return globalVariables.TexLib["cus_general_rascal"];
                case CustomerType.MountainClimber:
                    return globalVariables.TexLib["cus_mountain_climber"];
                case CustomerType.MountainHerder:
                    return globalVariables.TexLib["cus_mountain_herder"];
                case CustomerType.WaterDude:
                    if (WinterClothes)
                        return globalVariables.TexLib["cus_water_dude_wa"];
                    else
                        return globalVariables.TexLib["cus_water_dude"];
                // WaterTraveller is the one type keyed on WaterClothes: with it set the plain
                // texture is used, and otherwise the _wa texture, regardless of WinterClothes.
                case CustomerType.WaterTraveller:
                    if (WaterClothes)
                        return globalVariables.TexLib["cus_water_traveller"];
                    else
                        return globalVariables.TexLib["cus_water_traveller_wa"];
                case CustomerType.WinterHunter:
                    return globalVariables.TexLib["cus_winter_hunter"];
                case CustomerType.WinterTrekker:
                    return globalVariables.TexLib["cus_winter_trekker"];
            }
            return null;
        }

        /// <summary>
        /// Plays a voice line with a 1-in-10 chance, when Next(1, 11) gives 10. Types without their
        /// own sound use the default clip.
        /// </summary>
        private void playArrivalSound()
        {
            if (globalVariables.rnd.Next(1, 10 + 1) == 10)
            {
                switch (Type)
                {
                    case CustomerType.Rascal:
                        globalVariables.PlaySound("SFX_BS_rascal");
                        break;
                    case CustomerType.ForestLady:
                        globalVariables.PlaySound("SFX_BS_lady");
                        break;
                    case CustomerType.Hermit:
                        globalVariables.PlaySound("SFX_BS_hermit");
                        break;
                    case CustomerType.ForestGuardian:
                        globalVariables.PlaySound("SFX_BS_guardian");
                        break;
                    case CustomerType.WaterDude:
                        globalVariables.PlaySound("SFX_BS_dude");
                        break;
                    case CustomerType.Caretaker:
                        globalVariables.PlaySound("SFX_BS_caretaker");
                        break;
                    case CustomerType.WaterTraveller:
                        globalVariables.PlaySound("SFX_BS_traveller");
                        break;
                    default:
                        globalVariables.PlaySound("oh_happy_woman");
                        break;
                }
            }
        }

        /// <summary>
        /// One coin texture per score value from 1 to 18. For example, a 6-layer item served at
        /// full patience scores 6 × 3 = 18. Any other amount returns null.
        /// </summary>
        private Texture2D getFlyingMoneyImage(int amount)
        {
            switch (amount)
            {
                case 1:
                    return globalVariables.TexLib["coin_01"];
                case 2:
                    return globalVariables.TexLib["coin_02"];
                case 3:
                    return globalVariables.TexLib["coin_03"];
                case 4:
                    return globalVariables.TexLib["coin_04"];
                case 5:
                    return globalVariables.TexLib["coin_05"];
                case 6:
                    return globalVariables.TexLib["coin_06"];
                case 7:
                    return globalVariables.TexLib["coin_07"];
                case 8:
                    return globalVariables.TexLib["coin_08"];
                case 9:
                    return globalVariables.TexLib["coin_09"];
                case 10:
                    return globalVariables.TexLib["coin_10"];
                case 11:
                    return globalVariables.TexLib["coin_11"];
                case 12:
                    return globalVariables.TexLib["coin_12"];
                case 13:
                    return globalVariables.TexLib["coin_13"];
                case 14:
                    return globalVariables.TexLib["coin_14"];
                case 15:
                    return globalVariables.TexLib["coin_15"];
                case 16:
                    return globalVariables.TexLib["coin_16"];
                case 17:
                    return globalVariables.TexLib["coin_17"];
                case 18:
                    return globalVariables.TexLib["coin_18"];
                default:
                    return null;
            }
        }

        /// <summary>
        /// Spawns a coin sprite for a score centred on the order mark, just above it in Z. It
        /// starts hidden and fades in over 200 ms, then updateFlyingMoney moves it.
        /// </summary>
        private void addFlyingMoney(int amount)
        {
            Sprite newSprite = new Sprite(globalVariables);
            newSprite.PixelPerfect = false;
            newSprite.Image = getFlyingMoneyImage(amount);
            newSprite.Center(orderMark);
            newSprite.Z = orderMark.Z - 0.001f;
            newSprite.Visible = false;
            newSprite.FadeIn(200);
            flyingMoney.Add(newSprite);
            globalVariables.PlaySound("SFX_BS_coin_drop");
        }

        /// <summary>
        /// Walks the list backwards so that RemoveAt does not skip the next coin. Each coin rises
        /// at speed 100 toward 100 px above the mark, starts an 800 ms fade-out once its fade-in
        /// has finished, and is dropped when it reaches the target.
        /// </summary>
        private void updateFlyingMoney(GameTime gameTime)
        {
            for (int i = flyingMoney.Count - 1; i >= 0; i--)
            {
                Sprite newSprite = flyingMoney[i];
                // The target keeps the coin's own X, so it moves straight up.
                Vector2 destPos = new Vector2(newSprite.X, orderMark.Y - 100);
                if (newSprite.Position != destPos)
                {
                    newSprite.MoveToward(destPos, gameTime, 100);
                    newSprite.Update(gameTime);
                    if (newSprite.IsFadedIn)
                        newSprite.FadeOut(800);
                }
                else
                {
                    flyingMoney.RemoveAt(i);
                }
            }
        }
        #endregion

        /// <summary>
        /// Per-frame driver. Coins and the face, blink and mark sprites update in every state. Then
        /// the current CustomerState branch runs, and it may change State for the next frame.
        /// </summary>
        public void Update(GameTime gameTime)
        {
            updateFlyingMoney(gameTime);
            #region --
            if (customerFace != null)
                customerFace.Update(gameTime);
            if (customerBlink != null)
                customerBlink.Update(gameTime);
            if (orderMark != null)
                orderMark.Update(gameTime);
            #endregion
            switch (State)
            {
                // Re-hides all slot sprites every frame while idle and keeps OrderItem cleared, so
                // Draw and ResolveOrder see no stale order.
                case CustomerState.Disabled:
                    #region --
                    customerBg.Visible = false;
                    customerBubble.Visible = false;
                    customerMeter.Visible = false;
                    customerMeterBg.Visible = false;
                    customerFace.Visible = false;
                    customerBlink.Visible = false;
                    OrderItem = null;
                    #endregion
                    break;
                // One-frame state: sets everything up and starts 500 ms fade-ins of the body and
                // face, then moves on to Arrive.
                case CustomerState.Init:
                    initCustomer(Type);
                    customerBg.FadeIn(500);
                    customerFace.FadeIn(500);
                    State = CustomerState.Arrive;
                    break;
                // The bubble and meter appear only after both fades finish, and the customer can
                // only be served from then on, because CanServe requires Wait.
                case CustomerState.Arrive:
                    if (customerBg.IsFadedIn && customerFace.IsFadedIn)
                    {
                        updatePatienceGraphics();
                        customerBubble.Visible = true;
                        customerMeter.Visible = true;
                        customerMeterBg.Visible = true;
                        State = CustomerState.Wait;
                    }
                    break;
                case CustomerState.Wait:
                    #region --
                    // The hover has to stay unbroken for the full delay. Leaving the bubble
                    // refills the delay, so short passes over it never show the recipe.
                    if (Hovering)
                    {
                        if (!showRecipe)
                        {
                            r_showRecipeDelay -= gameTime.ElapsedGameTime;
                            if (r_showRecipeDelay < TimeSpan.Zero)
                            {
                                onRecipeHover();
                                showRecipe = true;
                            }
                        }
                    }
                    else
                    {
                        onRecipeHoverOff();
                        r_showRecipeDelay = showRecipeDelay;
                        showRecipe = false;
                    }

                    // The recipe card is drawn in the bubble's place, so the bubble and meter
                    // sprites are hidden while it shows.
                    if (showRecipe)
                    {
                        customerBubble.Visible = false;
                        customerMeterBg.Visible = false;
                        customerMeter.Visible = false;
                    }
                    else
                    {
                        customerBubble.Visible = true;
                        customerMeterBg.Visible = true;
                        customerMeter.Visible = true;
                    }

                    updateBlink(gameTime);
                    updateCustomerFace();
                    updatePatienceGraphics();
                    // In tutorial mode the countdown is frozen, but wrong serves and treats still
                    // change patience.
                    if (!TutorialMode)
                        remainingPatienceTickMs -= gameTime.ElapsedGameTime.Milliseconds;

                    // Each expiry reloads the countdown and takes one patience point. For example,
                    // at 5000 ms per tick the meter goes from 13 to 12 after five seconds.
                    if (remainingPatienceTickMs <= 0)
                    {
                        remainingPatienceTickMs = patienceTickMs;
                        if (patience > 0)
                        {
                            patience--;
                        }
                        else
                        {
                            globalVariables.PlaySound("SFX_BS_lost_customer");
                            leave();
                        }
                    }
                    // Ends the visit in the same frame that patience reaches zero or below,
                    // whether from the tick above or from wrong serves in ResolveOrder.
                    if (patience <= 0)
                    {
                        globalVariables.PlaySound("SFX_BS_lost_customer");
                        leave();
                    }
                    #endregion
                    break;
                // Moves the flown item toward the bubble's centre at speed 2500. Arrival is tested
                // by exact equality, so scoring depends on MoveToward landing exactly on destPos.
                case CustomerState.FlyServe:
                    #region --
                    // Centres the flown sprite in the bubble: half the bubble size minus half the
                    // sprite size, added to the bubble's top-left corner.
                    Vector2 destPos = customerBubble.Position + new Vector2((customerBubble.Width / 2) - (flyInSprite.Width / 2), (customerBubble.Height / 2) - (flyInSprite.Height / 2));
                    if (flyInSprite.Position == destPos)
                    {
                        flyInSprite = null;
                        ResolveFlyOrder();
                    }
                    else
                    {
                        flyInSprite.MoveToward(destPos, gameTime, 2500);
                        flyInSprite.Update(gameTime);
                    }
                    #endregion
                    break;
                // The bubble is forced visible again because a recipe card shown at serve time had
                // hidden it. The mark then stays for showMarkDelayMs before the visit continues.
                case CustomerState.ShowMark:
                    if (!customerBubble.Visible)
                        customerBubble.Visible = true;
                    r_showMarkDelayMs -= gameTime.ElapsedGameTime.Milliseconds;
                    if (r_showMarkDelayMs <= 0)
                    {
                        r_showMarkDelayMs = showMarkDelayMs;
                        #region --
                        // Without a follow-up order the visit ends and is counted. With one, it
                        // becomes the new order and its recipe labels are rebuilt, and the mark
                        // fades out before the customer waits again.
                        if (secondOrderItem == null)
                        {
                            if (!TutorialMode)
                                Bakery.CustomersServed++;
                            leave();
                        }
                        else
                        {
                            OrderItem = secondOrderItem;
                            secondOrderItem = null;
                            updateRecipeLabels();
                            orderMark.FadeOut(400);
                            State = CustomerState.HideMark;
                        }
                        #endregion
                    }
                    break;
                // Rewards the first serve once the mark has fully faded. Patience below 10 gains 4
                // points, and 10 or more fills to 13. For example, 7 becomes 11, and 9 becomes 13,
                // which is still in range.
                case CustomerState.HideMark:
                    if (orderMark.IsFadedOut)
                    {
                        if (patience < 10)
                            patience += 4;
                        else
                            patience = 13;
                        customerMeter.Visible = true;
                        customerMeterBg.Visible = true;
                        State = CustomerState.Wait;
                    }
                    break;
                // Waits for leave's 500 ms background fade before freeing the slot. The Disabled
                // branch then hides the rest.
                case CustomerState.Leave:
                    if (customerBg.IsFadedOut)
                        State = CustomerState.Disabled;
                    break;
            }
        }

        /// <summary>
        /// Sets the bubble colour band (10 to 13, 6 to 9, 0 to 5) and one of 13 meter frames.
        /// Patience 13 shows order_meter_01 and patience 1 shows order_meter_13. A negative
        /// patience matches no meter case and leaves the previous frame.
        /// </summary>
        private void updatePatienceGraphics()
        {
            #region --
            if (patience >= 10)
                customerBubble.Image = globalVariables.TexLib["order_bubble_01"];
            else if (patience >= 6 && patience < 10)
            {
                customerBubble.Image = globalVariables.TexLib["order_bubble_02"];
            }
            else
            {
                customerBubble.Image = globalVariables.TexLib["order_bubble_03"];
            }

            switch (patience)
            {
                case 13:
                    customerMeter.Image = globalVariables.TexLib["order_meter_01"];
                    break;
                case 12:
                    customerMeter.Image = globalVariables.TexLib["order_meter_02"];
                    break;
                case 11:
                    customerMeter.Image = globalVariables.TexLib["order_meter_03"];
                    break;
                case 10:
                    customerMeter.Image = globalVariables.TexLib["order_meter_04"];
                    break;
                case 9:
                    customerMeter.Image = globalVariables.TexLib["order_meter_05"];
                    break;
                case 8:
                    customerMeter.Image = globalVariables.TexLib["order_meter_06"];
                    break;
                case 7:
                    customerMeter.Image = globalVariables.TexLib["order_meter_07"];
                    break;
                case 6:
                    customerMeter.Image = globalVariables.TexLib["order_meter_08"];
                    break;
                case 5:
                    customerMeter.Image = globalVariables.TexLib["order_meter_09"];
                    break;
                case 4:
                    customerMeter.Image = globalVariables.TexLib["order_meter_10"];
                    break;
                case 3:
                    customerMeter.Image = globalVariables.TexLib["order_meter_11"];
                    break;
                case 2:
                    customerMeter.Image = globalVariables.TexLib["order_meter_12"];
                    break;
                case 1:
                    customerMeter.Image = globalVariables.TexLib["order_meter_13"];
                    break;
                // At zero there is no frame to show, so the meter is cleared and hidden.
                case 0:
                    customerMeter.Image = null;
                    customerMeter.Visible = false;
                    break;
            }
            #endregion
        }

        /// <summary>
        /// Hides the bubble, meter, mark and blink at once and fades the body out over 500 ms. The
        /// face fades only if it is showing. Update then waits in Leave for the body's fade to
        /// finish.
        /// </summary>
        private void leave()
        {
            customerBubble.Visible = false;
            customerMeter.Visible = false;
            customerMeterBg.Visible = false;
            orderMark.Visible = false;
            customerBlink.Visible = false;
            if (customerFace.Visible)
                customerFace.FadeOut(500);
            customerBg.FadeOut(500);
            State = CustomerState.Leave;
        }

        /// <summary>
        /// Sends the customer away at the end of a level, but only from Wait. Customers mid-serve
        /// finish through ShowMark, and arriving customers are left alone.
        /// </summary>
        public void LeaveAfterLevel()
        {
            if (State == CustomerState.Wait)
            {
                leave();
            }
        }

        /// <summary>
        /// Called by the FlyServe branch of Update once the flown item reaches the bubble, and it
        /// scores the visit like a direct serve.
        /// </summary>
        public void ResolveFlyOrder()
        {
            completeOrder();
        }

        /// <summary>
        /// Scores the current order. The base is the number of image layers in OrderItem,
        /// multiplied by 3 at patience 10 or more, by 2 at 6 to 9 and by 1 below that. For example,
        /// a 3-layer cake at patience 11 scores 9. It then shows the matching mark and moves to
        /// ShowMark.
        /// </summary>
        private void completeOrder()
        {
            int score = OrderItem.Images.Count;
            if (patience >= 10)
            {
                score *= 3;
                orderMark.Image = globalVariables.TexLib["order_perfect"];
                globalVariables.PlaySound("SFX_BS_service_perfect");
            }
            else if (patience >= 6 && patience < 10)
            {
                score *= 2;
                orderMark.Image = globalVariables.TexLib["order_ok"];
                globalVariables.PlaySound("SFX_BS_service_ok");
            }
            else
            {
                orderMark.Image = globalVariables.TexLib["order_bad"];
                globalVariables.PlaySound("SFX_BS_service_awful");
            }
            // The score goes to the scene's pending addToScore, and a coin sprite shows the same
            // amount.
            if (!TutorialMode)
            {
                Bakery.addToScore += score;
                addFlyingMoney(score);
            }
            flyServeItem = null;
            orderMark.FadeIn(400);
            // The meter is hidden while the mark shows. HideMark brings it back if there is a
            // second order.
            customerMeter.Visible = false;
            customerMeterBg.Visible = false;
            State = CustomerState.ShowMark;
        }

        /// <summary>
        /// Handles a drop of the cursor's held item. It does nothing if the hand is empty. The item
        /// is matched against the order by Name, not by reference.
        /// </summary>
        public void ResolveOrder()
        {
            if (globalVariables.mouseCursor.HeldItem == null)
                return;
            // A correct item in Wait is taken from the cursor and scored immediately, without the
            // fly-in animation.
            if (State == CustomerState.Wait && globalVariables.mouseCursor.HeldItem.Name == OrderItem.Name)
            {
                globalVariables.mouseCursor.ClearHeldItem();
                completeOrder();
            }
            else if (State == CustomerState.Wait && globalVariables.mouseCursor.HeldItem.Name == "treat")
            {
                // Giving a treat while waiting refills patience to 13 and consumes the treat,
                // without completing the order.
                globalVariables.PlaySound("SFX_BS_cookie");
                patience = 13;
                globalVariables.mouseCursor.ClearHeldItem();
            }
            else
                patience -= 1;
        }

        /// <summary>
        /// Chooses the recipe card sized for 1 to 6 layers of the current order. Other counts
        /// return null.
        /// </summary>
        private Texture2D getRecipeBackground()
        {
            switch (OrderItem.Images.Count)
            {
                case 1:
                    return globalVariables.TexLib["bky_recipes_bg_01"];
                case 2:
                    return globalVariables.TexLib["bky_recipes_bg_02"];
                case 3:
                    return globalVariables.TexLib["bky_recipes_bg_03"];
                case 4:
                    return globalVariables.TexLib["bky_recipes_bg_04"];
                case 5:
                    return globalVariables.TexLib["bky_recipes_bg_05"];
                case 6:
                    return globalVariables.TexLib["bky_recipes_bg_06"];
            }
            return null;
        }

        /// <summary>
        /// Builds one recipe label per image layer of OrderItem by matching the layer's texture
        /// name. Different bases and toppings share a label, for example every blue icing or glaze
        /// maps to bky_recipes_blue_glaze. Draw expects this list to line up index for index with
        /// OrderItem.Images.
        /// </summary>
        private void updateRecipeLabels()
        {
            recipeLabels = new List<Texture2D>();
            foreach (Texture2D tex in OrderItem.Images)
            {
                string imgName = globalVariables.TexLib.GetTextureName(tex);
                switch (imgName)
                {
                    case "bky_bg_bread_baked":
                        recipeLabels.Add(globalVariables.TexLib["bky_recipes_bread"]);
                        break;

                    case "bky_con_bun_blue_glaze":
                    case "bky_con_cake_blue_icing":
                    case "bky_con_cookie_blue_icing":
                    case "bky_con_donut_blue":
                        recipeLabels.Add(globalVariables.TexLib["bky_recipes_blue_glaze"]);
                        break;

                    case "bky_bg_bun_baked":
                        recipeLabels.Add(globalVariables.TexLib["bky_recipes_bun"]);
                        break;

                    case "bky_anim_pancake_butter":
                    case "bky_con_ftoast_butter":
                        recipeLabels.Add(globalVariables.TexLib["bky_recipes_butter"]);
                        break;

                    case "bky_anim_cake_choco_sprinkle":
                    case "bky_anim_cookie_choco_sprinkle":
                    case "bky_anim_donut_choco_sprinkle":
                    case "bky_bg_bun_choco_sprinkle":
                        recipeLabels.Add(globalVariables.TexLib["bky_recipes_c_sprinkles"]);
                        break;

                    case "bky_bg_cake_baked":
                    case "bky_bg_cake_baked_b":
                        recipeLabels.Add(globalVariables.TexLib["bky_recipes_cake"]);
                        break;

                    case "bky_anim_ftoast_cinnamon":
                    case "bky_bg_bun_cinnamon":
                    case "bky_anim_donut_cinnamon":
                        recipeLabels.Add(globalVariables.TexLib["bky_recipes_cinnamon"]);
                        break;

                    case "bky_bg_drink_cocoa":
                        recipeLabels.Add(globalVariables.TexLib["bky_recipes_cocoa"]);
                        break;

                    case "bky_bg_drink_coffee":
                        recipeLabels.Add(globalVariables.TexLib["bky_recipes_coffee"]);
                        break;

                    case "bky_bg_cone_baked":
                        recipeLabels.Add(globalVariables.TexLib["bky_recipes_cone"]);
                        break;

                    case "bky_bg_cookie_baked":
                    case "bky_bg_cookie_baked_b":
                        recipeLabels.Add(globalVariables.TexLib["bky_recipes_cookie"]);
                        break;

                    case "bky_con_bun_cream_glaze":
                    case "bky_con_cake_cream_icing":
                    case "bky_con_cookie_cream_icing":
                    case "bky_con_donut_cream":
                        recipeLabels.Add(globalVariables.TexLib["bky_recipes_cream_glaze"]);
                        break;

                    case "bky_bg_donut_baked":
                        recipeLabels.Add(globalVariables.TexLib["bky_recipes_donut"]);
                        break;

                    case "bky_con_cake_choco":
                    case "bky_con_cone_choco":
                    case "bky_con_cookie_choco":
                        recipeLabels.Add(globalVariables.TexLib["bky_recipes_ganache"]);
                        break;

                    case "bky_con_cake_jam":
                    case "bky_con_cookie_jam":
                    case "bky_con_ftoast_jam":
                    case "bky_con_cone_jam":
                        recipeLabels.Add(globalVariables.TexLib["bky_recipes_jam"]);
                        break;

                    case "bky_con_cake_lemon":
                    case "bky_con_cone_lemon":
                    case "bky_con_cookie_lemon":
                        recipeLabels.Add(globalVariables.TexLib["bky_recipes_lemoncurd"]);
                        break;

                    case "bky_bg_pancake_baked":
                    case "bky_bg_pancake_baked_b":
                        recipeLabels.Add(globalVariables.TexLib["bky_recipes_pancake"]);
                        break;

                    case "bky_con_bun_pink_glaze":
                    case "bky_con_cake_pink_icing":
                    case "bky_con_cookie_pink_icing":
                    case "bky_con_donut_pink":
                        recipeLabels.Add(globalVariables.TexLib["bky_recipes_pink_glaze"]);
                        break;

                    case "bky_bg_bun_rainbow_sprinkle":
                    case "bky_anim_cake_rainbow_sprinkle":
                    case "bky_anim_cookie_rainbow_sprinkle":
                    case "bky_anim_donut_rainbow_sprinkle":
                        recipeLabels.Add(globalVariables.TexLib["bky_recipes_r_sprinkles"]);
                        break;

                    case "bky_bg_bread_slice":
                        recipeLabels.Add(globalVariables.TexLib["bky_recipes_slice"]);
                        break;

                    case "bky_con_cake_berries":
                    case "bky_con_ftoast_berries":
                    case "bky_con_pancake_berries":
                        recipeLabels.Add(globalVariables.TexLib["bky_recipes_strawberries"]);
                        break;

                    case "bky_anim_ftoast_sugar":
                    case "bky_bg_bun_sugar":
                    case "bky_anim_donut_sugar":
                        recipeLabels.Add(globalVariables.TexLib["bky_recipes_sugar"]);
                        break;

                    case "bky_con_pancake_syrup":
                        recipeLabels.Add(globalVariables.TexLib["bky_recipes_syrup"]);
                        break;

                    case "bky_bg_drink_tea":
                        recipeLabels.Add(globalVariables.TexLib["bky_recipes_tea"]);
                        break;

                    case "bky_bg_french_toast":
                        recipeLabels.Add(globalVariables.TexLib["bky_recipes_toast"]);
                        break;

                    case "bky_con_cake_cream":
                    case "bky_con_cone_cream":
                    case "bky_con_ftoast_cream":
                    case "bky_con_drink_cream":
                    case "bky_con_pancake_cream":
                        recipeLabels.Add(globalVariables.TexLib["bky_recipes_whipcream"]);
                        break;
                }
            }
        }

        /// <summary>
        /// Draws the coins, face, blink and mark in every state. The order bubble contents are
        /// drawn only in Wait and FlyServe, and the flown item only while it is in flight.
        /// </summary>
        public void Draw(SpriteBatch spriteBatch)
        {
            foreach (Sprite newSprite in flyingMoney)
            {
                newSprite.Draw(spriteBatch);
            }
            #region --
            if (customerFace != null)
                customerFace.Draw(spriteBatch);
            if (customerBlink != null)
                customerBlink.Draw(spriteBatch);
            if (orderMark != null)
                orderMark.Draw(spriteBatch);
            #endregion
            #region --
            // FlyServe is included so that the order stays visible while the served item is in
            // flight.
            if (State == CustomerState.Wait || State == CustomerState.FlyServe)
            {
                if (showRecipe)
                {
                    Vector2 recipeBasePos = new Vector2(customerBubble.X, customerBubble.Y);
                    // Centres the card on the bubble the same way FlyServe centres the flown item.
                    recipeBasePos += new Vector2((customerBubble.Width / 2) - (getRecipeBackground().Width / 2), (customerBubble.Height / 2) - (getRecipeBackground().Height / 2));
                    spriteBatch.Draw(getRecipeBackground(), recipeBasePos, null, Color.White, 0f, Vector2.Zero, 1.0f, SpriteEffects.None, customerBubble.Z - 0.01f);
                    for (int i = 0; i < OrderItem.Images.Count; i++)
                    {
                        // The first label sits 23 px in and 50 px above the card's bottom edge,
                        // and each further label is 22 px higher. For example, the third label (i
                        // = 2) is 44 px above the first.
                        Vector2 labelPos = recipeBasePos + new Vector2(23, getRecipeBackground().Height - 50);
                        Vector2 labelHeight = new Vector2(0, i * 22);
                        spriteBatch.Draw(recipeLabels[i], labelPos - labelHeight, null, Color.White, 0f, Vector2.Zero, 1.0f, SpriteEffects.None, customerBubble.Z - 0.02f);
                    }
                }
                else
                {
                    // The order is drawn at the bubble centre, 10 px lower. Items whose name
                    // contains coffee, tea or cocoa are moved a further 15 px down.
                    Vector2 drinkPos = new Vector2(customerBubble.X + (customerBubble.Image.Width / 2), customerBubble.Y + (customerBubble.Image.Height / 2) + 10);
                    if (OrderItem.Name.Contains("coffee") || OrderItem.Name.Contains("tea") || OrderItem.Name.Contains("cocoa"))
                    {
                        drinkPos += new Vector2(0, 15);
                    }
                    OrderItem.Draw(spriteBatch, drinkPos, customerBubble.Z - 0.01f, 1f);
                }
            }
            #endregion
            #region --
            // flyServeItem is drawn centred on the moving sprite and just above it in Z, so the
            // full layered item travels rather than only its base image.
            if (State == CustomerState.FlyServe && flyInSprite != null)
            {
                Vector2 drinkPos = new Vector2(flyInSprite.X + flyInSprite.Width / 2, flyInSprite.Y + flyInSprite.Height / 2);
                flyServeItem.Draw(spriteBatch, drinkPos, flyInSprite.Z - 0.001f, 1f);
            }
            #endregion
        }
    }
}
