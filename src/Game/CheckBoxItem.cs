/*
 * A menu entry holding a yes/no value. The base label text is left empty, DrawValue draws "Yes" or
 * "No" in its place, and Decrement flips the value.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using App.Screens;

namespace Game
{
    internal class CheckBoxItem : MenuItem
    {
        /// <summary>
        /// The value changes only through the constructor, SetChecked and Toggle.
        /// </summary>
        public bool IsChecked
        {
            get => this.isChecked;
            private set => this.isChecked = value;
        }
        private bool isChecked;

        public CheckBoxItem(MenuLabel name, Action onPress = null, bool isChecked = false) : base(name, "", onPress)
        {
            this.IsChecked = isChecked;
        }

        public void SetChecked(bool value) =>
            this.IsChecked = value;

        public void Toggle() => this.IsChecked = !this.IsChecked;

        public override bool DrawValue(ref string text, int y, bool selected, SpriteBatch spriteBatch)
        {
            TextRenderer.DrawWrappedText(spriteBatch,
                FontSet.FontSize.Big,
                (this.IsChecked ? "Yes" : "No"),
                new Vector2(MenuScreen.StartPosition.X + ShiftX, (y + ShiftY)),
                Alignment.TopLeft,
                null,
                null,
                null,
                null,
                null,
                0);
            return true;
        }

        /// <summary>
        /// Runs onPress alone; the value changes here only if that handler calls Toggle or
        /// SetChecked.
        /// </summary>
        public override void Activate() =>
            base.Activate();

        /// <summary>
        /// Increment is not overridden and keeps the base no-op, so Decrement is the only input
        /// step that flips the box.
        /// </summary>
        public override void Decrement() =>
            this.Toggle();
    }
}
