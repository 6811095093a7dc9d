/*
 * Builds the player-two keyboard screen from four direction binding rows and a Back row. Choosing
 * a direction row passes its label to Rebind. Rebind makes that row start reading a key and shows
 * it as the menu popup.
 */
using Game;

namespace App.Screens {
    internal class
KeyboardP2Menu : MenuBase {
        public KeyboardP2Menu (GameEngine engine, MenuScreen menu)
        : base(engine, menu){
            AddItem(new KeyBindingItem(MenuLabel.KeyP2_Up, "Up", RebindP2Up));
            AddItem(new KeyBindingItem(MenuLabel.KeyP2_Down, "Down", RebindP2Down));
            AddItem(new KeyBindingItem(MenuLabel.KeyP2_Left, "Left", RebindP2Left));
            AddItem(new KeyBindingItem(MenuLabel.KeyP2_Right, "Right", RebindP2Right));
            // Back has to be added before OpenScreen below, which records Keyboard as the parent
            // screen and preselects the Back row by looking up its label.
            AddItem(new MenuItem(MenuLabel.Back, "Back", menu.RevertSettings));
            // Initialization
            OpenScreen(MenuId.Keyboard);
        }

        /// <summary>
        /// Each caller passes a label added in the constructor, so PressKeyBinding finds a
        /// key-binding row and starts it reading.
        /// </summary>
        private void Rebind (MenuLabel k) {
            menu.SetPopup(PressKeyBinding(k));
        }

        private void RebindP2Up () {
            Rebind(MenuLabel.KeyP2_Up);
        }
        private void RebindP2Down () {
            Rebind(MenuLabel.KeyP2_Down);
        }
        private void RebindP2Left () {
            Rebind(MenuLabel.KeyP2_Left);
        }
        private void RebindP2Right () {
            Rebind(MenuLabel.KeyP2_Right);
        }
    }
}
