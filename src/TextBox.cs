/*
 * Draws a background image at a position, with black text wrapped to fit a rectangle inside it.
 * The constructors chain, and each adds one setting. Those that supply text run formatText, which
 * measures words with the font to insert line breaks within textArea's width. The bordered
 * constructor shrinks textArea and wraps again. Draw layers the text above the image, while
 * DrawDebugRectangle outlines a rectangle with the one-pixel texture at depth Z.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ABakingSuccess
{
    class TextBox
    {
        private Texture2D image;
        private Rectangle textArea;
        private string text;
        private string formattedText;
        private SpriteFont font;
        private Vector2 position = Vector2.Zero;
        private Texture2D pixelTexture;
        private float layer;
        public float Z
        {
            get
            {
                return this.layer;
            }
            set
            {
                // Clamped to 0..1, the range SpriteBatch accepts for layer depth.
                if (value < 0)
                    value = 0;
                if (value > 1)
                    value = 1;

                this.layer = value;
            }
        }

        public TextBox(Texture2D image, SpriteFont font)
        {
            this.image = image;
            this.font = font;
            this.text = "";
            this.formattedText = "";
            this.textArea = new Rectangle(0, 0, image.Width, image.Height);
            this.pixelTexture = null;
        }
        public TextBox(Texture2D image, SpriteFont font, string text) : this(image, font)
        {
            this.text = text;
            this.formattedText = this.formatText(text);
        }
        public TextBox(Texture2D image, SpriteFont font, string text, Vector2 position) : this(image, font, text)
        {
            this.position = position;
            // Only the origin moves; the width used by the wrap done in the chained constructor is
            // unchanged, so no rewrap is needed.
            this.textArea.X = (int)position.X;
            this.textArea.Y = (int)position.Y;
        }
        public TextBox(Texture2D image, SpriteFont font, string text, Vector2 position, int xBorder, int yBorder) : this(image, font, text, position)
        {
            // Example: a 200x100 image with xBorder 10 and yBorder 5 gives a 180x90 area offset by
            // the borders. The narrower width is why the text is wrapped again.
            this.textArea = new Rectangle((int)position.X + xBorder, (int)position.Y + yBorder, this.image.Width - (xBorder * 2), this.image.Height - (yBorder * 2));
            this.formattedText = this.formatText(this.text);
        }
        public TextBox(Texture2D image, SpriteFont font, string text, Vector2 position, int xBorder, int yBorder, Texture2D pixelTexture) : this(image, font, text, position, xBorder, yBorder)
        {
            this.pixelTexture = pixelTexture;
        }

        //used for making a string of words breakable into multiple lines
        private string formatText(string text)
        {
            // Example: an area 100 high with a LineSpacing of 24 allows 4 breaks. Once that many
            // breaks are made, the remaining words all stay on the last line.
            int maxLines = this.textArea.Height / this.font.LineSpacing;
            int noOfLines = 0;
            int allowedWidth = this.textArea.Width;
            char[] delimiters = { ' ' };
            string[] parts = text.Split(delimiters);
            string tempString = "";
            string lineString = "";
            for (int i = 0; i < parts.Length; i++)
            {
                // Counts the word plus the space appended after it, so the Substring below strips
                // exactly that word again.
                int partsLength = parts[i].Length + 1;
                lineString = lineString + parts[i] + " ";
                if (this.font.MeasureString(lineString).X >= allowedWidth && noOfLines < maxLines)  //If the room left for writing is smaller than the string part we're trying to write.
                {
                    lineString = lineString.Substring(0, (lineString.Length - (partsLength)));
                    lineString += System.Environment.NewLine;  //Adding new line characters.
                    tempString += lineString; //Add the line to the end result string, and clear the temporary lineString.
                    lineString = "";
                    noOfLines++;
                    // Because of this retry, a word wider than the whole area produces empty lines
                    // until maxLines is reached, which bounds the loop.
                    i--; //Return to the "current" index, since the word need to be examined once more with a clean line
                }

                //Add the last temporary lineString to the end result string. This may exceed the textArea height limit.
                if (i == parts.Length - 1)
                    tempString += lineString;
            }
            return tempString;
        }

        public void Draw(SpriteBatch spriteBatch)
        {
            // The text's depth of 0.05 sits in front of the image's 0.1 in depth-sorted batches;
            // neither call uses Z.
            spriteBatch.Draw(this.image, this.position, null, Color.White, 0, Vector2.Zero, 1.0f, SpriteEffects.None, 0.1f);
            spriteBatch.DrawString(font,
                this.formattedText,
                new Vector2(this.textArea.X, this.textArea.Y),
                Color.Black, 0, Vector2.Zero, 1.0f, SpriteEffects.None, 0.05f);
        }

        private void DrawDebugRectangle(Rectangle rect, SpriteBatch spriteBatch, Color color, int lineWidth)
        {
            // Draws the top, bottom, left and right bars in that order, each lineWidth thick and
            // inside rect. It needs the pixelTexture from the seven-argument constructor.
            spriteBatch.Draw(this.pixelTexture, new Rectangle(rect.X, rect.Y, rect.Width, lineWidth),
                null, color, 0, Vector2.Zero, SpriteEffects.None, this.layer);

            spriteBatch.Draw(this.pixelTexture, new Rectangle(rect.X, rect.Y + rect.Height - lineWidth, rect.Width, lineWidth),
                null, color, 0, Vector2.Zero, SpriteEffects.None, this.layer);

            spriteBatch.Draw(this.pixelTexture, new Rectangle(rect.X, rect.Y, lineWidth, rect.Height),
                null, color, 0, Vector2.Zero, SpriteEffects.None, this.layer);

            spriteBatch.Draw(this.pixelTexture, new Rectangle(rect.X + rect.Width - lineWidth, rect.Y, lineWidth, rect.Height),
                null, color, 0, Vector2.Zero, SpriteEffects.None, this.layer);
        }
        public void Update() { }
    }
}
