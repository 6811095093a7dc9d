using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace Game
{
	/// <summary>This class is used to handle keybind information.</summary>
	static class InputManager
	{
		#region Instances
		/// <summary>Icons used to draw input prompts.</summary>
		private static InputIconSet icons;
		/// <summary>Keyboard input object.</summary>
		private static KeyboardInput keyboard;
		/// <summary>Mouse input object.</summary>
		private static MouseInput mouse;
		/// <summary>Game pad input object.</summary>
		private static GamepadInput gamepad;
		/// <summary>Virtual movement buttons.</summary>
		private static ButtonLatch buttons;
		#endregion
		#region AccessorsPublic
		/// <summary>Gets the icons.</summary>
		public static InputIconSet Icons
		{
			get { return icons; }
			private set { icons = value; }
		}
		/// <summary>Gets the keyboard input.</summary>
		public static KeyboardInput Keyboard
		{
			get { return keyboard; }
			private set { keyboard = value; }
		}
		/// <summary>Gets the mouse input.</summary>
		public static MouseInput Mouse
		{
			get { return mouse; }
			private set { mouse = value; }
		}
		/// <summary>Gets the gamepad input.</summary>
		public static GamepadInput Gamepad
		{
			get { return gamepad; }
			private set { gamepad = value; }
		}
		/// <summary>Gets the virtual movement buttons.</summary>
		public static ButtonLatch Buttons
		{
			get { return buttons; }
			private set { buttons = value; }
		}
		#endregion
		#region Methods
		/// <summary>Creates the input devices.</summary>
		public static void CreateDevices()
		{
			Icons = new InputIconSet();
			Keyboard = new KeyboardInput();
			Mouse = new MouseInput();
			Gamepad = new GamepadInput();
			Buttons = new ButtonLatch();
		}
		/// <summary>Updates the input types.</summary>
		public static void UpdateDevices()
		{
			Keyboard.Update();
			Mouse.Update();
			Gamepad.Poll();
		}
		#region Getting Inputs
		/// <summary>Determines if a binding is down.</summary>
		/// <param name="action">Binding to test.</param>
		public static bool IsActionDown(ControlAction action)
		{
			if (!Buttons.IsHolding)
			{
				return Keyboard.IsKeyDown(SettingsManager.keyboard[action]) ||
					Gamepad.IsButtonDown(GamepadInput.GetPlayer1Button(action)) ||
					Gamepad.IsButtonDown(GamepadInput.GetPlayer2Button(action));
			}
			return Buttons.IsPressed(action);
		}
		/// <summary>Determines if a binding is pressed.</summary>
		/// <param name="action">Binding to test.</param>
		public static bool IsActionPressed(ControlAction action)
		{
			if (!Buttons.IsHolding)
			{
				return Keyboard.IsKeyPressed(SettingsManager.keyboard[action]) ||
					Gamepad.IsButtonJustPressed(GamepadInput.GetPlayer1Button(action)) ||
					Gamepad.IsButtonJustPressed(GamepadInput.GetPlayer2Button(action));
			}
			return Buttons.IsPressed(action);
		}
		/// <summary>Determines if a back key is pressed.</summary>
		public static bool IsBackPressed()
		{
			return Keyboard.IsKeyPressed(Keys.Escape) ||
				Keyboard.IsKeyPressed(Keys.Back) ||
				Gamepad.IsButtonJustPressed(GamepadButton.Back);
		}
		/// <summary>Determines if either the accept or select key are pressed.</summary>
		/// <param name="useMouse">Determines if the left mouse button counts.</param>
		public static bool IsConfirmPressed(bool useMouse = false)
		{
			return !Keyboard.AnyKeyDown(Keys.LeftAlt, Keys.RightAlt) &&
				(Keyboard.AnyKeyPressed(Keys.Enter, Keys.Space) ||
				Gamepad.AnyButtonPressed(GamepadButton.A, GamepadButton.Start) ||
				useMouse && Mouse.IsButtonPressed(MouseButton.Left));
		}
		/// <summary>Determines if any up navigation button is pressed.</summary>
		/// <param name="useWheel">Determines if the wheel should be used.</param>
		public static bool IsUpPressed(bool useWheel = false)
		{
			return Keyboard.AnyKeyPressed(Keys.Up, Keys.W) ||
				useWheel && Mouse.IsButtonDown(MouseButton.WheelUp) ||
				Gamepad.AnyButtonPressed(GamepadButton.DUp, GamepadButton.LSUp);
		}
		/// <summary>Determines if any down navigation button is pressed.</summary>
		/// <param name="useWheel">Determines if the wheel should be used.</param>
		public static bool IsDownPressed(bool useWheel = false)
		{
			return Keyboard.AnyKeyPressed(Keys.Down, Keys.S) ||
				useWheel && Mouse.IsButtonDown(MouseButton.WheelDown) ||
				Gamepad.AnyButtonPressed(GamepadButton.DDown, GamepadButton.LSDown);
		}
		/// <summary>Determines if any right navigation button is pressed.</summary>
		public static bool IsRightPressed()
		{
			return Keyboard.AnyKeyPressed(Keys.Right, Keys.D) ||
				Mouse.IsButtonDown(MouseButton.WheelUp) ||
				Gamepad.AnyButtonPressed(GamepadButton.DRight, GamepadButton.LSRight);
		}
		/// <summary>Determines if any left navigation button is pressed.</summary>
		public static bool IsLeftPressed()
		{
			return Keyboard.AnyKeyPressed(Keys.Left, Keys.A) ||
				Mouse.IsButtonDown(MouseButton.WheelDown) ||
				Gamepad.AnyButtonPressed(GamepadButton.DLeft, GamepadButton.LSLeft);
		}
		/// <summary>Determines if the fullscreen toggle is pressed.</summary>
		public static bool IsFullscreenToggle()
		{
			return Keyboard.IsKeyPressed(Keys.F11) ||
				Keyboard.IsKeyPressed(Keys.Enter) && Keyboard.AnyKeyDown(Keys.LeftAlt, Keys.RightAlt);
		}
		/// <summary>Determines if the help key has been pressed.</summary>
		public static bool IsHelpPressed()
		{
			return Keyboard.IsKeyPressed(Keys.F1);
		}
		#endregion
		#region Strings
		/// <summary>Gets the button string of a binding.</summary>
		/// <param name="action">Binding to get button name of.</param>
		public static string GetPromptText(ControlAction action)
		{
			if (Gamepad.Latched)
			{
				return "" + TextRenderer.buttonChar + SettingsManager.gamepad[action].ToString();
			}
			// Otherwise, return the corresponding keyboard button
			return "" +
				TextRenderer.keyOpenChar + Keyboard.GetKeyName(SettingsManager.keyboard[action]) +
				TextRenderer.keyCloseChar;
		}
		/// <summary>Gets the binding with the given name.</summary>
		/// <param name="name">Name of the binding.</param>
		public static ControlAction ParseAction(string name)
		{
			ControlAction action;
			Enum.TryParse<ControlAction>(name, out action);
			return action;
		}
		/// <summary>Gets the binding that corresponds with a menu label.</summary>
		/// <param name="label">Menu label to convert.</param>
		public static ControlAction ToAction(MenuLabel label)
		{
			return ParseAction(label.ToString().Substring(3));
		}
		#endregion
		#endregion
	}
}
