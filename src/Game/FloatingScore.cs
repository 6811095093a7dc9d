/*
 * Holds a score popup that moves up 2 px on each Rise call. It expires once its timer, started at
 * construction with Program.FPS, stops running. Callers step it with Rise, draw it, and drop it
 * when IsExpired is true.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Game
{
    #region Floating Score
    internal class FloatingScore
    {
        int score;
        public Vector2 position;
        Timer timer;
        int multiplier;

        public FloatingScore(int score, Vector2 position, int multiplier = 1)
        {
            this.Value = score;
            this.position = position;
            this.multiplier = multiplier;
            this.timer = new Timer(Program.FPS, null);
            this.timer.Start();
        }

        public void Rise()
        {
            this.position.Y -= 2;
            // Ticking happens only while the timer runs, so calls after expiry still move the text
            // but leave the timer alone.
            if (this.timer.IsRunning)
            {
                this.timer.Tick();
            }
        }

        public void Draw(SpriteBatch spriteBatch)
        {
            // The multiplier is shown as a prefix only when it is above 1: value 100 with
            // multiplier 3 draws "3*100", and with multiplier 1 just "100".
            TextRenderer.DrawWrappedText(
                spriteBatch,
                FontSet.FontSize.Small,
                (multiplier > 1 ? multiplier.ToString()+"*" : "")+Value.ToString(),
                position,
                Alignment.MiddleCenter,
                Palette.ScoreTextYellow
                );
        }

        public bool IsExpired
        {
            get
            {
                return !this.timer.IsRunning;
            }
        }

        public int Score
        {
            get
            {
                // For example, Value 100 with multiplier 3 gives a Score of 300; Value stays the
                // unmultiplied base.
                return this.Value * this.multiplier;
            }
        }

        public int Value
        {
            get
            {
                return score;
            }
            private set
            {
                score = value;
            }
        }
    }
    #endregion
}
