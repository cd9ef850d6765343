/*
 * Exercises the bakery's stations in a running level: the dough machine, oven, customers, frying
 * pan, deep frier, drink machine, cutting board, batter bowl, plates, trash and cookies, plus the
 * item recipes. ToLevel skips the intro and the tutorial by forcing their states and the scene's
 * state. Mouse input is then faked: SetMouse writes the pointer into every sprite and into the
 * scene's previous and current mouse states, and the next frame reads it as a click. Several
 * scenarios set cooking speeds, times or a customer's patience directly so outcomes come quickly
 * and exactly. The last test builds a bare Global from the content XML to check recipes without
 * starting the game.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using ABakingSuccess;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace ABakingSuccess.Tests
{
    public class StationTests
    {
        private static BakeryScene Bakery(GameHost h) { return (BakeryScene)h.Scene; }

        private static T Part<T>(GameHost h, string name) { return GameHost.Get<T>(h.Scene, name); }

        private static Item Held(GameHost h) { return h.G.mouseCursor.HeldItem; }

        /// <summary>From the main menu, with a player, opens bakery level `index` and puts it in play.</summary>
        private static IEnumerable<Func<bool>> ToLevel(GameHost h, int index)
        {
            foreach (Func<bool> step in h.LoadBakeryLevel(index)) yield return step;
            // Waits only until the level is past Init and FadeIn. The intro and tutorial are then
            // switched off instead of being played through.
            yield return () => GameHost.StateOf(h.Scene) != "Init" && GameHost.StateOf(h.Scene) != "FadeIn";
            Part<Introductor>(h, "introductor").State = Introductor.IntroductorState.Disabled;
            Part<Tutorial>(h, "tutorial").State = Tutorial.TutorialState.Disabled;
            // The scene's state enum is not named here, so the current value's runtime type is
            // used to parse its Scene member.
            object state = GameHost.Get<object>(h.Scene, "State");
            GameHost.Set(h.Scene, "State", Enum.Parse(state.GetType(), "Scene"));
            // Two frames let the forced state take hold before the scenario acts.
            yield return h.Frames(2);
        }

        /// <summary>The mouse as the scene reads it next frame: over the middle of a sprite, the button pressed last frame.</summary>
        private static void SetMouse(GameHost h, string name, bool left, bool right)
        {
            Sprite s = h.Sprite(name);
            // Integer halves: a sprite at X 100 with Width 51 is aimed at x 125.
            int x = s.X + s.Width / 2, y = s.Y + s.Height / 2;
            ButtonState released = ButtonState.Released, pressed = ButtonState.Pressed;
            MouseState up = new MouseState(x, y, 0, released, released, released, released, released);
            // Only the previous state has a button down and the current state has none, so the
            // pair reads as a press followed by a release.
            MouseState before = new MouseState(x, y, 0, left ? pressed : released, released, right ? pressed : released, released, released);
            // Every sprite's own mouseState field also gets the released pointer at the same spot.
            foreach (Sprite e in h.Sprites()) GameHost.Set(e, "mouseState", up);
            GameHost.Set(h.Scene, "previousMouseState", before);
            GameHost.Set(h.Scene, "currentMouseState", up);
        }

        /// <summary>A left (or right) click on the middle of a sprite, read by the scene's next frame.</summary>
        private static Func<bool> Press(GameHost h, string name, bool right = false)
        {
            // Makes a left click unless right is asked for, and never both.
            SetMouse(h, name, !right, right);
            // Returns a one-frame wait, which the caller must yield for the click to be read.
            return h.Frames(1);
        }

        /// <summary>The pointer rests over a sprite for a while.</summary>
        private static Func<bool> Hover(GameHost h, string name, double seconds)
        {
            // The timer starts when Hover is called, not when it is first polled.
            Func<bool> done = h.Seconds(seconds);
            // The mouse is written again on every poll, so the pointer stays over the sprite for
            // the whole wait.
            return () => { SetMouse(h, name, false, false); return done(); };
        }

        [Fact]
        public void DoughMachineQueuesThreeAndHandsOutTheDough()
        {
            GameProcess.Run(DoughMachine);
        }

        private IEnumerable<Func<bool>> DoughMachine(GameHost h)
        {
            foreach (Func<bool> step in ToLevel(h, 0)) yield return step;
            // In level 0 only some hotspots are clickable; the high oven, the coffee and the
            // second plate are absent.
            List<Sprite> clickable = Part<List<Sprite>>(h, "clickableSprites");
            Assert.Contains(h.Sprite("breadButton"), clickable);
            Assert.Contains(h.Sprite("ovenHotspotLow"), clickable);
            Assert.DoesNotContain(h.Sprite("ovenHotspotHigh"), clickable);
            Assert.DoesNotContain(h.Sprite("coffeeHotspot"), clickable);
            Assert.DoesNotContain(h.Sprite("plate2Hotspot"), clickable);
            DoughMachine machine = Part<DoughMachine>(h, "doughMachine");
            Queue<DoughMachine.DoughType> queue = GameHost.Get<Queue<DoughMachine.DoughType>>(machine, "doughQueue");
            // Four orders, each waited out until the button stops animating plus one frame. The
            // queue still ends with three.
            for (int i = 0; i < 4; i++)
            {
                yield return Press(h, "breadButton");
                yield return () => !h.Sprite("breadButton").Animating;
                yield return h.Frames(1);
            }
            Assert.Equal(3, queue.Count);
            List<Sprite> numbers = GameHost.Get<List<Sprite>>(machine, "queueMarkers");
            // The markers show the textures for 1 to 3 in queue order, compared as objects.
            Assert.Equal(new[] { 1, 2, 3 }.Select(i => h.G.TexLib["bky_ui_numbers_" + i]), numbers.Select(m => m.Image));
            yield return () => h.Sprite("dough1").Visible;
            yield return Press(h, "dough1");
            Assert.Equal("breadDough", Held(h).Name);
            // Emptying the hand lets the next dough be tried with a right click.
            h.G.mouseCursor.ClearHeldItem();
            yield return () => h.Sprite("dough1").Visible;
            yield return Press(h, "dough1", right: true);
            // The right click sends the dough away instead of into the hand: the dough is hidden
            // and the oven's state becomes FlyIn.
            Assert.False(h.Sprite("dough1").Visible);
            Assert.Equal("FlyIn", GameHost.StateOf(Bakery(h).oven1));
        }

        [Fact]
        public void DoughButtonsPressedWhileOthersAnimateStillQueueNoMoreThanThree()
        {
            GameProcess.Run(DoughButtonsPressedTogether);
        }

        private IEnumerable<Func<bool>> DoughButtonsPressedTogether(GameHost h)
        {
            // Level index 1 has both bread and bun buttons.
            foreach (Func<bool> step in ToLevel(h, 1)) yield return step;
            DoughMachine machine = Part<DoughMachine>(h, "doughMachine");
            Queue<DoughMachine.DoughType> queue = GameHost.Get<Queue<DoughMachine.DoughType>>(machine, "doughQueue");
            yield return Press(h, "breadButton");
            yield return () => !h.Sprite("breadButton").Animating;
            yield return Press(h, "bunButton");
            yield return () => !h.Sprite("bunButton").Animating;
            yield return h.Frames(1);
            Assert.Equal(2, queue.Count);
            // These two presses follow each other without waiting for the animations, yet the
            // queue grows only from two to three.
            yield return Press(h, "breadButton");
            yield return Press(h, "bunButton");
            yield return () => !h.Sprite("breadButton").Animating && !h.Sprite("bunButton").Animating;
            yield return h.Frames(1);
            Assert.Equal(3, queue.Count);
        }

        [Fact]
        public void OvenBakesAndCustomersPayByPatience()
        {
            GameProcess.Run(OvenAndServing);
        }

        private IEnumerable<Func<bool>> OvenAndServing(GameHost h)
        {
            foreach (Func<bool> step in ToLevel(h, 0)) yield return step;
            BakeryScene bakery = Bakery(h);
            // A 100 ms bake keeps the wait short.
            bakery.oven1.CookingTimeMs = 100;
            // The item is placed on the cursor directly instead of being taken from the machine.
            h.G.mouseCursor.HeldItem = h.G.Items["breadDough"];
            yield return Press(h, "ovenHotspotLow");
            Assert.Null(Held(h));
            Assert.Equal("Cooking", GameHost.StateOf(bakery.oven1));
            yield return () => bakery.oven1.CanClick;
            Assert.Equal("bread", bakery.oven1.cookItem.Name);
            h.G.mouseCursor.HeldItem = h.G.Items["breadDough"];
            // Dough in hand on a finished oven swaps the two: the bread goes to the hand and the
            // new dough into the oven.
            yield return Press(h, "ovenHotspotLow");
            Assert.Equal("bread", Held(h).Name);
            Assert.Equal("breadDough", bakery.oven1.cookItem.Name);

            Customer[] customers = { bakery.customerLeft, bakery.customerMid, bakery.customerRight };
            foreach (Customer c in customers) c.Spawn(Customer.CustomerType.Caretaker, h.G.Items["bread"]);
            yield return () => customers.All(c => c.CanServe);
            // Left keeps its own patience, asserted as 12 below. Middle is set to 8 and right to
            // 3.
            GameHost.Set(bakery.customerMid, "patience", 8);
            GameHost.Set(bakery.customerRight, "patience", 3);
            h.G.mouseCursor.HeldItem = h.G.Items["breadDough"];
            // The wrong item is refused: the customer keeps patience 12 and the hand keeps the
            // dough.
            yield return Press(h, "customer1Hotspot");
            Assert.Equal(12, bakery.customerLeft.Patience);
            Assert.Equal("breadDough", Held(h).Name);
            int[] paid = new int[3];
            for (int i = 0; i < 3; i++)
            {
                // Counts points still being added as well as the score, so the pay is measured
                // before it has fully counted up.
                int before = bakery.addToScore + bakery.Score;
                h.G.mouseCursor.HeldItem = h.G.Items["bread"];
                yield return Press(h, "customer" + (i + 1) + "Hotspot");
                Assert.Null(Held(h));
                Assert.Equal("ShowMark", GameHost.StateOf(customers[i]));
                paid[i] = bakery.addToScore + bakery.Score - before;
            }
            // Patience 12, 8 and 3 pay 3, 2 and 1 points.
            Assert.Equal(new[] { 3, 2, 1 }, paid);
        }

        [Fact]
        public void CustomersArriveShowTheRecipeOrderADrinkAndLeave()
        {
            GameProcess.Run(Customers);
        }

        private IEnumerable<Func<bool>> Customers(GameHost h)
        {
            foreach (Func<bool> step in ToLevel(h, 5)) yield return step;
            BakeryScene bakery = Bakery(h);
            Customer[] customers = { bakery.customerLeft, bakery.customerMid, bakery.customerRight };
            // With the spawn timer at zero a customer arrives, and exactly one is expected.
            GameHost.Set(bakery, "remainingCustomerSpawnTimeMs", 0);
            yield return () => customers.Count(c => c.CanServe) == 1;
            Customer arrived = customers.Single(c => c.CanServe);
            // Hotspot, bubble and meter sprites are numbered 1 to 3 from the left, one more than
            // the array index.
            int slot = Array.IndexOf(customers, arrived) + 1;
            // The order comes from either the level's regular menu or its special menu.
            Assert.Contains(arrived.OrderItem, bakery.CurrentLevel.LevelMenu.Concat(bakery.CurrentLevel.SpecialMenu));
            Assert.True(h.Sprite("customer" + slot + "bubble").Visible);
            Assert.True(h.Sprite("customer" + slot + "meter").Visible);
            // After 1.5 s over the hotspot the recipe shows and the order bubble hides.
            yield return Hover(h, "customer" + slot + "Hotspot", 1.5);
            Assert.True(GameHost.Get<bool>(arrived, "showRecipe"));
            Assert.False(h.Sprite("customer" + slot + "bubble").Visible);
            // Out of patience, the customer ends Disabled.
            GameHost.Set(arrived, "patience", 0);
            yield return () => arrived.State == Customer.CustomerState.Disabled;

            // A customer with two orders: after the pancake is served it stays servable, now
            // wanting coffee.
            arrived.Spawn(Customer.CustomerType.DesertCaravaner, new List<Item> { h.G.Items["pancake"], h.G.Items["coffee"] });
            yield return () => arrived.CanServe;
            h.G.mouseCursor.HeldItem = h.G.Items["pancake"];
            yield return Press(h, "customer" + slot + "Hotspot");
            yield return () => arrived.CanServe;
            Assert.Equal("coffee", arrived.OrderItem.Name);
        }

        [Fact]
        public void PansWantButterFirstFriersFryAndDrinksFlyToTheLeastPatient()
        {
            GameProcess.Run(FryingAndDrinks);
        }

        private IEnumerable<Func<bool>> FryingAndDrinks(GameHost h)
        {
            foreach (Func<bool> step in ToLevel(h, 5)) yield return step;
            BakeryScene bakery = Bakery(h);
            bakery.fryPan1.CookingSpeed = 0.05f;
            bakery.deepFrier1.CookingSpeed = 0.05f;
            h.G.mouseCursor.HeldItem = h.G.Items["pancakeDough"];
            // Without butter the pan refuses the dough, which stays in hand.
            yield return Press(h, "fryingPanFront");
            Assert.Equal("pancakeDough", Held(h).Name);
            h.G.mouseCursor.HeldItem = h.G.Items["butter"];
            yield return Press(h, "fryingPanFront");
            Assert.Null(Held(h));
            // Butter readies the pan, and only then is the dough accepted.
            yield return () => bakery.fryPan1.CanCook;
            h.G.mouseCursor.HeldItem = h.G.Items["pancakeDough"];
            yield return Press(h, "fryingPanFront");
            yield return () => bakery.fryPan1.HasFood;
            // With the food done, an empty-handed press takes the pancake.
            yield return Press(h, "fryingPanFront");
            Assert.Equal("pancake", Held(h).Name);

            h.G.mouseCursor.HeldItem = h.G.Items["coneDough"];
            // The deep frier takes cone dough with no butter step.
            yield return Press(h, "cookingPotFront");
            Assert.Null(Held(h));
            yield return () => bakery.deepFrier1.CanClick;
            yield return Press(h, "cookingPotFront");
            Assert.Equal("cone", Held(h).Name);
            h.G.mouseCursor.ClearHeldItem();

            DrinkMachine drinks = Part<DrinkMachine>(h, "drinkMachine");
            // An empty-handed press starts the coffee. A second press, after coffeeReady, hands
            // over a cup.
            yield return Press(h, "coffeeHotspot");
            yield return () => GameHost.Get<bool>(drinks, "coffeeReady");
            yield return Press(h, "coffeeHotspot");
            Assert.Equal("coffee", Held(h).Name);
            // Pressing while holding the coffee puts it back and empties the hand.
            yield return Press(h, "coffeeHotspot");
            Assert.Null(Held(h));
            bakery.customerLeft.Spawn(Customer.CustomerType.Caretaker, h.G.Items["coffee"]);
            bakery.customerRight.Spawn(Customer.CustomerType.Caretaker, h.G.Items["coffee"]);
            yield return () => bakery.customerLeft.CanServe && bakery.customerRight.CanServe;
            // Right is set to patience 5, and the right click then serves right alone while left
            // stays servable.
            GameHost.Set(bakery.customerRight, "patience", 5);
            yield return Press(h, "coffeeHotspot", right: true);
            Assert.Equal(Customer.CustomerState.FlyServe, bakery.customerRight.State);
            Assert.True(bakery.customerLeft.CanServe);
            // The served customer then moves on to ShowMark.
            yield return () => bakery.customerRight.State == Customer.CustomerState.ShowMark;
        }

        [Fact]
        public void BoardCutsBreadInTwoAndBatterMakesToastForThePan()
        {
            GameProcess.Run(BoardAndBatter);
        }

        private IEnumerable<Func<bool>> BoardAndBatter(GameHost h)
        {
            foreach (Func<bool> step in ToLevel(h, 4)) yield return step;
            BakeryScene bakery = Bakery(h);
            CuttingBoard board = Part<CuttingBoard>(h, "board");
            board.SlicingSpeed = 0.05f;
            h.G.mouseCursor.HeldItem = h.G.Items["bread"];
            yield return Press(h, "cuttingBoard");
            // The bread is now on the board.
            Assert.True(board.HasBread);
            yield return Press(h, "cuttingKnife");
            Assert.Equal("knife", Held(h).Name);
            // Pressing the board with the knife empties the hand and starts slicing.
            yield return Press(h, "cuttingBoard");
            Assert.Null(Held(h));
            yield return () => board.CanClick;
            yield return Press(h, "cuttingBoard");
            Assert.Equal("breadSlice", Held(h).Name);
            // One slice is taken and the board still holds an item, the other half of the bread.
            Assert.True(board.HasItem);

            BatterBowl bowl = Part<BatterBowl>(h, "batterBowl");
            // An empty-handed press on the batter starts the bowl.
            yield return Press(h, "batter");
            Assert.Null(Held(h));
            yield return () => bowl.HasItem && bowl.CanClick;
            h.G.mouseCursor.HeldItem = h.G.Items["butter"];
            // The pan is buttered before the batter is sent to it.
            yield return Press(h, "fryingPanFront");
            yield return () => bakery.fryPan1.CanCook;
            // A right click sends the bowl's batter to the buttered pan and empties the bowl. The
            // pan then cooks it into French toast.
            yield return Press(h, "batter", right: true);
            Assert.False(bowl.HasItem);
            bakery.fryPan1.CookingSpeed = 0.05f;
            yield return () => bakery.fryPan1.HasFood;
            yield return Press(h, "fryingPanFront");
            Assert.Equal("frenchToast", Held(h).Name);
        }

        [Fact]
        public void PlatesCombineTrashCostsLayersAndTheTreatRefillsPatience()
        {
            GameProcess.Run(Plates);
        }

        private IEnumerable<Func<bool>> Plates(GameHost h)
        {
            foreach (Func<bool> step in ToLevel(h, 6)) yield return step;
            BakeryScene bakery = Bakery(h);
            List<Sprite> clickable = Part<List<Sprite>>(h, "clickableSprites");
            h.G.mouseCursor.HeldItem = h.G.Items["cake"];
            yield return Press(h, "plate1Hotspot");
            Assert.Null(Held(h));
            // A frame later the plate's add hotspot is among the clickable sprites.
            yield return h.Frames(1);
            Assert.Contains(h.Sprite("plate1HotspotAdd"), clickable);
            yield return Press(h, "pinkGlaze");
            Assert.Equal("pinkGlaze", Held(h).Name);
            // The glaze goes onto the cake plate, and the plate's main hotspot becomes clickable
            // again.
            yield return Press(h, "plate1Hotspot");
            Assert.Null(Held(h));
            yield return () => clickable.Contains(h.Sprite("plate1Hotspot"));
            bakery.customerMid.Spawn(Customer.CustomerType.WinterTrekker, h.G.Items["cakePink"]);
            yield return () => bakery.customerMid.CanServe;
            // A right click serves the plate's glazed cake to the waiting customer.
            yield return Press(h, "plate1Hotspot", right: true);
            Assert.Equal(Customer.CustomerState.FlyServe, bakery.customerMid.State);

            bakery.Score = 10;
            h.G.mouseCursor.HeldItem = h.G.Items["cakePink"];
            // Throwing an item away costs 2 points, so 10 becomes 8.
            yield return Press(h, "trashHotspot");
            Assert.Null(Held(h));
            Assert.Equal(8, bakery.Score);

            // One cookie in the profile lets the hotspot hand out a treat, which uses the cookie
            // up.
            h.G.PlayerProfile.Cookies = 1;
            bakery.customerLeft.Spawn(Customer.CustomerType.WinterTrekker, h.G.Items["cake"]);
            yield return () => bakery.customerLeft.CanServe;
            GameHost.Set(bakery.customerLeft, "patience", 4);
            yield return Press(h, "cookiesHotspot");
            Assert.Equal("treat", Held(h).Name);
            Assert.Equal(0, h.G.PlayerProfile.Cookies);
            yield return Press(h, "customer1Hotspot");
            Assert.Null(Held(h));
            // The treat raises patience from 4 to 13 and leaves the hand empty.
            Assert.Equal(13, bakery.customerLeft.Patience);
        }

        [Fact]
        public void CombineFollowsTheRecipesEitherWayRoundUnderTheItemsNames()
        {
            XmlDocument xml = new XmlDocument();
            xml.Load(Path.Combine(AppContext.BaseDirectory, "Content", "DynamicContent.xml"));
            // Only the content XML, a random source and an empty font library are given; the other
            // arguments are null.
            Global g = new Global(null, null, new Random(), null, null, xml, null, null, new Library<SpriteFont>(), null);
            // Each item listed in the content gets a bare entry under its own name, with no
            // textures or positions.
            foreach (XmlElement item in xml.SelectNodes("/XnaContent/Items/Item"))
                g.Items.Add(item.GetAttribute("Name"), new Item(item.GetAttribute("Name"), new List<Texture2D>(), new List<Vector2>()));
            // Returns the result's name, or null when the pair has no recipe.
            Func<string, string, string> combine = (a, b) => { Item c = g.Combine(g.Items[a], g.Items[b]); return c == null ? null : c.Name; };
            // Both orders of the same pair give the same result.
            Assert.Equal("bunPinkGlaze", combine("pinkGlaze", "bun"));
            Assert.Equal("bunPinkGlaze", combine("bun", "pinkGlaze"));
            Assert.Equal("cookieJamCookiePinkRain", combine("cookieJam", "cookiePinkRainbow"));
            Assert.Equal("cookieJamCookieBlueRain", combine("cookieBlueRainbow", "cookieJam"));
            Assert.Equal("cookieJamCookieCreamRain", combine("cookieJam", "cookieCreamRainbow"));
            Assert.Equal("cakeWcreamCake", combine("cakeWCream", "cake"));
            Assert.Equal("coffeeWcream", combine("whippedCream", "coffee"));
            // A pair with no recipe yields null.
            Assert.Null(combine("bread", "pinkGlaze"));
        }
    }
}
