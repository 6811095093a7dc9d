using System;
using Microsoft.Xna.Framework.Input;

namespace Game
{
	public class KeyboardInput
	{
		#region Instance
		private KeyboardState previous = Keyboard.GetState();
		#endregion
		#region Methods
		#region Input
		/// <summary>Updates the keyboard state.</summary>
		public void Update()
		{
			// If we are using a gamepad ...
			if (InputManager.Gamepad.Latched)
			{
				// If a key is pressed ...
				if (this.HasAnyKeyDown())
				{
					// We are now using the keyboard
					InputManager.Gamepad.Latched = false;
				}
			}
			// Save our current keyboard state
			previous = Keyboard.GetState();
		}
		/// <summary>Determines if a key is down.</summary>
		/// <param name="key">Key to test.</param>
		public bool IsKeyDown(Keys key)
		{
			// Return if the key is down
			return Keyboard.GetState().IsKeyDown(key);
		}
		/// <summary>Determines if any of the given keys are down.</summary>
		/// <param name="keys">Keys to test.</param>
		public bool AnyKeyDown(params Keys[] keys)
		{
			bool result = false;

			foreach (Keys key in keys)
			{
				result |= this.IsKeyDown(key);
			}
			return result;
		}
		/// <summary>Determines if a key was down on the previous frame.</summary>
		/// <param name="key">Key to test.</param>
		private bool WasDown(Keys key)
		{
			// Return if the key was down
			return previous.IsKeyDown(key);
		}
		/// <summary>Determines if a key was clicked.</summary>
		/// <param name="key">Key to test.</param>
		public bool IsKeyPressed(Keys key)
		{
			// Return if the key is down and was not
			return !this.WasDown(key) && this.IsKeyDown(key);
		}
		/// <summary>Determines if any of the given keys were pressed.</summary>
		/// <param name="keys">Keys to test.</param>
		public bool AnyKeyPressed(params Keys[] keys)
		{
			bool result = false;

			foreach (Keys key in keys)
			{
				result |= this.IsKeyPressed(key);
			}
			return result;
		}
		/// <summary>Determines if a key was released.</summary>
		/// <param name="key">Key to test.</param>
		public bool IsKeyReleased(Keys key)
		{
			// Return if the key is not down and was
			return this.WasDown(key) && !this.IsKeyDown(key);
		}
		/// <summary>Determines if any keys were released.</summary>
		/// <param name="keys">Keys to test.</param>
		public bool AnyKeyReleased(params Keys[] keys)
		{
			bool result = false;

			foreach (Keys key in keys)
			{
				result |= this.IsKeyReleased(key);
			}
			return result;
		}
		/// <summary>Determines if any key is pressed.</summary>
		public Boolean HasAnyKeyDown()
		{
			return (Keyboard.GetState().GetPressedKeys().Length > 0);
		}
		/// <summary>Determines which keys are pressed.</summary>
		public Keys[] GetPressedKeys()
		{
			return Keyboard.GetState().GetPressedKeys();
		}
		#endregion
		#region Strings
		/// <summary>Gets the string of a key.</summary>
		/// <param name="key">Key to string...</param>
		public string GetKeyName(Keys key)
		{
			switch (key)
			{
				case Keys.Insert: return "Ins";
				case Keys.PageUp: return "PgUp";
				case Keys.PageDown: return "PgDn";
				case Keys.Delete: return "Del";
				case Keys.Escape: return "Esc";
				case Keys.LeftShift: return "LShift";
				case Keys.RightShift: return "RShift";
				case Keys.LeftAlt: return "LAlt";
				case Keys.RightAlt: return "RAlt";
				case Keys.LeftControl: return "LCtrl";
				case Keys.RightControl: return "RCtrl";
				case Keys.Multiply: return "*";
				case Keys.Divide: return "/";
				case Keys.Add: return "+";
				case Keys.Subtract: return "-";
				default:
					string str = key.ToString();
					if (str.Length == 2 && str.StartsWith("D"))
					{
						return str.Replace("D", "");
					}
					else
					{
						return str.Replace("NumPad", "Num");
					}
			}
		}
		#endregion
		#endregion
	}
}
