/*
 * Exercises the editors and the XML save and load paths inside the running game. Most tests open
 * an editor from the main menu with its function key (F8 level, F9 item, F10 window), press keys
 * or click named buttons, save, reload the XML and check that what was written comes back. Private
 * members are reached by name through GameHost helpers, and each test iterator yields conditions
 * to wait on. The last test compares string snapshots of sprites, levels and items taken before a
 * save and after a load.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using ABakingSuccess;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace ABakingSuccess.Tests
{
    public class EditorTests
    {
        /// <summary>From the main menu, the editor's key opens the editor scene T.</summary>
        private static IEnumerable<Func<bool>> ToEditor<T>(GameHost h, Keys key) where T : Scene
        {
            foreach (Func<bool> step in h.ToMainMenu()) yield return step;
            // The key is held on the current scene. The wait then needs both the new scene type
            // and its Scene state.
            h.HoldKeys(h.Scene, key);
            yield return h.SceneIs<T>();
            yield return () => GameHost.StateOf(h.Scene) == "Scene";
        }

        [Fact]
        public void DebugKeyTurnsOnLayoutEditingAndF2SavesTheSpritesToLoadAgainAtTheirNewPlace()
        {
            GameProcess.Run(Layout);
        }

        private IEnumerable<Func<bool>> Layout(GameHost h)
        {
            foreach (Func<bool> step in ToEditor<LevelEditScene>(h, Keys.F8)) yield return step;
            Scene scene = h.Scene;
            // F12 switches debug mode on, which every sprite must follow. F1 then enters the
            // Layout state.
            h.HoldKeys(scene, Keys.F12);
            yield return () => scene.DebugMode;
            Assert.All(h.Sprites(), s => Assert.True(s.DebugMode));
            h.HoldKeys(scene, Keys.F1);
            yield return () => GameHost.StateOf(scene) == "Layout";
            Sprite label = h.Sprite("label1");
            // Marking the label as clicked is enough for the scene to select it on a later frame.
            label.Clicked = true;
            yield return () => label.Selected;
            // After the move by (50, 30) the label must load back at (60, 50), so it starts at
            // (10, 20).
            label.Position += new Vector2(50, 30);
            h.DebugKeyDown(scene, Keys.F2);
            // F2 saves during the call, so right afterwards the text at XmlCopy must match
            // Content/DynamicContent.xml.
            Assert.Equal(File.ReadAllText(Path.Combine("Content", "DynamicContent.xml")), File.ReadAllText(h.XmlCopy));
            h.ReloadXml();
            h.SceneMan.LoadScene("LevelEditor");
            // Waits for a new LevelEditScene instance, not the one that was edited.
            yield return () => h.Scene != scene && h.Scene is LevelEditScene;
            Assert.Equal(new Vector2(60, 50), h.Sprite("label1").Position);
            // Two more F12 presses turn debug mode on and then off in the reloaded scene.
            h.HoldKeys(h.Scene, Keys.F12);
            yield return () => h.Scene.DebugMode;
            h.HoldKeys(h.Scene, Keys.F12);
            yield return () => !h.Scene.DebugMode;
        }

        [Fact]
        public void LevelEditorSavesAnEditedLevelLoadsItAgainAndTestPlaysIt()
        {
            GameProcess.Run(Level);
        }

        private IEnumerable<Func<bool>> Level(GameHost h)
        {
            foreach (Func<bool> step in ToEditor<LevelEditScene>(h, Keys.F8)) yield return step;
            LevelEditScene editor = (LevelEditScene)h.Scene;
            BakeryLevel edited = GameHost.Get<BakeryLevel>(editor, "currentLevel");
            bool oven2 = edited.oven2;
            // Kept so the test can check later that this item ends up in the saved LevelMenu.
            Item marked = GameHost.Get<List<Item>>(editor, "orderMenu")[0];
            // After these clicks, a save and a load, the level must show oven2 flipped, Land 2, a
            // Rascal last in the queue and the marked item in its menu.
            foreach (string button in new[] { "oven2Checkbox", "landWaterCheckbox", "addRascalButton", "currentMenuItemMarker" })
                h.Click(button);
            yield return h.Frames(2);
            h.Click("saveLevelsToXMLButton");
            yield return h.Frames(2);
            h.ReloadXml();
            h.Click("loadLevelsFromXMLButton");
            // Loading puts a different level instance into the editor, and that instance must be
            // Levels[0].
            yield return () => GameHost.Get<BakeryLevel>(editor, "currentLevel") != edited;
            BakeryLevel level = GameHost.Get<BakeryLevel>(editor, "currentLevel");
            Assert.Same(h.G.Levels[0], level);
            Assert.NotEqual(oven2, level.oven2);
            Assert.Equal(2, level.Land);
            Assert.Equal(Customer.CustomerType.Rascal, level.customerQueue.Last());
            Assert.Contains(marked.Name, level.LevelMenu.Select(i => i.Name));
            h.Click("playCurrentButton");
            yield return h.SceneIs<BakeryScene>();
            BakeryScene bakery = (BakeryScene)h.Scene;
            // A test-play sets TestingLevel and runs the very same level object.
            Assert.True(h.G.TestingLevel);
            Assert.Same(level, bakery.CurrentLevel);
            foreach (Func<bool> step in EndTestPlayWith(h, "uiEndWindowMainMenuButton")) yield return step;
        }

        /// <summary>Ends a test-play, presses a button of its end window and waits for the level editor.</summary>
        private static IEnumerable<Func<bool>> EndTestPlayWith(GameHost h, string button)
        {
            // endLevel is called by name, so no level time has to run out.
            GameHost.Call(h.Scene, "endLevel");
            EndLevelScreen end = GameHost.Get<EndLevelScreen>(h.Scene, "endLevelScreen");
            yield return () => end.State == EndLevelScreen.ScreenState.Visible;
            // Setting Clicked and then processing mouse events presses the button without moving
            // the mouse. From a test-play, both the main menu button and the continue button lead
            // back to LevelEditScene.
            GameHost.Get<Sprite>(end, button).Clicked = true;
            end.ProcessMouseEvents();
            yield return h.SceneIs<LevelEditScene>();
        }

        [Fact]
        public void LevelEditorTestPlaysAShopLevelToItsStartWindowAndContinueReturnsToTheEditor()
        {
            GameProcess.Run(ShopLevel);
        }

        private IEnumerable<Func<bool>> ShopLevel(GameHost h)
        {
            foreach (Func<bool> step in ToEditor<LevelEditScene>(h, Keys.F8)) yield return step;
            // Three steps from the first slot reach Levels[3], with a wait after each step until
            // the editor shows that level.
            for (int i = 1; i <= 3; i++)
            {
                h.Click("nextLevelSlotButton");
                yield return () => GameHost.Get<BakeryLevel>(h.Scene, "currentLevel") == h.G.Levels[i];
            }
            Assert.True(h.G.Levels[3].HasShop);
            h.Click("playCurrentButton");
            yield return h.SceneIs<BakeryScene>();
            // The shop level goes only as far as its start window before the test-play is ended.
            yield return h.BakeryStartWindow();
            foreach (Func<bool> step in EndTestPlayWith(h, "uiEndWindowContinueButton")) yield return step;
        }

        [Fact]
        public void ALeftClickOnANameInTheWrappedSpriteListSelectsThatSprite()
        {
            GameProcess.Run(SpriteList);
        }

        private IEnumerable<Func<bool>> SpriteList(GameHost h)
        {
            foreach (Func<bool> step in h.ToMainMenu()) yield return step;
            Scene menu = h.Scene;
            h.HoldKeys(menu, Keys.F12);
            yield return () => menu.DebugMode;
            GameHost.Set(menu, "spriteListPos", new Vector2(420, 20));
            GameHost.Set(menu, "showSpriteList", true);
            yield return h.Frames(2);
            List<Sprite> sprites = h.Sprites();
            int row = sprites.IndexOf(h.Sprite("menuFayEyes"));
            int lineSpacing = h.G.debugFont.LineSpacing;
            // A list shorter than one line per sprite shows that the names wrap into more than one
            // column.
            Assert.True(GameHost.Get<Vector2>(menu, "spriteListDim").Y < sprites.Count * lineSpacing, "the list wraps");
            ButtonState up = ButtonState.Released, down = ButtonState.Pressed;
            // The y of the middle of the sprite's row: with 16 px lines and row 3 it is 20 + 48 +
            // 8 = 76. The x of 440 lies 20 px right of the list's left edge.
            int y = 20 + row * lineSpacing + lineSpacing / 2;
            // Left button pressed in the previous state and released in the current one makes a
            // finished click at that point.
            GameHost.Set(menu, "previousMouseState", new MouseState(440, y, 0, down, up, up, up, up));
            GameHost.Set(menu, "currentMouseState", new MouseState(440, y, 0, up, up, up, up, up));
            GameHost.Call(menu, "processDebugModeMouseInput");
            // Exactly menuFayEyes must be marked clicked, and no other name in the wrapped list.
            Assert.Equal(new[] { "menuFayEyes" }, sprites.Where(s => s.Clicked).Select(s => s.VariableName));
        }

        [Fact]
        public void ItemEditorAddsALayerToANewItemAndSavesIt()
        {
            GameProcess.Run(ItemLayer);
        }

        private IEnumerable<Func<bool>> ItemLayer(GameHost h)
        {
            foreach (Func<bool> step in ToEditor<ItemEditorScene>(h, Keys.F9)) yield return step;
            Scene editor = h.Scene;
            Item first = GameHost.Get<Item>(editor, "currentItem");
            // Copies to a new item, adds an image, renames, copies to the items and saves, waiting
            // two frames after each click.
            foreach (string button in new[] { "copyToNewButton", "addImageButton", "autoRenameButton", "copyToItemsButton", "saveAllToXMLButton" })
            {
                h.Click(button);
                yield return h.Frames(2);
            }
            Item item = GameHost.Get<Item>(editor, "currentItem");
            Assert.NotSame(first, item);
            // The current item is now a different object with one more image than the one it was
            // copied from.
            Assert.Equal(first.Images.Count + 1, item.Images.Count);
            h.ReloadXml();
            h.G.LoadItemsFromXML();
            // After the reload, the item saved under that name must list the same texture names in
            // the same order.
            Assert.Equal(item.Images.Select(h.G.TexLib.GetTextureName), h.G.Items[item.Name].Images.Select(h.G.TexLib.GetTextureName));
        }

        [Fact]
        public void WindowEditorOpensWithEveryTextureRestartsOnF1AndLeavesOnEscape()
        {
            GameProcess.Run(Window);
        }

        private IEnumerable<Func<bool>> Window(GameHost h)
        {
            foreach (Func<bool> step in ToEditor<WindowEditScene>(h, Keys.F10)) yield return step;
            Scene editor = h.Scene;
            // Every file in Textures must be loaded under its name without extension, and every
            // folder in Animations must be loaded as an animation.
            Assert.All(Directory.GetFiles("Textures"), f => Assert.NotNull(h.G.TexLib[Path.GetFileNameWithoutExtension(f)]));
            Assert.All(Directory.GetDirectories("Animations"), d => Assert.True(h.G.TexLib.ContainsAnimation(Path.GetFileName(d))));
            Assert.NotNull(h.G.TexLib.white1x1);
            h.HoldKeys(editor, Keys.F12);
            yield return () => editor.DebugMode;
            // In debug mode F3 leaves exactly one sprite. F1, pressed after debug mode is off,
            // clears it and returns to the Scene state.
            h.HoldKeys(editor, Keys.F3);
            yield return () => h.Sprites().Count == 1;
            h.HoldKeys(editor, Keys.F12);
            yield return () => !editor.DebugMode;
            h.HoldKeys(editor, Keys.F1);
            yield return () => h.Sprites().Count == 0 && GameHost.StateOf(editor) == "Scene";
            h.HoldKeys(editor, Keys.Escape);
            yield return h.SceneIs<MainMenuScene>();
        }

        /// <summary>Everything a save writes and a load reads, rounded where angles go through radians.</summary>
        private static string Values(Sprite s)
        {
            return string.Join(";", s.VariableName, s.Tag, s.Position, s.Z, s.TextureName, s.HoverTextureName, s.HoverImageOffset,
                s.Selectable, s.Visible, s.Mode, s.Text, s.TextAlign, s.FontName, s.FontColor, s.HitBoxDimensions, s.Scale,
                Math.Round(s.EulerAngle, 3), s.AnimationName);
        }

        private static string Values(BakeryLevel l)
        {
            // The level fields that pass through the XML. Queues and menus are joined into one
            // string, so any difference shows in the compare.
            return string.Join(";", l.OkScoreLimit, l.ExpertScoreLimit, l.HasShop, l.Land, l.oven2, l.pancakeDough, l.cakeDough,
                l.cuttingBoard, l.coffee, l.LevelTime, l.patienceTickMs, string.Join(",", l.customerQueue),
                string.Join(",", l.LevelMenu.Select(i => i.Name)), string.Join(",", l.SpecialMenu.Select(i => i.Name)));
        }

        [Fact]
        public void SpritesLevelsAndItemsSavedUnderACultureWithoutDecimalCommasLoadBackTheSame()
        {
            // Sets the invariant culture both as the default for new threads and for the current
            // thread, so the run formats and parses numbers with it.
            GameProcess.Run(RoundTrips, before: h => CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = CultureInfo.InvariantCulture);
        }

        private IEnumerable<Func<bool>> RoundTrips(GameHost h)
        {
            yield return h.SceneIs<SplashScreenScene>();
            Scene splash = h.Scene;
            Sprite logo = h.Sprites()[0];
            // Fractional values make every float field pass through a decimal point in the XML.
            logo.Z = 0.25f;
            logo.Scale = 1.5f;
            logo.EulerAngle = 22.5f;
            logo.HoverImageOffset = new Vector2(1.5f, -2.5f);
            logo.HitBoxDimensions = new Vector2(10.5f, 20.25f);
            string sprites = string.Join("|", h.Sprites().Select(Values));
            GameHost.Call(splash, "saveSpritesToXML", "SplashScreenScene");
            // Clearing between save and load means the compare sees only what loading puts back.
            h.Sprites().Clear();
            GameHost.Call(splash, "loadSpritesFromXML", "SplashScreenScene");
            Assert.Equal(sprites, string.Join("|", h.Sprites().Select(Values)));

            BakeryLevel level = h.G.Levels[0];
            level.oven2 = true;
            // A time of 1 min 35 s, a Hermit and an extra special item give the save data beyond
            // the stock level.
            level.LevelTime = new TimeSpan(0, 1, 35);
            level.customerQueue.Add(Customer.CustomerType.Hermit);
            level.SpecialMenu.Add(h.G.Items[1]);
            string levels = string.Join("|", Enumerable.Range(0, h.G.Levels.Count).Select(i => Values(h.G.Levels[i])));
            h.G.SaveLevelsToXML();
            h.G.LoadLevelsFromXML();
            Assert.Equal(levels, string.Join("|", Enumerable.Range(0, h.G.Levels.Count).Select(i => Values(h.G.Levels[i]))));

            // Item 0 gets item 1's first image at offset (3, -2), so the compare also covers a
            // negative offset.
            h.G.Items[0].AddImage(h.G.Items[1].Images[0], new Vector2(3, -2));
            Func<string> items = () => string.Join("|", Enumerable.Range(0, h.G.Items.Count).Select(i => h.G.Items[i]).Select(i =>
                i.Name + ":" + string.Join(",", i.Images.Select(h.G.TexLib.GetTextureName)) + ":" + string.Join(",", i.ImageOffsets)));
            string before = items();
            h.G.SaveItemsToXML();
            h.G.LoadItemsFromXML();
            Assert.Equal(before, items());
        }
    }
}
