/*
 * Holds up to six menu rows and a selected index, and maps key steps, mouse position, activation
 * and drawing onto them. Subclasses add their rows in the constructor and then call OpenScreen,
 * which records the parent screen and preselects Back; the rows must already exist for that lookup
 * to succeed. A selected value of -1 means nothing is chosen, and every selection method passes
 * over rows without an action. Rows are bottom-aligned, so a shorter list starts lower on screen.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework.Graphics;
using App.Screens;

namespace Game {
    internal abstract class MenuBase {
        private const int MaxItems = 6;

        protected GameEngine engine;
        protected MenuScreen menu;
        private MenuId type;
        private List<MenuItem> items;
        /// <summary>
        /// Index into items, or -1 for no selection; every method that sets it leaves either -1 or
        /// a valid index.
        /// </summary>
        private int selected;

        public MenuId GetParentScreen () { return type; }
        private void SetParentScreen (MenuId value) { type = value; }
        public bool IsNothingSelected () { return selected == -1; }
        public int GetItemCount () { return items.Count; }

        private int GetStartOffset () {
            // Shifts the list down by one row height per unused slot. For example, if
            // MenuItem.Height were 20, four rows would start (6-4)*20-1 = 39 pixels below
            // StartPosition.Y.
            return (MaxItems - items.Count) * MenuItem.Height - 1;
        }

        public MenuBase (GameEngine engine, MenuScreen menu) {
            this.engine = engine;
            this.menu = menu;
            items = new List<MenuItem>();
            selected = -1;
        }

        protected void OpenScreen (MenuId screen) {
            SetParentScreen(screen);
            SelectById(MenuLabel.Back);
        }
        protected void AddItem (MenuItem item) {
            items.Add(item);
            // The row is added before the check, so a seventh AddItem throws from the subclass
            // constructor with seven rows already in the list.
            if (items.Count > MaxItems) {
                throw new Exception("Too many menu items.");
            }
        }

        public T GetItem<T> (MenuLabel k) where T : MenuItem {
            foreach(MenuItem item in items) {
                // Returns the first row that has a matching label and is of runtime type T. A row
                // with the right label but another type is skipped, and null comes back when no
                // row fits.
                if (item.Name() == k) {
                    T cast = item as T;
                    if (cast != null) {
                        return cast;
                    }
                }
            }
            return default(T);
        }

        protected bool IsSelectedId (MenuLabel k) {
            // A row without an action never counts as selected here, even when its label matches.
            return selected != -1 && items[selected].HasAction() && items[selected].Name() == k;
        }
        
        public bool IsSelectedButton () {
            // True only for plain button rows: any selected row that is not a checkbox, choice,
            // slider or BindingItem.
            return selected != -1 && !(items[selected] is CheckBoxItem) && !(items[selected] is ChoiceItem) && !(items[selected] is SliderItem) && !(items[selected] is BindingItem);
        }
        public MenuLabel GetSelectedId () {
            if (selected != -1) {
                return items[selected].Name();
            }
            return MenuLabel.None;
        }

        protected KeyBindingItem PressKeyBinding (MenuLabel k) {
            // Returns null when the label is missing or belongs to a row of another type; callers
            // pass the result straight to SetPopup.
            KeyBindingItem key = GetItem<KeyBindingItem>(k);
            if (key != null) {
                key.StartReading();
            }
            return key;
        }
        protected GamepadBindingItem PressButtonBinding (MenuLabel k) {
            GamepadBindingItem button = GetItem<GamepadBindingItem>(k);
            if (button != null) {
                button.StartReading();
            }
            return button;
        }

        public void SelectNext () {
            // Wraps from the last row to the first, and from -1 to 0, then keeps stepping while
            // the landing row has no action. At least one row with an action is required.
            if (selected < items.Count - 1) {
                selected++;
            } else {
                selected = 0;
            }

            if (!items[selected].HasAction()) {
                SelectNext();
            }
        }
        public void SelectPrevious () {
            // From -1 or 0 this wraps to the last row, then keeps stepping back over rows that
            // have no action.
            if (selected > 0) {
                selected--;
            } else {
                selected = items.Count - 1;
            }

            if (!items[selected].HasAction()) {
                SelectPrevious();
            }
        }
        public void SelectIndex (int index) {
            // A negative index, or a row without an action, clears the selection; an index at or
            // beyond Count throws.
            if (index > -1 && items[index].HasAction()) {
                selected = index;
            } else {
                selected = -1;
            }
        }
        public void SelectById (MenuLabel key) {
            selected = -1;
            // The loop does not stop at the first match, so if several rows with actions share a
            // label the last one is chosen.
            for (int i = 0; i < items.Count; i++) {
                if (items[i].Name() == key && items[i].HasAction()) {
                    selected = i;
                }
            }
        }

        public void SelectAtMouse () {
            // The selection only changes while the pointer is horizontally inside the window. Each
            // row's vertical band uses the same y formula as DrawItems, with strict bounds, so a
            // pointer exactly on a band edge leaves nothing selected.
            if (InputManager.Mouse.Position.X > 0 && InputManager.Mouse.Position.X < WindowManager.Width) {
                selected = -1;
                for (int i = 0; i < items.Count; i++) {
                    if (items[i].HasAction() && InputManager.Mouse.Position.Y > MenuScreen.StartPosition.Y + (i * MenuItem.Height) + GetStartOffset()
                                           && InputManager.Mouse.Position.Y < MenuScreen.StartPosition.Y + ((i + 1) * MenuItem.Height) + GetStartOffset()) {
                        selected = i;
                    }
                }
            }
        }
        public void SelectBackAndActivate () {
            SelectById(MenuLabel.Back);
            // Does nothing if no Back row with an action exists.
            if (selected != -1) {
                items[selected].Activate();
            }
        }
        public void ActivateSelected () {
            if (selected != -1) {
                items[selected].Activate();
            }
        }

        /// <summary>
        /// Left increments and right decrements the selected row; subclasses override these for
        /// rows that need side effects.
        /// </summary>
        public virtual void HandleLeft () {
            if (selected != -1) {
                items[selected].Increment();
            }
        }
        public virtual void HandleRight () {
            if (selected != -1) {
                items[selected].Decrement();
            }
        }

        public void DrawItems (SpriteBatch spriteBatch, Texture2D texture, bool scanlines) {
            for (int i = 0; i < items.Count; i++) {
                // This y position matches the hit bands in SelectAtMouse, so mouse selection lines
                // up with what is drawn.
                items[i].Draw(spriteBatch, texture, MenuScreen.StartPosition.Y + (i * MenuItem.Height) + GetStartOffset(), i == selected, scanlines);
            }
        }

    }
}
