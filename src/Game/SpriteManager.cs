/*
 * Draws the in-game HUD. The constructor loads the bar, overlay and hero icon textures,
 * DrawPlayerHud draws the bottom bar with level, lives and scores, and DrawTopLayer draws the
 * overlay and any floating scores. Callers add floating scores, and each UpdateScoreTexts call
 * steps them once. Both draw methods expect a SpriteBatch that has already begun.
 */
using System.Collections.Generic;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Game
{
    class SpriteManager
    {
        private List<FloatingScore> scoreTexts { get; set; }

        private Texture2D background { get; set; }

        private Texture2D foreground { get; set; }

        private Texture2D onePlayer { get; set; }

        private Texture2D scooby { get; set; }

        private Texture2D shaggy { get; set; }

        public SpriteManager()
        {
            background = ContentLoader.Load<Texture2D>("Textures/HUD/Bottom", false);
            foreground = ContentLoader.Load<Texture2D>("Textures/HUD/Top", false);
            onePlayer = ContentLoader.Load<Texture2D>("Textures/HUD/OnePlayer", false);
            scooby = ContentLoader.Load<Texture2D>("Textures/Hero/Scooby/Icon", false);
            shaggy = ContentLoader.Load<Texture2D>("Textures/Hero/Shaggy/Icon", false);
            scoreTexts = new List<FloatingScore>();
        }

        public void AddScoreText(FloatingScore scoreText)
        {
            scoreTexts.Add(scoreText);
        }

        public void UpdateScoreTexts()
        {
            // Removes an entry once it has expired; the index is stepped back after
            // RemoveAt so the element that shifts into that slot is not skipped.
            for(int text = 0; text < scoreTexts.Count; text++)
            {
                scoreTexts[text].Rise();
                if (scoreTexts[text].IsExpired)
                {
                    scoreTexts.RemoveAt(text--);
                }
            }
        }

        /// <summary>
        /// Grayscale needs a separate batch. The caller's batch is ended before ApplyGrayscale and
        /// restarted afterwards with deferred point-clamp settings, so any other settings the
        /// caller began with are lost.
        /// </summary>
        void DrawIcon(SpriteBatch spriteBatch, Texture2D icon, int x, bool grayscale)
        {
            if(grayscale)
            {
                spriteBatch.End();
                GrayscaleEffects.ApplyGrayscale(spriteBatch);
            }
            // Icons sit at a fixed y of 422; x picks the slot, 60 for the first and 422 for the
            // second.
            spriteBatch.DrawSprite(icon, new Vector2(x, 422), SpriteEffects.None, null, null, 1f, 0);
            if(grayscale)
            {
                spriteBatch.End();
                spriteBatch.Begin(SpriteSortMode.Deferred, null, SamplerState.PointClamp, null, null, null, null);
            }
        }

        public void DrawPlayerHud(SpriteBatch spriteBatch, LevelState session)
        {
            // The bar is anchored to the window bottom: its top is the window height minus the
            // texture height.
            spriteBatch.DrawSprite(background, new Vector2(0, (int)WindowManager.Height - background.Height), SpriteEffects.None, null, null, 1f, 0);

            if (!session.IsTwoPlayer)
            {
                spriteBatch.DrawSprite(onePlayer, new Vector2(128, 433), SpriteEffects.None, null, null, 1f, 0);
            }
            TextRenderer.DrawWrappedText(spriteBatch, FontSet.FontSize.Big, session.Level, new Vector2(392, 435), Alignment.TopCenter, Palette.HUDTextGreen, null, null, null, null, 0);

            PlayerIndex player = PlayerIndex.One;
            // In a versus level whose active player is Two, the first slot shows player Two
            // instead of player One.
            if(session is VersusLevel && (session as VersusLevel).ActivePlayer() == PlayerIndex.Two)
            {
                player = PlayerIndex.Two;
            }
            DrawIcon(spriteBatch, session.GetPlayer(player).IsScooby() ? scooby : shaggy, 60, session.GetPlayer(player).IsDead());
            TextRenderer.DrawWrappedText(spriteBatch, FontSet.FontSize.Big, session.GetPlayer(player).Lives, new Vector2(121, 435), Alignment.TopRight, Palette.HUDTextYellow, null, null, null, null, 0);
            // Score x is 647 in single player and 287 in two-player, where 647 goes to player
            // Two's score; all HUD numbers are right-aligned at their x.
            TextRenderer.DrawWrappedText(spriteBatch, FontSet.FontSize.Big, session.GetPlayer(player).Score, new Vector2(session.IsTwoPlayer ? 287 : 647, 435), Alignment.TopRight, Palette.HUDTextYellow, null, null, null, null, 0);

            if(session.IsTwoPlayer)
            {
                DrawIcon(spriteBatch, session.GetPlayer(PlayerIndex.Two).IsScooby() ? scooby : shaggy, 422, session.GetPlayer(PlayerIndex.Two).IsDead());
                TextRenderer.DrawWrappedText(spriteBatch, FontSet.FontSize.Big, session.GetPlayer(PlayerIndex.Two).Lives, new Vector2(479, 435), Alignment.TopRight, Palette.HUDTextYellow, null, null, null, null, 0);
                TextRenderer.DrawWrappedText(spriteBatch, FontSet.FontSize.Big, session.GetPlayer(PlayerIndex.Two).Score, new Vector2(647, 435), Alignment.TopRight, Palette.HUDTextYellow, null, null, null, null, 0);
            }
        }

        public void DrawTopLayer(SpriteBatch spriteBatch)
        {
            // The overlay is drawn first and the floating scores after it, so the scores appear
            // above it.
            spriteBatch.DrawSprite(foreground, null, SpriteEffects.None, null, null, 1f, 0);
            foreach (FloatingScore scoreText in scoreTexts)
            {
                scoreText.Draw(spriteBatch);
            }
        }
    }
}
