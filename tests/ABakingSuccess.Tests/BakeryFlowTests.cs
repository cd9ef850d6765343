/*
 * Drives the running game through the bakery level. Each test hands GameProcess.Run an iterator
 * that acts on the GameHost and asserts on sprites. Private scene fields are read or written by
 * name through GameHost.Get, Set, Call and StateOf, and between steps the iterator yields
 * conditions to wait on. The tests cover starting a level, the clock running out, serving the last
 * customer, grading and saving, retrying, time boosts and loading every level. The last test
 * instead builds a ParticleGenerator by hand and steps it with fixed frame times.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Xml;
using ABakingSuccess;
using Microsoft.Xna.Framework;
using Xunit;

namespace ABakingSuccess.Tests
{
    public class BakeryFlowTests
    {
        private static BakeryScene Bakery(GameHost h) { return (BakeryScene)h.Scene; }

        /// <summary>
        /// Reads the scene's private level countdown by name. The helpers around it do the same for
        /// the end screen and its sprites.
        /// </summary>
        private static TimeSpan Remaining(GameHost h) { return GameHost.Get<TimeSpan>(h.Scene, "remainingLevelTime"); }

        private static EndLevelScreen EndScreen(GameHost h) { return GameHost.Get<EndLevelScreen>(h.Scene, "endLevelScreen"); }

        private static Sprite EndSprite(GameHost h, string name) { return GameHost.Get<Sprite>(EndScreen(h), name); }

        /// <summary>Ends the level within a second with the given score, and waits for the end screen's grade.</summary>
        private static IEnumerable<Func<bool>> EndWith(GameHost h, int score)
        {
            Bakery(h).Score = score;
            // The score is set before the time is cut, so it is in place when the level ends.
            GameHost.Set(h.Scene, "remainingLevelTime", TimeSpan.FromSeconds(0.5));
            yield return () => EndScreen(h).State == EndLevelScreen.ScreenState.Visible;
        }

        /// <summary>A saved attribute of the bakery level `index` of the player Tester.</summary>
        private static string Saved(GameHost h, int index, string attribute)
        {
            XmlDocument doc = new XmlDocument();
            // Loads the profile from disk on every call, so it sees what the game last saved. The
            // index counts child elements of BakeryLevels from zero.
            doc.Load(h.ProfilePath);
            XmlElement player = (XmlElement)doc.SelectSingleNode("/Profiles/Players/Player[@Name='Tester']");
            return ((XmlElement)player["BakeryLevels"].ChildNodes[index]).GetAttribute(attribute);
        }

        [Fact]
        public void StartButtonRaisesThePlatformAndClockAndTheClockTurns()
        {
            GameProcess.Run(Start);
        }

        private IEnumerable<Func<bool>> Start(GameHost h)
        {
            foreach (Func<bool> step in h.ToBakeryLevel(1)) yield return step;
            Assert.False(h.Sprite("uiPlatform").Visible);
            yield return () => h.Sprite("uiFayEyes").Visible;
            h.Click("uiStartButton");
            yield return h.BakeryIn("ShowUI");
            // During ShowUI the platform is still below its resting Y of 672. Once the state is
            // Scene it sits exactly at 672.
            Assert.True(h.Sprite("uiPlatform").Y > 672);
            yield return h.BakeryIn("Scene");
            Assert.Equal(672, h.Sprite("uiPlatform").Y);
            Assert.True(h.Sprite("uiStartWindow").IsFadedOut);
            Assert.All(new[] { "uiPaper", "uiClock", "uiClockHand", "uiCashLabel", "uiPlatformMenuButton" }, n => Assert.True(h.Sprite(n).Visible, n));
            Assert.Equal(Bakery(h).CurrentLevel.OkScoreLimit.ToString(), h.Sprite("uiSalesGoalLabel").Text);
            TimeSpan left = Remaining(h);
            float angle = h.Sprite("uiClockHand").EulerAngle;
            // Score 7 and two cookies are set together. One second later the cash label must read
            // 7, the cookie sprite must use bky_cookie_02, the countdown must have dropped and the
            // clock hand must have turned further.
            Bakery(h).Score = 7;
            h.G.PlayerProfile.Cookies = 2;
            yield return h.Seconds(1);
            Assert.True(h.Sprite("cookies").Visible);
            Assert.Equal(h.G.TexLib["bky_cookie_02"], h.Sprite("cookies").Image);
            Assert.True(Remaining(h) < left);
            Assert.True(h.Sprite("uiClockHand").EulerAngle > angle);
            Assert.Equal("7", h.Sprite("uiCashLabel").Text);
        }

        [Fact]
        public void UnderFiveSecondsTheHurryShowsAndAtZeroTheAlarmEndsTheLevel()
        {
            GameProcess.Run(Time);
        }

        private IEnumerable<Func<bool>> Time(GameHost h)
        {
            foreach (Func<bool> step in h.ToBakeryPlay(1)) yield return step;
            // A zero spawn countdown lets a customer come without waiting for the usual spawn
            // time.
            GameHost.Set(h.Scene, "remainingCustomerSpawnTimeMs", 0);
            Customer[] customers = { Bakery(h).customerLeft, Bakery(h).customerMid, Bakery(h).customerRight };
            yield return () => customers.Any(c => c.State == Customer.CustomerState.Wait);
            Customer waiting = customers.First(c => c.State == Customer.CustomerState.Wait);
            // 5.5 s left means 4.5 s remain one second later, which is under five, so the hurry
            // sprite shows while the state is still Scene.
            GameHost.Set(h.Scene, "remainingLevelTime", TimeSpan.FromSeconds(5.5));
            yield return h.Seconds(1);
            Assert.True(h.Sprite("uiTimeHurry").Visible);
            Assert.Equal("Scene", GameHost.StateOf(h.Scene));
            // When the clock reaches zero the state goes from Scene to HideUI, the waiting
            // customer is sent to Leave and the hurry sprite is hidden.
            yield return () => GameHost.StateOf(h.Scene) != "Scene";
            Assert.Equal("HideUI", GameHost.StateOf(h.Scene));
            Assert.Equal(Customer.CustomerState.Leave, waiting.State);
            Assert.False(h.Sprite("uiTimeHurry").Visible);
            yield return h.BakeryIn("PostGame");
            // In PostGame the platform has dropped to 768 and the end screen is past Hidden. The
            // test then waits for Visible before pressing the main menu button.
            Assert.Equal(768, h.Sprite("uiPlatform").Y);
            Assert.NotEqual(EndLevelScreen.ScreenState.Hidden, EndScreen(h).State);
            yield return () => EndScreen(h).State == EndLevelScreen.ScreenState.Visible;
            h.Press(EndSprite(h, "uiEndWindowMainMenuButton"));
            yield return h.SceneIs<MainMenuScene>();
        }

        [Fact]
        public void ServingTheLastCustomerEndsTheLevelBeforeItsTime()
        {
            GameProcess.Run(AllServed);
        }

        private IEnumerable<Func<bool>> AllServed(GameHost h)
        {
            foreach (Func<bool> step in h.ToBakeryPlay(1)) yield return step;
            // Popping all but one entry of the stack leaves a single customer to come. An empty
            // stack then means that customer has spawned.
            Stack<Customer.CustomerType> queue = GameHost.Get<Stack<Customer.CustomerType>>(h.Scene, "customerStack");
            while (queue.Count > 1) queue.Pop();
            GameHost.Set(h.Scene, "remainingCustomerSpawnTimeMs", 0);
            Customer[] customers = { Bakery(h).customerLeft, Bakery(h).customerMid, Bakery(h).customerRight };
            yield return () => queue.Count == 0;
            Customer last = customers.Single(c => c.Enabled);
            yield return () => last.CanServe;
            // A servable customer alone does not end the level: one second later the state is
            // still Scene.
            yield return h.Seconds(1);
            Assert.Equal("Scene", GameHost.StateOf(h.Scene));
            yield return () =>
            {
                // On every check where the customer can take an order, it is served its own
                // OrderItem, until the level leaves Scene.
                if (last.CanServe) last.FlyServe(last.OrderItem, Vector2.Zero);
                return GameHost.StateOf(h.Scene) != "Scene";
            };
            Assert.Equal("HideUI", GameHost.StateOf(h.Scene));
            Assert.False(last.Enabled);
            Assert.Equal(1, Bakery(h).CustomersServed);
            // More than a minute left shows that the level ended on serving, not on time.
            Assert.True(Remaining(h) > TimeSpan.FromMinutes(1));
            yield return () => EndScreen(h).State == EndLevelScreen.ScreenState.Visible;
        }

        [Fact]
        public void PerfectLevelThreeSavesItsGradeShowsConfettiAndContinuesToCutsceneTwo()
        {
            GameProcess.Run(Perfect);
        }

        private IEnumerable<Func<bool>> Perfect(GameHost h)
        {
            // Index 2 is the third level. A score equal to its expert limit grades perfect.
            foreach (Func<bool> step in h.ToBakeryPlay(2)) yield return step;
            int expert = Bakery(h).CurrentLevel.ExpertScoreLimit;
            foreach (Func<bool> step in EndWith(h, expert)) yield return step;
            Assert.Equal(h.G.TexLib["level_end_screen_perfect"], EndSprite(h, "uiEndWindowStatusBanner").Image);
            Assert.Equal(h.G.TexLib["level_end_screen_cleared_icon_hl"], EndSprite(h, "uiEndWindowMoneyMeterCleared").Image);
            Assert.Equal(h.G.TexLib["level_end_screen_perfect_icon_hl"], EndSprite(h, "uiEndWindowMoneyMeterPerfect").Image);
            Assert.Equal(h.G.TexLib["characters_fay_reading_happy"], h.Sprite("uiFayFace").Image);
            // After five frames the end screen's confetti generator must hold particles. It adds
            // one on the first Update after Start.
            yield return h.Frames(5);
            Assert.NotEmpty(GameHost.Get<ParticleGenerator>(EndScreen(h), "confettiGenerator").Particles);
            // A perfect level is saved as Passed with grade 2. FailRetryClear sees grade 1 for a
            // merely cleared level.
            Assert.Equal("Passed", Saved(h, 2, "State"));
            Assert.Equal("2", Saved(h, 2, "Grade"));
            Assert.Equal(expert.ToString(), Saved(h, 2, "TopScore"));
            h.Press(EndSprite(h, "uiEndWindowContinueButton"));
            yield return () => h.NextScene == "Cutscene";
        }

        [Fact]
        public void FailedLevelRefusesContinueAndRetryThenClearedLevelOpensTheNextOnTheMap()
        {
            GameProcess.Run(FailRetryClear);
        }

        private IEnumerable<Func<bool>> FailRetryClear(GameHost h)
        {
            foreach (Func<bool> step in h.ToBakeryPlay(0)) yield return step;
            int ok = Bakery(h).CurrentLevel.OkScoreLimit;
            // One below the ok limit fails. The level stays Open in the profile, yet the failing
            // score is still saved as TopScore.
            foreach (Func<bool> step in EndWith(h, ok - 1)) yield return step;
            Assert.Equal(h.G.TexLib["level_end_screen_failed"], EndSprite(h, "uiEndWindowStatusBanner").Image);
            Assert.Equal(h.G.TexLib["characters_fay_reading_sad"], h.Sprite("uiFayFace").Image);
            Assert.Equal("Open", Saved(h, 0, "State"));
            Assert.Equal((ok - 1).ToString(), Saved(h, 0, "TopScore"));
            h.Press(EndSprite(h, "uiEndWindowContinueButton"));
            // Ten frames after Continue the state is still PostGame, so a failed level cannot go
            // on.
            yield return h.Frames(10);
            Assert.Equal("PostGame", GameHost.StateOf(h.Scene));

            h.Press(EndSprite(h, "uiEndWindowRetryButton"));
            // Retry zeroes the score at once, before any frame runs.
            Assert.Equal(0, Bakery(h).Score);
            yield return h.BakeryStartWindow();
            h.Click("uiStartButton");
            yield return h.BakeryIn("Scene");
            // A score of exactly the ok limit clears the level with grade 1.
            foreach (Func<bool> step in EndWith(h, ok)) yield return step;
            Assert.Equal(h.G.TexLib["level_end_screen_cleared"], EndSprite(h, "uiEndWindowStatusBanner").Image);
            Assert.Equal("Passed", Saved(h, 0, "State"));
            Assert.Equal("1", Saved(h, 0, "Grade"));
            h.Press(EndSprite(h, "uiEndWindowContinueButton"));
            yield return h.SceneIs<WorldMapScene>();
            // Level index 1 is checked as Open only once the map has reached Scene.
            yield return () => GameHost.StateOf(h.Scene) == "Scene";
            Assert.Equal("Open", Saved(h, 1, "State"));
        }

        [Fact]
        public void TimeBoostFreezesTheClockUntilItRunsOut()
        {
            GameProcess.Run(Boost);
        }

        private IEnumerable<Func<bool>> Boost(GameHost h)
        {
            foreach (Func<bool> step in h.ToBakeryPlay(1)) yield return step;
            // A 1.5 s boost. Two frames later the countdown is read, it must stay the same through
            // the next second, and it may fall again only after timeBoost turns off and its icon
            // hides.
            GameHost.Set(h.Scene, "remainingBoostTime", TimeSpan.FromSeconds(1.5));
            GameHost.Set(h.Scene, "timeBoost", true);
            yield return h.Frames(2);
            TimeSpan frozen = Remaining(h);
            Assert.True(h.Sprite("uiTimeBoost").Visible);
            yield return h.Seconds(1);
            Assert.Equal(frozen, Remaining(h));
            yield return () => !GameHost.Get<bool>(h.Scene, "timeBoost");
            yield return () => !h.Sprite("uiTimeBoost").Visible;
            Assert.True(Remaining(h) < frozen);
        }

        [Fact]
        public void EveryBakeryLevelStartsAndLevelTenHasTheDonutStationsOfItsTutorial()
        {
            GameProcess.Run(EveryLevel);
        }

        private IEnumerable<Func<bool>> EveryLevel(GameHost h)
        {
            foreach (Func<bool> step in h.ToMainMenu()) yield return step;
            h.G.PlayerProfile.AddPlayer("Tester");
            Assert.Equal(10, h.G.Levels.Count);
            for (int i = 0; i < h.G.Levels.Count; i++)
            {
                // Each level index is loaded as a fresh Bakery scene. It counts as started once
                // the scene reaches any of its opening states.
                h.G.CurrentBakeryLevelIndex = i;
                h.SceneMan.LoadScene("Bakery");
                yield return h.SceneIs<BakeryScene>();
                yield return () => new[] { "Intro", "Tutorial", "Shop", "Pregame" }.Contains(GameHost.StateOf(h.Scene));
            }
            // After the loop the scene holds the last level, index 9, whose donut stations must be
            // visible.
            Assert.True(h.Sprite("donutButton").Visible);
            Assert.True(h.Sprite("cookingPotFront").Visible);
            Tutorial tutorial = GameHost.Get<Tutorial>(h.Scene, "tutorial");
            // NextIntroPart is called on every check. Because of &&, the tutorial state is tested
            // only when that call returns true.
            yield return () => h.NextIntroPart() && tutorial.State == Tutorial.TutorialState.Waiting;
        }

        [Fact]
        public void ParticleGeneratorEmitsOnlyOnceStartedAndDropsExpiredParticles()
        {
            // GetUninitializedObject creates Global without running its constructor, so only the
            // two fields set below are filled. With the empty library, every confetti texture
            // lookup gives null.
            Global g = (Global)RuntimeHelpers.GetUninitializedObject(typeof(Global));
            // A fixed seed gives the same particle values on every run.
            g.rnd = new Random(1);
            g.TexLib = new TextureLibrary();
            ParticleGenerator confetti = new ParticleGenerator(g, TimeSpan.FromMilliseconds(100), 0.5f);
            // Each tick reports 100 ms elapsed, equal to the interval, so every Update after Start
            // emits exactly one particle. The countdown goes 0, -100 (emit), 100, 0 (emit), and so
            // on.
            GameTime tick = new GameTime(TimeSpan.Zero, TimeSpan.FromMilliseconds(100));
            // Before Start no particle is emitted.
            confetti.Update(tick);
            Assert.Empty(confetti.Particles);
            confetti.Start();
            confetti.Update(tick);
            Particle first = confetti.Particles.Single();
            // 99 more ticks make 100 particles emitted in all. By then the first has moved from y
            // = -20 past y = 0 and has been removed.
            for (int i = 0; i < 99; i++) confetti.Update(tick);
            Assert.True(first.Position.Y > 0);
            Assert.DoesNotContain(first, confetti.Particles);
            Assert.InRange(confetti.Particles.Count, 99, 100);
        }
    }
}
