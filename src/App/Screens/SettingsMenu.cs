/*
 * Routes to the Video, Sound and Controls sub-menus through SwitchMenu. Back reverts settings, and
 * Main is recorded as the parent screen.
 */
using Game;

namespace App.Screens {
    internal class
SettingsMenu : MenuBase {
        public SettingsMenu (GameEngine engine, MenuScreen menu)
        : base(engine, menu){
            AddItem(new MenuItem(MenuLabel.Video, "Video", Video));
            AddItem(new MenuItem(MenuLabel.Sound, "Sound", Sound));
            AddItem(new MenuItem(MenuLabel.Controls, "Controls", Controls));
            AddItem(new MenuItem(MenuLabel.Back, "Back", menu.RevertSettings));
            OpenScreen(MenuId.Main);
        }

        private void Video () {
            menu.SwitchMenu(MenuId.Video, false);
        }
        private void Sound () {
            menu.SwitchMenu(MenuId.Sound, false);
        }
        private void Controls () {
            // Only the Controls route passes true as the second SwitchMenu argument; the Video and
            // Sound routes pass false.
            menu.SwitchMenu(MenuId.Controls, true);
        }
    }
}
