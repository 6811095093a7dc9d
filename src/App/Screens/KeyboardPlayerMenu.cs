/*
 * Lets the user pick which player's keyboard bindings to edit by switching to the Keyboard1 or
 * Keyboard2 menu. Back reverts settings, and OpenScreen makes Controls the parent screen and
 * preselects Back.
 */
using Game;

namespace App.Screens {
    internal class
KeyboardPlayerMenu : MenuBase {
        public KeyboardPlayerMenu (GameEngine engine, MenuScreen menu)
        : base(engine, menu){
            AddItem(new MenuItem(MenuLabel.Keyboard1, "Player 1", Select1));
            AddItem(new MenuItem(MenuLabel.Keyboard2, "Player 2", Select2));
            AddItem(new MenuItem(MenuLabel.Back, "Back", menu.RevertSettings));
            // Initialization
            OpenScreen(MenuId.Controls);
        }

        private void Select1 () {
            menu.SwitchMenu(MenuId.Keyboard1, false);
        }
        private void Select2 () {
            menu.SwitchMenu(MenuId.Keyboard2, false);
        }
    }
}
