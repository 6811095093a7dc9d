/*
 * Shows the end-of-level score screen, with one ScoreSummary per player that reveals the level
 * score, then the bonus, then a total that counts up. The constructor starts the reveal timers
 * together, and Update ticks them each frame. Once every total has been reached, a short wait runs
 * before the continue prompt appears. A dismiss press before that skips straight to the final
 * numbers instead of closing. Only after the prompt stage is over does a press reach the base
 * Dialog, which starts its close delay and later calls onClose.
 */
using System;
using Game;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;

namespace App.Screens
{
    internal class LevelSummaryDialog : Dialog
    {
        private ScoreSummary summaryP1;
        private ScoreSummary summaryP2;
        /// <summary>
        /// The three reveal timers run at once, with lengths of 0.4, 0.8 and 1.2 times Program.FPS,
        /// so the score, bonus and total rows appear in that order as each timer stops.
        /// </summary>
        private Timer showLevelScore;
        private Timer showBonus;
        private Timer showLevelTotal;
        /// <summary>
        /// Created unstarted in the constructor, and set to null when it runs out or on a skip.
        /// Both Update and Draw treat null as the signal that the continue prompt may show.
        /// </summary>
        private Timer showContinue;
        private bool isBonusStage;

        /// <summary>
        /// In two-player games the header reads "Congratulations Guys!" followed by an indented
        /// second line; otherwise it reads "Congratulations!". Level 3 gives "...\nLevel 3
        /// complete". The message is empty because the summaries draw the body.
        /// </summary>
        public LevelSummaryDialog(LevelState level, Texture2D scoobyHead, Texture2D shaggyHead, Action onClose) : base(
            "Congratulations" + (level.IsTwoPlayer ? " Guys!\n    " : "!\n") + "Level " + level.Level + " complete", "", "Press SELECT To Continue", onClose)
        {
            this.frame = new Rectangle(109, 100, 500, 318);
            this.isBonusStage = level.IsBonusLevel;
            VersusLevel versusLevel = level as VersusLevel;
            // For a VersusLevel, the first summary shows whichever player ActivePlayer returns
            // rather than always player one.
            this.summaryP1 = new ScoreSummary(level.GetPlayer(versusLevel != null ? versusLevel.ActivePlayer() : Microsoft.Xna.Framework.PlayerIndex.One), this.isBonusStage, scoobyHead, shaggyHead);
            if (level.IsTwoPlayer)
            {
                // The second column exists only in two-player games, and every later use goes
                // through ?. so a null summaryP2 is allowed.
                this.summaryP2 = new ScoreSummary(level.GetPlayer(Microsoft.Xna.Framework.PlayerIndex.Two), level.IsBonusLevel, scoobyHead, shaggyHead);
            }
            this.showLevelScore = new Timer(Program.FPS * 0.4f, null);
            this.showBonus = new Timer(Program.FPS * 0.8f, null);
            this.showLevelTotal = new Timer(Program.FPS * 1.2f, null);
            this.showLevelScore.Start();
            this.showBonus.Start();
            this.showLevelTotal.Start();
            // Half a second at Program.FPS and not started here; Update starts it only when the
            // totals have finished counting.
            this.showContinue = new Timer(Program.FPS / 2, null);
        }

        public override void Update()
        {
            // Skip: while showContinue is still non-null, a dismiss press stops the reveal timers,
            // which makes all three rows count as shown, and jumps both totals to their targets.
            // Returning early keeps base.Update from seeing the same press, so closing needs a
            // second press.
            if (this.showContinue != null && this.IsDismissPressed)
            {
                this.showLevelScore.Stop();
                this.showBonus.Stop();
                this.showLevelTotal.Stop();
                this.summaryP1.SkipToTotal();
                this.summaryP2?.SkipToTotal();
                this.showContinue = null;
                return;
            }
            // Reveal and counting steps pause once the close delay is running.
            if (!this.closeDelay.IsRunning)
            {
                this.showLevelScore.Tick();
                this.showBonus.Tick();
                this.showLevelTotal.Tick();
                // Totals count only after the last reveal timer has stopped, advancing one
                // AdvanceTotal step per frame for each player.
                if (!this.showLevelTotal.IsRunning)
                {
                    this.summaryP1.AdvanceTotal();
                    this.summaryP2?.AdvanceTotal();
                    if (this.summaryP1.IsTotalReached)
                    {
                        // A missing second player counts as reached through ?? true, so one-player
                        // games wait only on summaryP1.
                        if (this.summaryP2?.IsTotalReached ?? true)
                        {
                            this.showContinue?.Start();
                        }
                    }
                }
                // When this timer stops, showContinue becomes null. That both shows the prompt in
                // Draw and hands dismiss input over to base.Update.
                if (this.showContinue != null && this.showContinue.IsRunning)
                {
                    this.showContinue.Tick();
                    if (!this.showContinue.IsRunning)
                    {
                        this.showContinue = null;
                    }
                }
            }
            base.Update();
        }

        private void DrawDoubleArrow(SpriteBatch spriteBatch, Vector2 position, int length)
        {
            Primitives.DrawLineAtAngle(spriteBatch, position, length, 0f, Palette.MessageOutline, 3);
            Primitives.DrawLineAtAngle(spriteBatch, position + new Vector2(0f, 7f), length, 0f, Palette.MessageOutline, 3);
            Primitives.DrawLineBetween(spriteBatch, position + new Vector2(length + 6, 6f), position + new Vector2(length - 1, 10f), Palette.MessageOutline, 2);
            Primitives.DrawLineBetween(spriteBatch, position + new Vector2(length - 1, 0f), position + new Vector2(length + 6, 4f), Palette.MessageOutline, 2);
            Primitives.DrawLineBetween(spriteBatch, position + new Vector2(1f, 10f), position + new Vector2(-6f, 6f), Palette.MessageOutline, 2);
            Primitives.DrawLineBetween(spriteBatch, position + new Vector2(-6f, 4f), position + new Vector2(1f, 0f), Palette.MessageOutline, 2);
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            this.DrawFrame(spriteBatch);
            // Panels at fixed y 50 and 389 sit behind the header and behind the continue prompt,
            // each inset 50 px from both sides of the frame.
            base.DrawPanel(spriteBatch, new Rectangle(this.frame.X + 50, 50, this.frame.Width - 100, 100), true);
            base.DrawPanel(spriteBatch, new Rectangle(this.frame.X + 50, 389, this.frame.Width - 100, 60), true);
            this.DrawDoubleArrow(spriteBatch, new Vector2(this.frame.X + 41, this.frame.Y + 206), 418);

            // Set before the header is drawn so its two lines use 27 px spacing.
            TextRenderer.SetLineSpacing(FontSet.FontSize.Large, 27);

            TextRenderer.DrawWrappedText(spriteBatch,
                FontSet.FontSize.Large,
                this.header,
                new Vector2(this.frame.X + this.frame.Width / 2, (this.frame.Y - 28)),
                Alignment.TopCenter,
                Palette.ButtonText,
                null,
                null,
                null,
                null,
                0);

            TextRenderer.DrawWrappedText(spriteBatch,
                FontSet.FontSize.Large,
                "Level score",
                new Vector2(this.frame.X + 114, (this.frame.Y + 129)),
                Alignment.TopLeft,
                Palette.MessageText,
                null,
                null,
                null,
                null,
                0);

            TextRenderer.DrawWrappedText(spriteBatch,
                FontSet.FontSize.Large,
                this.isBonusStage ? "Item Bonus" : "Survival bonus",
                new Vector2((this.frame.X + (this.isBonusStage ? 120 : 77)), (this.frame.Y + 170)),
                Alignment.TopLeft,
                Palette.MessageText,
                null,
                null,
                null,
                null,
                0);

            TextRenderer.DrawWrappedText(spriteBatch,
                FontSet.FontSize.Large,
                "Level total",
                new Vector2(this.frame.X + 108, (this.frame.Y + 221)),
                Alignment.TopLeft,
                Palette.MessageText,
                null,
                null,
                null,
                null,
                0);

            // The prompt stays hidden until a skip or the post-count wait has cleared
            // showContinue; it also shows while the close delay runs.
            if (this.showContinue == null || this.closeDelay.IsRunning)
            {
                TextRenderer.DrawWrappedText(spriteBatch,
                    FontSet.FontSize.Large,
                    this.continueText,
                    new Vector2(this.frame.X + this.frame.Width / 2, (this.frame.Y + this.frame.Height - 13)),
                    Alignment.TopCenter,
                    Palette.ButtonText,
                    null,
                    null,
                    null,
                    null,
                    0);
            }

            // Passing closeDelay.IsRunning as showAll forces every row to be visible while
            // closing. Each reveal flag is true once its timer has stopped.
            this.summaryP1.Draw(spriteBatch, this.frame.X, this.frame.Y, this.closeDelay.IsRunning, !this.showLevelScore.IsRunning, !this.showBonus.IsRunning, !this.showLevelTotal.IsRunning);

            // The second player's column is drawn 100 px to the right of the first.
            this.summaryP2?.Draw(spriteBatch, this.frame.X + 100, this.frame.Y, this.closeDelay.IsRunning, !this.showLevelScore.IsRunning, !this.showBonus.IsRunning, !this.showLevelTotal.IsRunning);
        }
    }
}
