/*
 * A menu entry that cycles through a fixed array of strings, keeping the current position as an
 * index that wraps at both ends. Increment and Decrement map menu input onto next and previous,
 * and DrawValue shows the chosen string beside the label.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using App.Screens;

namespace Game
{
    internal class ChoiceItem : MenuItem
    {
        private string[] items;
        /// <summary>
        /// Starts at 0. SelectedItem throws if the array is empty or the index was set out of
        /// range.
        /// </summary>
        private int itemNum;

        public int SelectedIndex => itemNum;
        public string SelectedItem => items[itemNum];

        public ChoiceItem(MenuLabel name, string text, string[] items, Action onPress = null) : base(name, text, onPress)
        {
            this.items = items;
        }

        /// <summary>
        /// There is no range check, so the caller must pass a value from 0 to items.Length - 1.
        /// </summary>
        public void SetSelectedIndex(int num)
        {
            itemNum = num;
        }

        /// <summary>
        /// Picks the first exact match; if nothing matches, the current index is kept.
        /// </summary>
        public void SelectItemByText(String item)
        {
            for (int i = 0; i < items.Length; i++)
            {
                if (items[i] == item)
                {
                    this.itemNum = i;
                    return;
                }
            }
        }

        /// <summary>
        /// Wraps forward: with three items, index 2 goes back to 0.
        /// </summary>
        public void SelectNext()
        {
            if (itemNum < items.Length - 1)
            {
                itemNum++;
                return;
            }
            itemNum = 0;
        }

        /// <summary>
        /// Wraps backward: from 0 to the last index, so with three items it goes to 2.
        /// </summary>
        public void SelectPrevious()
        {
            if (itemNum > 0)
            {
                itemNum--;
                return;
            }
            itemNum = items.Length - 1;
        }

        public override void Increment()
        {
            SelectNext();
        }

        public override void Decrement()
        {
            SelectPrevious();
        }

        /// <summary>
        /// With an empty label the value takes the label's position; otherwise it is shifted 80 px
        /// right and gets a leading space.
        /// </summary>
        public override bool DrawValue(ref string text, int y, bool selected, SpriteBatch spriteBatch)
        {
            TextRenderer.DrawText(spriteBatch,
                FontSet.FontSize.Big,
                ((text == "" ? "" : " ") + this.items[this.itemNum]),
                new Vector2(MenuScreen.StartPosition.X + ShiftX + ((text == "" ? 0 : 80)), y + ShiftY),
                Alignment.TopLeft,
                null,
                null,
                null,
                null,
                null);
            return true;
        }
    }
}
