/*
 * Wraps player one's gamepad so callers can ask whether a button is down, newly pressed or newly
 * released, and it also treats trigger pulls and thumbstick tilts past a threshold as buttons.
 * Poll saves one snapshot of the pad, while the "down" queries read the pad live. Each edge check
 * therefore compares the live pad with the snapshot from the last Poll, and must be made before
 * the next Poll replaces that snapshot. Poll also sets Latched on any new press; the keyboard and
 * mouse update methods clear it again. Static helpers map player actions to buttons through the
 * settings gamepad map, taking the four directions from the chosen move stick.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace Game
{
	public class GamepadInput
	{
		#region Instance
		/// <summary>Stores the Gamepad state from last time the gamepad was updated.</summary>
		private GamePadState previous;
		/// <summary>
		/// Every state read, capability query and vibration call goes to this one pad.
		/// </summary>
		private const PlayerIndex gamepadIndex = PlayerIndex.One;
		#endregion
		#region Properties
		/// <summary>Determines if the gamepad is the active input device.</summary>
		private bool latched = false;
		/// <summary>Determines if the gamepad is the active input device.</summary>
		public bool Latched
		{
			get { return latched; }
			set { latched = value; }
		}
		/// <summary>
		/// A stick axis must go beyond 0.2 either way to count as a direction: an X of -0.3 reads
		/// as left, while -0.15 or exactly -0.2 reads as nothing.
		/// </summary>
		public const float sensitivity = 0.2f;
		public Vector2 LeftStick
		{
			// Gives the stick as it was at the last Poll or at construction, not its live value.
			get { return previous.ThumbSticks.Left; }
		}
		public Vector2 RightStick
		{
			get { return previous.ThumbSticks.Right; }
		}
		#endregion
		#region Methods
		#region Input
		/// <summary>Constructor.</summary>
		public GamepadInput()
		{
			// Taking the first snapshot here means a button already held at startup does not read
			// as a fresh press on the first check.
			this.previous = GamePad.GetState(GamepadInput.gamepadIndex);
		}
		/// <summary>Updates the gamepad state.</summary>
		public void Poll()
		{
			// The new-press test must run before the snapshot is replaced. Once it is replaced,
			// the snapshot matches the live pad and nothing would read as newly pressed.
			if (!this.Latched && this.HasNewPress())
			{
				this.Latched = true;
			}
			this.previous = GamePad.GetState(GamepadInput.gamepadIndex);
		}
		/// <summary>Determines if a gamepad button is down.</summary>
		/// <param name="stick">Button to check.</param>
		public bool IsButtonDown(GamepadButton stick)
		{
			// None is never down, so an action bound to None never fires through this method.
			if (stick == GamepadButton.None)
			{
				return false;
			}
			return this.IsDown(GamePad.GetState(GamepadInput.gamepadIndex), stick);
		}
		/// <summary>Determines if a gamepad button was down on the previous frame.</summary>
		/// <param name="stick">Button to check.</param>
		private bool WasDown(GamepadButton stick)
		{
			return this.IsDown(previous, stick);
		}
		/// <summary>Determines if the given gamepad button is down in a state.</summary>
		/// <param name="state">State to test with.</param>
		/// <param name="stick">Button to check.</param>
		private bool IsDown(GamePadState state, GamepadButton stick)
		{
			// Each named case returns false when its control is up and otherwise breaks to the
			// final true.
			switch (stick)
			{
				case GamepadButton.DLeft: if (state.DPad.Left != ButtonState.Pressed) return false; break;
				case GamepadButton.DRight: if (state.DPad.Right != ButtonState.Pressed) return false; break;
				case GamepadButton.DUp: if (state.DPad.Up != ButtonState.Pressed) return false; break;
				case GamepadButton.DDown: if (state.DPad.Down != ButtonState.Pressed) return false; break;
				case GamepadButton.A: if (state.Buttons.A != ButtonState.Pressed) return false; break;
				case GamepadButton.B: if (state.Buttons.B != ButtonState.Pressed) return false; break;
				case GamepadButton.X: if (state.Buttons.X != ButtonState.Pressed) return false; break;
				case GamepadButton.Y: if (state.Buttons.Y != ButtonState.Pressed) return false; break;
				case GamepadButton.LB: if (state.Buttons.LeftShoulder != ButtonState.Pressed) return false; break;
				case GamepadButton.RB: if (state.Buttons.RightShoulder != ButtonState.Pressed) return false; break;
				// Triggers are analog, so a pull past the halfway point counts as pressed.
				case GamepadButton.LT: if (state.Triggers.Left <= 0.5) return false; break;
				case GamepadButton.RT: if (state.Triggers.Right <= 0.5) return false; break;
				case GamepadButton.LS: if (state.Buttons.LeftStick != ButtonState.Pressed) return false; break;
				case GamepadButton.RS: if (state.Buttons.RightStick != ButtonState.Pressed) return false; break;
				case GamepadButton.Back: if (state.Buttons.Back != ButtonState.Pressed) return false; break;
				case GamepadButton.Start: if (state.Buttons.Start != ButtonState.Pressed) return false; break;
				// The other values are stick directions. Each stick is reduced to at most one
				// horizontal and one vertical direction, so a left stick at (0.5, 0.5) matches
				// both LSRight and LSUp. DPad never matches, because none of the helpers return
				// it.
				default:
					return stick == LeftStickHorizontal(state.ThumbSticks.Left) ||
						stick == RightStickHorizontal(state.ThumbSticks.Right) ||
						stick == LeftStickVertical(state.ThumbSticks.Left) ||
						stick == RightStickVertical(state.ThumbSticks.Right);
			}
			return true;
		}
		/// <summary>Determines if a button was clicked.</summary>
		/// <param name="stick">Button to check.</param>
		public bool IsButtonJustPressed(GamepadButton stick)
		{
			// This is true only when the button is down on the live pad and was up in the snapshot
			// from the last Poll.
			return !this.WasDown(stick) && this.IsButtonDown(stick);
		}
		/// <summary>Determines if any of the given gamepad buttons were pressed.</summary>
		/// <param name="sticks">Buttons to check.</param>
		public bool AnyButtonPressed(params GamepadButton[] sticks)
		{
			// Every listed button is tested, with no early exit, and the results are OR-ed
			// together; an empty list gives false.
			bool result = false;
			foreach (GamepadButton stick in sticks)
			{
				result |= this.IsButtonJustPressed(stick);
			}
			return result;
		}
		/// <summary>Determines if a gamepad button was released.</summary>
		/// <param name="stick">Button to check.</param>
		public bool IsButtonJustReleased(GamepadButton stick)
		{
			return this.WasDown(stick) && !this.IsButtonDown(stick);
		}
		/// <summary>Determines if any of the given gamepad buttons were released.</summary>
		/// <param name="sticks">Buttons to check.</param>
		public bool AnyButtonReleased(params GamepadButton[] sticks)
		{
			bool result = false;
			foreach (GamepadButton stick in sticks)
			{
				result |= this.IsButtonJustReleased(stick);
			}
			return result;
		}
		/// <summary>Determines if any gamepad button was pressed.</summary>
		public bool HasNewPress()
		{
			// Walks every enum value, stick directions included. None never reads as just pressed,
			// because IsButtonDown rejects it.
			foreach (GamepadButton stick in Enum.GetValues(typeof(GamepadButton)))
			{
				if (this.IsButtonJustPressed(stick))
				{
					return true;
				}
			}
			return false;
		}
		/// <summary>Gets the index of a move stick among the move choices.</summary>
		public int GetGpIndex(GamepadButton stick)
		{
			// RS gives 1 and DPad gives 2; any other value, LS included, gives 0.
			return stick == GamepadButton.RS ? 1 : stick == GamepadButton.DPad ? 2 : 0;
		}
		public GamePadCapabilities GetCapabilities()
		{
			return GamePad.GetCapabilities(GamepadInput.gamepadIndex);
		}
		public void Vibrate(float lowFrequency, float highFrequency)
		{
			GamePad.SetVibration(GamepadInput.gamepadIndex, lowFrequency, highFrequency);
		}

		#endregion
		#region Sticks
		/// <summary>
		/// Inside the dead zone of ±sensitivity the result is None; the vertical helpers below map
		/// negative Y to Down and positive Y to Up.
		/// </summary>
		private GamepadButton LeftStickHorizontal(Vector2 vector)
		{
			if (vector.X < -sensitivity)
			{
				return GamepadButton.LSLeft;
			}
			else if (vector.X > sensitivity)
			{
				return GamepadButton.LSRight;
			}
			return GamepadButton.None;
		}
		private GamepadButton RightStickHorizontal(Vector2 vector)
		{
			if (vector.X < -sensitivity)
			{
				return GamepadButton.RSLeft;
			}
			else if (vector.X > sensitivity)
			{
				return GamepadButton.RSRight;
			}
			return GamepadButton.None;
		}
		private GamepadButton LeftStickVertical(Vector2 vector)
		{
			if (vector.Y < -sensitivity)
			{
				return GamepadButton.LSDown;
			}
			else if (vector.Y > sensitivity)
			{
				return GamepadButton.LSUp;
			}
			return GamepadButton.None;
		}
		private GamepadButton RightStickVertical(Vector2 vector)
		{
			if (vector.Y < -sensitivity)
			{
				return GamepadButton.RSDown;
			}
			else if (vector.Y > sensitivity)
			{
				return GamepadButton.RSUp;
			}
			return GamepadButton.None;
		}
		/// <summary>Gets the first button that is down.</summary>
		public GamepadButton GetPressedButton()
		{
			// Returns the first held button in enum declaration order, so when several are held
			// the one declared earliest wins.
			foreach (GamepadButton stick in Enum.GetValues(typeof(GamepadButton)))
			{
				if (stick != GamepadButton.None)
				{
					if (this.IsButtonDown(stick))
					{
						return stick;
					}
				}
			}
			return GamepadButton.None;
		}
		#endregion
		#region InputHandler
		/// <summary>
		/// A direction action is resolved through the player's move setting: with P1_Move set to
		/// RS, P1_Left becomes RSLeft. If the move setting is none of LS, RS or DPad, the code
		/// falls through to the action's own binding, or to None if the action has none.
		/// </summary>
		public static GamepadButton GetPlayer1Button(ControlAction action)
		{
			switch (action)
			{
				case ControlAction.P1_Left:
					switch (SettingsManager.gamepad[ControlAction.P1_Move])
					{
						case GamepadButton.LS: return GamepadButton.LSLeft;
						case GamepadButton.RS: return GamepadButton.RSLeft;
						case GamepadButton.DPad: return GamepadButton.DLeft;
					}
					break;
				case ControlAction.P1_Right:
					switch (SettingsManager.gamepad[ControlAction.P1_Move])
					{
						case GamepadButton.LS: return GamepadButton.LSRight;
						case GamepadButton.RS: return GamepadButton.RSRight;
						case GamepadButton.DPad: return GamepadButton.DRight;
					}
					break;
				case ControlAction.P1_Up:
					switch (SettingsManager.gamepad[ControlAction.P1_Move])
					{
						case GamepadButton.LS: return GamepadButton.LSUp;
						case GamepadButton.RS: return GamepadButton.RSUp;
						case GamepadButton.DPad: return GamepadButton.DUp;
					}
					break;
				case ControlAction.P1_Down:
					switch (SettingsManager.gamepad[ControlAction.P1_Move])
					{
						case GamepadButton.LS: return GamepadButton.LSDown;
						case GamepadButton.RS: return GamepadButton.RSDown;
						case GamepadButton.DPad: return GamepadButton.DDown;
					}
					break;
			}
			if (SettingsManager.gamepad.ContainsKey(action))
				return SettingsManager.gamepad[action];
			else
				return GamepadButton.None;
		}
		/// <summary>
		/// Works the same way for player two, reading P2_Move.
		/// </summary>
		public static GamepadButton GetPlayer2Button(ControlAction action)
		{
			switch (action)
			{
				case ControlAction.P2_Left:
					switch (SettingsManager.gamepad[ControlAction.P2_Move])
					{
						case GamepadButton.LS: return GamepadButton.LSLeft;
						case GamepadButton.RS: return GamepadButton.RSLeft;
						case GamepadButton.DPad: return GamepadButton.DLeft;
					}
					break;
				case ControlAction.P2_Right:
					switch (SettingsManager.gamepad[ControlAction.P2_Move])
					{
						case GamepadButton.LS: return GamepadButton.LSRight;
						case GamepadButton.RS: return GamepadButton.RSRight;
						case GamepadButton.DPad: return GamepadButton.DRight;
					}
					break;
				case ControlAction.P2_Up:
					switch (SettingsManager.gamepad[ControlAction.P2_Move])
					{
						case GamepadButton.LS: return GamepadButton.LSUp;
						case GamepadButton.RS: return GamepadButton.RSUp;
						case GamepadButton.DPad: return GamepadButton.DUp;
					}
					break;
				case ControlAction.P2_Down:
					switch (SettingsManager.gamepad[ControlAction.P2_Move])
					{
						case GamepadButton.LS: return GamepadButton.LSDown;
						case GamepadButton.RS: return GamepadButton.RSDown;
						case GamepadButton.DPad: return GamepadButton.DDown;
					}
					break;
			}
			if (SettingsManager.gamepad.ContainsKey(action))
				return SettingsManager.gamepad[action];
			else
				return GamepadButton.None;
		}
		/// <summary>
		/// Checks the button against all eight directional bindings of both players, reading the
		/// settings again on each call.
		/// </summary>
		public static Boolean IsMovementButton(GamepadButton stick)
		{
			return stick == GetPlayer1Button(ControlAction.P1_Left) ||
				stick == GetPlayer1Button(ControlAction.P1_Right) ||
				stick == GetPlayer1Button(ControlAction.P1_Up) ||
				stick == GetPlayer1Button(ControlAction.P1_Down) ||
				stick == GetPlayer2Button(ControlAction.P2_Left) ||
				stick == GetPlayer2Button(ControlAction.P2_Right) ||
				stick == GetPlayer2Button(ControlAction.P2_Up) ||
				stick == GetPlayer2Button(ControlAction.P2_Down);
		}
		public static Boolean AlwaysInactive()
		{
			return false;
		}
		#endregion
		#region Strings
		/// <summary>Gets the string that corresponds with a button.</summary>
		/// <param name="button">Gamepad button to get string of.</param>
		public String GetButtonPrompt(GamepadButton button)
		{
			// The three stick and pad group values get the button marker and a short label; every
			// other button returns its bare enum name, without the marker.
			if (button == GamepadButton.LS)
				return "" + TextRenderer.buttonChar + "LS";
			else if (button == GamepadButton.RS)
				return "" + TextRenderer.buttonChar + "RS";
			else if (button == GamepadButton.DPad)
				return "" + TextRenderer.buttonChar + "DPad";
			else
				return "" + button;
		}
		#endregion
		#endregion
	}
}
