/*
 * Checks the game's rules both by playing real levels and by calling the state classes directly.
 * It covers bumping enemies from below, kicking frozen ones, the robot's second bump, the bell,
 * the late ghost, how levels are loaded, extra lives, the survival bonus and game over. In played
 * levels the helpers start a level straight from the engine, find entities through Play.Entities
 * and private fields, and provoke events with Play.MoveTo or direct calls to Hit and HandleKick,
 * then run a few frames so the engine can react. Enemy states are compared by reference against
 * the enemy's own state objects, such as walk and bumped.
 */
using System.Collections.Generic;
using System.Linq;
using App.Screens;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace Game.Tests
{
    public class RuleTests
    {
        /// <summary>
        /// Starts the level through the engine rather than the menus, waits for loading, and
        /// presses Enter before handing back the gameplay screen.
        /// </summary>
        static GameplayScreen StartLevel(Play play, int level)
        {
            play.Engine.StartGame(level, true);
            play.WaitForScreen();
            play.Choose(Keys.Enter);
            return Assert.IsType<GameplayScreen>(play.Screen);
        }

        /// <summary>Waits for a walking enemy of the type and bumps the floor under it, as a hero's head does.</summary>
        static T BumpedFromBelow<T>(Play play, GameplayScreen game) where T : Enemy
        {
            // The wait ends on the first enemy of the type whose state field is the same object as
            // its walk field and that stands over a floor, so a falling or already bumped enemy is
            // passed over. WaitFor fails the check if none appears within 2000 frames.
            T enemy = play.WaitFor(() => Play.Entities(game).OfType<T>().FirstOrDefault(e => Play.Get<object>(e, "state") == Play.Get<object>(e, "walk")
                && game.LevelManagerAccess.HasFloorBelow(e.Bounds)));
            BumpFloorUnder(play, game, enemy);
            return enemy;
        }

        static void BumpFloorUnder(Play play, GameplayScreen game, Enemy enemy)
        {
            // The floor is found with a strip one pixel high along the enemy's bottom row, and
            // First throws if no floor meets it. The hit is made as player one at the floor's left
            // edge, and three frames let the enemy react.
            Floor floor = Play.Get<List<Floor>>(game.LevelManagerAccess, "floors").First(f => f.Bounds.Intersects(new Rectangle(enemy.Bounds.X, enemy.Bounds.Bottom - 1, enemy.Bounds.Width, 1)));
            floor.Hit(PlayerIndex.One, null, floor.Bounds.X);
            play.Frames(3);
        }

        [Fact]
        public void ABumpFlipsAnEnemyAndAKickScoresWithARisingScore()
        {
            using (Play play = Play.ToMainMenu())
            {
                GameplayScreen game = StartLevel(play, 1);
                Strongman enemy = BumpedFromBelow<Strongman>(play, game);
                // Up to 100 frames are run until the bumped Strongman freezes.
                for (int i = 0; i < 100 && !enemy.IsFrozen; i++)
                    play.Frames();
                Assert.True(enemy.IsFrozen);
                Hero hero = Play.Get<Hero>(game.LevelManagerAccess, "player1");
                // Moving the hero onto the frozen enemy makes the kick in the next frame: the
                // enemy is defeated, the hero survives, and the score is 10 for the bump plus 500
                // for the kick.
                Play.MoveTo(hero, Play.Position(enemy));
                play.Frames();
                Assert.True(enemy.IsDefeated);
                Assert.False(hero.IsDead);
                Assert.Equal(10 + 500, game.Session.GetPlayer(PlayerIndex.One).Score);
                // Exactly one floating score appears; its y falls over 5 frames, so it rises on
                // screen, and 30 frames later it is gone from the list.
                List<FloatingScore> texts = Play.Get<List<FloatingScore>>(game.SpriteManagerAccess, "scoreTexts");
                FloatingScore text = Assert.Single(texts);
                float y = text.position.Y;
                play.Frames(5);
                Assert.True(text.position.Y < y);
                play.Frames(30);
                Assert.DoesNotContain(text, texts);
            }
        }

        [Fact]
        public void AHeroJumpingUnderAFloorBumpsTheEnemyOnIt()
        {
            using (Play play = Play.ToMainMenu())
            {
                GameplayScreen game = StartLevel(play, 1);
                Hero hero = Play.Get<Hero>(game.LevelManagerAccess, "player1");
                Strongman enemy = play.WaitFor(() => Play.Entities(game).OfType<Strongman>().FirstOrDefault());
                // The hero is put two tiles in and the enemy on the floor above at the same x.
                // Holding Up for 2 frames makes a jump, and 12 frames later the enemy is in its
                // bumped state with 10 points scored.
                Play.MoveTo(hero, new Vector2(2 * Tile.Size, Play.Position(hero).Y));
                Play.MoveTo(enemy, new Vector2(2 * Tile.Size, 7 * Tile.Size + 29));
                play.Hold(Keys.Up, 2);
                play.Frames(12);
                Assert.Same(Play.Get<object>(enemy, "bumped"), Play.Get<object>(enemy, "state"));
                Assert.Equal(10, game.Session.GetPlayer(PlayerIndex.One).Score);
            }
        }

        [Fact]
        public void TheRobotTakesTwoBumpsAndAKickedEnemyDoublesTheNext()
        {
            using (Play play = Play.ToMainMenu())
            {
                GameplayScreen game = StartLevel(play, 3);
                // On level 3 one bump is not enough for a Robot: its state is still not bumped,
                // and only a second bump 20 frames later sets it.
                Robot robot = BumpedFromBelow<Robot>(play, game);
                Assert.NotSame(Play.Get<object>(robot, "bumped"), Play.Get<object>(robot, "state"));
                play.Frames(20);
                BumpFloorUnder(play, game, robot);
                Assert.Same(Play.Get<object>(robot, "bumped"), Play.Get<object>(robot, "state"));

                // A Strongman is then bumped, and both enemies get up to 100 frames to freeze.
                Strongman strongman = BumpedFromBelow<Strongman>(play, game);
                for (int i = 0; i < 100 && !(robot.IsFrozen && strongman.IsFrozen); i++)
                    play.Frames();
                // The Strongman is placed on the Robot, and the Robot is kicked left for player
                // one. The next frame defeats the Strongman, and the expected total is 10 + 10 + 2
                // × 500 = 1020, with the Strongman's 500 doubled.
                Play.MoveTo(strongman, Play.Position(robot));
                robot.HandleKick(MovingEntity.Direction.Left, PlayerIndex.One);
                play.Frames();
                Assert.True(strongman.IsDefeated);
                Assert.Equal(10 + 10 + 2 * 500, game.Session.GetPlayer(PlayerIndex.One).Score);
            }
        }

        [Fact]
        public void TheBellBumpsEveryEnemyAndCountsDownItsStrikes()
        {
            using (Play play = Play.ToMainMenu())
            {
                GameplayScreen game = StartLevel(play, 5);
                // Level 5 has a bell with 3 strikes left at the start.
                Assert.Equal(3, game.LevelManagerAccess.GetBellRemaining());
                Enemy enemy = play.WaitFor(() => Play.Entities(game).OfType<Enemy>().FirstOrDefault(e => game.LevelManagerAccess.HasFloorBelow(e.Bounds)));
                Hero hero = Play.Get<Hero>(game.LevelManagerAccess, "player1");
                Bell bell = Play.Get<Bell>(game.LevelManagerAccess, "bell");
                // The hero is placed under the bell and jumps. Fifteen frames later one strike is
                // used, leaving 2, and the enemy found standing on a floor is in its bumped state.
                Play.MoveTo(hero, new Vector2(Play.Position(bell).X, Play.Position(hero).Y));
                play.Hold(Keys.Up, 2);
                play.Frames(15);
                Assert.Equal(2, game.LevelManagerAccess.GetBellRemaining());
                Assert.Same(Play.Get<object>(enemy, "bumped"), Play.Get<object>(enemy, "state"));
            }
        }

        [Fact]
        public void TheGhostArrivesLateAndKillsOnTouch()
        {
            using (Play play = Play.ToMainMenu())
            {
                GameplayScreen game = StartLevel(play, 2);
                Ghost ghost = Play.Get<Ghost>(game.LevelManagerAccess, "ghost");
                Hero hero = Play.Get<Hero>(game.LevelManagerAccess, "player1");
                // A thousand lives keep the long run from ending the game.
                game.Session.GetPlayer(PlayerIndex.One).Lives = 1000;
                // After 140 seconds of frames without drawing the ghost is still idle; up to 10
                // more seconds are allowed for it to start its chase.
                play.Frames(Program.FPS * 140, false);
                Assert.Same(Play.Get<object>(ghost, "idle"), Play.Get<object>(ghost, "state"));
                for (int i = 0; i < Program.FPS * 10 && Play.Get<object>(ghost, "state") != Play.Get<object>(ghost, "chase"); i++)
                    play.Frames(1, false);
                Assert.Same(Play.Get<object>(ghost, "chase"), Play.Get<object>(ghost, "state"));
                for (int i = 0; i < Program.FPS * 30 && !hero.IsDead; i++)
                {
                    // On each frame the hero's invincibilityTimer is stopped and the hero is moved
                    // onto the ghost, for up to 30 seconds, until the hero dies.
                    Play.Get<Timer>(hero, "invincibilityTimer").Stop();
                    Play.MoveTo(hero, Play.Position(ghost));
                    play.Frames();
                }
                Assert.True(hero.IsDead);
            }
        }

        [Fact]
        public void LevelsAreFoundInLevelsDatAndLevelsPast13RepeatTheLastWithMoreRobots()
        {
            using (Play play = Play.ToMainMenu())
            {
                // Levels 1 to 13 each build with both heroes, and a level counts as a bonus level
                // exactly when its first enemy byte is 0.
                for (int number = 1; number <= 13; number++)
                {
                    Level level = new Level(new LevelState(number, true, true));
                    Assert.NotNull(Play.Get<Hero>(level, "player1"));
                    Assert.NotNull(Play.Get<Hero>(level, "player2"));
                    Assert.Equal(new LevelState(number, true, false).IsBonusLevel, Play.Get<List<byte>>(level, "enemyData")[0] == 0);
                }
                // Level 15 has level 13's enemy list with two more entries of 2 appended.
                List<byte> last = Play.Get<List<byte>>(new Level(new LevelState(13, true, false)), "enemyData");
                List<byte> beyond = Play.Get<List<byte>>(new Level(new LevelState(15, true, false)), "enemyData");
                Assert.Equal(last.Concat(new byte[] { 2, 2 }), beyond);
                // Level 1 starts its enemy list with 1, and level 9 places 7 PositionedBurger
                // entities.
                Assert.Equal(1, Play.Get<List<byte>>(new Level(new LevelState(1, true, false)), "enemyData")[0]);
                Assert.Equal(7, Play.Get<List<GameObject>>(new Level(new LevelState(9, true, false)), "entities").OfType<PositionedBurger>().Count());
            }
        }

        [Fact]
        public void ScoringGivesAnExtraLifeEvery50000UpToLevel13()
        {
            // Starting from 2 lives, 49990 points give no life, and 10 more reach 50000 and give
            // the third. Another 60000 takes the score from 50000 to 110000, crossing only 100000,
            // for a fourth life.
            PlayerStats player = new PlayerStats(true) { Lives = 2 };
            player.AddScore(49990, true);
            Assert.Equal(2, player.Lives);
            player.AddScore(10, true);
            Assert.Equal(3, player.Lives);
            player.AddScore(60000, true);
            Assert.Equal(4, player.Lives);
            // With the second argument false, 50000 more points crossing 150000 add no life,
            // though the score still rises to 160000.
            player.AddScore(50000, false);
            Assert.Equal(4, player.Lives);
            Assert.Equal(160000, player.Score);
        }

        [Fact]
        public void TheSurvivalBonusGoesOnlyToAPlayerWhoLostNoLife()
        {
            // In a two-player level where player two lost a life, completing the level gives only
            // player one the PerfectLevelBonus, leaves player two with 1 life and advances to
            // level 2.
            LevelState state = new LevelState(1, true, true);
            state.GetPlayer(PlayerIndex.Two).LoseLife();
            state.CompleteLevel();
            Assert.Equal(LevelState.PerfectLevelBonus, state.GetPlayer(PlayerIndex.One).Score);
            Assert.Equal(0, state.GetPlayer(PlayerIndex.Two).Score);
            Assert.Equal(1, state.GetPlayer(PlayerIndex.Two).Lives);
            Assert.Equal(2, state.Level);

            // Completing level 4, a bonus level, scores nothing for player one even though no life
            // was lost.
            LevelState bonus = new LevelState(4, true, false);
            bonus.CompleteLevel();
            Assert.Equal(0, bonus.GetPlayer(PlayerIndex.One).Score);
        }

        [Fact]
        public void LosingWithNoLivesLeftEndsTheGame()
        {
            // In a one-player game, two lost lives already make the game over, yet the player only
            // counts as dead after a third.
            LevelState state = new LevelState(1, true, false);
            state.GetPlayer(PlayerIndex.One).LoseLife();
            state.GetPlayer(PlayerIndex.One).LoseLife();
            Assert.True(state.IsGameOver);
            Assert.False(state.GetPlayer(PlayerIndex.One).IsDead());
            state.GetPlayer(PlayerIndex.One).LoseLife();
            Assert.True(state.GetPlayer(PlayerIndex.One).IsDead());

            // In a two-player game, one player losing a life with true does not end the game.
            LevelState both = new LevelState(1, true, true);
            both.GetPlayer(PlayerIndex.One).LoseLife(true);
            Assert.False(both.IsGameOver);
        }
    }
}
