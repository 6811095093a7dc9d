/*
 * Drives the real game through the Play helper, using key presses, frame steps and reflection
 * reads of private fields. Most tests start from the main menu and enter a one-player level
 * through StartOnePlayer. The bonus test starts a level directly. Each test disposes its Play in a
 * using block.
 */
using System.Collections.Generic;
using System.Linq;
using App.Screens;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace Game.Tests
{
    public class GameTests
    {
        /// <summary>Play > One Player > the character select > the level intro, closed.</summary>
        static GameplayScreen StartOnePlayer(Play play)
        {
            // The three Enters pick Play, One Player and the character. The level then opens with
            // a MessageDialog in its panel field, which one more Enter closes.
            play.Choose(Keys.Enter, Keys.Enter, Keys.Enter);
            play.WaitForScreen();
            GameplayScreen game = Assert.IsType<GameplayScreen>(play.Screen);
            Assert.IsType<MessageDialog>(Play.Get<Dialog>(game, "panel"));
            play.Choose(Keys.Enter);
            Assert.Null(Play.Get<Dialog>(game, "panel"));
            return game;
        }

        /// <summary>
        /// Reads the hero from a level-manager field, by default "player1".
        /// </summary>
        static Hero Player(GameplayScreen game, string field = "player1") => Play.Get<Hero>(game.LevelManagerAccess, field);

        [Fact]
        public void OnePlayerHeroWalksJumpsAndEnemiesComeOutOfTheUpperDoors()
        {
            using (Play play = Play.ToMainMenu())
            {
                GameplayScreen game = StartOnePlayer(play);
                Assert.Equal(1, game.Session.Level);
                Hero hero = Player(game);
                // Steps 40 frames before taking the starting position for the walk check.
                play.Frames(40);
                Vector2 start = Play.Position(hero);
                play.Hold(Keys.Left, 10);
                // Ten frames of Left must move the hero more than 20 px left.
                Assert.True(Play.Position(hero).X < start.X - 20);
                float ground = Play.Position(hero).Y;
                play.Hold(Keys.Up, 2);
                play.Frames(5);
                // Screen y grows downward, so a jump must lower Y by more than 20 px.
                Assert.True(Play.Position(hero).Y < ground - 20);

                Strongman enemy = play.WaitFor(() => Play.Entities(game).OfType<Strongman>().FirstOrDefault());
                // Level.Height times Tile.Size over 2 gives the pixel midline, so this enemy must
                // be in the upper half.
                Assert.True(Play.Position(enemy).Y < Level.Height / 2 * Tile.Size);

                play.Choose(Keys.Escape);
                play.WaitForScreen();
                Assert.IsType<MenuScreen>(play.Screen);
            }
        }

        [Fact]
        public void EnemiesGoBackInThroughTheLowerDoorsAndComeOutOfTheUpperOnes()
        {
            using (Play play = Play.ToMainMenu())
            {
                GameplayScreen game = StartOnePlayer(play);
                // With 1000 lives, hero deaths cannot end the level during the search of up to
                // 5000 frames.
                game.Session.GetPlayer(PlayerIndex.One).Lives = 1000;
                Strongman enemy = null;
                for (int i = 0; i < 5000 && enemy == null; i++)
                {
                    play.Frames(1, false);
                    // A running respawnTimer marks an enemy that has gone back in through a door.
                    enemy = Play.Entities(game).OfType<Strongman>().FirstOrDefault(e => Play.Get<Timer>(e, "respawnTimer").IsRunning);
                }
                Assert.NotNull(enemy);
                // After one second of frames, Program.FPS, the enemy must be back out in the upper
                // half.
                play.Frames(Program.FPS);
                Assert.True(Play.Position(enemy).Y < Level.Height / 2 * Tile.Size);
                // One of the upper doors must match both the enemy's exit tile and its direction.
                Assert.Contains(Play.Get<List<Door>>(game.LevelManagerAccess, "spawners"), door => door.IsAboveMidline()
                    && new Point(door.TileColumn(), door.TileRow()) == Play.Get<Point>(enemy, "exitPosition")
                    && door.Facing() == Play.Get<MovingEntity.Direction>(enemy, "direction"));
            }
        }

        [Fact]
        public void TouchingALiveEnemyKillsTheHeroWhoComesBackFlashingWithALifeLess()
        {
            using (Play play = Play.ToMainMenu())
            {
                GameplayScreen game = StartOnePlayer(play);
                Hero hero = Player(game);
                Strongman enemy = play.WaitFor(() => Play.Entities(game).OfType<Strongman>().FirstOrDefault());
                // Putting the hero on the enemy's position causes the touch, and one frame later
                // the hero must be dead.
                Play.MoveTo(hero, Play.Position(enemy));
                play.Frames();
                Assert.True(hero.IsDead);
                // Waits at most 300 frames for the hero to come back.
                for (int i = 0; i < 300 && hero.IsDead; i++)
                    play.Frames();
                Assert.False(hero.IsDead);
                // The count read after the revival must be 1, and the running invincibility timer
                // is checked next.
                Assert.Equal(1, game.Session.GetPlayer(PlayerIndex.One).Lives);
                Assert.True(Play.Get<Timer>(hero, "invincibilityTimer").IsRunning);
            }
        }

        [Fact]
        public void NoLivesLeftShowsGameOverThenTheMenu()
        {
            using (Play play = Play.ToMainMenu())
            {
                GameplayScreen game = StartOnePlayer(play);
                MessageDialog over = play.LoseLastLife(game, PlayerIndex.One);
                // The header is a private field of the dialog.
                Assert.Equal("Game over", Play.Get<string>(over, "header"));
                play.Choose(Keys.Enter);
                play.WaitForScreen();
                Assert.IsType<MenuScreen>(play.Screen);
            }
        }

        [Fact]
        public void WhenTheLastEnemyIsGoneTheSummaryCountsUpAndLevelTwoKeepsTheScore()
        {
            using (Play play = Play.ToMainMenu())
            {
                GameplayScreen game = StartOnePlayer(play);
                game.Session.AwardScore(1200, PlayerIndex.One);
                for (int spawned = 0; spawned < 3; spawned++)
                {
                    // Each kill targets an enemy that is not yet defeated, waiting until one
                    // exists.
                    Strongman enemy = play.WaitFor(() => Play.Entities(game).OfType<Strongman>().FirstOrDefault(e => !e.IsDefeated));
                    enemy.Kill(PlayerIndex.One);
                }
                // Waits up to 400 for the level summary to replace the panel.
                LevelSummaryDialog summary = play.WaitFor(() => Play.Get<Dialog>(game, "panel") as LevelSummaryDialog, 400);
                ScoreSummary score = Play.Get<ScoreSummary>(summary, "summaryP1");
                Assert.Equal(5000, Play.Get<int>(score, "bonus"));
                // The total must still be counting up when the summary first appears.
                Assert.False(score.IsTotalReached);
                for (int i = 0; i < 400 && !score.IsTotalReached; i++)
                    play.Frames();
                // 6200 is the 1200 awarded plus the 5000 bonus.
                Assert.Equal(6200, Play.Get<int>(score, "total"));
                play.Frames(20);
                play.Choose(Keys.Enter);
                play.WaitForScreen();
                GameplayScreen next = Assert.IsType<GameplayScreen>(play.Screen);
                Assert.Equal(2, next.Session.Level);
                // Level 2 must start with the 6200 carried over.
                Assert.Equal(6200, next.Session.GetPlayer(PlayerIndex.One).Score);
            }
        }

        [Fact]
        public void BonusLevelRunsItsTimerAndItsBurgersAreCollected()
        {
            using (Play play = Play.ToMainMenu())
            {
                // Starts level 4 directly rather than going through the menu.
                play.Engine.StartGame(4, true);
                play.WaitForScreen();
                GameplayScreen game = Assert.IsType<GameplayScreen>(play.Screen);
                play.Choose(Keys.Enter);
                LevelTimer timer = Play.Get<LevelTimer>(game, "timeLimit");
                float time = Play.Get<float>(timer, "time");
                play.Frames(25);
                // After 25 frames the level timer must have dropped by more than 0.5.
                Assert.True(Play.Get<float>(timer, "time") < time - 0.5f);
                Hero hero = Player(game);
                List<PositionedBurger> burgers = Play.Entities(game).OfType<PositionedBurger>().ToList();
                Assert.Equal(7, burgers.Count);
                foreach (PositionedBurger burger in burgers)
                {
                    // Moving the hero onto each burger and stepping one frame must remove that
                    // burger.
                    Play.MoveTo(hero, Play.Position(burger));
                    play.Frames();
                    Assert.True(burger.IsRemoved);
                }
                // The 7 burgers at 250 each give 1750.
                Assert.Equal(7 * 250, game.Session.GetPlayer(PlayerIndex.One).Score);
                LevelSummaryDialog summary = play.WaitFor(() => Play.Get<Dialog>(game, "panel") as LevelSummaryDialog, 400);
                Assert.Equal(5000, Play.Get<int>(Play.Get<ScoreSummary>(summary, "summaryP1"), "bonus"));
            }
        }
    }
}
