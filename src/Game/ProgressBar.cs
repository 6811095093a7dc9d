/*
 * Draws a horizontal bar filled in proportion to a percentage. The fill sits inside a 1 px
 * outline, and a white divider line can be drawn at the fill's edge. The colours and the divider
 * switch are settable properties with message-style defaults.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Game
{
    #region Progress bar
    internal class ProgressBar
    {
        Color fillColor;
        Color outlineColor;
        bool showDivider;

        public Color FillColor
        {
            get
            {
                return fillColor;
            }
            set
            {
                fillColor = value;
            }
        }

        public Color OutlineColor
        {
            get
            {
                return outlineColor;
            }
            set
            {
                outlineColor = value;
            }
        }

        public bool ShowDivider
        {
            get
            {
                return showDivider;
            }
            set
            {
                showDivider = value;
            }
        }

        public ProgressBar()
        {
            this.FillColor = Palette.MessageText;
            this.OutlineColor = Palette.MessageOutline;
            this.ShowDivider = true;
        }

        public void Draw(SpriteBatch spriteBatch, Rectangle rectangle, Percentage percentage)
        {
            // The fill stays inside the 1 px border. Its width is the integer percentage over 100
            // times (width − 2), so 50 on a 102 px bar fills 50 px.
            Rectangle progressRectangle = new Rectangle(
                rectangle.X + 1,
                rectangle.Y + 1,
                (int)(((int)percentage / 100f) * (rectangle.Width - 2)),
                rectangle.Height - 2
                );

            Primitives.FillRectangle(spriteBatch, progressRectangle, FillColor);
            // The border is drawn after the fill, so the fill never covers the outline.
            Primitives.DrawRectangleBorder(spriteBatch, rectangle, OutlineColor, 1);

            if (ShowDivider)
            {
                // The line sits at the fill's right edge, so at 0 it lies on the inner left edge.
                Primitives.DrawLine(spriteBatch, progressRectangle.Right, rectangle.Y + 1, progressRectangle.Right, rectangle.Bottom - 1, Color.White, 1);
            }
        }
    }
    #endregion
}
