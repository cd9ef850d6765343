using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using ABakingSuccess;
using Xunit;

namespace ABakingSuccess.Tests
{
    public class BakeryLayoutTests
    {
        [Fact]
        public void LevelOneOpensOnItsStartWindowAfterItsIntroAndTutorial()
        {
            GameProcess.Run(LevelOne);
        }

        private IEnumerable<Func<bool>> LevelOne(GameHost h)
        {
            foreach (Func<bool> step in h.ToMainMenu()) yield return step;
            h.G.PlayerProfile.AddPlayer("Baker");
            h.G.CurrentBakeryLevelIndex = 0;
            h.SceneMan.LoadScene("Bakery");
            yield return h.SceneIs<BakeryScene>();
            Introductor intro = GameHost.Get<Introductor>(h.Scene, "introductor");
            yield return () => intro.State == Introductor.IntroductorState.Waiting;
            GameHost.Call(intro, "Next");
            Tutorial tutorial = GameHost.Get<Tutorial>(h.Scene, "tutorial");
            yield return () => tutorial.State == Tutorial.TutorialState.Waiting;
            tutorial.State = Tutorial.TutorialState.Disabled;
            yield return () => GameHost.StateOf(h.Scene) == "Pregame";
            List<Sprite> window = h.Sprites().Where(s => s.Tag == "StartWindow").ToList();
            Assert.Contains(h.Sprite("uiStartButton"), window);
            Assert.All(window, s => Assert.True(s.Visible, s.VariableName));
            Assert.Equal("Level 1", h.Sprite("uiStartWindowLevelLabel").Text);
            Assert.True(h.Sprite("breadButton").Visible);
            Assert.False(h.Sprite("bunButton").Visible);
        }

        [Fact]
        public void EveryItemHasItsImagesAndEveryLevelMenuNamesAnItem()
        {
            XmlDocument xml = new XmlDocument();
            xml.Load(Path.Combine(AppContext.BaseDirectory, "Content", "DynamicContent.xml"));
            HashSet<string> items = new HashSet<string>();
            foreach (XmlElement item in xml.SelectNodes("/XnaContent/Items/Item"))
            {
                items.Add(item.GetAttribute("Name"));
                XmlNodeList images = item.SelectNodes("Image");
                Assert.True(images.Count > 0, item.GetAttribute("Name"));
                foreach (XmlElement image in images)
                    Assert.True(File.Exists(Path.Combine(AppContext.BaseDirectory, "Textures", image.GetAttribute("TextureName") + ".png")),
                        item.GetAttribute("Name") + ": " + image.GetAttribute("TextureName"));
            }
            foreach (XmlElement menu in xml.SelectNodes("/XnaContent/BakeryLevels/*/LevelMenu | /XnaContent/BakeryLevels/*/SpecialMenu"))
                foreach (XmlAttribute entry in menu.Attributes)
                    Assert.Contains(entry.Value, items);
        }
    }
}
