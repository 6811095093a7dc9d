/*
 * Builds the video screen from a fullscreen caption, a checkbox and Back. Activating the checkbox,
 * or pressing left or right while it is selected, flips the checkbox and toggles fullscreen in
 * SettingsManager in one step, so the two stay in step.
 */
using Game;

namespace App.Screens {
    internal class VideoMenu: MenuBase {
        public VideoMenu (GameEngine engine, MenuScreen menu)
        : base(engine, menu){
            AddItem(new MenuItem(MenuLabel.None, "Fullscreen", null));
            AddItem(new CheckBoxItem(MenuLabel.Fullscreen, ToggleFullscreen, false));
            AddItem(new MenuItem(MenuLabel.Back, "Back", menu.GoBack));
            // Initialization
            OpenScreen(MenuId.Settings);
        }

        public void ToggleFullscreen () {
            GetItem<CheckBoxItem>(MenuLabel.Fullscreen).Toggle();
            SettingsManager.ToggleFullscreen();
        }

        /// <summary>
        /// Both directions call the same toggle because a checkbox has only two states.
        /// </summary>
        public override void HandleLeft () {
            if (IsSelectedId(MenuLabel.Fullscreen)) {
                ToggleFullscreen();
            } else {
                base.HandleLeft();
            }
        }

        public override void HandleRight () {
            if (IsSelectedId(MenuLabel.Fullscreen)) {
                ToggleFullscreen();
            } else {
                base.HandleRight();
            }
        }
    }
}
