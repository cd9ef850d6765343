/*
 * Draws a hanging banner made of a rope piece, enough repeated box tiles to span the text, the
 * text itself, and an animated wind tail at the far end. Update steps the tail frame forward and
 * then backward every 20 ms, and Draw renders whichever frame Update last chose. Flipped mirrors
 * the layout: unflipped grows leftward from Position, flipped grows rightward. The item helpers
 * read and write the held item on the shared global mouse cursor.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ABakingSuccess
{
    public class ZeppelinBanner
    {
        private Global globalVariables;
        Texture2D ropeTexture;
        Texture2D boxTexture;
        Texture2D tailTexture;

        List<Texture2D> tailAnim;
        /// <summary>
        /// True while the tail animation walks backward through the frames.
        /// </summary>
        bool tailAnimFlip = false;
        int tailAnimFrameIndex = 0;
        /// <summary>
        /// Countdown to the next frame step, reset to 20 ms after each step.
        /// </summary>
        TimeSpan tailAnimFrameTime;

        public Vector2 Position;
        public float Z;
        public bool Flipped = false;
        public bool Visible = true;
        string text = "Default Message";
        public string Text { get { return text; } set { text = value; } }
        SpriteFont bannerFont;
        Color textColor;

        public ZeppelinBanner(Global globalVariables)
        {
            this.globalVariables = globalVariables;

            boxTexture = globalVariables.ResMan.LoadTexture("main_menu_sign_banner");
            ropeTexture = globalVariables.ResMan.LoadTexture("main_menu_sign_base");
            tailAnimFrameTime = new TimeSpan(0,0,0,0,20);

            bannerFont = globalVariables.Fonts["angelina_20_test_01"];

            tailAnim = globalVariables.ResMan.LoadAnimation("main_menu_sign_wind_anim");
            // Starts on frame 0, so the loaded animation list must hold at least one frame.
            tailTexture = tailAnim[tailAnimFrameIndex];

            textColor = new Color(29, 50, 108, 255);
        }

        public void bindSprites()
        {
          
        }

        public void ProcessClick()
        {
          
        }

        public void Update(GameTime gameTime)
        {
            tailAnimFrameTime -= gameTime.ElapsedGameTime;
            // Steps at most one frame per Update, however much time has passed.
            if (tailAnimFrameTime <= TimeSpan.Zero)
            {
                if (tailAnimFlip == false)
                {
                    if (tailAnimFrameIndex < tailAnim.Count - 1)
                    {
                        tailAnimFrameIndex++;
                    }
                    else
                    {
                        // At the last frame, only the direction changes, so the end frame shows
                        // for two intervals. With 3 frames the sequence runs 0,1,2,2,1,0,0,1,...
                        tailAnimFlip = true;
                    }
                }
                else
                {
                    if (tailAnimFrameIndex > 0)
                    {
                        tailAnimFrameIndex--;
                    }
                    else
                    {
                        tailAnimFlip = false;
                    }
                }
                // Resets to a full interval, so any overshoot past zero is dropped rather than
                // carried over.
                tailAnimFrameTime = new TimeSpan(0,0,0,0,20);
                tailTexture = tailAnim[tailAnimFrameIndex];
            }
        }

        public void Draw(SpriteBatch spriteBatch)
        {
            if (Visible == false)
            {
                return;
            }
            if (Flipped == false)
            {
                //calculate anchor point
                Vector2 anchorPos = new Vector2(-ropeTexture.Width, -ropeTexture.Height / 2);

                //draw rope
                spriteBatch.Draw(ropeTexture, Position + anchorPos, null, Color.White, 0, Vector2.Zero, 1.0f, SpriteEffects.FlipHorizontally, Z);

                Vector2 textSize = bannerFont.MeasureString(text);

                //draw banner
                int tileAmount = 0;
                // Using <= draws one tile even for empty text and always covers the text width.
                // With text 100 wide and tiles 40 wide, offsets 0, 40 and 80 are drawn. The tiles
                // run leftward from the anchor.
                while (tileAmount <= textSize.X)
                {
                    spriteBatch.Draw(boxTexture, Position + anchorPos + (new Vector2(-tileAmount, 0)), null, Color.White, 0, Vector2.Zero, 1.0f, SpriteEffects.None, Z);
                    tileAmount += boxTexture.Width;
                }

                //draw text
                Vector2 textPos = Position + anchorPos + new Vector2(-textSize.X, 0);
                // Centres the text on the box height, nudged 3 px down, at a slightly different
                // layer depth from the tiles so the two order consistently when the batch sorts by
                // depth.
                spriteBatch.DrawString(bannerFont, text, textPos + new Vector2(0, boxTexture.Height / 2 - textSize.Y / 2 + 3), textColor, 0, Vector2.Zero, 1.0f, SpriteEffects.None, Z - 0.001f);

                // Puts the tail just left of the text's start, overlapping it by 1 px.
                Vector2 tailPos = textPos - new Vector2(tailTexture.Width - 1, 0);

                //draw wind flag
                spriteBatch.Draw(tailTexture, tailPos, null, Color.White, 0, Vector2.Zero, 1.0f, SpriteEffects.FlipHorizontally, Z);

            }
            else
            {
                //calculate anchor point
                Vector2 anchorPos = new Vector2(0, ropeTexture.Height/2);

                //draw rope
                spriteBatch.Draw(ropeTexture, Position - anchorPos, null, Color.White, 0, Vector2.Zero, 1.0f, SpriteEffects.None, Z);

                Vector2 textSize = bannerFont.MeasureString(text);

                //draw banner
                int tileAmount = 0;
                while (tileAmount <= textSize.X)
                {
                    // Tiles start at the rope's right edge and step rightward.
                    spriteBatch.Draw(boxTexture, Position - anchorPos + new Vector2(ropeTexture.Width,0) + (new Vector2(tileAmount, 0)), null, Color.White, 0, Vector2.Zero, 1.0f, SpriteEffects.FlipHorizontally, Z);
                    tileAmount += boxTexture.Width;
                }
                Vector2 textPos = Position - anchorPos + new Vector2(ropeTexture.Width, 0);

                //draw text
                spriteBatch.DrawString(bannerFont, text, textPos + new Vector2(0, boxTexture.Height / 2 - textSize.Y / 2 + 3), textColor, 0, Vector2.Zero, 1.0f, SpriteEffects.None, Z - 0.001f);

                // The tail sits at the text's right end.
                Vector2 tailPos = textPos + new Vector2(textSize.X,0);

                //draw wind flag
                spriteBatch.Draw(tailTexture, tailPos, null, Color.White, 0, Vector2.Zero, 1.0f, SpriteEffects.None, Z);
            }
        }

        public void Reset()
        {
           
        }

        #region Item Methods

        bool IsHolding(string itemName)
        {
            // Matches the held item by its Name only.
            if (globalVariables.mouseCursor.HeldItem != null && globalVariables.mouseCursor.HeldItem.Name == itemName)
                return true;
            else
                return false;
        }
        bool IsHolding()
        {
            if (globalVariables.mouseCursor.HeldItem != null)
                return true;
            else
                return false;
        }
        void GetItem(string itemName)
        {
            // Replaces whatever is held with the global item registered under that name.
            globalVariables.mouseCursor.HeldItem = globalVariables.Items[itemName];
        }
        void ClearHand()
        {
            globalVariables.mouseCursor.ClearHeldItem();
        }

        #endregion
    }
}
