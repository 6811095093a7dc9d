/*
 * Shows a four-digit passcode popup that maps two fixed codes to starting levels. Update moves a
 * 1-based cursor over the digits; up, down or the wheel cycle the current digit, and number keys
 * type it. Once the cursor passes the fourth digit, Update builds the code, sets level and starts
 * a timer, then when the timer stops it invokes onSelected only for a valid code and closes. Draw
 * shows the digits, the cursor ring and, while the timer runs, the result, and callers read
 * SelectedLevel.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Game;

namespace App.Screens
{
	/* Passcode popup */
	internal class PasscodePanel : PopupPanel
	{
		/// <summary>
		/// 1969 selects level 5 and 2218 selects level 10; any other code leaves level at 1, which
		/// counts as invalid.
		/// </summary>
		public const int ValidPasscode1 = 1969;
		public const int ValidPasscode2 = 2218;
		private Action onSelected;
		/// <summary>
		/// 1-based index of the digit being edited; reaching 5 triggers the check.
		/// </summary>
		private int input;
		/// <summary>
		/// -1 marks a digit that has not been set.
		/// </summary>
		private int[] digits;
		/// <summary>
		/// Stays null until the code is checked; once set, Update stops editing and only waits.
		/// </summary>
		private Timer closeDelay;
		private int level
		{
			get;
			set;
		}

		public int SelectedLevel()
		{
			return level;
		}

		public PasscodePanel(MenuLabel name, Action onSelected)
			: base(name)
		{
			frame = new Rectangle(190, 139, 337, 239);
			this.onSelected = onSelected;
			input = 1;
			digits = new int[] {-1, -1, -1, -1};
			level = 1;
		}
		
		public override void Update()
		{
			// Unset digits stay -1 in the sum, so, for example, {1, 9, 6, -1} gives 1959, which
			// matches neither passcode.
			if(closeDelay == null && input > 4)
			{
				// No callback is passed, so Update polls IsRunning to see when the Program.FPS
				// ticks have passed.
				closeDelay = new Timer(Program.FPS, null);
				closeDelay.Start();
				int code = digits[0]*1000+digits[1]*100+digits[2]*10+digits[3];
				if(code == ValidPasscode1)
				{
					level = 5;
				}
				if(code == ValidPasscode2)
				{
					level = 10;
				}
			}
			if(closeDelay != null)
			{
				closeDelay.Tick();
				if(!closeDelay.IsRunning)
				{
					if(level > 1) //not invalid
					{
						onSelected.Invoke();
					}
					SetClosed(true);
					return;
				}
			}
			else
			{
				if(input > 0 && input < 5)
				{
					// The digit wraps between 0 and 9; an unset digit becomes 0 first, so up gives
					// 1 and down gives 9.
					if(InputManager.IsUpPressed(false) || InputManager.Mouse.IsButtonDown(MouseButton.WheelUp))
					{
						if(digits[input-1] == -1)
						{
							digits[input-1] = 0;
						}
						digits[input-1]++;
						if(digits[input-1] > 9)
						{
							digits[input-1] = 0;
						}
						return;
					}
					else if(InputManager.IsDownPressed(false) || InputManager.Mouse.IsButtonDown(MouseButton.WheelDown))
					{
						if(digits[input-1] == -1)
						{
							digits[input-1] = 0;
						}
						digits[input-1]--;
						if(digits[input-1] < 0)
						{
							digits[input-1] = 9;
						}
						return;
					}
					// D0 to D9 and NumPad0 to NumPad9 are consecutive enum values, so stepping
					// both codes by one tests digit i on each pass; typing a digit also moves the
					// cursor on.
					int code = (int)Keys.D0;
					int code2 = (int)Keys.NumPad0;
					for(int i = 0; i < 10; i++)
					{
						if(InputManager.Keyboard.IsKeyPressed((Keys)code) || InputManager.Keyboard.IsKeyPressed((Keys)code2))
						{
							digits[input-1] = i;
							input++;
							return;
						}
						code++;
						code2++;
					}
				}
				if(input < 5)
				{
					// Right or confirm moves on without changing the digit; from the fourth digit
					// this makes input 5, and the check starts on the next Update.
					if(InputManager.IsRightPressed() || InputManager.IsConfirmPressed(InputManager.Mouse.IsOver(frame)))
					{
						input++;
						return;
					}
				}
				if(input > 1 && InputManager.IsLeftPressed())
				{
					input--;
					return;
				}
				if(InputManager.Keyboard.IsKeyPressed(Keys.Back))
				{
					// Backspace clears the current digit and steps left; on the first digit it
					// only acts if that digit is set.
					if(input > 1 || digits[input-1] != -1)
					{
						digits[input-1] = -1;
						if(input > 1)
						{
							input--;
						}
						return;
					}
				}
				if(InputManager.IsBackPressed())
				{
					SetClosed(true);
				}
			}
		}

		public override void Draw(SpriteBatch output)
		{
			DrawFrame(output);
			
			TextRenderer.DrawWrappedText(output, FontSet.FontSize.Big, "Passcode entry", new Vector2(frame.X + frame.Width / 2, frame.Y+18), Alignment.TopCenter, Palette.MessageText, null, null, null, null, 0);
			TextRenderer.DrawWrappedText(output, FontSet.FontSize.Big, "Enter a passcode below:", new Vector2(frame.X+19, frame.Y+48), Alignment.TopLeft, Palette.MessageText, null, null, null, null, 0);
			
			if(closeDelay != null)
			{
				TextRenderer.DrawWrappedText(output, FontSet.FontSize.Big, (level > 1 ? "Valid Passcode" : "Invalid Passcode"), new Vector2(frame.X+frame.Width/2, frame.Y+134), Alignment.TopCenter, Palette.HighlightPressedFill, null, null, null, null, 0);
			}
			TextRenderer.DrawWrappedText(output, FontSet.FontSize.Big, "Use the remote to enter a\ncode using 0-9, or press\nBACK UP to exit the popup.", new Vector2(frame.X+19, frame.Y+frame.Height-75), Alignment.TopLeft, Palette.MessageText, null, null, null, null, 0);
			
			for(int i = 0; i < 4; i++)
			{
				Primitives.DrawCircle(output, new Vector2(frame.X+18+50*i+21, frame.Y+79+21), 16, 19, Color.Black);
				// The ring around the digit under the cursor is highlighted.
				Primitives.DrawCircle(output, new Vector2(frame.X+18+50*i+21, frame.Y+79+21), 18.75f, 38, input == i+1 ? Palette.HighlightPressedFill : Palette.ButtonText, 5);
				if(digits[i] > -1)
				{
					TextRenderer.DrawWrappedText(output, FontSet.FontSize.Big, digits[i], new Vector2(frame.X+33+50*i, frame.Y+88), Alignment.TopLeft, Palette.HighlightPressedFill, null, null, null, null, 0);
				}
			}
		}
	}
}
