/*
 * Base menu entry: a fixed-size button at MenuScreen.StartPosition.X with a label, an optional
 * press action, and hooks that subclasses override to show and change a value. Draw paints the
 * box, lets DrawValue draw any value, and then draws the label on top. A cursor icon is added
 * beside the selected item.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using App.Screens;

namespace Game
{
    internal class MenuItem
    {
        public const int Width = 138;
        public const int Height = 33;
        /// <summary>
        /// Offset of the label and value text from the box's top-left corner.
        /// </summary>
        public const int ShiftX = 13;
        public const int ShiftY = 4;

        protected Action onPress;

        private MenuLabel name;
        private string text;

        /// <summary>
        /// True only when a press action was supplied.
        /// </summary>
        public bool HasAction() => onPress != null;
        public MenuLabel Name() => name;

        public MenuItem(MenuLabel name, string text, Action onPress = null)
        {
            this.name = name;
            this.text = text;
            this.onPress = onPress;
        }

        public virtual void Activate()
        {
            onPress?.Invoke();
        }

        /// <summary>
        /// A no-op here; value items override Increment and Decrement.
        /// </summary>
        public virtual void Increment()
        {
        }

        public virtual void Decrement()
        {
        }

        /// <summary>
        /// Receives the label by reference so an override can replace the text before Draw renders
        /// it. Draw does not use the bool result.
        /// </summary>
        public virtual bool DrawValue(ref string text, int y, bool selected, SpriteBatch spriteBatch)
        {
            return false;
        }

        public void Draw(SpriteBatch spriteBatch, Texture2D cursorIcon, int y, bool selected, bool pressed)
        {
            Rectangle bounds = new Rectangle(MenuScreen.StartPosition.X, y, MenuItem.Width, Height);

            // Colours follow three states: selected and pressed, selected only, and not selected.
            Primitives.DrawThickFrame(spriteBatch, bounds, selected ? pressed ? Palette.HighlightPressedFill : Palette.HighlightFill : Palette.ButtonFill, 3);
            Primitives.DrawBeveledFrame(spriteBatch, bounds, selected ? pressed ? Palette.MessageOutline : Palette.HighlightOutline : Palette.MessageOutline);
            String label = this.text;
            this.DrawValue(ref label, y, selected, spriteBatch);
            TextRenderer.DrawWrappedText(spriteBatch, FontSet.FontSize.Big, label, new Vector2((MenuScreen.StartPosition.X + MenuItem.ShiftX), (y + MenuItem.ShiftY)), Alignment.TopLeft, selected ? pressed ? Palette.HighlightPressedText : Palette.HighlightText : Palette.ButtonText, null, null, null, null, 0);
            // Items whose name is MenuLabel.None never get the cursor, even when selected.
            if (this.Name() != MenuLabel.None & selected)
            {
                // The cursor is placed its own width plus 23 px to the left of the box, and 20 px
                // above the item's y.
                SpriteBatchExtensions.DrawSprite(spriteBatch, cursorIcon, new Vector2((MenuScreen.StartPosition.X - cursorIcon.Width - 23), (y - 20)), SpriteEffects.None, null, null, 1f, 0f);
            }
        }
    }
}
