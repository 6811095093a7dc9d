/*
 * Routes to the keyboard or gamepad binding menus, or resets every binding to its default and
 * confirms with a message popup. Settings is recorded as the parent screen.
 */
using App.Screens;

namespace Game {
    internal class
ControlsMenu : MenuBase {
        public ControlsMenu (GameEngine engine, MenuScreen menu)
        : base(engine, menu) {
            AddItem(new MenuItem(MenuLabel.Keyboard, "Keyboard", SelectKeyboard));
            AddItem(new MenuItem(MenuLabel.Gamepad, "Gamepad", SelectGamepad));
            AddItem(new MenuItem(MenuLabel.DefaultControls, "Reset", ResetControls));
            // Back here calls ResetSettings, whereas the sibling menus call RevertSettings.
            AddItem(new MenuItem(MenuLabel.Back, "Back", menu.ResetSettings));
            OpenScreen(MenuId.Settings);
        }

        private void SelectKeyboard () {
            menu.SwitchMenu(MenuId.Keyboard, false);
        }
        private void SelectGamepad () {
            menu.SwitchMenu(MenuId.Gamepad, false);
        }
        private void ResetControls () {
            // Save defaults to disk.
            SettingsManager.LoadDefaultBindings();
            // The defaults have to be saved before ApplySettings runs, so the engine picks up the
            // bindings that were just reset and the confirmation only appears after both steps.
            SettingsManager.Save();
            // Load defaults into engine.
            menu.ApplySettings();
            menu.SetPopup(new MessagePanel(MenuLabel.Help, "Controls reset to default.\n"));
        }
    }
}
