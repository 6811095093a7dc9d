/*
 * Menu row that rebinds one game action to a gamepad button. While reading, ReadInput waits for a
 * new button press. Commit stores the button in SettingsManager.gamepad under this row's action,
 * and GetLabel shows the button name or an ellipsis.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using System;
using Game;

namespace App.Screens
{
	internal class GamepadBindingItem : BindingItem
	{
		private GamepadButton currentGamepadButton;

		public GamepadBindingItem(MenuLabel name, string text, Action onToggle)
			: base(name, text, onToggle)
		{
		}

		public void SetGamepadButton(GamepadButton control)
		{
			currentGamepadButton = control;
		}

		protected override bool ReadInput()
		{
			// Escape or the right mouse button cancels reading and keeps the current button.
			if(InputManager.Keyboard.IsKeyPressed(Keys.Escape) || InputManager.Mouse.IsButtonPressed(MouseButton.Right))
			{
				reading = false;
			}
			else if(InputManager.Gamepad.HasNewPress())
			{
				GamepadButton button = InputManager.Gamepad.GetPressedButton();
				// A button is accepted only if it is already this row's binding, or is unbound and
				// is not a movement button. Back, Start and None end reading without changing the
				// binding, and any other press leaves reading on.
				if(button == currentGamepadButton || (!SettingsManager.gamepad.ContainsValue(button) && !GamepadInput.IsMovementButton(button)))
				{
					if(button != GamepadButton.Back && button != GamepadButton.Start && button != GamepadButton.None)
					{
						currentGamepadButton = button;
					}
					reading = false;
					return reading;
				}
			}
			return reading;
		}

		protected override void Commit()
		{
			SettingsManager.gamepad[InputManager.ToAction(Name())] = currentGamepadButton;
		}

		protected override string GetLabel(SpriteBatch output, int yc)
		{
			string t;
			if(!reading)
			{
				t = TextRenderer.buttonChar + currentGamepadButton.ToString();
			}
			else
			{
				t = " ...";
			}
			return " "+t;
		}
	}
}
