/*
 * Drives the real game through Play, pressing keys and running frames, and checks how the menu
 * screen reacts: the opening hint, cursor movement with wrap-around, switching between menus,
 * quitting, the help pages and the passcode panel. Each case starts its own Play, which Choose
 * feeds one key at a time followed by ten frames. Private fields such as selected, page, popup and
 * current are read by name through Play.Get, so renaming those fields breaks these checks.
 */
using App.Screens;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace Game.Tests
{
    public class MenuTests
    {
        [Fact]
        public void StartOpensTheWindowOnTheMenuWithTheGameHint()
        {
            // A fresh Play deletes the settings file first, so the window size and hint checked
            // below are the defaults of a first start.
            using (Play play = new Play())
            {
                MenuScreen menu = Assert.IsType<MenuScreen>(play.Screen);
                // The back buffer is expected at 720 by 576 pixels on that first start.
                Assert.Equal(720, play.Engine.GraphicsDevice.PresentationParameters.BackBufferWidth);
                Assert.Equal(576, play.Engine.GraphicsDevice.PresentationParameters.BackBufferHeight);
                // The hint sits in the menu's private message field; one Enter removes it, and
                // ToMainMenu repeats that step for the other cases.
                Assert.NotNull(Play.Get<MessageDialog>(menu, "message"));
                play.Choose(Keys.Enter);
                Assert.Null(Play.Get<MessageDialog>(menu, "message"));
            }
        }

        [Fact]
        public void UpDownMoveTheCursorAndSelectAndBackChangeMenus()
        {
            using (Play play = Play.ToMainMenu())
            {
                Assert.IsType<MainMenu>(play.CurrentMenu);
                // The cursor starts on item 0.
                Assert.Equal(0, Play.Get<int>(play.CurrentMenu, "selected"));
                play.Choose(Keys.Down, Keys.Down);
                Assert.Equal(2, Play.Get<int>(play.CurrentMenu, "selected"));
                // Three presses of Up from item 2 give 1, 0 and then 4, so moving up from the
                // first item wraps to the last, index 4.
                play.Choose(Keys.Up, Keys.Up, Keys.Up);
                Assert.Equal(4, Play.Get<int>(play.CurrentMenu, "selected"));
                // With S and then Enter the main menu hands over to the ModeMenu, and the Escape
                // below returns to the main menu rather than ending the program.
                play.Choose(Keys.S, Keys.Enter);
                Assert.IsType<ModeMenu>(play.CurrentMenu);
                play.Choose(Keys.Escape);
                Assert.IsType<MainMenu>(play.CurrentMenu);

                // A turn of the mouse wheel hands the prompts back from the gamepad to the mouse.
                InputManager.Gamepad.Latched = true;
                // ScrollY is raised by 120 and two frames are run so the input code sees the new
                // wheel value.
                Play.ScrollWheel(120);
                play.Frames(2);
                Assert.False(InputManager.Gamepad.Latched);
            }
        }

        [Fact]
        public void BackOnTheMainMenuEndsTheProgram()
        {
            using (Play play = Play.ToMainMenu())
            {
                bool exiting = false;
                // The flag is set from the engine's Exiting event, so the check does not depend on
                // the window actually closing.
                play.Engine.Exiting += (sender, args) => exiting = true;
                play.Choose(Keys.Escape);
                Assert.True(exiting);
            }
        }

        [Fact]
        public void HelpOpensFromTheMenuAndF1AndTurnsItsPages()
        {
            using (Play play = Play.ToMainMenu())
            {
                // F1 opens the help as a popup over the main menu; Down and Up then turn its
                // pages, with Down twice from page 0 reaching 2 and one Up returning to 1.
                play.Choose(Keys.F1);
                HelpPanel help = Assert.IsType<HelpPanel>(play.Popup);
                play.Choose(Keys.Down, Keys.Down);
                Assert.Equal(2, Play.Get<int>(help, "page"));
                play.Choose(Keys.Up);
                Assert.Equal(1, Play.Get<int>(help, "page"));
                // Escape closes the popup and puts the same panel back on page 0, so a reopened
                // help starts at its first page.
                play.Choose(Keys.Escape);
                Assert.Null(play.Popup);
                Assert.Equal(0, Play.Get<int>(help, "page"));
                // Up from item 0 wraps to item 4, and Enter there opens the same help; Enter
                // inside the help closes it.
                play.Choose(Keys.Up, Keys.Enter);
                Assert.IsType<HelpPanel>(play.Popup);
                play.Choose(Keys.Enter);
                Assert.Null(play.Popup);
            }
        }

        [Fact]
        public void PasscodeLeadsToTheCharacterSelectAndThatLevel()
        {
            using (Play play = Play.ToMainMenu())
            {
                // Item 1 of the main menu opens the passcode panel.
                play.Choose(Keys.Down, Keys.Enter);
                Assert.IsType<PasscodePanel>(play.Popup);
                // The four digits are typed one key at a time; the 30 frames that follow let the
                // panel accept the code and replace itself with the character select.
                play.Choose(Keys.D2, Keys.D2, Keys.D1, Keys.D8);
                play.Frames(30);
                Assert.IsType<CharacterSelectPanel>(play.Popup);
                // Enter in the character select starts a game at level 10 for this code, and
                // WaitForScreen lets it finish loading.
                play.Choose(Keys.Enter);
                play.WaitForScreen();
                GameplayScreen game = Assert.IsType<GameplayScreen>(play.Screen);
                Assert.Equal(10, game.Session.Level);
            }
        }

        [Fact]
        public void AnInvalidPasscodeClosesAndBackCloses()
        {
            using (Play play = Play.ToMainMenu())
            {
                play.Choose(Keys.Down, Keys.Enter);
                // Arrow keys and three digits are entered; after 30 frames the panel has closed by
                // itself and the main menu is current again.
                play.Choose(Keys.Up, Keys.Up, Keys.Right, Keys.D9, Keys.D6, Keys.D9);
                play.Frames(30);
                Assert.Null(play.Popup);
                Assert.IsType<MainMenu>(play.CurrentMenu);
                // The cursor is still on item 1, so Enter reopens the panel, and Escape closes it
                // without input.
                play.Choose(Keys.Enter);
                Assert.IsType<PasscodePanel>(play.Popup);
                play.Choose(Keys.Escape);
                Assert.Null(play.Popup);
            }
        }
    }
}
