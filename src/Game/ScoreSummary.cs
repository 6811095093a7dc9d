/*
 * Holds one player's end-of-level figures: level score, bonus, and their sum as a target. It
 * animates a displayed total climbing toward that target, one step per AdvanceTotal call. Draw
 * shows the player's head and whichever rows the caller marks as revealed.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Game
{
    internal class ScoreSummary
    {
        private Texture2D head;
        private int score;
        private int bonus;
        private int total;
        /// <summary>
        /// Equal to score + bonus and fixed at construction; total moves toward it.
        /// </summary>
        private int totalTarget;
        /// <summary>
        /// The place being counted, starting at 1. Each step adds 10 to the power of currentDigit -
        /// 1, so 1 at first, then 10, 100 and so on.
        /// </summary>
        private int currentDigit;

        public bool IsTotalReached => this.total >= this.totalTarget;

        public ScoreSummary(PlayerStats player, bool bonusStage, Texture2D scoobyHead, Texture2D shaggyHead)
        {
            if (player.IsScooby())
            {
                this.head = scoobyHead;
            }
            else
            {
                this.head = shaggyHead;
            }
            this.score = player.LevelScore;
            // On a bonus stage, 5000 goes to whichever player UpdateEarnedMore marked, which is
            // both players on a tie. On a normal level the bonus is PerfectLevelBonus unless the
            // player lost a life.
            if (bonusStage)
            {
                this.bonus = (player.DidEarnMoreThisLevel ? 5000 : 0);
            }
            else
            {
                this.bonus = (player.IsLifeLost() ? 0 : LevelState.PerfectLevelBonus);
            }
            this.totalTarget = this.score + this.bonus;
            this.currentDigit = 1;
        }

        /// <summary>
        /// Returns at once when the target is reached, so a target of 0 never moves. Otherwise the
        /// first call sets total to 1. Each later call adds one unit of the current place while
        /// DigitAt gives different digits for total and target there. When those digits agree, it
        /// moves to the next place and adds one unit of that place in the same call.
        /// </summary>
        public void AdvanceTotal()
        {
            if (this.total >= this.totalTarget)
                return;

            if (this.total < 1)
            {
                this.total = 1;
                return;
            }
            if (IntExtensions.DigitAt(this.total, this.currentDigit) != IntExtensions.DigitAt(this.totalTarget, this.currentDigit))
            {
                this.total += (int)Math.Pow(10.0, this.currentDigit - 1);
                return;
            }
            this.currentDigit++;
            this.total += (int)Math.Pow(10.0, this.currentDigit - 1);
        }

        /// <summary>
        /// Jumps straight to the target, so IsTotalReached becomes true at once.
        /// </summary>
        public void SkipToTotal()
        {
            this.total = this.totalTarget;
        }

        public void Draw(SpriteBatch spriteBatch, int x, int y, bool showAll, bool showScore, bool showBonus, bool showTotal)
        {
            // The head sprite sits at x + 300, and the values below are right-aligned at x + 349,
            // so changing x moves the whole column together.
            SpriteBatchExtensions.DrawSprite(spriteBatch, this.head, new Vector2(x + 300, y + 55), SpriteEffects.None, null, null, 1f, 0f);
            // showAll overrides the per-row reveal flags.
            if (showScore | showAll)
            {
                TextRenderer.DrawWrappedText(spriteBatch,
                    FontSet.FontSize.Large,
                    this.score,
                    new Vector2(x + 349, (y + 129)),
                    Alignment.TopRight,
                    Palette.MessageTextHeader,
                    null,
                    null,
                    null,
                    null,
                    0);
            }
            if (showBonus | showAll)
            {
                TextRenderer.DrawWrappedText(spriteBatch,
                    FontSet.FontSize.Large,
                    this.bonus,
                    new Vector2(x + 349, (y + 171)),
                    Alignment.TopRight,
                    Palette.MessageTextHeader,
                    null,
                    null,
                    null,
                    null,
                    0);
            }
            if (showTotal | showAll)
            {
                TextRenderer.DrawWrappedText(spriteBatch,
                    FontSet.FontSize.Large,
                    this.total,
                    new Vector2(x + 349, (y + 222)),
                    Alignment.TopRight,
                    Palette.MessageTextHeader,
                    null,
                    null,
                    null,
                    null,
                    0);
            }
        }
    }
}
