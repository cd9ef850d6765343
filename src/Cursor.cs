/*
 * Tracks the mouse each frame and draws either one of a set of named cursor textures or the item
 * the player is holding in its place. Textures are registered by name with AddCursor and switched
 * with SetCursor. Update must run before Draw so that the position drawn is this frame's mouse
 * position.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;

namespace ABakingSuccess
{
    public class Cursor
    {
        public enum Cursors { arrow, bread, bun }
        public Vector2 Position { get; set; }
        public Vector2 Offset { get; set; }
        public bool Visible { get; set; }
        private Dictionary<string, Texture2D> cursorLibrary;
        private string currentCursor;
        private MouseState currentMouseState, previousMouseState;
        public Item HeldItem;
        private Texture2D currentCursorImage, heldItemImage;
        public string Name;
        /// <summary>
        /// Seeds the library with the first cursor so SetCursor can switch back to it later. Both
        /// mouse states start equal, so the first Update sees no change.
        /// </summary>
        public Cursor (string cursorName, Texture2D cursorImage)
        {
            cursorLibrary = new Dictionary<string, Texture2D>();
            cursorLibrary.Add(cursorName, cursorImage);
            currentCursor = cursorName;
            currentCursorImage = cursorImage;
            currentMouseState = Mouse.GetState();
            previousMouseState = currentMouseState;
            Visible = true;
            Offset = Vector2.Zero;
            heldItemImage = null;
            HeldItem = null;
            Name = cursorName;
        }
        /// <summary>
        /// Offset is the hotspot: Draw places the image at Position - Offset, so an offset of (8,
        /// 4) puts the texture's pixel (8, 4) under the mouse.
        /// </summary>
        public Cursor(string cursorName, Texture2D cursorImage, Vector2 offset)
            : this(cursorName, cursorImage)
        {
            Offset = offset;
        }
        public void SetHeldItemImage(Texture2D image)
        {
            heldItemImage = image;
        }
        /// <summary>
        /// Unknown names and null textures leave the current cursor unchanged.
        /// </summary>
        public void SetCursor(string cursorName)
        {
            Texture2D image;
            if (cursorLibrary.TryGetValue(cursorName, out image) && image != null)
            {
                currentCursor = cursorName;
                currentCursorImage = image;
                Name = cursorName;
            }
        }
        /// <summary>
        /// A name already registered keeps its first texture, and the new one is ignored.
        /// </summary>
        public void AddCursor(string name, Texture2D image)
        {
            Texture2D cur = null;
            if (!cursorLibrary.TryGetValue(name, out cur))
            {
                cursorLibrary.Add(name, image);
            }
        }
        public void ClearHeldItem()
        {
            HeldItem = null;
        }
        /// <summary>
        /// Shifts the last state into previousMouseState before polling, so the pair holds two
        /// consecutive frames.
        /// </summary>
        public void Update()
        {
            previousMouseState = currentMouseState;
            currentMouseState = Mouse.GetState();
            Position = new Vector2(currentMouseState.X, currentMouseState.Y);
        }
        public void Draw(SpriteBatch spriteBatch)
        {
            if (Visible)
            {
                // A held item replaces the cursor image rather than drawing over it, and it is
                // drawn at Position without the hotspot offset.
                if (HeldItem == null)
                {
                    spriteBatch.Draw(currentCursorImage, Position - Offset, null, Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, 0);
                }
                if (HeldItem != null)
                {
                    HeldItem.Draw(spriteBatch, Position, 0.02f, 1f);
                }
            }
        }
    }
}
