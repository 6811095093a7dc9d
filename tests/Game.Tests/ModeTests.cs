/*
 * Plays the modes reached from the mode menu: two players taking turns, both players in one level,
 * and the self-playing demo. It also checks the rules of VersusLevel on its own, without an
 * engine. The versus case follows one session object across two MultiplayerScreen instances, one
 * per turn, through to the results dialog and back to the menu. Lives are set by hand and heroes
 * are moved onto enemies with Play.MoveTo so that a death comes at once, and long stretches run
 * with drawing suppressed.
 */
using System.Collections.Generic;
using System.Linq;
using App.Screens;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace Game.Tests
{
    public class ModeTests
    {
        [Fact]
        public void TwoPlayerTakesTurnsAgainstTheTimerThenShowsTheResults()
        {
            using (Play play = Play.ToMainMenu())
            {
                // Enter on the first main-menu item opens the mode menu, where Down and Enter pick
                // the mode whose character select comes up as a popup.
                play.Choose(Keys.Enter, Keys.Down, Keys.Enter);
                Assert.IsType<CharacterSelectPanel>(play.Popup);
                // Two Enter presses pass the character select and start the first turn.
                play.Choose(Keys.Enter, Keys.Enter);
                play.WaitForScreen();
                MultiplayerScreen first = Assert.IsType<MultiplayerScreen>(play.Screen);
                VersusLevel versus = Assert.IsType<VersusLevel>(first.Session);
                Assert.Equal(PlayerIndex.One, versus.ActivePlayer());
                // After Enter the turn runs; two seconds of frames take the turn timer from 180
                // down to 178.
                play.Choose(Keys.Enter);
                play.Frames(Program.FPS * 2);
                Assert.Equal(178, Play.Get<int>(versus.Timer(), "time"));

                // Player one is given 700 points so the results have a winner, then loses the last
                // life, which ends the turn with the No more lives message.
                versus.AwardScore(700, PlayerIndex.One);
                Assert.Equal("No more lives", Play.Get<string>(play.LoseLastLife(first, PlayerIndex.One), "message"));
                // Enter on that message loads a second MultiplayerScreen for player two's turn on
                // the same session, back on level 1 with the timer reset to 180.
                play.Choose(Keys.Enter);
                play.WaitForScreen();
                MultiplayerScreen second = Assert.IsType<MultiplayerScreen>(play.Screen);
                Assert.Same(versus, second.Session);
                Assert.Equal(PlayerIndex.Two, versus.ActivePlayer());
                Assert.Equal(1, versus.Level);
                Assert.Equal(180, Play.Get<int>(versus.Timer(), "time"));
                // During player two's turn the hero in the level manager's player1 field is a
                // PlayerTwo, so the turns swap which hero fills that single slot.
                Assert.IsType<PlayerTwo>(Play.Get<Hero>(second.LevelManagerAccess, "player1"));

                play.Choose(Keys.Enter);
                // Ending player two's turn the same way leads, after Enter, to a ResultsDialog in
                // the screen's panel field; with player one holding the 700 points, it reports
                // that player 1 won.
                play.LoseLastLife(second, PlayerIndex.Two);
                play.Choose(Keys.Enter);
                ResultsDialog results = play.WaitFor(() => Play.Get<Dialog>(second, "panel") as ResultsDialog);
                Assert.Equal("Player 1 won", Play.Get<string>(results, "message"));
                play.Choose(Keys.Enter);
                play.WaitForScreen();
                Assert.IsType<MenuScreen>(play.Screen);
            }
        }

        [Fact]
        public void TheTurnEndsWhenTheTimeIsUp()
        {
            using (Play play = Play.ToMainMenu())
            {
                // The versus game is started straight from the engine, skipping the menus.
                play.Engine.StartMultiplayerGame(true);
                play.WaitForScreen();
                GameplayScreen game = Assert.IsType<MultiplayerScreen>(play.Screen);
                play.Choose(Keys.Enter);
                // A thousand lives keep the hero's deaths during the long run from ending the
                // turn, so only the clock can end it.
                game.Session.GetPlayer(PlayerIndex.One).Lives = 1000;
                // This runs 181 seconds of frames, one more than the 180-second turn, with drawing
                // suppressed; the panel then holds the Time is up message.
                play.Frames(Program.FPS * 181, false);
                MessageDialog over = Assert.IsType<MessageDialog>(Play.Get<Dialog>(game, "panel"));
                Assert.Equal("Time is up", Play.Get<string>(over, "message"));
            }
        }

        [Fact]
        public void VersusResultsAndWhoHasLost()
        {
            // A new VersusLevel starts with both scores equal, which reads as a draw; ten points
            // for player two make that player the winner.
            VersusLevel versus = new VersusLevel(true);
            Assert.Equal("It's a draw", versus.ResultText());
            versus.GetPlayer(PlayerIndex.Two).Score = 10;
            Assert.Equal("Player 2 won", versus.ResultText());

            // IsGameOver follows the active player: player two at zero lives changes nothing while
            // player one is active, and player one at zero ends it.
            versus.GetPlayer(PlayerIndex.Two).Lives = 0;
            Assert.False(versus.IsGameOver);
            versus.GetPlayer(PlayerIndex.One).Lives = 0;
            Assert.True(versus.IsGameOver);
            Assert.True(versus.HasPerfectLevel(PlayerIndex.One));
            Assert.False(versus.HasPerfectLevel(PlayerIndex.Two));

            // ResetGame starts the next turn: player two becomes active and the level returns from
            // 3 to 1. IsGameOver now follows player two's lives, so zero lives read as over until
            // one life is given.
            versus.Level = 3;
            versus.ResetGame();
            Assert.Equal(PlayerIndex.Two, versus.ActivePlayer());
            Assert.Equal(1, versus.Level);
            Assert.True(versus.IsGameOver);
            versus.GetPlayer(PlayerIndex.Two).Lives = 1;
            Assert.False(versus.IsGameOver);
        }

        [Fact]
        public void BattlePutsBothHeroesInOneLevelWithTheirOwnKeys()
        {
            using (Play play = Play.ToMainMenu())
            {
                // From the mode menu the third item is chosen, and the Enter presses that follow
                // pass the character select; the session then has two players in one
                // GameplayScreen.
                play.Choose(Keys.Enter, Keys.Down, Keys.Down, Keys.Enter, Keys.Enter, Keys.Enter);
                play.WaitForScreen();
                GameplayScreen game = Assert.IsType<GameplayScreen>(play.Screen);
                Assert.True(game.Session.IsTwoPlayer);
                play.Choose(Keys.Enter);
                Hero one = Assert.IsType<PlayerOne>(Play.Get<Hero>(game.LevelManagerAccess, "player1"));
                Hero two = Assert.IsType<PlayerTwo>(Play.Get<Hero>(game.LevelManagerAccess, "player2"));
                play.Frames(40);
                Vector2 start1 = Play.Position(one), start2 = Play.Position(two);
                // Holding A for 8 frames moves only player two left, by more than 10 pixels, while
                // player one stays put, so A belongs to player two's keys.
                play.Hold(Keys.A, 8);
                Assert.Equal(start1.X, Play.Position(one).X);
                Assert.True(Play.Position(two).X < start2.X - 10);

                // Player one loses the last life on an enemy, and up to 300 frames are run until
                // that player counts as dead.
                game.Session.GetPlayer(PlayerIndex.One).Lives = 0;
                Enemy enemy = play.WaitFor(() => Play.Entities(game).OfType<Enemy>().FirstOrDefault());
                Play.MoveTo(one, Play.Position(enemy));
                for (int i = 0; i < 300 && !game.Session.GetPlayer(PlayerIndex.One).IsDead(); i++)
                    play.Frames();
                Assert.True(game.Session.GetPlayer(PlayerIndex.One).IsDead());
                // No panel opens while player two can still play, and player one's hero is marked
                // dead.
                Assert.Null(Play.Get<Dialog>(game, "panel"));
                Assert.True(one.IsDead);

                // Completing the level then yields, within 400 frames, a summary dialog that also
                // carries a score summary for player two.
                game.CompleteLevel();
                LevelSummaryDialog summary = play.WaitFor(() => Play.Get<Dialog>(game, "panel") as LevelSummaryDialog, 400);
                Assert.NotNull(Play.Get<ScoreSummary>(summary, "summaryP2"));
            }
        }

        [Fact]
        public void TheDemoPlaysLevelOneByItselfThenReturnsToTheMenu()
        {
            using (Play play = Play.ToMainMenu())
            {
                // Item 2 of the main menu starts the demo on level 1 with InputManager.Buttons
                // holding input, so the hero moves within 40 frames without any key pressed.
                play.Choose(Keys.Down, Keys.Down, Keys.Enter);
                play.WaitForScreen();
                DemoScreen demo = Assert.IsType<DemoScreen>(play.Screen);
                Assert.Equal(1, demo.Session.Level);
                Assert.True(InputManager.Buttons.IsHolding);
                Hero hero = Play.Get<Hero>(demo.LevelManagerAccess, "player1");
                Vector2 start = Play.Position(hero);
                play.Frames(40);
                Assert.NotEqual(start.X, Play.Position(hero).X);
                // Nineteen seconds later, with drawing suppressed, the demo has handed back to the
                // menu screen and released the buttons.
                play.Frames(Program.FPS * 19, false);
                play.WaitForScreen();
                Assert.IsType<MenuScreen>(play.Screen);
                Assert.False(InputManager.Buttons.IsHolding);
                // The menu comes back with its cursor on item 0, so one Down reaches item 1.
                play.Choose(Keys.Down);
                Assert.Equal(1, Play.Get<int>(play.CurrentMenu, "selected"));

                // Starting the demo again and pressing Escape ends it early and returns to the
                // menu.
                play.Choose(Keys.Down, Keys.Enter);
                play.WaitForScreen();
                Assert.IsType<DemoScreen>(play.Screen);
                play.Choose(Keys.Escape);
                play.WaitForScreen();
                Assert.IsType<MenuScreen>(play.Screen);
            }
        }
    }
}
