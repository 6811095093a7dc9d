/*
 * Lets each player choose LS, RS or DPad as their move control through a choice row that shows
 * gamepad button prompts. Each step moves the choice, maps the shown prompt back to a
 * GamepadButton, stores it in SettingsManager.gamepad for that player, and saves. Left steps
 * forward and right steps back; Back reverts settings.
 */
using App.Screens;

namespace Game {
    internal class
MoveControlsMenu : MenuBase {
        // ~~~MENU ITEMS~~~

        public MoveControlsMenu (GameEngine engine, MenuScreen menu)
        : base(engine, menu){
            AddItem(new ChoiceItem(MenuLabel.BtnMove1, "Player 1", new string[] { InputManager.Gamepad.GetButtonPrompt(GamepadButton.LS), InputManager.Gamepad.GetButtonPrompt(GamepadButton.RS), InputManager.Gamepad.GetButtonPrompt(GamepadButton.DPad) }, Move1Forward));
            AddItem(new ChoiceItem(MenuLabel.BtnMove2, "Player 2", new string[] { InputManager.Gamepad.GetButtonPrompt(GamepadButton.LS), InputManager.Gamepad.GetButtonPrompt(GamepadButton.RS), InputManager.Gamepad.GetButtonPrompt(GamepadButton.DPad) }, Move2Forward));
            AddItem(new MenuItem(MenuLabel.Back, "Back", menu.RevertSettings));
            OpenScreen(MenuId.Controls);
        }

        // ~~~MENU FUNCTIONS~~~

        private void Move1Forward () {
            Move1Forward(true);
        }
        private void Move2Forward () {
            Move2Forward(true);
        }

        private GamepadButton SelectedMove (MenuLabel k) {
            // Matches by prompt text, so anything other than the RS or DPad prompt falls back to
            // LS. If two prompts were equal, the RS check would win.
            if (GetItem<ChoiceItem>(k).SelectedItem == InputManager.Gamepad.GetButtonPrompt(GamepadButton.RS)) { return GamepadButton.RS; }
            if (GetItem<ChoiceItem>(k).SelectedItem == InputManager.Gamepad.GetButtonPrompt(GamepadButton.DPad)) { return GamepadButton.DPad; }
            return GamepadButton.LS;
        }

        private void Move1Forward (bool forward = true) {
            // The do-while keeps stepping and rewriting the binding while
            // GamepadInput.AlwaysInactive() returns true, and saves only once the loop ends.
            do {
                if (forward) GetItem<ChoiceItem>(MenuLabel.BtnMove1).SelectNext();
                else GetItem<ChoiceItem>(MenuLabel.BtnMove1).SelectPrevious();
                SettingsManager.gamepad[ControlAction.P1_Move] = SelectedMove(MenuLabel.BtnMove1);
            } while (GamepadInput.AlwaysInactive());
            // Saved on every change rather than on leaving the screen, so Back's RevertSettings
            // runs after this write.
            SettingsManager.Save();
        }
        /// <summary>
        /// Same loop as the player-one version, but it writes P2_Move from the BtnMove2 row.
        /// </summary>
        private void Move2Forward (bool forward = true) {
            do {
                if (forward) GetItem<ChoiceItem>(MenuLabel.BtnMove2).SelectNext();
                else GetItem<ChoiceItem>(MenuLabel.BtnMove2).SelectPrevious();
                SettingsManager.gamepad[ControlAction.P2_Move] = SelectedMove(MenuLabel.BtnMove2);
            } while (GamepadInput.AlwaysInactive());
            SettingsManager.Save();
        }

        public override void HandleLeft () {
            // Only choice rows take the custom direction; any other selected row uses the base
            // increment or decrement.
            if (IsSelectedId(MenuLabel.BtnMove1)) {
                Move1Forward();
            } else if (IsSelectedId(MenuLabel.BtnMove2)) {
                Move2Forward();
            } else {
                base.HandleLeft();
            }
        }

        public override void HandleRight () {
            if (IsSelectedId(MenuLabel.BtnMove1)) {
                Move1Forward(false);
            } else if (IsSelectedId(MenuLabel.BtnMove2)) {
                Move2Forward(false);
            } else {
                base.HandleRight();
            }
        }
    }
}
