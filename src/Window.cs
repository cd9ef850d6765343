/*
 * Groups a list of sprites that are updated and drawn together in list order; Closed starts false
 * and nothing here changes it.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ABakingSuccess
{
    public class Window
    {
        public List<Sprite> Elements;
        public bool Closed;

        public Window(List<Sprite> Elements)
        {
            // Keeps the caller's list rather than copying it, so later changes to that list show
            // up in Update and Draw.
            this.Elements = Elements;
            Closed = false;
        }

        public void Update(GameTime gameTime)
        {
            foreach (Sprite s in Elements)
            {
                s.Update(gameTime);

                switch (s.VariableName)
                {
                    case "playButton":
                        break;

                    case "mainmenuButton":
                        break;

                    default:
                        break;
                }
            }
        }

        public void Draw(SpriteBatch spriteBatch)
        {
            foreach (Sprite s in Elements)
            {
                s.Draw(spriteBatch);
            }
        }
    }
}
