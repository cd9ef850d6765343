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
        /// <summary>From the main menu, with a player, loads bakery level `index` as the world map's Start does.</summary>
        private static IEnumerable<Func<bool>> ToLevel(GameHost h, int index)
        {
            foreach (Func<bool> step in h.ToMainMenu()) yield return step;
            h.G.PlayerProfile.AddPlayer("Baker");
            h.G.CurrentBakeryLevelIndex = index;
            h.SceneMan.LoadScene("Bakery");
            yield return h.SceneIs<BakeryScene>();
        }

        private static Func<bool> In(GameHost h, string state)
        {
            return () => h.Scene is BakeryScene && GameHost.StateOf(h.Scene) == state;
        }

        /// <summary>Closes the level's new-item intro with its OK button, part by part.</summary>
        private static IEnumerable<Func<bool>> CloseIntro(GameHost h)
        {
            Introductor intro = GameHost.Get<Introductor>(h.Scene, "introductor");
            while (GameHost.StateOf(h.Scene) == "Intro" || GameHost.StateOf(h.Scene) == "FadeIn" || GameHost.StateOf(h.Scene) == "Init")
            {
                yield return () => intro.State == Introductor.IntroductorState.Waiting || GameHost.StateOf(h.Scene) != "Intro" && GameHost.StateOf(h.Scene) != "FadeIn" && GameHost.StateOf(h.Scene) != "Init";
                if (intro.State == Introductor.IntroductorState.Waiting)
                    h.Press(GameHost.Get<Sprite>(intro, "newItemWindowOkButton"));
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
            foreach (Func<bool> step in ToLevel(h, 3)) yield return step;
            foreach (Func<bool> step in CloseIntro(h)) yield return step;
            yield return () => GameHost.StateOf(h.Scene, "shopState") == "Shop";
            Assert.Equal("Shop", GameHost.StateOf(h.Scene));
            Assert.Equal("Please select something to trade!", h.Sprite("shopBubbleTextBox").Text);
            Assert.Same(h.G.TexLib["shop_icon_tools_water"], h.Sprite("shopItem1").Image);
            Assert.False(h.Sprite("shopItemOkButton").Visible);

            h.Click("shopItem1");
            yield return () => h.Sprite("shopItemOkButton").Visible;
            Assert.Equal("Utensils from the Lake! With them you mix, bake, slice and fry 2.5 % faster.", h.Sprite("shopBubbleTextBox").Text);
            h.Click("shopItemOkButton");
            yield return () => GameHost.StateOf(h.Scene, "shopState") == "Disappear";
            Assert.Same(h.G.TexLib["shop_item_tools_water"], h.Sprite("shopUtensils").Image);
            Assert.True(h.Sprite("shopUtensils").Visible);
            XmlDocument profile = new XmlDocument();
            profile.Load(h.ProfilePath);
            XmlElement level = (XmlElement)profile.SelectNodes("//BakeryLevels/Level")[3];
            Assert.Equal("1", level.GetAttribute("UtensilsLevel"));
            Assert.Equal("True", level.GetAttribute("ShopVisited"));

            yield return In(h, "Pregame");
            Assert.True(h.Sprite("uiStartButton").Visible);
            Assert.Equal("Disabled", GameHost.StateOf(h.Scene, "shopState"));

            Assert.Equal(3000, GameHost.Get<Oven>(h.Scene, "oven1").CookingTimeMs);
            h.Scene.Restart();
            Assert.True(GameHost.Get<Oven>(h.Scene, "oven1").CookingTimeMs < 3000 * 0.98);
            foreach (Func<bool> step in CloseIntro(h)) yield return step;
            yield return In(h, "Pregame");
            Assert.True(h.Sprite("shopUtensils").Visible);
        }
    }
}
