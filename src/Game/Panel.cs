/*
 * Base for framed boxes: it holds the frame rectangle and draws a filled, beveled border around a
 * given area.
 */
using Microsoft.Xna.Framework.Graphics;

namespace Game
{
    internal abstract class Panel
    {
        protected Microsoft.Xna.Framework.Rectangle frame;

        public Panel()
        {
        }

        protected void DrawPanel(SpriteBatch spriteBatch, Microsoft.Xna.Framework.Rectangle bounds, bool highlighted = false)
        {
            // Side effect: every DrawPanel call sets the small font's line spacing to 26, so
            // callers that want other spacing must set it after drawing the panel.
            TextRenderer.SetLineSpacing(FontSet.FontSize.Small, 26);

            // highlighted chooses the button fill instead of the message fill.
            Primitives.DrawThickFrame(spriteBatch, bounds, highlighted ? Palette.ButtonFill : Palette.MessageFill, 3);

            Primitives.DrawBeveledFrame(spriteBatch, bounds, Palette.MessageOutline);
        }

        protected void DrawFrame(SpriteBatch spriteBatch)
        {
            this.DrawPanel(spriteBatch, this.frame, false);
        }

        public virtual void Draw(SpriteBatch spriteBatch)
        {
            this.DrawFrame(spriteBatch);
        }
    }
}
