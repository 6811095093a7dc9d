/*
 * Menu row that rebinds one game action to a keyboard key. The constructor builds the set of keys
 * that can never be bound. While reading, ReadInput waits for an allowed key that no other action
 * uses. Commit writes it to SettingsManager.keyboard for this row's action, and GetLabel shows the
 * key name in key brackets or an ellipsis.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using System;
using System.Collections.Generic;
using Game;

namespace App.Screens
{
	internal class KeyBindingItem : BindingItem
	{
		/// <summary>
		/// A fixed list plus every Keys value whose name starts with "Oem".
		/// </summary>
		private List<Keys> excludeKeys;
		private Keys currentKey;

		public KeyBindingItem(MenuLabel name, string text, Action onToggle)
			: base(name, text, onToggle)
		{
			excludeKeys = new List<Keys>()
			{
				Keys.Enter,
				Keys.PrintScreen,
				Keys.NumLock,
				Keys.Scroll,
				Keys.Apps,
				Keys.RightWindows,
				Keys.LeftWindows,
				Keys.CapsLock,
				Keys.VolumeDown,
				Keys.VolumeUp,
				Keys.VolumeMute,
				Keys.F1,
				Keys.F11
			};
			foreach(Keys key in Enum.GetValues(typeof(Keys)))
			{
				if(key.ToString().StartsWith("Oem"))
				{
					excludeKeys.Add(key);
				}
			}
		}

		public void SetCurrentKey(Keys control)
		{
			currentKey = control;
		}

		protected override bool ReadInput()
		{
			// Escape, the right mouse button or any new gamepad press cancels reading and keeps
			// the current key.
			if(InputManager.Keyboard.IsKeyPressed(Keys.Escape) || InputManager.Mouse.IsButtonPressed(MouseButton.Right) || InputManager.Gamepad.HasNewPress())
			{
				reading = false;
			}
			else if(InputManager.Keyboard.HasAnyKeyDown())
			{
				Keys[] pressedKeys = InputManager.Keyboard.GetPressedKeys();
				// With several keys held the first reported key is used, unless RightAlt is among
				// them, in which case RightAlt wins.
				Keys key = pressedKeys[0];
				if(pressedKeys.Length > 1 && Array.IndexOf(pressedKeys, Keys.RightAlt) > -1)
				{
					key = Keys.RightAlt; //alt gr -> alt
				}
				if(!excludeKeys.Contains(key))
				{
					// A key already bound to another action is ignored and reading continues,
					// while pressing this row's own key again is accepted.
					if(key == currentKey || !SettingsManager.keyboard.ContainsValue(key))
					{
						currentKey = key;
						reading = false;
						return reading;
					}
				}
			}
			return reading;
		}

		protected override void Commit()
		{
			SettingsManager.keyboard[InputManager.ToAction(Name())] = currentKey;
		}

		protected override string GetLabel(SpriteBatch output, int yc)
		{
			string t;
			if(!reading)
			{
				t = TextRenderer.keyOpenChar + InputManager.Keyboard.GetKeyName(currentKey).ToUpper() + TextRenderer.keyCloseChar;
			}
			else
			{
				t = " ...";
			}
			return " "+t;
		}
	}
}
