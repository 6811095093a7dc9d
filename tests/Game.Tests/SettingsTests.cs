/*
 * Walks the settings menus with the keyboard and checks that each choice changes SettingsManager
 * and, where checked, is written to the settings file and read back on the next start. ToSettings
 * reaches the settings menu from the main menu. A fresh Play deletes the settings file, so every
 * case begins from the defaults, while Play(false) keeps the file to check what was saved.
 */
using System.IO;
using App.Screens;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace Game.Tests
{
    public class SettingsTests
    {
        /// <summary>
        /// Two presses of Up from item 0 wrap to item 4 and then reach item 3, whose Enter opens
        /// the settings menu.
        /// </summary>
        static Play ToSettings()
        {
            Play play = Play.ToMainMenu();
            play.Choose(Keys.Up, Keys.Up, Keys.Enter);
            Assert.IsType<SettingsMenu>(play.CurrentMenu);
            return play;
        }

        [Fact]
        public void FullscreenItemAndF11ToggleFullScreenAndAreSaved()
        {
            using (Play play = ToSettings())
            {
                // Item 1 of the settings menu opens the video menu; Up and Enter there switch
                // fullscreen on.
                play.Choose(Keys.Down, Keys.Enter);
                Assert.IsType<VideoMenu>(play.CurrentMenu);
                play.Choose(Keys.Up, Keys.Enter);
                // The setting, the checkbox and the saved file all agree after the change.
                Assert.True(SettingsManager.Fullscreen);
                Assert.True(play.CurrentMenu.GetItem<CheckBoxItem>(MenuLabel.Fullscreen).IsChecked);
                Assert.Contains("fullscreen=\"true\"", File.ReadAllText(Play.SettingsFile));
                // F11 turns fullscreen off again and the checkbox follows, without going through
                // the menu item.
                play.Choose(Keys.F11);
                Assert.False(SettingsManager.Fullscreen);
                Assert.False(play.CurrentMenu.GetItem<CheckBoxItem>(MenuLabel.Fullscreen).IsChecked);
            }
        }

        [Fact]
        public void VolumeSliderAndMusicChoiceChangeTheSoundAndSurviveARestart()
        {
            using (Play play = ToSettings())
            {
                // Item 2 opens the sound menu, where the volume starts at the default 50.
                play.Choose(Keys.Down, Keys.Down, Keys.Enter);
                Assert.IsType<SoundMenu>(play.CurrentMenu);
                Assert.Equal(50, SettingsManager.VolumePercent);
                // After two Ups the cursor is on the volume slider, where each Right or Left moves
                // the volume by 10: 50 to 60, then two Lefts down to 40.
                play.Choose(Keys.Up, Keys.Up, Keys.Right);
                Assert.Equal(60, SettingsManager.VolumePercent);
                play.Choose(Keys.Left, Keys.Left);
                Assert.Equal(40, SettingsManager.VolumePercent);
                // The music item below cycles on each Enter from SkyEndless to Denki to Off, and
                // with Off the media player is no longer playing.
                play.Choose(Keys.Down, Keys.Enter);
                Assert.Equal(BackgroundMode.SkyEndless, SettingsManager.Music);
                play.Choose(Keys.Enter);
                Assert.Equal(BackgroundMode.Denki, SettingsManager.Music);
                play.Choose(Keys.Enter);
                Assert.Equal(BackgroundMode.Off, SettingsManager.Music);
                Assert.NotEqual(Microsoft.Xna.Framework.Media.MediaState.Playing, Microsoft.Xna.Framework.Media.MediaPlayer.State);
            }
            // A second Play started without deleting the file reads back the volume of 40 and the
            // music turned off.
            using (Play play = new Play(false))
            {
                Assert.Equal(40, SettingsManager.VolumePercent);
                Assert.Equal(BackgroundMode.Off, SettingsManager.Music);
            }
        }

        [Fact]
        public void KeysAreRebound_EscapeCancels_ADuplicateIsRefused_ResetRestores()
        {
            using (Play play = ToSettings())
            {
                // Item 3 opens the controls menu; from there item 1 leads to the keyboard player
                // menu, whose item 1 is player one's keys.
                play.Choose(Keys.Down, Keys.Down, Keys.Down, Keys.Enter);
                Assert.IsType<ControlsMenu>(play.CurrentMenu);
                play.Choose(Keys.Down, Keys.Enter);
                Assert.IsType<KeyboardPlayerMenu>(play.CurrentMenu);
                play.Choose(Keys.Down, Keys.Enter);
                Assert.IsType<KeyboardP1Menu>(play.CurrentMenu);
                play.Choose(Keys.Down, Keys.Enter);
                Assert.IsType<KeyBindingItem>(play.Popup);
                play.Choose(Keys.I);
                Assert.Null(play.Popup);
                Assert.Equal(Keys.I, SettingsManager.keyboard[ControlAction.P1_Up]);

                // W is not taken for P1_Down: the popup stays open and the old key stays bound,
                // and Escape then closes it without a change.
                play.Choose(Keys.Down, Keys.Enter, Keys.W);
                Assert.IsType<KeyBindingItem>(play.Popup);
                Assert.Equal(Keys.Down, SettingsManager.keyboard[ControlAction.P1_Down]);
                play.Choose(Keys.Escape);
                Assert.Null(play.Popup);
                Assert.Equal(Keys.Down, SettingsManager.keyboard[ControlAction.P1_Down]);

                play.Choose(Keys.Escape, Keys.Escape);
                Assert.IsType<ControlsMenu>(play.CurrentMenu);
                Assert.Equal(Keys.I, SettingsManager.keyboard[ControlAction.P1_Up]);
                play.Choose(Keys.Down, Keys.Down, Keys.Enter);
                Assert.Equal(Keys.Up, SettingsManager.keyboard[ControlAction.P1_Up]);
                Assert.Equal("Controls reset to default.\n", Play.Get<string>(play.Popup, "message"));
            }
        }

        [Fact]
        public void GamepadMenuChoosesEachPlayersMoveStick()
        {
            using (Play play = ToSettings())
            {
                // From the controls menu, item 2 opens the move controls menu.
                play.Choose(Keys.Down, Keys.Down, Keys.Down, Keys.Enter, Keys.Down, Keys.Down, Keys.Enter);
                Assert.IsType<MoveControlsMenu>(play.CurrentMenu);
                // Enter on player one's move item sets the left stick, and a second Enter switches
                // it to the right stick. Player two's item below sets the left stick, and the
                // saved file records an RS button.
                play.Choose(Keys.Down, Keys.Enter);
                Assert.Equal(GamepadButton.LS, SettingsManager.gamepad[ControlAction.P1_Move]);
                play.Choose(Keys.Enter);
                Assert.Equal(GamepadButton.RS, SettingsManager.gamepad[ControlAction.P1_Move]);
                play.Choose(Keys.Down, Keys.Enter);
                Assert.Equal(GamepadButton.LS, SettingsManager.gamepad[ControlAction.P2_Move]);
                Assert.Contains("button=\"RS\"", File.ReadAllText(Play.SettingsFile));
            }
        }
    }
}
