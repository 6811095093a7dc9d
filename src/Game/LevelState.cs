/*
 * Tracks the shared progress of a game: the current level number, both players' stats, whether two
 * are playing and how many rounds remain. CompleteLevel awards perfect-level bonuses and advances
 * the level. UpdateEarnedMore sets the per-player flag that ScoreSummary reads for bonus-stage
 * awards.
 */
namespace Game
{
    public class LevelState
    {
        public const int ExtraLifeScoreTarget = 50000;
        public const int PerfectLevelBonus = 5000;
        public int Level;
        /// <summary>
        /// Always holds two entries, index 0 for player one and index 1 for player two, even in a
        /// one-player game.
        /// </summary>
        private PlayerStats[] playerStats;
        private bool twoPlayer;
        private int roundsLeft;

        public bool IsTwoPlayer
        {
            get => twoPlayer;
            private set => twoPlayer = value;
        }

        /// <summary>
        /// The PlayerIndex value is cast to the array slot, so only One and Two are valid here.
        /// </summary>
        public PlayerStats GetPlayer(Microsoft.Xna.Framework.PlayerIndex player) => playerStats[(int)player];

        /// <summary>
        /// Bonus levels are those where Level + 1 is a multiple of 5, such as 4, 9 and 14, and only
        /// up to Game.Level.MaxLevel.
        /// </summary>
        public bool IsBonusLevel => Level <= Game.Level.MaxLevel && (Level + 1) % 5 == 0;

        /// <summary>
        /// In a one-player game this is over when player one has no lives left; in a two-player
        /// game only when both are out of lives.
        /// </summary>
        public virtual bool IsGameOver => GetPlayer(Microsoft.Xna.Framework.PlayerIndex.One).Lives <= 0 && (!IsTwoPlayer || !(GetPlayer(Microsoft.Xna.Framework.PlayerIndex.Two).Lives > 0));

        public int RoundsLeft
        {
            get => roundsLeft;
            private set => roundsLeft = value;
        }

        /// <summary>
        /// Sets up the level.
        /// </summary>
        /// <param name="level">The starting level.</param>
        /// <param name="firstPlayerScooby">Whether the first player is Scooby; the second is then Shaggy.</param>
        /// <param name="twoPlayer">Whether this game has two players.</param>
        public LevelState(int level, bool firstPlayerScooby, bool twoPlayer)
        {
            Level = level;
            // Both players get stats here, with opposite characters, 2 lives and a score of 0.
            // RoundsLeft starts at 3.
            this.playerStats = new PlayerStats[2];
            this.playerStats[0] = new PlayerStats(firstPlayerScooby);
            this.GetPlayer(Microsoft.Xna.Framework.PlayerIndex.One).Lives = 2;
            this.GetPlayer(Microsoft.Xna.Framework.PlayerIndex.One).Score = 0;
            this.playerStats[1] = new PlayerStats(!firstPlayerScooby);
            this.GetPlayer(Microsoft.Xna.Framework.PlayerIndex.Two).Lives = 2;
            this.GetPlayer(Microsoft.Xna.Framework.PlayerIndex.Two).Score = 0;
            this.IsTwoPlayer = twoPlayer;
            this.RoundsLeft = 3;
        }

        public virtual bool HasPerfectLevel(Microsoft.Xna.Framework.PlayerIndex player) => !GetPlayer(player).IsDead() && !GetPlayer(player).IsLifeLost();

        /// <summary>
        /// On a non-bonus level, each player with a perfect level gets PerfectLevelBonus, and both
        /// players are checked regardless of IsTwoPlayer. A bonus level instead resets RoundsLeft
        /// to 3. Level goes up by one in both cases.
        /// </summary>
        public void CompleteLevel()
        {
            if (!IsBonusLevel)
            {
                if (HasPerfectLevel(Microsoft.Xna.Framework.PlayerIndex.One))
                {
                    GetPlayer(Microsoft.Xna.Framework.PlayerIndex.One).AddScore(
                        PerfectLevelBonus,
                        (Level <= Game.Level.MaxLevel));
                }
                if (HasPerfectLevel(Microsoft.Xna.Framework.PlayerIndex.Two))
                {
                    GetPlayer(Microsoft.Xna.Framework.PlayerIndex.Two).AddScore(
                        PerfectLevelBonus,
                        (Level <= Game.Level.MaxLevel));
                }
            }
            else
            {
                this.RoundsLeft = 3;
            }
            this.Level++;
        }

        public void ResetLevelScores()
        {
            GetPlayer(Microsoft.Xna.Framework.PlayerIndex.One).ResetLevelScore();
            GetPlayer(Microsoft.Xna.Framework.PlayerIndex.Two).ResetLevelScore();
        }

        /// <summary>
        /// Ties mark both players: with 1200 each, both flags are true; with 1500 and 1200, only
        /// player one's is.
        /// </summary>
        public void UpdateEarnedMore()
        {
            GetPlayer(Microsoft.Xna.Framework.PlayerIndex.One).DidEarnMoreThisLevel = GetPlayer(Microsoft.Xna.Framework.PlayerIndex.One).LevelScore >= GetPlayer(Microsoft.Xna.Framework.PlayerIndex.Two).LevelScore;
            GetPlayer(Microsoft.Xna.Framework.PlayerIndex.Two).DidEarnMoreThisLevel = GetPlayer(Microsoft.Xna.Framework.PlayerIndex.One).LevelScore <= GetPlayer(Microsoft.Xna.Framework.PlayerIndex.Two).LevelScore;
        }

        public void AwardScore(int points, Microsoft.Xna.Framework.PlayerIndex player)
        {
            // The second argument is true only while Level is at most Game.Level.MaxLevel, the
            // same condition CompleteLevel passes.
            GetPlayer(player).AddScore(points, Level <= Game.Level.MaxLevel);
        }

        /// <summary>
        /// Negative values are ignored and leave RoundsLeft unchanged.
        /// </summary>
        public void TrySetRoundsLeft(int rounds)
        {
            if (rounds >= 0)
            {
                this.RoundsLeft = rounds;
            }
        }
    }
}
