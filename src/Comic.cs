/*
 * Shows a sequence of full-screen page textures one at a time and lets the player page through
 * them with the arrow keys. Update must run every frame so the previous and current keyboard
 * snapshots advance together, because a page turns on key release rather than key press. NextPage
 * and Reset let a caller move the page index directly. GotoGameState is stored for the caller to
 * read when the comic is done.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using System.Collections.Generic;

namespace ABakingSuccess
{
    public class Comic
    {
        private List<Texture2D> pages;
        private int pageIndex;

        public Game1.GameState GotoGameState;

        private KeyboardState currentKeyboardState;
        private KeyboardState previousKeyboardState;

        /// <summary>
        /// Both snapshots start equal, so the first Update compares against the keyboard as it was
        /// at construction.
        /// </summary>
        public Comic(List<Texture2D> pages, Game1.GameState GotoGameState)
        {
            this.pages = pages;
            pageIndex = 0;
            this.GotoGameState = GotoGameState;
            
            currentKeyboardState = Keyboard.GetState();
            previousKeyboardState = currentKeyboardState;
        }

        public Comic(Texture2D page, Game1.GameState GotoGameState)
        {
            pages = new List<Texture2D>();
            this.pages.Add(page);
            pageIndex = 0;
            this.GotoGameState = GotoGameState;

            currentKeyboardState = Keyboard.GetState();
            previousKeyboardState = currentKeyboardState;
        }

        /// <summary>
        /// Returns false when already on the last page, so a caller can tell there is nothing
        /// further to show.
        /// </summary>
        public bool NextPage()
        {
            if (pageIndex < pages.Count - 1)
            {
                pageIndex++;
                return true;
            }
            return false;
        }

        public void Reset()
        {
            pageIndex = 0;
        }

        public void Draw (SpriteBatch spriteBatch)
        {
            if (pageIndex >= 0 && pageIndex <= pages.Count-1)
                spriteBatch.Draw(pages[pageIndex], Vector2.Zero, null, Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, 1f);
            
        }

        public void Update (GameTime gameTime)
        {
            previousKeyboardState = currentKeyboardState;
            currentKeyboardState = Keyboard.GetState();

            // A turn fires only on the frame a key goes from down to up, so holding Right advances
            // one page; the index is clamped at 0 and at the last page.
            if (previousKeyboardState.IsKeyDown(Keys.Right) && currentKeyboardState.IsKeyUp(Keys.Right) && pageIndex < pages.Count-1)
                pageIndex++;
            if (previousKeyboardState.IsKeyDown(Keys.Left) && currentKeyboardState.IsKeyUp(Keys.Left) && pageIndex > 0)
                pageIndex--;
        }
    }
}
