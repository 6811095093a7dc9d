/*
 * A framed label with one block of small text, inset 8 px across and 4 px down from its top-left
 * corner. The frame is built from the given position and size.
 */
using Microsoft.Xna.Framework;

namespace Game
{
    internal class TextLabel : Panel
    {
        private Point position;
        private string text;

        public TextLabel(string text, Point position, Point size)
        {
            this.text = text;
            this.position = position;
            this.frame = new Rectangle(position.X, position.Y, size.X, size.Y);
        }

        /// <summary>
        /// The new text takes effect on the next Draw.
        /// </summary>
        public void SetText(string text) => this.text = text;

        public override void Draw(Microsoft.Xna.Framework.Graphics.SpriteBatch spriteBatch)
        {
            this.DrawFrame(spriteBatch);

            // Must follow DrawFrame, since DrawPanel sets this spacing to 26; swapping the two
            // lines would draw the text at 26 px.
            TextRenderer.SetLineSpacing(FontSet.FontSize.Small, 20);

            TextRenderer.DrawWrappedText(spriteBatch,
                FontSet.FontSize.Small,
                this.text,
                new Vector2((this.position.X + 8), (this.position.Y + 4)),
                Alignment.TopLeft,
                Palette.MessageText,
                null,
                null,
                null,
                null,
                0);
        }
    }
}
