/*
 * Builds the sound screen from two caption rows with null actions, a volume slider, a music choice
 * and Back. The slider's callbacks either open the slider as a popup while the left mouse button
 * is held or copy its value into SettingsManager.Volume. The music choice cycles through its four
 * entries, stores the chosen index as a BackgroundMode and applies settings at once.
 */
using Microsoft.Xna.Framework.Graphics;
using Game;

namespace App.Screens {
    internal class SoundMenu: MenuBase {
        public SoundMenu (GameEngine engine, MenuScreen menu)
        : base(engine, menu){
            AddItem(new MenuItem(MenuLabel.None, "Volume", null));
            AddItem(new SliderItem(MenuLabel.Volume, VolumeLeft, VolumeRight));
            AddItem(new MenuItem(MenuLabel.None, "Music", null));
            AddItem(new ChoiceItem(MenuLabel.Music, "", new string[] { "SkyMenu", "SkyEndless", "Denki", "Off" }, SelectMusic));
            AddItem(new MenuItem(MenuLabel.Back, "Back", menu.GoBack));
            OpenScreen(MenuId.Settings);
        }

        private void VolumeLeft () {
            if (InputManager.Mouse.IsButtonDown(MouseButton.Left)) {
                menu.SetPopup(GetItem<SliderItem>(MenuLabel.Volume));
            }
        }
        private void VolumeRight () {
            // The integer value is divided by 100f to give a fraction; for example a slider value
            // of 75 becomes 0.75.
            SettingsManager.Volume = (int)GetItem<SliderItem>(MenuLabel.Volume).GetValue() / 100f;
        }

        private void SelectMusic () {
            SelectMusic(true);
        }
        private void SelectMusic (bool forward = true) {
            if (forward) {
                GetItem<ChoiceItem>(MenuLabel.Music).SelectNext();
            } else {
                GetItem<ChoiceItem>(MenuLabel.Music).SelectPrevious();
            }
            // The selected index is cast straight to BackgroundMode, so the order of the four
            // strings above has to line up with that enum's values.
            SettingsManager.SetMusic((BackgroundMode)GetItem<ChoiceItem>(MenuLabel.Music).SelectedIndex);
            menu.ApplySettings();
        }

        public override void HandleLeft () {
            // On the music row, left steps forward and right steps back through the list; any
            // other row falls through to the base increment or decrement.
            if (IsSelectedId(MenuLabel.Music)) {
                SelectMusic(true);
            } else {
                base.HandleLeft();
            }
        }

        public override void HandleRight () {
            if (IsSelectedId(MenuLabel.Music)) {
                SelectMusic(false);
            } else {
                base.HandleRight();
            }
        }
    }
}
