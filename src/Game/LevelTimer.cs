/*
 * Counts down a level's time limit in seconds, advancing one frame's worth per Update call, and
 * draws the remainder with one decimal place.
 */
namespace Game
{
    internal class LevelTimer
    {
        private float time;
        private bool stopped;

        public bool IsTimeUp => this.time <= 0f;

        public LevelTimer(int level)
        {
            // The length cycles every four levels: 30, 25, 20 and 15 seconds for level % 4 of 0 to
            // 3.
            this.time = 30 - (level % 4) * 5;
        }

        public void Stop()
        {
            // There is no restart; once stopped, Update no longer changes the time.
            this.stopped = true;
        }

        public void Update()
        {
            if (!this.stopped)
            {
                // Clamped so the time never drops below zero and IsTimeUp stays true.
                this.time -= 1f / Program.FPS;
                if (this.time <= 0f)
                {
                    this.time = 0f;
                }
            }
        }

        public void Draw(Microsoft.Xna.Framework.Graphics.SpriteBatch spriteBatch)
        {
            TextRenderer.DrawWrappedText(spriteBatch,
                FontSet.FontSize.Timer,
                ((int)this.time).ToString()
                    + "." + ((int)(this.time * 10f) % 10).ToString(),
                new Microsoft.Xna.Framework.Vector2(WindowManager.Center - 9, 42f),
                Alignment.TopCenter,
                Palette.HUDTextYellow,
                null,
                null,
                null,
                null,
                0);
        }
    }
}
