/*
 * Builds the top-level menu. Its rows switch to the Play or Settings menus, open the passcode
 * dialog or the help popup, or start the demo on the engine.
 */
using Game;

namespace App.Screens {
    internal class
MainMenu : MenuBase {
        public MainMenu (GameEngine engine, MenuScreen menu)
        : base(engine, menu){
            AddItem(new MenuItem(MenuLabel.Play, "Play", Play));
            AddItem(new MenuItem(MenuLabel.Passcode, "Passcode", menu.ShowPasscodeDialog));
            AddItem(new MenuItem(MenuLabel.Demo, "Demo", engine.StartDemo));
            AddItem(new MenuItem(MenuLabel.Settings, "Settings", Controls));
            // No OpenScreen call follows, so the parent screen field is never set here and the
            // selection stays at -1 until input moves it.
            AddItem(new MenuItem(MenuLabel.Help, "Help", Help));
        }

        private void Play () {
            menu.SwitchMenu(MenuId.Play, false);
        }
        private void Controls () {
            menu.SwitchMenu(MenuId.Settings, false);
        }
        private void Help () {
            menu.SetPopup(engine.Help);
        }
    }
}
