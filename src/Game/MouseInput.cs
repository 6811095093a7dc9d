using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace Game
{
	public class MouseInput
	{
		#region Instance
		/// <summary>Stores the mouse state from last time the mouse was updated.</summary>
		private MouseState previous = Mouse.GetState();
		#endregion
		#region Properties
		/// <summary>Gets or sets the mouse position.</summary>
		public Point Position
		{
			get
			{
				if (!SettingsManager.Fullscreen)
				{
					return new Point(SettingsManager.ToUnscaled(Mouse.GetState().Position.X),
						SettingsManager.ToUnscaled(Mouse.GetState().Position.Y));
				}
				else
				{
					return new Point(SettingsManager.ToUnscaled(Mouse.GetState().Position.X -
						(WindowManager.SystemResolution.Width / 2 - SettingsManager.ToScaled(WindowManager.Center))),
						SettingsManager.ToUnscaled(Mouse.GetState().Position.Y -
						(WindowManager.SystemResolution.Height / 2 - SettingsManager.ToScaled(WindowManager.Middle))));
				}
			}
			private set { }
		}
		/// <summary>Determines if the mouse is enabled.</summary>
		private bool enabled = true;
		/// <summary>Determines if the mouse is enabled.</summary>
		public bool Enabled
		{
			get { return enabled; }
			set { enabled = value; }
		}
		/// <summary>Gets the mouse moving over the window.</summary>
		public bool IsInWindow
		{
			get { return IsOver(new Rectangle(0, 0, WindowManager.Width, WindowManager.Height)); }
		}
		#endregion
		#region Methods
		#region Input
		/// <summary>Updates the mouse state.</summary>
		public void Update()
		{
			if (InputManager.Gamepad.Latched)
			{
				if (this.HasAnyNewPress() || this.HasMoved())
				{
					InputManager.Gamepad.Latched = false;
				}
			}
			this.previous = Mouse.GetState();
		}
		/// <summary>Determines if the given mouse button is down.</summary>
		/// <param name="button">Button to check.</param>
		public bool IsButtonDown(MouseButton button)
		{
			return this.IsDown(Mouse.GetState(), button);
		}
		/// <summary>Determines if the given mouse button was down on the previous frame.</summary>
		/// <param name="button">Button to check.</param>
		private bool WasDown(MouseButton button)
		{
			return this.IsDown(previous, button);
		}
		/// <summary>Determines if any of the given mouse buttons are down.</summary>
		/// <param name="state">State to test with.</param>
		/// <param name="button">Button to check.</param>
		private bool IsDown(MouseState state, MouseButton button)
		{
			switch (button)
			{
				case MouseButton.Left: if (state.LeftButton != ButtonState.Pressed) return false; break;
				case MouseButton.Right: if (state.RightButton != ButtonState.Pressed) return false; break;
				case MouseButton.Middle: if (state.MiddleButton != ButtonState.Pressed) return false; break;
				case MouseButton.Extra1: if (state.XButton1 != ButtonState.Pressed) return false; break;
				case MouseButton.Extra2: if (state.XButton2 != ButtonState.Pressed) return false; break;
				case MouseButton.WheelUp: if (Mouse.GetState().ScrollWheelValue <= previous.ScrollWheelValue) return false; break;
				case MouseButton.WheelDown: if (Mouse.GetState().ScrollWheelValue >= previous.ScrollWheelValue) return false; break;
				default: return false;
			}
			return true;
		}
		/// <summary>Determines if a mouse button was clicked.</summary>
		/// <param name="button">Button to check.</param>
		public bool IsButtonPressed(MouseButton button)
		{
			if (button == MouseButton.WheelUp || button == MouseButton.WheelDown)
			{
				return this.IsButtonDown(button);
			}
			return !this.WasDown(button) && this.IsButtonDown(button);
		}
		/// <summary>Determines if any of the given mouse buttons were pressed.</summary>
		/// <param name="buttons">Buttons to check.</param>
		public bool AnyButtonPressed(params MouseButton[] buttons)
		{
			bool result = false;
			foreach (MouseButton button in buttons)
			{
				result |= this.IsButtonPressed(button);
			}
			return result;
		}
		/// <summary>Determines if a mouse button was released.</summary>
		/// <param name="button">Button to check.</param>
		public bool IsButtonReleased(MouseButton button)
		{
			if (button == MouseButton.WheelUp || button == MouseButton.WheelDown)
			{
				button = MouseButton.Middle;
			}
			return this.WasDown(button) && !this.IsButtonDown(button);
		}
		/// <summary>Determines if any of the given mouse buttons were released.</summary>
		/// <param name="buttons">Buttons to check.</param>
		public bool AnyButtonReleased(params MouseButton[] buttons)
		{
			bool result = false;
			foreach (MouseButton button in buttons)
			{
				result |= this.IsButtonReleased(button);
			}
			return result;
		}
		/// <summary>Determines if the mouse is moving.</summary>
		public bool HasMoved()
		{
			// Return whether the position of the mouse changed since the last frame
			return (Mouse.GetState().Position != previous.Position);
		}
		#endregion
		#region Actions
		/// <summary>Sets the position of the mouse.</summary>
		/// <param name="positionX">Position-X to set the mouse to.</param>
		/// <param name="positionY">Position-Y to set the mouse to.</param>
		public void MoveCursor(int positionX, int positionY)
		{
			if (InputManager.Gamepad.Latched)
			{
				return;
			}
			if (!SettingsManager.Fullscreen)
			{
				// Set the position
				Mouse.SetPosition(SettingsManager.ToScaled(positionX),
					SettingsManager.ToScaled(positionY));
			}
			else
			{
				// Set the position
				Mouse.SetPosition(SettingsManager.ToScaled(positionX) +
					WindowManager.SystemResolution.Width / 2 - SettingsManager.ToScaled(WindowManager.Width) / 2,
					SettingsManager.ToScaled(positionY) +
					WindowManager.SystemResolution.Height / 2 - SettingsManager.ToScaled(WindowManager.Height) / 2);
			}
		}
		#endregion
		#region Checks
		/// <summary>Determines if the mouse is over an object.</summary>
		/// <param name="bounds">Area of the hotspot.</param>
		public bool IsOver(Rectangle bounds)
		{
			// Return whether or not the mouse is within the bounds of the object
			return bounds.Contains(this.Position);
		}
		/// <summary>Determines if any mouse button was pressed down.</summary>
		public bool HasAnyNewPress()
		{
			foreach (MouseButton button in Enum.GetValues(typeof(MouseButton)))
			{
				if (this.IsButtonPressed(button))
				{
					return true;
				}
			}
			return false;
		}
		/// <summary>Determines which mouse button is down.</summary>
		public MouseButton GetPressedButton()
		{
			foreach (MouseButton button in Enum.GetValues(typeof(MouseButton)))
			{
				if (this.IsButtonDown(button))
				{
					return button;
				}
			}
			return MouseButton.None;
		}
		#endregion
		#region Strings
		/// <summary>Gets the string that corresponds with a mouse button.</summary>
		/// <param name="button">Mouse button to get string of.</param>
		public string GetButtonName(MouseButton button)
		{
			switch (button)
			{
				case MouseButton.Left: return "Left mouse button";
				case MouseButton.Right: return "Right mouse button";
				case MouseButton.Middle: return "Middle mouse button";
				case MouseButton.WheelUp: return "Mouse wheel up";
				case MouseButton.WheelDown: return "Mouse wheel down";
				case MouseButton.Extra1: return "Extra mouse button 1";
				case MouseButton.Extra2: return "Extra mouse button 2";
				default: return "UNKNOWN MOUSE BUTTON";
			}
		}
		/// <summary>Gets the mouse button that corresponds with a mouse button string.</summary>
		/// <param name="nameString">Mouse button name to attempt to get.</param>
		public MouseButton ParseButton(string nameString)
		{
			switch (nameString)
			{
				case "Left mouse button": return MouseButton.Left;
				case "Right mouse button": return MouseButton.Right;
				case "Middle mouse button": return MouseButton.Middle;
				case "Mouse wheel up": return MouseButton.WheelUp;
				case "Mouse wheel down": return MouseButton.WheelDown;
				case "Extra mouse button 1": return MouseButton.Extra1;
				case "Extra mouse button 2": return MouseButton.Extra2;
				default: return MouseButton.None;
			}
		}
		#endregion
		#endregion
	}
}
