/*
 * Drives the game through scripted play of the shop, the first two tutorials, the new-item intro
 * and the in-level menu. Each scenario is an iterator that yields conditions and asserts on the
 * scene between them. It is handed to GameProcess.Run, and the code after each yield expects the
 * yielded condition to have become true. Helpers are themselves iterators spliced in with foreach,
 * so their waits run in order inside the caller: LoadBakeryLevel first, then CloseIntro, then
 * ToPlay or Part. Input is faked either by pressing sprites through the host or by writing the
 * scene's private mouse and keyboard states and calling its input pass directly.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using ABakingSuccess;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace ABakingSuccess.Tests
{
    public class ShopTutorialTests
    {
        /// <summary>Closes the level's new-item intro with its OK button, part by part, until the scene moves on.</summary>
        private static IEnumerable<Func<bool>> CloseIntro(GameHost h)
        {
            Introductor intro = GameHost.Get<Introductor>(h.Scene, "introductor");
            // The scene counts as still opening while its state is one of these three. Once it
            // leaves them, for example when a level moves straight on, the loop ends without
            // pressing anything.
            Func<bool> opening = () => new[] { "Init", "FadeIn", "Intro" }.Contains(GameHost.StateOf(h.Scene));
            while (opening())
            {
                // Resumes either when the intro window waits for its OK or when the scene has
                // already left the opening states, so a level that moves on by itself never blocks
                // here.
                yield return () => intro.State == Introductor.IntroductorState.Waiting || !opening();
                // Checked again because the wait above may have ended on the scene leaving the
                // intro rather than on the window waiting.
                if (intro.State == Introductor.IntroductorState.Waiting)
                    h.Press(GameHost.Get<Sprite>(intro, "newItemWindowOkButton"));
                // One frame lets the press be handled before the opening states are tested again.
                // With several new items the loop presses OK once per item.
                yield return h.Frames(1);
            }
        }

        [Fact]
        public void TheShopLevelSellsAnItemThatIsSavedShownAndSpeedsUpWork()
        {
            GameProcess.Run(Shop);
        }

        private IEnumerable<Func<bool>> Shop(GameHost h)
        {
            foreach (Func<bool> step in h.LoadBakeryLevel(3)) yield return step;
            foreach (Func<bool> step in CloseIntro(h)) yield return step;
            // The shop keeps its own state, read under the name shopState, apart from the scene's
            // main state asserted on the next line.
            yield return () => GameHost.StateOf(h.Scene, "shopState") == "Shop";
            Assert.Equal("Shop", GameHost.StateOf(h.Scene));
            Assert.Equal("Please select something to trade!", h.Sprite("shopBubbleTextBox").Text);
            // Assert.Same compares the texture object taken from the library, so the slot must
            // show exactly that loaded texture.
            Assert.Same(h.G.TexLib["shop_icon_tools_water"], h.Sprite("shopItem1").Image);
            // OK stays hidden until an item is chosen.
            Assert.False(h.Sprite("shopItemOkButton").Visible);

            h.Click("shopItem1");
            // Choosing an item reveals OK and swaps the bubble text for the item's description.
            yield return () => h.Sprite("shopItemOkButton").Visible;
            Assert.Equal("Utensils from the Lake! With them you mix, bake, slice and fry 2.5 % faster.", h.Sprite("shopBubbleTextBox").Text);
            h.Click("shopItemOkButton");
            // After OK the shop goes to Disappear, and by then the checks below expect the
            // purchase to be shown and saved.
            yield return () => GameHost.StateOf(h.Scene, "shopState") == "Disappear";
            Assert.Same(h.G.TexLib["shop_item_tools_water"], h.Sprite("shopUtensils").Image);
            Assert.True(h.Sprite("shopUtensils").Visible);
            // Reads the saved profile from disk rather than the in-memory copy, so the purchase
            // must already have been written out.
            XmlDocument profile = new XmlDocument();
            profile.Load(h.ProfilePath);
            // SelectNodes returns Level elements in document order, so index 3 is the fourth one,
            // the same zero-based index passed to LoadBakeryLevel.
            XmlElement level = (XmlElement)profile.SelectNodes("//BakeryLevels/Level")[3];
            Assert.Equal("1", level.GetAttribute("UtensilsLevel"));
            Assert.Equal("True", level.GetAttribute("ShopVisited"));

            yield return h.BakeryIn("Pregame");

            // The running oven keeps its 3000 ms cooking time: the bought utensils show up only
            // once the level is built again.
            Assert.Equal(3000, GameHost.Get<Oven>(h.Scene, "oven1").CookingTimeMs);
            h.Scene.Restart();
            // The bound is 3000 × 0.98 = 2940 ms. The 2.5 % named in the shop text would give 2925
            // ms, which is below it.
            Assert.True(GameHost.Get<Oven>(h.Scene, "oven1").CookingTimeMs < 3000 * 0.98);
            // Restart replays the level start, so the intro is closed again before the level
            // reaches Pregame.
            foreach (Func<bool> step in CloseIntro(h)) yield return step;
            yield return h.BakeryIn("Pregame");
            // The bought utensils are still shown after the restart.
            Assert.True(h.Sprite("shopUtensils").Visible);
        }

        /// <summary>Waits for the tutorial's next part to wait for its event, checks its kind and the sprite it waits for.</summary>
        private static IEnumerable<Func<bool>> Part(GameHost h, Tutorial tutorial, TutorialPart.PartType type, string clickSprite = null)
        {
            // Holds the part current on entry. The wait below ends only on a different part, so
            // two calls in a row for parts of the same kind still step through both.
            TutorialPart previous = tutorial.CurrentPart;
            // Both conditions are needed: Waiting alone would still be true of the previous part,
            // and a new part may appear before it reaches Waiting.
            yield return () => tutorial.State == Tutorial.TutorialState.Waiting && tutorial.CurrentPart != previous;
            Assert.Equal(type, tutorial.CurrentPart.Type);
            // The null-conditional turns a part with no click sprite into null, which matches the
            // default clickSprite argument.
            Assert.Equal(clickSprite, tutorial.CurrentPart.clickSprite?.VariableName);
            TutorialPart part = tutorial.CurrentPart;
            // Ten frames pass with no input, and the same part must still be current afterwards,
            // so the part does not advance by itself.
            yield return h.Frames(10);
            Assert.Same(part, tutorial.CurrentPart);
        }

        [Fact]
        public void TheFirstLevelsTutorialIsFollowedStepByStepToPlay()
        {
            GameProcess.Run(FirstTutorial);
        }

        private IEnumerable<Func<bool>> FirstTutorial(GameHost h)
        {
            // Level index 0 carries the first tutorial.
            foreach (Func<bool> step in h.LoadBakeryLevel(0)) yield return step;
            foreach (Func<bool> step in CloseIntro(h)) yield return step;
            Tutorial tutorial = GameHost.Get<Tutorial>(h.Scene, "tutorial");
            Sprite ok = GameHost.Get<Sprite>(tutorial, "tutorialMessageWindowOkButton");
            // Set by the Ready handlers below and read by later waits. The lambdas capture these
            // locals, so the iterator sees the handlers' writes.
            bool doughReady = false, breadBaked = false;
            // Handlers are attached before any dough is ordered, so no Ready event can be missed.
            GameHost.Get<DoughMachine>(h.Scene, "doughMachine").Ready += (s, e) => doughReady = true;
            GameHost.Get<Oven>(h.Scene, "oven1").Ready += (s, e) => breadBaked = true;
            Customer customer = GameHost.Get<Customer>(h.Scene, "customerMid");

            // Each Part call must match the next part's kind and target sprite before the matching
            // press is made, so the order of these lines follows the tutorial's order.
            foreach (Func<bool> step in Part(h, tutorial, TutorialPart.PartType.StartWindow)) yield return step;
            h.Press(GameHost.Get<Sprite>(tutorial, "tutorialStartWindowPlayButton"));
            foreach (Func<bool> step in Part(h, tutorial, TutorialPart.PartType.Textbox, "breadButton")) yield return step;
            h.Press(h.Sprite("breadButton"));
            foreach (Func<bool> step in Part(h, tutorial, TutorialPart.PartType.MessageWindow)) yield return step;
            Assert.Equal("Dough Master", tutorial.CurrentPart.Header);
            h.Press(ok);
            foreach (Func<bool> step in Part(h, tutorial, TutorialPart.PartType.Textbox, "dough1")) yield return step;
            // The dough part may appear before the machine has finished, so the click waits for
            // the Ready event.
            yield return () => doughReady;
            h.Press(h.Sprite("dough1"));
            // Pressing the finished dough puts it on the mouse cursor.
            Assert.Equal("breadDough", h.G.mouseCursor.HeldItem.Name);
            foreach (Func<bool> step in Part(h, tutorial, TutorialPart.PartType.Textbox, "ovenHotspotLow")) yield return step;
            h.Press(h.Sprite("ovenHotspotLow"));
            // Dropping the dough into the oven empties the hand.
            Assert.Null(h.G.mouseCursor.HeldItem);
            foreach (Func<bool> step in Part(h, tutorial, TutorialPart.PartType.MessageWindow)) yield return step;
            h.Press(ok);
            // A timer part is waited for by its type alone, not through Part.
            yield return () => tutorial.CurrentPart.Type == TutorialPart.PartType.WaitTimer;
            // When the timer part arrives, the middle customer is no longer Disabled.
            Assert.NotEqual(Customer.CustomerState.Disabled, customer.State);
            foreach (Func<bool> step in Part(h, tutorial, TutorialPart.PartType.MessageWindow)) yield return step;
            Assert.Equal("A customer has arrived!", tutorial.CurrentPart.Header);
            h.Press(ok);
            foreach (Func<bool> step in Part(h, tutorial, TutorialPart.PartType.Textbox, "ovenHotspotLow")) yield return step;
            // The oven's hotspot is pressed only after it has signalled Ready, and the press then
            // puts bread in the hand.
            yield return () => breadBaked;
            h.Press(h.Sprite("ovenHotspotLow"));
            Assert.Equal("bread", h.G.mouseCursor.HeldItem.Name);
            foreach (Func<bool> step in Part(h, tutorial, TutorialPart.PartType.Textbox, "customer2Hotspot")) yield return step;
            // The bread is handed over only after the customer reaches Wait.
            yield return () => customer.State == Customer.CustomerState.Wait;
            h.Press(h.Sprite("customer2Hotspot"));
            Assert.Null(h.G.mouseCursor.HeldItem);
            // Handing over the bread takes the customer out of Wait.
            Assert.NotEqual(Customer.CustomerState.Wait, customer.State);
            yield return () => tutorial.CurrentPart.Type == TutorialPart.PartType.WaitTimer;
            foreach (Func<bool> step in Part(h, tutorial, TutorialPart.PartType.MessageWindow)) yield return step;
            Assert.Equal("Finishing a level", tutorial.CurrentPart.Header);
            h.Press(ok);
            foreach (Func<bool> step in Part(h, tutorial, TutorialPart.PartType.MessageWindow)) yield return step;
            h.Press(ok);
            yield return h.BakeryIn("Pregame");
            // By Pregame the tutorial has switched itself to Disabled.
            Assert.Equal(Tutorial.TutorialState.Disabled, tutorial.State);
            // The start button is clicked only once it has fully faded in.
            yield return () => h.Sprite("uiStartButton").IsFadedIn;
            h.Click("uiStartButton");
            yield return () => GameHost.StateOf(h.Scene) != "Pregame";
            // Either of two states is accepted, since either may be current when the wait ends.
            Assert.Contains(GameHost.StateOf(h.Scene), new[] { "ShowUI", "Scene" });
        }

        /// <summary>From the level's start (intro closed, tutorial skipped) to play: Start on the start window.</summary>
        private static IEnumerable<Func<bool>> ToPlay(GameHost h)
        {
            foreach (Func<bool> step in CloseIntro(h)) yield return step;
            Tutorial tutorial = GameHost.Get<Tutorial>(h.Scene, "tutorial");
            yield return () => tutorial.State == Tutorial.TutorialState.Waiting;
            // Skip is pressed on the start window instead of Play, and the next wait expects
            // Pregame with no further tutorial input.
            h.Press(GameHost.Get<Sprite>(tutorial, "tutorialStartWindowSkipButton"));
            yield return h.BakeryIn("Pregame");
            yield return () => h.Sprite("uiStartButton").IsFadedIn;
            h.Click("uiStartButton");
            // Play has begun once the scene's state reaches Scene.
            yield return h.BakeryIn("Scene");
        }

        /// <summary>Escape during play, as the menu button does: the options layer opens.</summary>
        private static void PressEscape(GameHost h)
        {
            // Escape is down in the previous state and up in the current one, so the scene's
            // keyboard pass sees the key released between the two.
            GameHost.Set(h.Scene, "previousKeyboardState", new KeyboardState(Keys.Escape));
            GameHost.Set(h.Scene, "currentKeyboardState", new KeyboardState());
            // Calls the private input pass directly instead of waiting for a frame, so the state
            // change can be asserted at once.
            GameHost.Call(h.Scene, "processKeyboardInput");
        }

        [Fact]
        public void TheInLevelMenuResumesRestartsTheLevelAndLeavesForTheMainMenu()
        {
            GameProcess.Run(Menu);
        }

        private IEnumerable<Func<bool>> Menu(GameHost h)
        {
            foreach (Func<bool> step in h.LoadBakeryLevel(0)) yield return step;
            foreach (Func<bool> step in ToPlay(h)) yield return step;
            BakeryScene bakery = (BakeryScene)h.Scene;
            // A nonzero score, so the restart below can be seen resetting it to 0.
            bakery.Score = 5;
            PressEscape(h);
            // The switch to Menu happens within the direct call, before any frame runs.
            Assert.Equal("Menu", GameHost.StateOf(h.Scene));
            yield return () => h.Sprite("optionsBg").IsFadedIn;
            Sprite music = h.Sprite("optionsMusicSlider");
            // Left button held at x 300, y 297. It is used as both the previous and the current
            // state, so the pass reads a continuing drag.
            MouseState held = new MouseState(300, 297, 0, ButtonState.Pressed, ButtonState.Released, ButtonState.Released, ButtonState.Released, ButtonState.Released);
            // Marks the knob as grabbed, so the mouse pass moves it.
            music.Dragging = true;
            GameHost.Set(h.Scene, "previousMouseState", held);
            GameHost.Set(h.Scene, "currentMouseState", held);
            GameHost.Call(h.Scene, "processMouseInput");
            // The drag leaves the knob at the box's X, and the player's music volume reads 0.
            Assert.Equal(h.Sprite("optionsMusicSliderBox").X, music.X);
            Assert.Equal(0f, h.G.PlayerProfile.MusicVolume);
            h.Click("optionsOkButton");
            yield return h.BakeryIn("Scene");
            // The saved file already holds the zero volume after OK returns to play.
            Assert.Contains("MusicVolume=\"0\"", System.IO.File.ReadAllText(h.ProfilePath));
            // The next Escape is sent only after the options layer has faded out.
            yield return () => h.Sprite("optionsBg").IsFadedOut;

            PressEscape(h);
            yield return () => h.Sprite("optionsBg").IsFadedIn;
            // Restart level sends the scene back to Intro and resets the score set earlier.
            h.Click("optionsRestartLevelButton");
            yield return h.BakeryIn("Intro");
            Assert.Equal(0, bakery.Score);
            Assert.False(h.Sprite("optionsBg").Visible);

            // After the restart the intro and the start window come again, so ToPlay is repeated
            // before the last trip to the menu.
            foreach (Func<bool> step in ToPlay(h)) yield return step;
            PressEscape(h);
            yield return () => h.Sprite("optionsBg").IsFadedIn;
            h.Click("optionsMainMenuButton");
            yield return h.SceneIs<MainMenuScene>();
        }

        [Fact]
        public void ANewItemIntroShowsEachPartAndClosesBeforeTheTutorial()
        {
            GameProcess.Run(Intro);
        }

        private IEnumerable<Func<bool>> Intro(GameHost h)
        {
            // The lambda sets the profile's Cookies to 1 before the level loads, and the second
            // intro part checked below is the Cookies one.
            foreach (Func<bool> step in h.LoadBakeryLevel(2, p => p.Cookies = 1)) yield return step;
            Introductor intro = GameHost.Get<Introductor>(h.Scene, "introductor");
            Sprite header = GameHost.Get<Sprite>(intro, "newItemWindowHeader"), ok = GameHost.Get<Sprite>(intro, "newItemWindowOkButton");
            // Unlike CloseIntro, this test checks the intro's parts one by one.
            yield return () => intro.State == Introductor.IntroductorState.Waiting;
            Assert.Equal("Intro", GameHost.StateOf(h.Scene));
            Assert.Equal("You got Pink Glaze!", header.Text);
            Assert.Same(h.G.TexLib["new_item_pink_glaze"], GameHost.Get<Sprite>(intro, "newItemWindowImage").Image);
            // Ten idle frames must not close the window.
            yield return h.Frames(10);
            Assert.Equal(Introductor.IntroductorState.Waiting, intro.State);
            h.Press(ok);
            // The header text must change too, or the wait could end while the first part is still
            // shown.
            yield return () => intro.State == Introductor.IntroductorState.Waiting && header.Text != "You got Pink Glaze!";
            Assert.Equal("You got Cookies!", header.Text);
            h.Press(ok);
            // After the last OK the scene moves on to its Tutorial state.
            yield return h.BakeryIn("Tutorial");
            Assert.Equal(Introductor.IntroductorState.Disabled, intro.State);
            Assert.False(header.Visible);
        }

        /// <summary>A right click on a sprite, as the mouse gives it: flagged, then the scene's mouse pass runs.</summary>
        private static void RightClick(GameHost h, Sprite s)
        {
            // The flag on the sprite, together with a right button going from pressed to released,
            // makes up the click that the scene's mouse pass handles.
            s.RightClicked = true;
            GameHost.Set(h.Scene, "previousMouseState", new MouseState(0, 0, 0, ButtonState.Released, ButtonState.Released, ButtonState.Pressed, ButtonState.Released, ButtonState.Released));
            GameHost.Set(h.Scene, "currentMouseState", new MouseState());
            GameHost.Call(h.Scene, "processMouseInput");
        }

        [Fact]
        public void TheSecondTutorialWaitsForTheDoughMachineARightClickAndTheOven()
        {
            GameProcess.Run(SecondTutorial);
        }

        private IEnumerable<Func<bool>> SecondTutorial(GameHost h)
        {
            // Level index 1 carries the second tutorial.
            foreach (Func<bool> step in h.LoadBakeryLevel(1)) yield return step;
            foreach (Func<bool> step in CloseIntro(h)) yield return step;
            Tutorial tutorial = GameHost.Get<Tutorial>(h.Scene, "tutorial");
            bool doughReady = false, ovenReady = false;
            GameHost.Get<DoughMachine>(h.Scene, "doughMachine").Ready += (s, e) => doughReady = true;
            GameHost.Get<Oven>(h.Scene, "oven1").Ready += (s, e) => ovenReady = true;

            foreach (Func<bool> step in Part(h, tutorial, TutorialPart.PartType.StartWindow)) yield return step;
            h.Press(GameHost.Get<Sprite>(tutorial, "tutorialStartWindowPlayButton"));
            // Three bread orders, each with its own Textbox part pointing at breadButton. Part's
            // check for a new part keeps the three apart.
            for (int i = 0; i < 3; i++)
            {
                foreach (Func<bool> step in Part(h, tutorial, TutorialPart.PartType.Textbox, "breadButton")) yield return step;
                h.Press(h.Sprite("breadButton"));
            }
            // The Textbox2 part waits for the dough machine, and this check runs before any dough
            // is ready.
            foreach (Func<bool> step in Part(h, tutorial, TutorialPart.PartType.Textbox2)) yield return step;
            Assert.True(tutorial.CurrentPart.WaitForDoughMachineReady);
            Assert.False(doughReady);
            // The next part comes only after the machine's Ready, as the following assert shows.
            foreach (Func<bool> step in Part(h, tutorial, TutorialPart.PartType.Textbox, "dough1")) yield return step;
            Assert.True(doughReady);
            Assert.True(tutorial.CurrentPart.RightClick);
            // The dough is sent on with a right click instead of being picked up.
            RightClick(h, h.Sprite("dough1"));
            // An ExecuteFunction part runs next, and the Textbox part after it is waited for
            // through Part.
            yield return () => tutorial.CurrentPart.Type == TutorialPart.PartType.ExecuteFunction;
            foreach (Func<bool> step in Part(h, tutorial, TutorialPart.PartType.Textbox)) yield return step;
            Assert.True(tutorial.CurrentPart.WaitForOvenReady);
            Assert.False(ovenReady);
            // As with the dough, the next part comes only after the oven's Ready.
            foreach (Func<bool> step in Part(h, tutorial, TutorialPart.PartType.Textbox, "ovenHotspotLow")) yield return step;
            Assert.True(ovenReady);
            Customer customer = GameHost.Get<Customer>(h.Scene, "customerMid");
            yield return () => customer.State == Customer.CustomerState.Wait;
            // With the customer waiting, a right click on the oven sends the bread flying to them.
            RightClick(h, h.Sprite("ovenHotspotLow"));
            Assert.Equal(Customer.CustomerState.FlyServe, customer.State);
            foreach (Func<bool> step in Part(h, tutorial, TutorialPart.PartType.MessageWindow)) yield return step;
            Assert.Equal("Right-click delivery", tutorial.CurrentPart.Header);
        }

        [Fact]
        public void TheShopRefusesWhatIsOwnedCancelsAndASignMakesCustomersWaitLonger()
        {
            GameProcess.Run(ShopRules);
        }

        private IEnumerable<Func<bool>> ShopRules(GameHost h)
        {
            // The profile starts with the utensils for level 3 already at 2, so the shop marks
            // them as bought.
            foreach (Func<bool> step in h.LoadBakeryLevel(3, p => p.BakeryData[3].UtensilsLevel = 2)) yield return step;
            foreach (Func<bool> step in CloseIntro(h)) yield return step;
            yield return () => GameHost.StateOf(h.Scene, "shopState") == "Shop";
            Customer before = GameHost.Get<Customer>(h.Scene, "customerLeft"), after = GameHost.Get<Customer>(h.Scene, "customerRight");
            // One customer is spawned before the sign is bought and another after, so their
            // patience ticks can be compared.
            before.Spawn(Customer.CustomerType.Caretaker);

            // Only the first slot carries the bought icon; the second has no image at all.
            Assert.Same(h.G.TexLib["shop_icon_bought"], h.Sprite("shopBought1").Image);
            Assert.Null(h.Sprite("shopBought2").Image);
            h.Click("shopItem1");
            // After two frames for the click to be handled, the bubble refuses the item and OK
            // stays hidden.
            yield return h.Frames(2);
            Assert.Equal("You already have that! Please choose something else.", h.Sprite("shopBubbleTextBox").Text);
            Assert.False(h.Sprite("shopItemOkButton").Visible);

            // Here the slot sprite is clicked, not shopItem2, and it still brings up the sign's
            // description and OK.
            h.Click("shopItemSlot2");
            yield return () => h.Sprite("shopItemOkButton").Visible;
            Assert.Equal("A shop sign from the Lake! Customers will see it and wait longer for their orders.", h.Sprite("shopBubbleTextBox").Text);
            // Cancel hides OK and restores the default text, and the shop stays in its Shop state.
            h.Click("shopItemCancelButton");
            yield return () => !h.Sprite("shopItemOkButton").Visible;
            Assert.Equal("Please select something to trade!", h.Sprite("shopBubbleTextBox").Text);
            Assert.Equal("Shop", GameHost.StateOf(h.Scene, "shopState"));

            h.Click("shopItem2");
            yield return () => h.Sprite("shopItemOkButton").Visible;
            h.Click("shopItemOkButton");
            yield return () => GameHost.StateOf(h.Scene, "shopState") == "Disappear";
            BakeryLevelInfo info = h.G.PlayerProfile.BakeryData[3];
            // The utensils stay at 2, the sign goes from 0 to 1, and the other two remain 0.
            Assert.Equal(new[] { 2, 1, 0, 0 }, new[] { info.UtensilsLevel, info.SignLevel, info.OvenMittLevel, info.CurtainLevel });
            Assert.Same(h.G.TexLib["shop_item_sign_water"], h.Sprite("shopSign").Image);
            after.Spawn(Customer.CustomerType.Caretaker);
            // Both customers must reach Wait before their tick lengths are compared.
            yield return () => before.State == Customer.CustomerState.Wait && after.State == Customer.CustomerState.Wait;
            // 500 / 13 is integer division and gives 38, so the customer spawned after the sign
            // ticks 38 ms longer than the one spawned before.
            Assert.Equal(before.patienceTickMs + 500 / 13, after.patienceTickMs);
        }
    }
}
