/*
 * Holds the sprites of one game scene, reads them from and writes them to a shared XML document
 * under the scene's name, and turns into an in-game layout editor while debug mode is on. Each
 * frame Update shifts the current and previous mouse and keyboard snapshots, hands edge-detected
 * input to hover, click and drag assignment and to the editor's function keys, then updates every
 * sprite. Draw paints the sprites that match the selected tag and, in debug mode, the editor
 * overlay on top. Every input helper compares the two snapshots, so the helpers only give
 * meaningful answers after processMouseInput and processKeyboardInput have run this frame. Derived
 * scenes override the virtual members and reuse the layer, text input, loading and mouse event
 * helpers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using System.IO;

namespace ABakingSuccess 
{
    /// <summary>
    /// Sprites live in elementList in the order they were loaded or added. That order decides draw
    /// submission, the rows of the sprite list overlay, the element names written on save and which
    /// sprite wins ties in the hover tests.
    /// </summary>
    public class Scene
    {
        /// <summary>
        /// Every sprite of the scene. List indices are shared by the sprite list overlay,
        /// spriteListClicked, the hover index lists in the mouse helpers and the SpriteN element
        /// names written by saveSpritesToXML.
        /// </summary>
        protected List<Sprite> elementList;
        /// <summary>
        /// Backing field of DebugMode. Assign through the property from outside so that the sprites
        /// are told too; methods inside the class read the field directly.
        /// </summary>
        protected bool debugMode;
        /// <summary>
        /// Counter for the names of sprites added with F3. It starts at zero and is
        /// post-incremented, so the first added sprite is named "sprite0" and the next "sprite1".
        /// </summary>
        protected int dynamicSpriteIndex;
        protected Global globalVariables;
        protected string sceneName;
        /// <summary>
        /// Each pair is shifted once per frame in processKeyboardInput or processMouseInput. Every
        /// edge test in the class compares previous against current, so a press or release is
        /// reported only on the single frame in which the state changes.
        /// </summary>
        protected KeyboardState currentKeyboardState, previousKeyboardState;
        protected MouseState currentMouseState, previousMouseState;
        protected SpriteFont debugFont;
        protected GraphicsDevice gpu;
        protected Random rnd;
        /// <summary>
        /// Background bar of the editor overlay. It is drawn only in debug mode, and Update moves
        /// it between the top and bottom edge of the viewport according to moveBar.
        /// </summary>
        protected Sprite editorButton;
        /// <summary>
        /// False keeps the editor bar, help text and status text at the top of the viewport; true
        /// moves all three to the bottom. F5 flips it.
        /// </summary>
        protected bool moveBar;
        /// <summary>
        /// Help text listing the editor keys; Draw writes it at toolTipPos while debug mode is on.
        /// </summary>
        protected string d;
        protected Vector2 toolTipPos;
        /// <summary>
        /// Message of the last editor action. Update measures it every frame so it can be
        /// right-aligned in the bar even as its length changes.
        /// </summary>
        protected string statusText;
        protected Vector2 statusTextPos;
        protected int selectSpriteIndex;
        /// <summary>
        /// Flipped by a right click in debug mode. While true, Draw shows the sprite name list and
        /// spriteListClicked reports clicks on it; while false, spriteListClicked always returns
        /// -1.
        /// </summary>
        protected bool showSpriteList;
        /// <summary>
        /// "All" at index 0, followed by each distinct sprite tag in the order first met in
        /// elementList. Only UpdateTagList rebuilds it.
        /// </summary>
        protected List<string> TagList;
        protected int tagIndex; //For switching between the tags in the TagList
        /// <summary>
        /// Top-left corner of the sprite list overlay. A right click in debug mode sets it to the
        /// cursor position.
        /// </summary>
        protected Vector2 spriteListPos = Vector2.Zero;
        /// <summary>
        /// Size of the first column of the sprite list, written by drawSpriteList and read by
        /// spriteListClicked. The hit test therefore uses the size measured in the last drawn
        /// frame.
        /// </summary>
        protected Vector2 spriteListDim = Vector2.Zero;

        /// <summary>
        /// The setter pushes the new value to every sprite and clears all selections before storing
        /// it, so no sprite stays selected across a switch between play and edit mode.
        /// </summary>
        public virtual bool DebugMode
        {
            get
            {
                return debugMode;
            }
            set 
            {
                foreach (Sprite s in elementList)
                {
                    s.DebugMode = value; //To notify the sprites also that the Scene instance's debug mode was changed
                    s.Selected = false; //Deselect everything we want to change the debug mode
                }
                debugMode = value;
            }
        }

        /// <summary>
        /// Returns the cursor's position as a Vector2
        /// </summary>
        public Vector2 MousePosition
        {
            // Built from the snapshot taken in processMouseInput, not from the live cursor, so it
            // is as current as the last update.
            get { return new Vector2(currentMouseState.X, currentMouseState.Y); }
            // Moves the cursor through the framework. MousePosition reflects the move only after
            // the next processMouseInput reads a new snapshot.
            set { Mouse.SetPosition((int)value.X, (int)value.Y); }
        }

        /// <summary>
        /// Initializes a new instance of the Scene class
        /// </summary>
        /// <param name="globalVariables">The class for globally accessible variables</param>
        /// <param name="sceneName">The name of the scene</param>
        public Scene(Global globalVariables, string sceneName)
        {
            // The list must exist before loadSpritesFromXML below, which adds to it.
            elementList = new List<Sprite>();
            this.globalVariables = globalVariables;
            gpu = globalVariables.GPU;
            // Previous states start equal to the current ones, so the first frame's edge tests see
            // no change even when a key or button is already held while the scene is created.
            currentKeyboardState = Keyboard.GetState();
            previousKeyboardState = currentKeyboardState;
            currentMouseState = Mouse.GetState();
            previousMouseState = currentMouseState;
            debugFont = globalVariables.debugFont;
            this.sceneName = sceneName;
            editorButton = new Sprite(globalVariables);
            // The bar texture is looked up by name, so "editorBar" must already be in the texture
            // library before any scene is constructed.
            editorButton.Image = globalVariables.TexLib.GetTexture("editorBar");
            editorButton.Z = 0.02f;
            d = "F1 = Load/Init | F2 = Save all to XML | F3 = Add new "
                    + "@ cursor | F4 = Copy selected | F5 = Move bar | F6 = "
                    + "Generate Binds  | F7 = Cycle Tags | RMB = Sprite List";
            toolTipPos = new Vector2(4, 1);
            statusText = "";
            statusTextPos = new Vector2(0, 0);
            rnd = globalVariables.rnd;
            TagList = new List<string>();
            // Sprites are loaded before UpdateTagList runs because the tag list is built from
            // their tags; swapping the two calls would leave TagList holding only "All".
            loadSpritesFromXML(sceneName);
            UpdateTagList();
        }

        /// <summary>
        /// Rebuilds TagList from the current sprites and resets the selection to "All". Contains
        /// keeps each tag once: sprites tagged "bg", "ui", "bg" give ["All", "bg", "ui"]. A sprite
        /// tagged "All" matches the entry already at index 0 and adds nothing.
        /// </summary>
        protected void UpdateTagList()
        {
            tagIndex = 0;
            TagList.Clear();
            TagList.Add("All");
            foreach(Sprite s in elementList)
            {
                if(!TagList.Contains(s.Tag))
                {
                    TagList.Add(s.Tag);
                }
            }
        }

        /// <summary>
        /// Restarts the scene
        /// </summary>
        public virtual void Restart()
        {
        }

        /// <summary>
        /// Checks if the mouse wheel was scrolled up
        /// </summary>
        /// <returns></returns>
        protected bool MouseWheelUp()
        {
            // Every input helper returns false while the game window lacks focus, so keys and
            // clicks meant for other windows do not trigger scene actions.
            if(!globalVariables.game.IsActive) //Do nothing if the window is unfocused
            {
                return false;
            }
            // ScrollWheelValue is cumulative, so any rise between the two snapshots means the
            // wheel moved up during the last frame; one notch or several both give a single true.
            if (previousMouseState.ScrollWheelValue < currentMouseState.ScrollWheelValue)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Checks if the mouse wheel was scrolled down
        /// </summary>
        /// <returns></returns>
        protected bool MouseWheelDown()
        {
            if(!globalVariables.game.IsActive) //Do nothing if the window is unfocused
            {
                return false;
            }
            // Mirror of MouseWheelUp; both return false when the wheel value is unchanged.
            if (previousMouseState.ScrollWheelValue > currentMouseState.ScrollWheelValue)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Checks if the right mouse button was clicked
        /// </summary>
        /// <returns></returns>
        protected bool RightClick()
        {
            if(!globalVariables.game.IsActive) //Do nothing if the window is unfocused
            {
                return false;
            }
            // Fires on the frame the right button goes down, whereas LeftClick fires on the frame
            // the left button comes up.
            if (previousMouseState.RightButton == ButtonState.Released && currentMouseState.RightButton == ButtonState.Pressed)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Checks if the left mouse button was clicked
        /// </summary>
        /// <returns></returns>
        protected bool LeftClick()
        {
            if(!globalVariables.game.IsActive) //Do nothing if the window is unfocused
            {
                return false;
            }

            // Fires on release, so a press held over many frames yields exactly one true, on the
            // frame the button is let go.
            if (previousMouseState.LeftButton == ButtonState.Pressed && currentMouseState.LeftButton == ButtonState.Released)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Checks if a key was pressed
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        protected bool KeyPressed(Keys key)
        {
            if(!globalVariables.game.IsActive) //Do nothing if the window is unfocused
            {
                return false;
            }

            // Release edge: true only on the frame the key goes from down to up. Holding F12
            // therefore toggles debug mode once, when it is released.
            if (previousKeyboardState.IsKeyDown(key) && currentKeyboardState.IsKeyUp(key))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Checks if a key is down
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        protected bool KeyDown(Keys key)
        {
            if(!globalVariables.game.IsActive) //Do nothing if the window is unfocused
            {
                return false;
            }

            // Level test rather than an edge: true on every frame the key is held.
            if (currentKeyboardState.IsKeyDown(key))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Checks if any key was pressed
        /// </summary>
        /// <returns></returns>
        protected bool AnyKeyPressed()
        {
            if(!globalVariables.game.IsActive) //Do nothing if the window is unfocused
            {
                return false;
            }
            // True only on the frame the last held key is released: the previous snapshot had at
            // least one key down and the current has none. Releasing one of two held keys gives
            // false until the second is released as well.
            if ((previousKeyboardState.GetPressedKeys().Length > 0) && (currentKeyboardState.GetPressedKeys().Length == 0))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Shows all sprites of a specific layer
        /// </summary>
        /// <param name="tag">The tag of the sprites</param>
        protected void showLayer(string tag)
        {
            // Tags are compared by exact string equality; sprites with other tags keep their
            // visibility, and a tag no sprite has changes nothing.
            foreach(Sprite s in elementList)
            {
                if(s.Tag == tag)
                {
                    s.Visible = true;
                }
            }
        }

        /// <summary>
        /// Hides all sprites of a specific layer
        /// </summary>
        /// <param name="tag">The tag of the sprites</param>
        protected void hideLayer(string tag)
        {
            // Only Visible is changed; hidden sprites stay in elementList and still receive Update
            // calls from the base Update.
            foreach(Sprite s in elementList)
            {
                if(s.Tag == tag)
                {
                    s.Visible = false;
                }
            }
        }

        /// <summary>
        /// Fades in all sprites of a specific layer
        /// </summary>
        /// <param name="tag">The tag of the sprites</param>
        /// <param name="durationMs">The duration of the fade in process in milliseconds</param>
        protected void fadeInLayer(string tag, int durationMs)
        {
            // All sprites of the layer get the call in the same frame with the same duration, so
            // the layer fades as one.
            foreach (Sprite s in elementList)
            {
                if (s.Tag == tag)
                {
                    s.FadeIn(durationMs);
                }
            }
        }

        /// <summary>
        /// Fades out all sprites of a specific layer
        /// </summary>
        /// <param name="tag">The tag of the sprites</param>
        /// <param name="durationMs">The duration of the fade out process in milliseconds</param>
        protected void fadeOutLayer(string tag, int durationMs)
        {
            // Same matching as fadeInLayer; sprites with other tags are left as they are.
            foreach (Sprite s in elementList)
            {
                if (s.Tag == tag)
                {
                    s.FadeOut(durationMs);
                }
            }
        }

        public virtual void Draw(SpriteBatch spriteBatch)
        {
            foreach (Sprite s in elementList)
            {
                // TagList is never empty because UpdateTagList always puts "All" at index 0. With
                // "All" selected every sprite is drawn, otherwise only sprites whose tag equals
                // the selected entry, so the F7 filter also affects drawing when debug mode is
                // later turned off.
                if (TagList[tagIndex] == "All")
                {
                    s.Draw(spriteBatch);
                }
                else if (s.Tag == TagList[tagIndex])
                {
                    s.Draw(spriteBatch);
                }
            }
            // Overlay layer depths are 0.01 for text, 0.02 for the bar (set in the constructor)
            // and 0.04 and 0.05 for the sprite list; how they stack depends on the sort mode of
            // the caller's SpriteBatch.
            if (debugMode == true)
            {
                if (showSpriteList == true)
                {
                    drawSpriteList(spriteBatch);
                }
                editorButton.Draw(spriteBatch);
                // Both strings are drawn at positions that Update recomputes each frame from
                // moveBar and the measured status width.
                spriteBatch.DrawString(globalVariables.debugFont, d, toolTipPos, Color.Black, 0, Vector2.Zero, 1f, SpriteEffects.None, 0.01f);
                spriteBatch.DrawString(globalVariables.debugFont, statusText, statusTextPos, Color.Black, 0, Vector2.Zero, 1f, SpriteEffects.None, 0.01f);
            }
        }

        /// <summary>
        /// Shows an info board for sprites in debug mode
        /// </summary>
        /// <param name="spriteBatch">The sprite batch to draw to</param>
        private void drawSpriteList(SpriteBatch spriteBatch)
        {
            // A 1x1 white texture stretched over the text area serves as the list background; when
            // it is null the text is drawn without a background.
            Texture2D texture = globalVariables.TexLib.white1x1;
            int i = 0;
            string s = "";
            string t = "";
            // First column: the first name is always added, then each further name is appended
            // only while the measured height is below the viewport height minus the list's Y minus
            // 50. The check comes before appending. Example: viewport 600 high with the list at Y
            // 100 stops adding once the column measures 450 pixels or more. i ends at the index of
            // the last name placed in this column.
            for (int j = 0; j < elementList.Count; j++)
            {
                if(j == 0)
                {
                    s += elementList[j].VariableName;
                    continue;
                }
                if(debugFont.MeasureString(s).Y >= globalVariables.GPU.Viewport.Height - spriteListPos.Y - 50)
                    break;
                i++;
                s = s + Environment.NewLine + elementList[j].VariableName;
            }
            //This bit in case there are lots of sprites
            if(i != elementList.Count - 1)
            for(int j=i;j<elementList.Count;j++)
            {
                if(debugFont.MeasureString(t).Y >= globalVariables.GPU.Viewport.Height - spriteListPos.Y - 50)
                    break;
                i++;
                t = t + Environment.NewLine + elementList[j].VariableName;
            }
            // Only the first column's size is stored, and spriteListClicked tests against it, so
            // only that column responds to clicks.
            spriteListDim = debugFont.MeasureString(s);
            Rectangle srcBGRect = new Rectangle((int)spriteListPos.X, (int)spriteListPos.Y, (int)spriteListDim.X, (int)spriteListDim.Y);
            // The rectangle matches the text size exactly, so the background grows and shrinks
            // with the number and length of the names.
            if (texture != null)
            {
                spriteBatch.Draw(texture, srcBGRect, null, Color.White, 0f, Vector2.Zero, SpriteEffects.None, 0.05f);
            }
            // A black copy offset by one pixel down and right, then the red copy on top at the
            // same depth, gives the names a drop shadow.
            spriteBatch.DrawString(debugFont, s, spriteListPos + new Vector2(1, 1), Color.Black, 0f, Vector2.Zero, 1f, SpriteEffects.None, 0.04f);
            spriteBatch.DrawString(debugFont, s, spriteListPos, Color.Red, 0f, Vector2.Zero, 1f, SpriteEffects.None, 0.04f);
            if(t != "")
            {
                Vector2 dimensions = debugFont.MeasureString(t);
                // The second column sits directly right of the first at the same Y, sized to its
                // own text.
                srcBGRect = new Rectangle((int)(spriteListPos.X + spriteListDim.X), (int)(spriteListPos.Y), (int)dimensions.X, (int)dimensions.Y);
                Vector2 pos = new Vector2(spriteListPos.X + spriteListDim.X, spriteListPos.Y);
                if (texture != null)
                {
                    spriteBatch.Draw(texture, srcBGRect, null, Color.White, 0f, Vector2.Zero, SpriteEffects.None, 0.05f);
                }
                spriteBatch.DrawString(debugFont, t, pos + new Vector2(1, 1), Color.Black, 0f, Vector2.Zero, 1f, SpriteEffects.None, 0.04f);
                spriteBatch.DrawString(debugFont, t, pos, Color.Red, 0f, Vector2.Zero, 1f, SpriteEffects.None, 0.04f);
            }
        }

        public virtual void Update(GameTime gameTime)
        {
            // Input is processed before sprites update, so the hover, click and drag flags set
            // this frame are already in place when each sprite's Update runs.
            processMouseInput();
            processKeyboardInput();
            foreach (Sprite s in elementList)
            {
                s.Update(gameTime);
            }
            // The status text is right-aligned with a 4 pixel margin: a viewport 800 wide and text
            // 200 wide put it at X 596.
            Vector2 v = debugFont.MeasureString(statusText);
            if (moveBar == true)
            {
                // Bottom placement: the bar starts 15 pixels above the bottom edge and both
                // strings sit one text height above it.
                editorButton.Position = new Vector2(0, gpu.Viewport.Height - 15);
                toolTipPos = new Vector2(4, gpu.Viewport.Height - v.Y);
                statusTextPos = new Vector2(gpu.Viewport.Width - v.X - 4, gpu.Viewport.Height - v.Y);
            }
            else
            {
                // Top placement uses fixed offsets, with the status still right-aligned from its
                // measured width.
                editorButton.Position = new Vector2(0, 0);
                toolTipPos = new Vector2(4, 1);
                statusTextPos = new Vector2(gpu.Viewport.Width - v.X - 4, 1);
            }
        }

        /// <summary>
        /// Updates all sprites of a specific layer
        /// </summary>
        /// <param name="gameTime"></param>
        /// <param name="tag">The tag of the layer to update</param>
        protected void UpdateLayer(GameTime gameTime, string tag)
        {
            // Unlike Update, reads no input and skips sprites with other tags, so only the given
            // layer advances.
            foreach (Sprite s in elementList)
            {
                if (s.Tag == tag)
                {
                    s.Update(gameTime);
                }
            }
        }

        protected virtual void processMouseInput()
        {
            // The snapshot shift must come before any edge test; debug handling runs only after
            // the new state is in place.
            previousMouseState = currentMouseState;
            currentMouseState = Mouse.GetState();
            if (debugMode)
            {
                processDebugModeMouseInput();
            }
        }

        /// <summary>
        /// Mouse in debugging mode: select and drag sprites, RMB shows the sprite list, LMB on it selects
        /// </summary>
        private void processDebugModeMouseInput()
        {
            // The list index is taken before assignMouseEvents so both use the same snapshot. If
            // the left button was released over the list, all Clicked flags are cleared and only
            // the listed sprite is marked, overriding whatever the hover test chose.
            int listIndex = spriteListClicked();
            // No tags are passed, so every sprite is a hover candidate; because debugMode is on,
            // hidden and transparent sprites count as well.
            assignMouseEvents(elementList);
            if (LeftClick() && listIndex != -1)
            {
                foreach (Sprite s in elementList)
                {
                    s.Clicked = false;
                }
                elementList[listIndex].Clicked = true;
            }
            if (RightClick())
            {
                // A right click both toggles the list and moves its anchor to the cursor, so
                // closing the list also moves the stored position.
                showSpriteList = !showSpriteList;
                spriteListPos = MousePosition;
            }
        }

        /// <summary>
        /// Returns the index of the item in the spriteList that was clicked on
        /// </summary>
        /// <returns></returns>
        private int spriteListClicked()
        {
            // All four edge tests are strict, so the list's border pixels count as outside;
            // nothing is reported while the list is hidden.
            int x = currentMouseState.X;
            int y = currentMouseState.Y;
            if (x > spriteListPos.X && x < spriteListPos.X
                + spriteListDim.X && y > spriteListPos.Y && y < spriteListPos.Y + spriteListDim.Y && showSpriteList == true)
            {
                float itemHeight = debugFont.LineSpacing;
                float cursorPosRelative = currentMouseState.Y - spriteListPos.Y; //Y position of the cursor relative to the spriteList
                // Finds the first row whose top lies below the cursor and returns the row before
                // it, i.e. floor(relative / LineSpacing). Example: LineSpacing 20 and the cursor
                // 45 pixels below the list top: row tops 0, 20 and 40 are not below 45, the top at
                // 60 is, so 2 is returned. Because the cursor is strictly below the list top, i =
                // 0 never matches, and if no row top lies below the cursor the last index is
                // returned.
                for (int i = 0; i < elementList.Count; i++)
                {
                    if (i * itemHeight > cursorPosRelative)
                    { 
                        return (i - 1);
                    }
                }
                return elementList.Count - 1;
            }
            return -1;
        }

        protected virtual void processKeyboardInput()
        {
            previousKeyboardState = currentKeyboardState;
            currentKeyboardState = Keyboard.GetState();
            // F12 goes through KeyPressed, so the toggle happens on release, and through the
            // DebugMode property, so sprites are notified and deselected.
            if (KeyPressed(Keys.F12))
            {
                DebugMode = !DebugMode;
            }
            if (debugMode)
            {
                processDebugModeKeyboardInput();
            }
        }

        /// <summary>
        /// Generates a unique name for the copied sprite by iterating through all sprites and
        /// looking for names with the same name even if it contains a numebr
        /// </summary>
        /// <param name="variableName">The name of the original sprite</param>
        /// <returns></returns>
        private string createUniqueName(string variableName)
        {
            int i; 
            int variableNumber;
            string variableBase = "";
            // Regex.Match returns only the first run of digits: "tree12b3" yields "12".
            string vartest = System.Text.RegularExpressions.Regex.Match(variableName, @"\d+").Value; //Get all digits contained in variableName
            // A digit run too long for int fails TryParse and is treated like a name without
            // digits.
            bool result = int.TryParse(vartest, out variableNumber); //Do we have digits in variableName?
            if (result == true) //Yep
            {
                // Replace removes every occurrence of that digit run, giving the base used in the
                // substring search below.
                variableBase = variableName.Replace(vartest, string.Empty); //Get everything that's not a number
                List<int> numbersList = new List<int>();
                foreach(Sprite s in elementList) //Look for sprites that contain the same stuff
                {
                    // Contains is a substring test, so with base "tree" a sprite named "bigtree5"
                    // also contributes 5; only the first digit run of each matching name is
                    // collected.
                    if (s.VariableName.Contains(variableBase))
                    {
                        string test;
                        test = System.Text.RegularExpressions.Regex.Match(s.VariableName, @"\d+").Value; //Get digits in variable name number
                        bool result2 = int.TryParse(test, out i);
                        if (result2 == true)
                        {
                            numbersList.Add(i);
                        }
                    }
                }
                if(numbersList.Count > 0)//Did we find anything?
                {
                    // Returns the base plus the smallest number from 2 to 149 not yet collected.
                    // Example: "tree3" with sprites "tree3" and "tree2" collects {3, 2}; 2 and 3
                    // are taken, so "tree4" is returned.
                    for(int j = 2; j < 150; j++)  //Then iterate through our numbers and find the first unused integer
                    {
                        if(!numbersList.Contains(j))
                        {
                            return variableBase + j;
                        }
                    }
                }
            }
            // Also reached when the name has digits but nothing was collected or every number from
            // 2 to 149 is in use; then the 2 is appended to the full name, so "tree3" would become
            // "tree32". A name without digits such as "rock" gives "rock2".
            return variableName + 2; //If we get here then the name had no digits in it so we just return it with a 2 at the end
        }

        /// <summary>
        /// (Just)code to process the keyboard input in debugging mode 
        /// </summary>
        private void processDebugModeKeyboardInput()
        {

            //F2 = Save all to XML
            if (previousKeyboardState.IsKeyUp(Keys.F2) && currentKeyboardState.IsKeyDown(Keys.F2))
            {
                // F2 acts on the press edge, while F3 and F4 act on release. The save covers every
                // sprite regardless of the tag filter.
                saveSpritesToXML(sceneName);
                statusText = "Status: Saved all sprites to XML";
            }

            //F3 = Add sprite at cursor position
            if (previousKeyboardState.IsKeyDown(Keys.F3) && currentKeyboardState.IsKeyUp(Keys.F3))
            {
                // The new sprite gets default settings, the next dynamicSpriteIndex name and the
                // cursor position. TagList is not rebuilt here.
                Sprite s = new Sprite(globalVariables);
                s.VariableName = "sprite" + dynamicSpriteIndex++;
                s.Position = new Vector2(currentMouseState.X, currentMouseState.Y);
                s.DebugMode = true;
                // Every other sprite is deselected and the new one is marked Clicked, so the new
                // sprite becomes the one being edited.
                foreach (Sprite t in elementList)
                {
                    t.Selected = false;
                }
                s.Clicked = true;
                elementList.Add(s);
                statusText = "Status: Added new sprite";
            }

            //F4 = Copy selected sprite
            if (previousKeyboardState.IsKeyDown(Keys.F4) && currentKeyboardState.IsKeyUp(Keys.F4))
            {
                // Only the first selected sprite in list order is copied, because of the break
                // below. The copy shares the original's image, font and animation references,
                // since they are assigned, not duplicated here.
                foreach (Sprite g in elementList)
                {
                    if (g.Selected == true)
                    {
                        Sprite s = new Sprite(globalVariables);
                        s.VariableName = createUniqueName(g.VariableName);
                        s.Tag = g.Tag;
                        s.Image = g.Image;
                        s.Mode = g.Mode;
                        s.Text = g.Text;
                        s.Visible = g.Visible;
                        s.Font = g.Font;
                        s.FontColor = g.FontColor;
                        s.Z = g.Z;
                        s.Scale = g.Scale;
                        s.EulerAngle = g.EulerAngle;
                        s.Animation = g.Animation;
                        s.AnimationMode = g.AnimationMode;
                        s.HoverImage = g.HoverImage;
                        s.HoverImageOffset = g.HoverImageOffset;
                        if(s.Image == null || s.Mode == Sprite.SpriteMode.TextBox) //Only get hitbox info if the sprite doesn't use an image's dimensions
                        {
                            s.HitBoxDimensions = new Vector2(g.HitBoxDimensions.X, g.HitBoxDimensions.Y);
                            s.HitBoxOffset = new Vector2(g.HitBoxOffset.X, g.HitBoxOffset.Y);
                            s.HitBox = new Rectangle(g.HitBox.X, g.HitBox.Y, g.HitBox.Width, g.HitBox.Height);
                        }
                        // The copy is offset by 20 pixels on both axes so it does not hide the
                        // original: an original at (100, 50) gives a copy at (120, 70).
                        s.Position = new Vector2(g.X + 20, g.Y + 20);
                        s.DebugMode = true;
                        // Changing elementList while the outer foreach is still enumerating it
                        // would throw InvalidOperationException on the next step; the break right
                        // after Add ends the loop before that can happen.
                        foreach (Sprite x in elementList)
                        {
                            x.Selected = false;
                        }
                        s.Clicked = true;
                        elementList.Add(s);
                        statusText = "Status: Copied sprite";
                        break;
                    }
                }
            }

            //F5 = Change bar position
            if (previousKeyboardState.IsKeyUp(Keys.F5) && currentKeyboardState.IsKeyDown(Keys.F5))
            {
                // Only the flag changes here; Update repositions the bar and texts on the next
                // frame.
                if (moveBar)
                {
                    moveBar = false;
                }
                else
                {
                    moveBar = true;
                }
                statusText = "Status: Relocated bar";
            }

            //F6 = Generate Binds via SHIFT, copy-paste to file via F6
            if (previousKeyboardState.IsKeyUp(Keys.F6) && currentKeyboardState.IsKeyDown(Keys.F6))
            {
                // F6 writes generated C# setup code to absLog.txt on the user's desktop. An
                // existing file is truncated by opening it with FileMode.Create and then reopened
                // for appending, so each press replaces the previous output.
                string FILE_NAME = "absLog.txt";
                string path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Desktop), FILE_NAME);
                StreamWriter streamWriter;
                if (!File.Exists(path))
                {
                    streamWriter = new StreamWriter(path);
                }
                else
                {
                    FileStream fileStream = File.Open(path, FileMode.Create);
                    fileStream.Close();
                    streamWriter = File.AppendText(path);
                }
                // Without Shift, field declarations and bind lines are written first for the
                // sprites of the current tag, or for all sprites when tagIndex is 0, each section
                // followed by a blank line.
                if (currentKeyboardState.IsKeyUp(Keys.LeftShift) && currentKeyboardState.IsKeyUp(Keys.RightShift)) //Generate Declaration and new Keyword, SHIFT overrides this
                {
                    //Declarations
                    foreach (Sprite s in elementList)
                    {
                        if (tagIndex == 0 || (tagIndex != 0 && s.Tag == TagList[tagIndex])) //Generate only binds for sprites with the currently visible tag
                        {
                            string declaration = string.Format("private Sprite {0};", s.VariableName);
                            streamWriter.WriteLine(declaration);
                        }
                    }
                    streamWriter.WriteLine();

                    //Binds
                    foreach (Sprite s in elementList) //Bind assignments generated here
                    {
                        if (tagIndex == 0 || (tagIndex != 0 && s.Tag == TagList[tagIndex])) //Generate only binds for sprites with the currently visible tag
                        {
                            // For a sprite named door the line reads: if(s.VariableName ==
                            // "door")this.door = s; which links a loaded sprite to a field of that
                            // name.
                            string line = string.Format("if(s.VariableName == \"{0}\")this.{0} = s;", s.VariableName);
                            streamWriter.WriteLine(line);
                        }
                    }
                    streamWriter.WriteLine();
                }

                //Instantiation and configuration in globalVariables-List
                foreach (Sprite s in elementList)
                {
                    string line = "";
                    // With Shift held, setup code is emitted only for selected sprites, ignoring
                    // the tag; without Shift, for every sprite of the current tag. Both branches
                    // emit the same statements.
                    if (currentKeyboardState.IsKeyDown(Keys.LeftShift) || currentKeyboardState.IsKeyDown(Keys.RightShift))
                    {
                        //Generate only the binds for selected sprites
                        if (s.Selected == true)
                        {
                            //Instantiation
                            line += string.Format("{1} = new Sprite(globalVariables); {0}", Environment.NewLine, s.VariableName);

                            //Basic configuration of the sprite
                            if (s.Mode != Sprite.SpriteMode.Image) //Image is default
                            {
                                // Image is the default mode, so a Mode line is written only for
                                // other modes.
                                line += string.Format("{1}.Mode = Sprite.SpriteMode.{2}; {0}", Environment.NewLine, s.VariableName, s.Mode.ToString());
                            }
                            if (s.Mode == Sprite.SpriteMode.TextBox) //Text specific stuff
                            {
                                // TextBox sprites also get alignment, the font by library name and
                                // an RGB color; the alpha channel is not written.
                                line += string.Format("{1}.TextAlign = Sprite.Align.{2}; {0}", Environment.NewLine, s.VariableName, s.TextAlign.ToString());
                                line += string.Format("{1}.Font = globalVariables.Fonts[\"{2}\"]; {0}", Environment.NewLine, s.VariableName, globalVariables.Fonts.GetName(s.Font));
                                line += string.Format("{1}.FontColor = new Color({2}, {3}, {4}); {0}", Environment.NewLine, s.VariableName, s.FontColor.R, s.FontColor.G, s.FontColor.B);
                            }
                            // Sprites with an image refer to it by TextureName; sprites without
                            // one get their hit box size written instead so their size is kept.
                            if (s.Image != null) //Set as Textbox means no texture, use textbox size instead then
                            {
                                line += string.Format("{1}.Image = globalVariables.TexLib[\"{2}\"]; {0}", Environment.NewLine, s.VariableName, s.TextureName);
                            }
                            else
                            {
                                line += string.Format("{1}.HitBoxDimensions = new Vector2({2}, {3}); {0}", Environment.NewLine, s.VariableName, s.HitBoxDimensions.X, s.HitBoxDimensions.Y);
                            }
                            if (s.HoverImage != null) //HoverImage is optional
                            {
                                line += string.Format("{1}.HoverImage = globalVariables.TexLib[\"{2}\"]; {0}", Environment.NewLine, s.VariableName, s.HoverTextureName);
                                line += string.Format("{1}.HoverImageOffset = new Vector2({2}, {3}); {0}", Environment.NewLine, s.VariableName, s.HoverImageOffset.X, s.HoverImageOffset.Y);
                            }
                            line += string.Format("{1}.Position = new Vector2({2}, {3}); {0}", Environment.NewLine, s.VariableName, s.Position.X, s.Position.Y);
                            // ToString uses the current culture; replacing ',' with '.' keeps the
                            // emitted float literal valid C# where the decimal separator is a
                            // comma, e.g. "0,3" becomes 0.3f.
                            string sZ = s.Z.ToString();
                            sZ = sZ.Replace(',', '.');
                            line += string.Format("{1}.Z = {2}f; {0}", Environment.NewLine, s.VariableName, sZ);                        }
                    }
                    else
                    {
                        //Generate only binds of sprites from the currently visible layer
                        if (tagIndex == 0 || (tagIndex != 0 && s.Tag == TagList[tagIndex]))
                        {
                            //Instantiation
                            line += string.Format("{1} = new Sprite(globalVariables); {0}", Environment.NewLine, s.VariableName);

                            //Basic configuration of the sprite
                            if (s.Mode != Sprite.SpriteMode.Image) //Image is default
                            {
                                line += string.Format("{1}.Mode = Sprite.SpriteMode.{2}; {0}", Environment.NewLine, s.VariableName, s.Mode.ToString());
                            }
                            if (s.Mode == Sprite.SpriteMode.TextBox) //Text specific stuff
                            {
                                line += string.Format("{1}.TextAlign = Sprite.Align.{2}; {0}", Environment.NewLine, s.VariableName, s.TextAlign.ToString());
                                line += string.Format("{1}.Font = globalVariables.Fonts[\"{2}\"]; {0}", Environment.NewLine, s.VariableName, globalVariables.Fonts.GetName(s.Font));
                                line += string.Format("{1}.FontColor = new Color({2}, {3}, {4}); {0}", Environment.NewLine, s.VariableName, s.FontColor.R, s.FontColor.G, s.FontColor.B);
                            }
                            if (s.Image != null) //Set as Textbox means no texture, use textbox size instead then
                            {
                                line += string.Format("{1}.Image = globalVariables.TexLib[\"{2}\"]; {0}", Environment.NewLine, s.VariableName, s.TextureName);
                            }
                            else
                            {
                                line += string.Format("{1}.HitBoxDimensions = new Vector2({2}, {3}); {0}", Environment.NewLine, s.VariableName, s.HitBoxDimensions.X, s.HitBoxDimensions.Y);
                            }
                            if (s.HoverImage != null) //HoverImage is optional
                            {
                                line += string.Format("{1}.HoverImage = globalVariables.TexLib[\"{2}\"]; {0}", Environment.NewLine, s.VariableName, s.HoverTextureName);
                                line += string.Format("{1}.HoverImageOffset = new Vector2({2}, {3}); {0}", Environment.NewLine, s.VariableName, s.HoverImageOffset.X, s.HoverImageOffset.Y);
                            }
                            line += string.Format("{1}.Position = new Vector2({2}, {3}); {0}", Environment.NewLine, s.VariableName, s.Position.X, s.Position.Y);                        
                            // Same culture handling of Z as in the Shift branch.
                            string sZ = s.Z.ToString();
                            sZ = sZ.Replace(',', '.');
                            line += string.Format("{1}.Z = {2}f; {0}", Environment.NewLine, s.VariableName, sZ);
                        }
                    }
                    // Sprites rejected by both filters leave line empty and produce no output.
                    if (line != "")
                    {
                        streamWriter.WriteLine(line);
                    }
                }

                //Add sprites to element list to list them before draw
                foreach (Sprite s in elementList)
                {
                    // The elementList.Add lines are filtered by tag only; Shift and selection do
                    // not affect this section.
                    if (tagIndex == 0 || (tagIndex != 0 && s.Tag == TagList[tagIndex]))
                    {
                        string varAdd = string.Format("elementList.Add({1});", Environment.NewLine, s.VariableName);
                        streamWriter.WriteLine(varAdd);
                    }
                }
                // Closing flushes the buffered text to the file.
                streamWriter.Close();
                statusText = "Status: Generated Binds";
            }

            //F7 = Switch through sprite tags
            if (previousKeyboardState.IsKeyUp(Keys.F7) && currentKeyboardState.IsKeyDown(Keys.F7))
            {
                // Wraps around: with TagList ["All", "bg", "ui"] successive presses give index 1,
                // 2, 0. The index drives drawing, hover candidates and the F6 filter all at once.
                if (tagIndex < TagList.Count - 1)
                {
                    tagIndex++;
                }
                else
                {
                    tagIndex = 0;
                }
                statusText = "Status: Changed visible Tag to '" + TagList[tagIndex] + "'";
            }

            //Delete = Delete selected sprite
            if (previousKeyboardState.IsKeyDown(Keys.Delete) && currentKeyboardState.IsKeyUp(Keys.Delete))
            {
                // When several sprites are selected, the loop keeps the last one in list order,
                // and only that sprite is removed from the list; Dispose is not called on it here.
                Sprite s = null;
                foreach (Sprite g in elementList)
                {
                    if (g.Selected == true)
                    {
                        s = g;
                    }
                }
                if (s != null)
                {
                    elementList.Remove(s);
                }
                statusText = "Status: Deleted sprite";
            }

            //CTRL + H = Hide Current Tag Layer
            if (previousKeyboardState.IsKeyUp(Keys.H) && currentKeyboardState.IsKeyDown(Keys.H) && 
                currentKeyboardState.IsKeyDown(Keys.LeftControl) && tagIndex != 0)
            {
                // Ctrl+H needs a specific tag selected (tagIndex not 0), and only the left Ctrl
                // key is checked. The first sprite in list order that carries the tag decides the
                // action: if it is visible the whole layer is hidden, otherwise the whole layer is
                // shown, so a layer with mixed visibility becomes uniform.
                string selectedTag = "";
                bool hide = true;
                foreach (Sprite s in elementList) //Execute the first tag that was found
                {
                    if (s.Tag == TagList[tagIndex])
                    {
                        selectedTag = s.Tag;
                        if (s.Visible == true) //If the first (selected) element is visible, hide the whole layer
                        {
                            break;
                        }
                        else
                        {
                            hide = false; //The first(selected) element is not visible, so we show the whole layer
                            break;
                        }
                    }
                }
                // selectedTag stays empty when no sprite carries the current tag, for example
                // after the last sprite of that tag was deleted, and then nothing changes.
                if(selectedTag != "") //If nothing selected then do nothing at all no need to make this complicated
                {
                    foreach(Sprite s in elementList)
                    {
                        if(hide == true)
                        {
                            if (s.Tag == selectedTag)
                            {
                                s.Visible = false;
                            }
                        }
                        else
                        {
                            if (s.Tag == selectedTag)
                            {
                                s.Visible = true;
                            }
                        }
                    }
                }
            }

        }

        /// <summary>
        /// Returns text input from a keyboard and Shift/Shift-Lock with quotation marks "."
        /// Only usable in debug mode
        /// </summary>
        /// <param name="input">The inputted string</param>
        /// <returns></returns>
        protected string GetTextInput(string input)
        {
            // Only keys that went down this frame count, so a held key adds its character once;
            // several new keys in one frame are appended in the order GetPressedKeys returns them.
            Keys[] pressedKeys = currentKeyboardState.GetPressedKeys();  // get all currently pressed keys  
            foreach (Keys k in pressedKeys)
            {
                if (previousKeyboardState.IsKeyUp(k)) // only keys that were not down before
                {
                    switch (k)
                    {
                        case Keys.A:
                        case Keys.B:
                        case Keys.C:
                        case Keys.D:
                        case Keys.E:
                        case Keys.F:
                        case Keys.G:
                        case Keys.H:
                        case Keys.I:
                        case Keys.J:
                        case Keys.K:
                        case Keys.L:
                        case Keys.M:
                        case Keys.N:
                        case Keys.O:
                        case Keys.P:
                        case Keys.Q:
                        case Keys.R:
                        case Keys.S:
                        case Keys.T:
                        case Keys.U:
                        case Keys.V:
                        case Keys.W:
                        case Keys.X:
                        case Keys.Y:
                        case Keys.Z:
                            // Keys.A to Keys.Z have names that are their letters, so ToString
                            // gives the letter, and Shift picks upper or lower case.
                            if (currentKeyboardState.IsKeyDown(Keys.LeftShift) || currentKeyboardState.IsKeyDown(Keys.RightShift)) //Uppercase
                            {
                                input += k.ToString().ToUpper();
                            }
                            else
                            {
                                input += k.ToString().ToLower();
                            }
                            break;
                        case Keys.Space:
                            input += " ";
                            break;
                        case Keys.Back: //Backspace
                            // Shift with Backspace clears everything; plain Backspace on an empty
                            // string changes nothing instead of throwing.
                            if (currentKeyboardState.IsKeyDown(Keys.LeftShift) || currentKeyboardState.IsKeyDown(Keys.RightShift)) //Clear text completely
                            {
                                input = "";
                            }
                            else
                            {
                                if (input.Length > 0) //Normal backspace for deleting one character
                                {
                                    input = input.Remove(input.Length - 1, 1);
                                }
                            }
                            break;
                        // The Shift mappings are fixed in this switch: Shift with D0 gives '=',
                        // with D1 '!', while D2 to D7 ignore Shift. Keys not listed here are
                        // ignored.
                        case Keys.OemMinus:
                            if (currentKeyboardState.IsKeyDown(Keys.LeftShift) || currentKeyboardState.IsKeyDown(Keys.RightShift))
                            {
                                input += "_";
                            }
                            else
                            {
                                input += "-";
                            }
                            break;
                        case Keys.OemPlus:
                            if (currentKeyboardState.IsKeyDown(Keys.LeftShift) || currentKeyboardState.IsKeyDown(Keys.RightShift))
                            {
                                input += "?";
                            }
                            else
                            {
                                input += "+";
                            }
                            break;
                        case Keys.OemQuestion:
                            if (currentKeyboardState.IsKeyDown(Keys.LeftShift) || currentKeyboardState.IsKeyDown(Keys.RightShift))
                            {
                                input += "*";
                            }
                            else
                            {
                                input += "'";
                            }
                            break;
                        case Keys.OemPeriod:
                            if (currentKeyboardState.IsKeyDown(Keys.LeftShift) || currentKeyboardState.IsKeyDown(Keys.RightShift))
                            {
                                input += ":";
                            }
                            else
                            {
                                input += ".";
                            }
                            break;
                        case Keys.OemComma:
                            if (currentKeyboardState.IsKeyDown(Keys.LeftShift) || currentKeyboardState.IsKeyDown(Keys.RightShift))
                            {
                                input += ";";
                            }
                            else
                            {
                                input += ",";
                            }
                            break;
                        case Keys.D0:
                            if (currentKeyboardState.IsKeyDown(Keys.LeftShift) || currentKeyboardState.IsKeyDown(Keys.RightShift))
                            {
                                input += "=";
                            }
                            else
                            {
                                input += "0";
                            }
                            break;
                        case Keys.D1:
                            if (currentKeyboardState.IsKeyDown(Keys.LeftShift) || currentKeyboardState.IsKeyDown(Keys.RightShift))
                            {
                                input += "!";
                            }
                            else
                            {
                                input += "1";
                            }
                            break;
                        case Keys.D2:
                            input += "2";
                            break;
                        case Keys.D3:
                            input += "3";
                            break;
                        case Keys.D4:
                            input += "4";
                            break;
                        case Keys.D5:
                            input += "5";
                            break;
                        case Keys.D6:
                            input += "6";
                            break;
                        case Keys.D7:
                            input += "7";
                            break;
                        case Keys.D8:
                            if (currentKeyboardState.IsKeyDown(Keys.LeftShift) || currentKeyboardState.IsKeyDown(Keys.RightShift))
                            {
                                input += "(";
                            }
                            else
                            {
                                input += "8";
                            }
                            break;
                        case Keys.D9:
                            if (currentKeyboardState.IsKeyDown(Keys.LeftShift) || currentKeyboardState.IsKeyDown(Keys.RightShift))
                            {
                                input += ")";
                            }
                            else
                            {
                                input += "9";
                            }
                            break;
                        case Keys.OemBackslash:
                            // Right Alt takes precedence over Shift for this key.
                            if (currentKeyboardState.IsKeyDown(Keys.RightAlt))
                            {
                                input += "|";
                            }
                            else
                            {
                                if (currentKeyboardState.IsKeyDown(Keys.LeftShift) || currentKeyboardState.IsKeyDown(Keys.RightShift))
                                {
                                    input += ">";
                                }
                                else
                                {
                                    input += "<";
                                }
                            }
                            break;
                    }
                }
            }
            return input;
        }

        /// <summary>
        /// Returns text input from a keyboard and Shift/Shift-Lock with quotation marks "."
        /// Only usable in debug mode
        /// </summary>
        /// <param name="input">The inputted string</param>
        /// <param name="maxLength">The max length of the input</param>
        /// <returns></returns>
        protected string GetTextInput(string input, int maxLength)
        {
            // Same key mapping as the one-argument overload; only the length cap at the end
            // differs.
            Keys[] pressedKeys = currentKeyboardState.GetPressedKeys();  // get all currently pressed keys  
            foreach (Keys k in pressedKeys)
            {
                if (previousKeyboardState.IsKeyUp(k)) // only keys that were not down before
                {
                    switch (k)
                    {
                        case Keys.A:
                        case Keys.B:
                        case Keys.C:
                        case Keys.D:
                        case Keys.E:
                        case Keys.F:
                        case Keys.G:
                        case Keys.H:
                        case Keys.I:
                        case Keys.J:
                        case Keys.K:
                        case Keys.L:
                        case Keys.M:
                        case Keys.N:
                        case Keys.O:
                        case Keys.P:
                        case Keys.Q:
                        case Keys.R:
                        case Keys.S:
                        case Keys.T:
                        case Keys.U:
                        case Keys.V:
                        case Keys.W:
                        case Keys.X:
                        case Keys.Y:
                        case Keys.Z:
                            if (currentKeyboardState.IsKeyDown(Keys.LeftShift) || currentKeyboardState.IsKeyDown(Keys.RightShift)) //Uppercase
                            {
                                input += k.ToString().ToUpper();
                            }
                            else
                            {
                                input += k.ToString().ToLower();
                            }
                            break;
                        case Keys.Back: //Backspace
                            if (currentKeyboardState.IsKeyDown(Keys.LeftShift) || currentKeyboardState.IsKeyDown(Keys.RightShift)) //Clear text completely
                            {
                                input = "";
                            }
                            else
                            {
                                if (input.Length > 0) //Normal backspace for deleting one character
                                {
                                    input = input.Remove(input.Length - 1, 1);
                                }
                            }
                            break;
                        case Keys.Space:
                            input += " ";
                            break;
                        case Keys.OemMinus:
                            if (currentKeyboardState.IsKeyDown(Keys.LeftShift) || currentKeyboardState.IsKeyDown(Keys.RightShift))
                            {
                                input += "_";
                            }
                            else
                            {
                                input += "-";
                            }
                            break;
                        case Keys.OemPlus:
                            if (currentKeyboardState.IsKeyDown(Keys.LeftShift) || currentKeyboardState.IsKeyDown(Keys.RightShift))
                            {
                                input += "?";
                            }
                            else
                            {
                                input += "+";
                            }
                            break;
                        case Keys.OemQuestion:
                            if (currentKeyboardState.IsKeyDown(Keys.LeftShift) || currentKeyboardState.IsKeyDown(Keys.RightShift))
                            {
                                input += "*";
                            }
                            else
                            {
                                input += "'";
                            }
                            break;
                        case Keys.OemPeriod:
                            if (currentKeyboardState.IsKeyDown(Keys.LeftShift) || currentKeyboardState.IsKeyDown(Keys.RightShift))
                            {
                                input += ":";
                            }
                            else
                            {
                                input += ".";
                            }
                            break;
                        case Keys.OemComma:
                            if (currentKeyboardState.IsKeyDown(Keys.LeftShift) || currentKeyboardState.IsKeyDown(Keys.RightShift))
                            {
                                input += ";";
                            }
                            else
                            {
                                input += ",";
                            }
                            break;
                        case Keys.D0:
                            if (currentKeyboardState.IsKeyDown(Keys.LeftShift) || currentKeyboardState.IsKeyDown(Keys.RightShift))
                            {
                                input += "=";
                            }
                            else
                            {
                                input += "0";
                            }
                            break;
                        case Keys.D1:
                            if (currentKeyboardState.IsKeyDown(Keys.LeftShift) || currentKeyboardState.IsKeyDown(Keys.RightShift))
                            {
                                input += "!";
                            }
                            else
                            {
                                input += "1";
                            }
                            break;
                        case Keys.D2:
                            input += "2";
                            break;
                        case Keys.D3:
                            input += "3";
                            break;
                        case Keys.D4:
                            input += "4";
                            break;
                        case Keys.D5:
                            input += "5";
                            break;
                        case Keys.D6:
                            input += "6";
                            break;
                        case Keys.D7:
                            input += "7";
                            break;
                        case Keys.D8:
                            if (currentKeyboardState.IsKeyDown(Keys.LeftShift) || currentKeyboardState.IsKeyDown(Keys.RightShift))
                            {
                                input += "(";
                            }
                            else
                            {
                                input += "8";
                            }
                            break;
                        case Keys.D9:
                            if (currentKeyboardState.IsKeyDown(Keys.LeftShift) || currentKeyboardState.IsKeyDown(Keys.RightShift))
                            {
                                input += ")";
                            }
                            else
                            {
                                input += "9";
                            }
                            break;
                        case Keys.OemBackslash:
                            if (currentKeyboardState.IsKeyDown(Keys.RightAlt))
                            {
                                input += "|";
                            }
                            else
                            {
                                if (currentKeyboardState.IsKeyDown(Keys.LeftShift) || currentKeyboardState.IsKeyDown(Keys.RightShift))
                                {
                                    input += ">";
                                }
                                else
                                {
                                    input += "<";
                                }
                            }
                            break;
                    }
                }
            }
            // Truncation happens after all keys are applied, keeping the first maxLength
            // characters: with maxLength 5, "abcde" plus a typed f becomes "abcdef" and is cut
            // back to "abcde". A negative maxLength makes Substring throw
            // ArgumentOutOfRangeException.
            if (input.Length > maxLength)
            {
                return input.Substring(0, maxLength);
            }
            return input;
        }

        /// <summary>
        /// Loads a texture from the package file or retrieves it from TextureLibrary
        /// </summary>
        /// <param name="assetName"></param>
        /// <returns></returns>
        protected Texture2D LoadTexture(string assetName)
        {
            // The library is checked first, so a cached texture is returned without loading; on a
            // miss the texture is loaded from ResMan and added. When neither knows the name, null
            // is returned and callers such as loadSpritesFromXML assign it as is.
            if (globalVariables.TexLib.Contains(assetName))
            {
                return globalVariables.TexLib.GetTexture(assetName);
            }
            else if (globalVariables.ResMan.Exists(assetName))
            {
                globalVariables.TexLib.Add(assetName, globalVariables.ResMan.LoadTexture(assetName));
                return globalVariables.TexLib.GetTexture(assetName);
            }
            return null;
        }

        /// <summary>
        /// Loads a texture from an animation file or retrieves it from TextureLibrary
        /// </summary>
        /// <param name="assetName"></param>
        /// <returns></returns>
        protected List<Texture2D> LoadAnimation(string assetName)
        {
            // Same pattern as LoadTexture, but against the library's separate animation store via
            // ContainsAnimation.
            if (globalVariables.TexLib.ContainsAnimation(assetName))
            {
                return globalVariables.TexLib.GetAnimation(assetName);
            }
            else if (globalVariables.ResMan.Exists(assetName))
            {
                globalVariables.TexLib.Add(assetName, globalVariables.ResMan.LoadAnimation(assetName));
                return globalVariables.TexLib.GetAnimation(assetName);
            }
            return null;
        }

        /// <summary>
        /// Loads the sprites for the scene from the xml file
        /// </summary>
        protected void loadSpritesFromXML(string sceneName)
        {
            // Each inner list holds one sprite's attributes as "Key=Value" strings from the
            // scene's Sprites element.
            List<List<string>> result = globalVariables.getChildElementAttributesFromXPath(string.Format("/XnaContent/{0}/Sprites", sceneName));
            foreach (List<string> list in result) //Iterate through list of sprites
            {
                Sprite s = new Sprite(globalVariables);
                foreach (string st in list) //Iterate through attributes of sprite
                {
                    // Only keyVal[1] is used, so a value containing '=' is cut at that character.
                    // Keys that match no case are ignored.
                    string[] keyVal = st.Split('='); 
                    switch (keyVal[0])
                    {
                        case "VariableName":
                            s.VariableName = keyVal[1];
                            break;
                        case "Tag":
                            s.Tag = keyVal[1];
                            break;
                        case "X":
                            // X and Y are parsed as integers, matching saveSpritesToXML, which
                            // writes them truncated; malformed text makes int.Parse throw and
                            // aborts the whole load.
                            s.X = int.Parse(keyVal[1]);
                            break;
                        case "Y":
                            s.Y = int.Parse(keyVal[1]);
                            break;
                        case "Z":
                            // Floats use commaCultureInfo, the same culture the save path formats
                            // them with, so saved files read back the same on machines with
                            // different culture settings.
                            s.Z = float.Parse(keyVal[1], globalVariables.commaCultureInfo);
                            break;
                        case "TextureName":
                            // An unknown texture name yields a null image rather than an error.
                            s.Image = LoadTexture(keyVal[1]);
                            break;
                        case "HoverTextureName":
                            s.HoverImage = LoadTexture(keyVal[1]);
                            break;
                        case "HoverImageOffsetX":
                            s.HoverImageOffset = new Vector2(float.Parse(keyVal[1], globalVariables.commaCultureInfo), s.HoverImageOffset.Y);
                            break;
                        case "HoverImageOffsetY":
                            s.HoverImageOffset = new Vector2(s.HoverImageOffset.X, float.Parse(keyVal[1], globalVariables.commaCultureInfo));
                            break;
                        case "AnimationName":
                            s.Animation = LoadAnimation(keyVal[1]);
                            break;
                        case "Selectable":
                            // Only the exact text "False" changes the value; anything else keeps
                            // the Sprite default.
                            if(keyVal[1] == "False")
                            {
                                s.Selectable = false;
                            }
                            break;
                        case "Visible":
                            if (keyVal[1] == "False")
                            {
                                s.Visible = false;
                            }
                            break;
                        case "AnimationDuration":
                            s.AnimationDuration = TimeSpan.Parse(keyVal[1]);
                            break;
                        case "AnimationMode":
                            s.AnimationMode = (Sprite.AnimationModes)Enum.Parse(typeof(Sprite.AnimationModes), keyVal[1]);
                            break;
                        case "Animating":
                            // Any value other than the exact text "True" turns animation off.
                            if (keyVal[1] == "True")
                            {
                                s.Animating = true;
                            }
                            else
                            {
                                s.Animating = false;
                            }
                            break;
                        case "CrossFadeFrames":
                            s.CrossFadeAnimationFrames = bool.Parse(keyVal[1]);
                            break;
                        case "SpriteMode":
                            s.Mode = (Sprite.SpriteMode)Enum.Parse(typeof(Sprite.SpriteMode), keyVal[1]);
                            break;
                        case "Text":
                            s.Text = keyVal[1];
                            break;
                        case "TextAlign":
                            s.TextAlign = (Sprite.Align)Enum.Parse(typeof(Sprite.Align), keyVal[1]);
                            break;
                        case "FontName":
                            s.Font = globalVariables.Fonts[keyVal[1]];
                            break;
                        case "FontColorR":
                            // Each channel rebuilds the color from the two channels already set,
                            // so the three entries may appear in any order.
                            s.FontColor = new Color(byte.Parse(keyVal[1]), s.FontColor.G, s.FontColor.B);
                            break;
                        case "FontColorG":
                            s.FontColor = new Color(s.FontColor.R, byte.Parse(keyVal[1]), s.FontColor.B);
                            break;
                        case "FontColorB":
                            s.FontColor = new Color(s.FontColor.R, s.FontColor.G, byte.Parse(keyVal[1]));
                            break;
                        case "W":
                            s.HitBoxDimensions = new Vector2(float.Parse(keyVal[1], globalVariables.commaCultureInfo), s.HitBoxDimensions.Y);
                            break;
                        case "H":
                            s.HitBoxDimensions = new Vector2(s.HitBoxDimensions.X, float.Parse(keyVal[1], globalVariables.commaCultureInfo));
                            break;
                        case "Scale":
                            s.Scale = float.Parse(keyVal[1], globalVariables.commaCultureInfo);
                            break;
                        case "EulerAngle":
                            s.EulerAngle = float.Parse(keyVal[1], globalVariables.commaCultureInfo);
                            break;
                    }
                }
                // A sprite is added even if none of its attributes matched a case.
                elementList.Add(s);
            }
        }

        /// <summary>
        /// Saves all the sprites of the scene to xml
        /// </summary>
        /// <param name="sceneName">The name of the scene</param>
        protected void saveSpritesToXML(string sceneName)
        {
            // The scene element and its Sprites child are ensured, then the old children are
            // cleared, so a save replaces the scene's sprites instead of appending to them.
            globalVariables.AddXMLElement(sceneName); 
            globalVariables.AddChildElementToXPath(String.Format("/XnaContent/{0}", sceneName), "Sprites");
            globalVariables.ClearXMLChildNodes("Sprites", sceneName);
            for (int i = 0; i < elementList.Count; i++)
            {
                // Elements are named by list position (Sprite0, Sprite1, ...); the loader reads
                // only the attributes, not these names.
                string elementName = string.Format("Sprite{0}", i);
                List<string> attribs = new List<string>();

                string varN = string.Format("VariableName={0}", elementList[i].VariableName);
                attribs.Add(varN);
                string tagN = string.Format("Tag={0}", elementList[i].Tag);
                attribs.Add(tagN);
                // Positions are saved as truncated integers: 12.7 becomes 12, so fractional
                // positions do not survive a save and load.
                string x = string.Format("X={0}", (int)elementList[i].Position.X);
                attribs.Add(x);
                string y = string.Format("Y={0}", (int)elementList[i].Position.Y);
                attribs.Add(y);
                // Floating values are formatted with commaCultureInfo so that loadSpritesFromXML
                // can parse them with the same culture.
                string z = string.Format(globalVariables.commaCultureInfo, "Z={0}", elementList[i].Z);
                attribs.Add(z);
                string textureName = string.Format("TextureName={0}", elementList[i].TextureName);
                // A texture name is written only for non-animated sprites with a non-empty name;
                // animated sprites are saved by AnimationName below.
                if (elementList[i].TextureName != null && elementList[i].TextureName != "" && !elementList[i].IsAnimation)
                {
                    attribs.Add(textureName);
                }
                string hoverTextureName = string.Format("HoverTextureName={0}", elementList[i].HoverTextureName);
                if (elementList[i].HoverTextureName != null && elementList[i].HoverTextureName != "")
                {
                    attribs.Add(hoverTextureName);
                }
                string hoverOffsetX = string.Format(globalVariables.commaCultureInfo, "HoverImageOffsetX={0}", elementList[i].HoverImageOffset.X);
                attribs.Add(hoverOffsetX);
                string hoverOffsetY = string.Format(globalVariables.commaCultureInfo, "HoverImageOffsetY={0}", elementList[i].HoverImageOffset.Y);
                attribs.Add(hoverOffsetY);
                string selectable = string.Format("Selectable={0}", elementList[i].Selectable.ToString());
                attribs.Add(selectable);
                string visible = string.Format("Visible={0}", elementList[i].Visible.ToString());
                attribs.Add(visible);
                string mode = string.Format("SpriteMode={0}", elementList[i].Mode.ToString());
                attribs.Add(mode);
                // Text settings are saved for TextBox and Image modes only.
                if (elementList[i].Mode == Sprite.SpriteMode.TextBox || elementList[i].Mode == Sprite.SpriteMode.Image) //We only save text stuff if mode uses it
                {
                    string text = string.Format("Text={0}", elementList[i].Text);
                    attribs.Add(text);
                    string textAlign = string.Format("TextAlign={0}", elementList[i].TextAlign.ToString());
                    attribs.Add(textAlign);
                    string fontName = string.Format("FontName={0}", elementList[i].FontName);
                    attribs.Add(fontName);
                    string cR = string.Format("FontColorR={0}", elementList[i].FontColor.R);
                    string cG = string.Format("FontColorG={0}", elementList[i].FontColor.G);
                    string cB = string.Format("FontColorB={0}", elementList[i].FontColor.B);
                    attribs.Add(cR);
                    attribs.Add(cG);
                    attribs.Add(cB);
                }
                string w = string.Format(globalVariables.commaCultureInfo, "W={0}", elementList[i].HitBoxDimensions.X);
                attribs.Add(w);
                string h = string.Format(globalVariables.commaCultureInfo, "H={0}", elementList[i].HitBoxDimensions.Y);
                attribs.Add(h);
                string scale = string.Format(globalVariables.commaCultureInfo, "Scale={0}", elementList[i].Scale);
                attribs.Add(scale);
                string angle = string.Format(globalVariables.commaCultureInfo, "EulerAngle={0}", elementList[i].EulerAngle);
                attribs.Add(angle);
                // Animation fields are written only for animated sprites; ToString on the booleans
                // gives "True" or "False", the forms the loader compares against.
                if (elementList[i].IsAnimation)
                {
                    string animationName = string.Format("AnimationName={0}", elementList[i].AnimationName);
                    string animationDuration = string.Format("AnimationDuration={0}", elementList[i].AnimationDuration.ToString());
                    string animationMode = string.Format("AnimationMode={0}", elementList[i].AnimationMode.ToString());
                    string animating = string.Format("Animating={0}", elementList[i].Animating.ToString());
                    string fading = string.Format("CrossFadeFrames={0}", elementList[i].CrossFadeAnimationFrames.ToString());
                    attribs.Add(animationName);
                    attribs.Add(animationDuration);
                    attribs.Add(animationMode);
                    attribs.Add(animating);
                    attribs.Add(fading);
                }
                globalVariables.AddChildElementToXPath(string.Format("/XnaContent/{0}/Sprites", sceneName), elementName, attribs.ToArray());
            }
            // Everything above changes the document in memory only; nothing reaches disk until
            // SaveXML.
            globalVariables.SaveXML(); //Save the file after modifying it in memory
        }

        /// <summary>
        /// Checks if any item in a List is selected
        /// </summary>
        /// <param name="list"></param>
        /// <returns></returns>
        protected bool isAnyItemSelected(List<Sprite> list)
        {
            // An empty list gives false; the loop scans every item even after finding a selected
            // one.
            bool selected = false;
            foreach (Sprite s in list)
            {
                if (s.Selected)
                {
                    selected = true;
                }
            }
            return selected;
        }

        /// <summary>
        /// Takes a list of Sprites and assigns mouse events
        /// </summary>
        /// <param name="elements"></param>
        public void assignLeftClick(List<Sprite> elements)
        {
            // Hover candidates are sprites under the cursor, limited to the current tag when
            // tagIndex is not 0; visibility and alpha are not checked. Every sprite's Hovering is
            // cleared in the same pass, so at most one sprite ends up hovering.
            List<int> indexHoveredItems = new List<int>();
            for (int i = 0; i < elements.Count; i++) //Go through whole list
            {
                if (elements[i].IsMouseHovering())
                {
                    if (tagIndex == 0)
                    {
                        indexHoveredItems.Add(i); //Save index of item that was hovered
                    }
                    else
                    {
                        if (elements[i].Tag == TagList[tagIndex])
                        {
                            indexHoveredItems.Add(i); //Save index of item that was hovered
                        }
                    }
                }
                elements[i].Hovering = false;
            }
            if (indexHoveredItems.Count == 1) //Less expensive just to check if more than one item from the list was hovered
            {
                elements[indexHoveredItems[0]].Hovering = true;
            }
            else if (indexHoveredItems.Count > 1) //Then iterate to find element with highest z value aka "most in the front"
            {
                // The candidate with the lowest Z wins, and the strict comparison keeps the
                // earliest index on ties: Z values 0.5, 0.2, 0.2 select the second candidate.
                int shown = indexHoveredItems[0]; //element with smallest z value is declared as shown, will be compared with everything
                for (int i = 0; i < indexHoveredItems.Count; i++)
                {
                    if (elements[indexHoveredItems[i]].Z < elements[shown].Z)
                    {
                        shown = indexHoveredItems[i];
                    }
                }
                elements[shown].Hovering = true;
            }

            // On release every sprite in the list loses Selected and only the hovering one gets
            // Clicked; Clicked is not cleared here.
            if (previousMouseState.LeftButton == ButtonState.Pressed && currentMouseState.LeftButton == ButtonState.Released && globalVariables.game.IsActive)
            {
                foreach (Sprite s in elements)
                {
                    s.Selected = false;
                    if (s.Hovering)
                    {
                        s.Clicked = true;
                    }
                }
            }
        }

        /// <summary>
        /// Takes a list of sprites and assigns left mouse events considering the transparency and visible flags
        /// </summary>
        /// <param name="elements"></param>
        public void assignLeftClickToVisible(List<Sprite> elements)
        {
            // Only visible sprites with Alpha above zero are candidates, with no tag filter.
            List<int> indexHoveredItems = new List<int>();
            for (int i = 0; i < elements.Count; i++) //Go through whole list
            {
                if (elements[i].IsMouseHovering() && elements[i].Visible && elements[i].Alpha > 0)
                {
                    indexHoveredItems.Add(i); //Save index of item that was hovered
                }
                elements[i].Hovering = false;
            }
            if (indexHoveredItems.Count == 1) //Less expensive just to check if more than one item from the list was hovered
            {
                elements[indexHoveredItems[0]].Hovering = true;
            }
            else if (indexHoveredItems.Count > 1) //Then iterate to find element with highest z value aka "most in the front"
            {
                int shown = indexHoveredItems[0]; //element with smallest z value is declared as shown, will be compared with everything
                for (int i = 0; i < indexHoveredItems.Count; i++)
                {
                    if (elements[indexHoveredItems[i]].Z < elements[shown].Z)
                    {
                        shown = indexHoveredItems[i];
                    }
                }
                elements[shown].Hovering = true;
            }
                    // Press edge starts a drag on the hovering sprite. DragOffset is the absolute
                    // distance from the sprite position to the cursor: cursor (110, 75) over a
                    // sprite at (100, 60) gives (10, 15).
                    if (previousMouseState.LeftButton == ButtonState.Released && currentMouseState.LeftButton == ButtonState.Pressed) //Set dragging
                    {
                        foreach (Sprite s in elements)
                        {
                            if (s.Hovering)
                            {
                                s.Dragging = true;
                                s.DragOffset = new Vector2((int)Math.Abs(currentMouseState.X - s.X), (int)Math.Abs(currentMouseState.Y - s.Y));
                            }
                        }
                    }
                    // On release every sprite stops dragging and loses Selected, whether or not it
                    // was hovering, so no drag outlives the button.
                    if (previousMouseState.LeftButton == ButtonState.Pressed && currentMouseState.LeftButton == ButtonState.Released && globalVariables.game.IsActive) //If left button stops being down then set clicked and remove dragging
                    {
                        foreach (Sprite s in elements)
                        {
                            s.Selected = false;
                            s.Dragging = false;
                            s.DragOffset = Vector2.Zero;
                            if (s.Hovering)
                            {
                                s.Clicked = true;
                            }
                        }
                    }
                    // Right release marks only the hovering sprite; no other sprite's RightClicked
                    // flag is touched.
                    if (previousMouseState.RightButton == ButtonState.Pressed && currentMouseState.RightButton == ButtonState.Released && globalVariables.game.IsActive) //If right button stops being down then set right clicked
                    {
                        foreach (Sprite s in elements)
                        {
                            if (s.Hovering)
                            {
                                s.RightClicked = true;
                            }
                        }
                    }
        }

        /// <summary>
        /// Takes a list of sprites and assigns left mouse events considering the transparency and visible flags
        /// within the specific layer/tag
        /// </summary>
        /// <param name="elements"></param>
        public void assignLeftClickToVisibleWithTag(List<Sprite> elements, string tag)
        {
            // Same as assignLeftClickToVisible, plus an exact tag match; sprites in other layers
            // still have Hovering cleared.
            List<int> indexHoveredItems = new List<int>();
            for (int i = 0; i < elements.Count; i++) //Go through whole list
            {
                if (elements[i].IsMouseHovering() && elements[i].Visible && elements[i].Alpha > 0 && elements[i].Tag == tag)
                {
                    indexHoveredItems.Add(i); //Save index of item that was hovered
                }
                elements[i].Hovering = false;
            }
            if (indexHoveredItems.Count == 1) //Less expensive just to check if more than one item from the list was hovered
            {
                elements[indexHoveredItems[0]].Hovering = true;
            }
            else if (indexHoveredItems.Count > 1) //Then iterate to find element with highest z value aka "most in the front"
            {
                int shown = indexHoveredItems[0]; //element with smallest z value is declared as shown, will be compared with everything
                for (int i = 0; i < indexHoveredItems.Count; i++)
                {
                    if (elements[indexHoveredItems[i]].Z < elements[shown].Z)
                    {
                        shown = indexHoveredItems[i];
                    }
                }
                elements[shown].Hovering = true;
            }
            if (previousMouseState.LeftButton == ButtonState.Released && currentMouseState.LeftButton == ButtonState.Pressed) //Set dragging
            {
                foreach (Sprite s in elements)
                {
                    if (s.Hovering)
                    {
                        s.Dragging = true;
                        s.DragOffset = new Vector2((int)Math.Abs(currentMouseState.X - s.X), (int)Math.Abs(currentMouseState.Y - s.Y));
                    }
                }
            }
            if (previousMouseState.LeftButton == ButtonState.Pressed && currentMouseState.LeftButton == ButtonState.Released && globalVariables.game.IsActive) //If left button stops being down then set clicked and remove dragging
            {
                foreach (Sprite s in elements)
                {
                    s.Selected = false;
                    s.Dragging = false;
                    s.DragOffset = Vector2.Zero;
                    if (s.Hovering)
                    {
                        s.Clicked = true;
                    }
                }
            }
            if (previousMouseState.RightButton == ButtonState.Pressed && currentMouseState.RightButton == ButtonState.Released && globalVariables.game.IsActive) //If right button stops being down then set right clicked
            {
                foreach (Sprite s in elements)
                {
                    if (s.Hovering)
                    {
                        s.RightClicked = true;
                    }
                }
            }
        }

        /// <summary>
        /// Assigns mouse events to a list of sprites
        /// </summary>
        /// <param name="elements"></param>
        /// <param name="tags"></param>
        public void assignMouseEvents(List<Sprite> elements, params string[] tags)
        {
            // Returns before touching any flag while the window is unfocused, so Hovering keeps
            // the last frame's values.
            if (!globalVariables.game.IsActive)
            {
                return;
            }
            List<int> indexHoveredItems = new List<int>();
            // With tags, the whole list is scanned once per tag. In debug mode visibility and
            // alpha are ignored, so hidden and transparent sprites can still be picked in the
            // editor.
            if (tags.Length > 0)
            {
                foreach (string t in tags)
                {
                    for (int i = 0; i < elements.Count; i++) //Go through whole list
                    {
                        if (debugMode)
                        {
                            if (elements[i].IsMouseHovering() && elements[i].Tag == t)
                            {
                                indexHoveredItems.Add(i); //Save index of item that was hovered
                            }
                        }
                        else
                        {
                            if (elements[i].IsMouseHovering() && elements[i].Visible && elements[i].Alpha > 0 && elements[i].Tag == t)
                            {
                                indexHoveredItems.Add(i); //Save index of item that was hovered
                            }
                        }
                        elements[i].Hovering = false;
                    }
                }
            }
            else
            {
                for (int i = 0; i < elements.Count; i++) //Go through whole list
                {
                    if (debugMode)
                    {
                        if (elements[i].IsMouseHovering())
                        {
                            indexHoveredItems.Add(i); //Save index of item that was hovered
                        }
                    }
                    else
                    {
                        if (elements[i].IsMouseHovering() && elements[i].Visible && elements[i].Alpha > 0)
                        {
                            indexHoveredItems.Add(i); //Save index of item that was hovered
                        }
                    }
                    elements[i].Hovering = false;
                }
            }
            // Lowest Z wins among the candidates, as in assignLeftClick.
            if (indexHoveredItems.Count == 1) //Less expensive just to check if more than one item from the list was hovered
            {
                elements[indexHoveredItems[0]].Hovering = true;
            }
            else if (indexHoveredItems.Count > 1) //Then iterate to find element with highest z value aka "most in the front"
            {
                int shown = indexHoveredItems[0]; //element with smallest z value is declared as shown, will be compared with everything
                for (int i = 0; i < indexHoveredItems.Count; i++)
                {
                    if (elements[indexHoveredItems[i]].Z < elements[shown].Z)
                    {
                        shown = indexHoveredItems[i];
                    }
                }
                elements[shown].Hovering = true;
            }
            // Press edge starts a drag on the winner, with DragOffset as the absolute cursor
            // distance from the sprite position.
            if (previousMouseState.LeftButton == ButtonState.Released && currentMouseState.LeftButton == ButtonState.Pressed) //Set dragging
            {
                foreach (Sprite s in elements)
                {
                    if (s.Hovering)
                    {
                        s.Dragging = true;
                        s.DragOffset = new Vector2((int)Math.Abs(currentMouseState.X - s.X), (int)Math.Abs(currentMouseState.Y - s.Y));
                    }
                }
            }
            // Release clears Selected, Dragging and DragOffset on every sprite in the list and
            // marks only the hovering one as Clicked.
            if (previousMouseState.LeftButton == ButtonState.Pressed && currentMouseState.LeftButton == ButtonState.Released && globalVariables.game.IsActive) //If left button stops being down then set clicked and remove dragging
            {
                foreach (Sprite s in elements)
                {
                    s.Selected = false;
                    s.Dragging = false;
                    s.DragOffset = Vector2.Zero;
                    if (s.Hovering)
                    {
                        s.Clicked = true;
                    }
                }
            }
            if (previousMouseState.RightButton == ButtonState.Pressed && currentMouseState.RightButton == ButtonState.Released && globalVariables.game.IsActive) //If right button stops being down then set right clicked
            {
                foreach (Sprite s in elements)
                {
                    if (s.Hovering)
                    {
                        s.RightClicked = true;
                    }
                }
            }
        }

        /// <summary>
        /// Assigns mouse events to a single sprite checking transparency and visible flags
        /// </summary>
        /// <param name="s">The sprie to process</param>
        public void assignMouseEvents(Sprite s)
        {
            if (!globalVariables.game.IsActive)
            {
                return;
            }

            // A single sprite has no rivals, so Hovering depends on it alone; several overlapping
            // sprites handled by this overload can all hover at once.
            if (s.IsMouseHovering() && s.Visible && s.Alpha > 0)
            {
                s.Hovering = true;
            }
            else
            {
                s.Hovering = false;
            }

            if (previousMouseState.LeftButton == ButtonState.Released && currentMouseState.LeftButton == ButtonState.Pressed && s.Hovering == true) //Set dragging
            {
                s.Dragging = true;
                s.DragOffset = new Vector2((int)Math.Abs(currentMouseState.X - s.X), (int)Math.Abs(currentMouseState.Y - s.Y));
            }
            // Release clears selection and drag even if the cursor has left the sprite, so a drag
            // always ends when the button comes up.
            if (previousMouseState.LeftButton == ButtonState.Pressed && currentMouseState.LeftButton == ButtonState.Released) //If left button stops being down then set clicked and remove dragging
            {
                s.Selected = false;
                s.Dragging = false;
                s.DragOffset = Vector2.Zero;
                if (s.Hovering)
                {
                    s.Clicked = true;
                }
            }
            if (previousMouseState.RightButton == ButtonState.Pressed && currentMouseState.RightButton == ButtonState.Released && globalVariables.game.IsActive && s.Hovering) //If right button stops being down then set right clicked
            {
                s.RightClicked = true;
            }
        }

        /// <summary>
        /// Disposes the scene class and the attached elements
        /// </summary>
        public virtual void Dispose()
        {
            // Each sprite is disposed but stays in elementList, so the scene should not be drawn
            // or updated afterwards.
            foreach (Sprite s in elementList)
            {
                s.Dispose();
            }
        }
    }
}
