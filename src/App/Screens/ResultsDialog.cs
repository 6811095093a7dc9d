/*
 * Displays a versus match result: a "Results" header, a divider, one score row per player, the
 * outcome text from VersusLevel.ResultText as the message, and a continue prompt. Closing is left
 * to the Dialog base class; this class only lays out and draws.
 */
using System;
using Microsoft.Xna.Framework;
using Game;
using Microsoft.Xna.Framework.Graphics;

namespace App.Screens
{
    internal class ResultsDialog : Dialog
    {
        /// <summary>
        /// Kept for the score rows, which read each player's current score at every draw.
        /// </summary>
        private VersusLevel stats;

        public ResultsDialog(VersusLevel stats, Action onClose) : base("Results", stats.ResultText(), "Press SELECT to continue... ", onClose)
        {
            this.stats = stats;
            // The frame height follows the small font: eight small-font lines less 7 px, so it
            // grows or shrinks with the font.
            base.frame = new Rectangle(142, 122, 416, 8 * TextRenderer.GetHeight(FontSet.FontSize.Small) - 7);
        }

        /// <summary>
        /// Row y is frame.Y + 72 plus one small-font line per player index, so player one sits on
        /// the first row and player two one line below. The label is left-aligned 17 px in, and the
        /// score is right-aligned 17 px inside the right edge.
        /// </summary>
        private void DrawPlayerScore(SpriteBatch spriteBatch, PlayerIndex player)
        {
            TextRenderer.DrawWrappedText(spriteBatch,
                FontSet.FontSize.Small,
                "Player " + ((int)player + 1).ToString() + ":",
                new Vector2(this.frame.X + 17, (this.frame.Y + 72 + (int)player * TextRenderer.GetHeight(FontSet.FontSize.Small))),
                Alignment.TopLeft,
                Palette.MessageText,
                null,
                null,
                null,
                null,
                0);

            TextRenderer.DrawWrappedText(spriteBatch,
                FontSet.FontSize.Small,
                this.stats.GetPlayer(player).Score,
                new Vector2(this.frame.X + this.frame.Width - 17, (this.frame.Y + 72 + (int)player * TextRenderer.GetHeight(FontSet.FontSize.Small))),
                Alignment.TopRight,
                Palette.MessageTextHeader,
                null,
                null,
                null,
                null,
                0);
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            this.DrawFrame(spriteBatch);

            TextRenderer.DrawWrappedText(spriteBatch,
                FontSet.FontSize.Big,
                this.header,
                new Vector2(this.frame.X + 17, (this.frame.Y + 22)),
                Alignment.TopLeft,
                Palette.MessageTextHeader,
                null,
                null,
                null,
                null,
                0);

            // The divider starts 17 px in and is 386 px long, so it ends 13 px short of the right
            // edge of the 416 px frame.
            base.DrawDivider(spriteBatch, (this.frame.X + 17), (this.frame.Y + 55), 386);
            this.DrawPlayerScore(spriteBatch, PlayerIndex.One);
            this.DrawPlayerScore(spriteBatch, PlayerIndex.Two);

            // The message and the prompt are placed up from the frame's bottom edge (95 px and 24
            // px), so they follow any change to the frame height.
            TextRenderer.DrawWrappedText(spriteBatch,
                FontSet.FontSize.Big,
                this.message,
                new Vector2(this.frame.X + this.frame.Width / 2, (this.frame.Y + this.frame.Height - 95)),
                Alignment.TopCenter,
                Palette.MessageTextHeader,
                null,
                null,
                null,
                null,
                0);

            TextRenderer.DrawWrappedText(spriteBatch,
                FontSet.FontSize.Small,
                this.continueText,
                new Vector2(this.frame.X + this.frame.Width / 2, (this.frame.Y + this.frame.Height - 24)),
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
