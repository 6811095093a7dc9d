/*
 * Builds and draws a framed message dialog. The constructor sizes the frame from how many lines
 * the message has, and SetBounds can replace that frame. Draw places the header, a divider, the
 * message and a centred continue prompt at fixed offsets from the frame's top-left corner. The
 * header, message, prompt text and close callback are all handed to the base dialog.
 */
using System;
using Microsoft.Xna.Framework.Graphics;
using Game;
using Microsoft.Xna.Framework;

namespace App.Screens
{
    internal class MessageDialog : Dialog
    {
        public MessageDialog(string header, string message, Action onClose) : base(header, message, "Press SELECT to continue... ", onClose)
        {
            // The frame is 326 wide at x 188. Its y moves up 15 px per message line from 194, so a
            // two-line message starts at y 164. Its height is (lines + 4) small-font lines plus 1.
            // An empty message counts as zero lines for the height, but the y still subtracts one
            // line, because Split returns one element for an empty string.
            this.frame = new Rectangle(188, (194 - message.Split(new char[]
            {
                '\n'
            }).Length * 15), 326, ((message == "" ? 0 : message.Split(new char[]
            {
                '\n'
            }).Length) + 4) * TextRenderer.GetHeight(FontSet.FontSize.Small) + 1);
        }

        /// <summary>
        /// Replaces the frame worked out in the constructor. Draw measures everything from this
        /// frame, so the whole dialog moves with it.
        /// </summary>
        public void SetBounds(int x, int y, int width, int height)
        {
            this.frame = new Rectangle(x, y, width, height);
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            this.DrawFrame(spriteBatch);

            TextRenderer.DrawWrappedText(spriteBatch,
                FontSet.FontSize.Big,
                this.header,
                new Vector2(this.frame.X + 15, (this.frame.Y + 14)),
                Alignment.TopLeft,
                Palette.MessageTextHeader,
                null,
                null,
                null,
                null,
                0);

            // The divider is inset 14 px on each side, hence width minus 28, and sits between the
            // header (y+14) and the message (y+52).
            this.DrawDivider(spriteBatch, (this.frame.X + 14), (this.frame.Y + 41), (this.frame.Width - 28));

            TextRenderer.DrawWrappedText(spriteBatch,
                FontSet.FontSize.Small,
                this.message,
                new Vector2(this.frame.X + 13, (this.frame.Y + 52)),
                Alignment.TopLeft,
                Palette.MessageText,
                null,
                null,
                null,
                null,
                0);

            // The prompt is anchored at its bottom centre, 18 px above the frame's bottom and 4 px
            // left of centre. It uses the header colour while the base closeDelay timer is
            // running.
            TextRenderer.DrawWrappedText(spriteBatch,
                FontSet.FontSize.Small,
                this.continueText,
                new Vector2(this.frame.X + this.frame.Width / 2 - 4, (this.frame.Y + this.frame.Height - 18)),
                Alignment.BottomCenter,
                this.closeDelay.IsRunning ? Palette.MessageTextHeader : Palette.MessageText,
                null,
                null,
                null,
                null,
                0);
        }
    }
}
