/*
 * Builds the player-one keyboard screen from four direction binding rows and a Back row. Each
 * direction routes through Rebind, which starts that row reading a key and hands the row to the
 * menu as its popup.
 */
using App.Screens;

namespace Game {
    internal class
KeyboardP1Menu : MenuBase {
        public KeyboardP1Menu (GameEngine engine, MenuScreen menu)
        : base(engine, menu){
            AddItem(new KeyBindingItem(MenuLabel.KeyP1_Up, "Up", RebindP1Up));
            AddItem(new KeyBindingItem(MenuLabel.KeyP1_Down, "Down", RebindP1Down));
            AddItem(new KeyBindingItem(MenuLabel.KeyP1_Left, "Left", RebindP1Left));
            AddItem(new KeyBindingItem(MenuLabel.KeyP1_Right, "Right", RebindP1Right));
            // Back is added last so that OpenScreen, called after it, can find the Back row by
            // label, preselect it and set Keyboard as the parent screen.
            AddItem(new MenuItem(MenuLabel.Back, "Back", menu.RevertSettings));
            // Initialization
            OpenScreen(MenuId.Keyboard);
        }

        /// <summary>
        /// PressKeyBinding looks the row up by label; every label passed here was added in the
        /// constructor, so a row is found.
        /// </summary>
        private void Rebind (MenuLabel k) {
            menu.SetPopup(PressKeyBinding(k));
        }

        private void RebindP1Up () {
            Rebind(MenuLabel.KeyP1_Up);
        }
        private void RebindP1Down () {
            Rebind(MenuLabel.KeyP1_Down);
        }
        private void RebindP1Left () {
            Rebind(MenuLabel.KeyP1_Left);
        }
        private void RebindP1Right () {
            Rebind(MenuLabel.KeyP1_Right);
        }
    }
}
