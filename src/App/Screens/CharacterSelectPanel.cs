/*
 * Shows a popup where one or two players choose between the Scooby and Shaggy sprites, then
 * reports the choice through onSelected after a short delay. Update reads confirm, back,
 * left/right and mouse input while no close is pending. Draw renders the labels, highlight circles
 * and sprites from the same characterToggle flag. In single mode one confirm starts the close
 * timer. In multi mode the first confirm flips the toggle and sets confirm so player 2 can
 * confirm, and closing flips the toggle back before invoking onSelected, which callers answer by
 * reading IsScoobySelected.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Game;

namespace App.Screens
{
	/* Character selection */
	internal class CharacterSelectPanel : PopupPanel
	{
		private const int circleSize = 49;
		private Action onSelected;
		private Texture2D scooby;
		private Texture2D shaggy;
		/// <summary>
		/// Created with closing as its callback and runs for Program.FPS / 5 ticks once Update
		/// starts it on the final confirm.
		/// </summary>
		private Timer closeDelay;
		/// <summary>
		/// True means Scooby (left) is highlighted and false means Shaggy; Draw and
		/// IsScoobySelected both read it.
		/// </summary>
		private bool characterToggle
		{
			get;
			set;
		}

		private bool multi;
		/// <summary>
		/// Set in multi mode after player 1 confirms; from then on left, right and mouse movement
		/// can no longer change the choice.
		/// </summary>
		private bool confirm;

		public bool IsScoobySelected()
		{
			return characterToggle;
		}

		public CharacterSelectPanel(MenuLabel name, bool multi, Texture2D scooby, Texture2D shaggy, Action onSelected)
			: base(name)
		{
			frame = new Rectangle(149, 85, 420, 349);
			this.scooby = scooby;
			this.shaggy = shaggy;
			this.onSelected = onSelected;
			closeDelay = new Timer(Program.FPS / 5, closing);
			// Stopped at once so the delay only runs after the final confirm.
			closeDelay.Stop();
			characterToggle = true;
			this.multi = multi;
		}

		/// <summary>
		/// In multi mode the toggle was flipped at player 1's confirm, so flipping it again here
		/// restores player 1's pick before onSelected reads the result.
		/// </summary>
		private void closing()
		{
			SetClosed(true);
			if(multi)
			{
				characterToggle = !characterToggle;
			}
			onSelected.Invoke();
		}

		public override void Update()
		{
			// While the close delay runs, all input is ignored and only the timer advances.
			if(closeDelay.IsRunning)
			{
				closeDelay.Tick();
				return;
			}
			// In multi mode the first confirm moves the highlight to the other character for
			// player 2 and sets confirm, and only a second confirm starts the close.
			if(InputManager.IsConfirmPressed(InputManager.Mouse.IsOver(frame)))
			{
				if(!multi || confirm)
				{
					closeDelay.Start();
					return;
				}
				characterToggle = !characterToggle;
				confirm = true;
				return;
			}
			if(InputManager.IsBackPressed())
			{
				// Closing through back never invokes onSelected.
				SetClosed(true);
				return;
			}
			if(!confirm)
			{
				if(InputManager.IsLeftPressed())
				{
					characterToggle = true;
					return;
				}
				if(InputManager.IsRightPressed())
				{
					characterToggle = false;
					return;
				}
				if(InputManager.Mouse.HasMoved() && InputManager.Mouse.IsOver(frame))
				{
					// The mouse over the left half of the window selects Scooby and the right half
					// selects Shaggy.
					characterToggle = InputManager.Mouse.Position.X < WindowManager.Center;
				}
			}
		}

		public override void Draw(SpriteBatch output)
		{
			DrawFrame(output);
			
			TextRenderer.DrawWrappedText(output, FontSet.FontSize.Big, "Character Selection", new Vector2(frame.X+frame.Width/2, frame.Y+15), Alignment.TopCenter, Palette.ButtonText, null, null, null, null, 0);
			// The prompt depends on the mode and on whether player 2 is confirming; multi-mode
			// prompts start at x offset 20 instead of 108.
			TextRenderer.DrawWrappedText(output, FontSet.FontSize.Small, 
				(multi ? 
				(confirm ? 
				"Player 2,  confirm the choice" : 
				"Player 1,  choose the characters below") : 
				"Choose your character"), 
				new Vector2(frame.X+(multi ? 20 : 108), frame.Y+44), Alignment.TopLeft, Palette.ButtonText, null, null, null, null, 0);

			TextRenderer.DrawWrappedText(output, FontSet.FontSize.Big, "Scooby Doo", new Vector2(frame.X+frame.Width/2-55, frame.Y+84), Alignment.TopCenter, characterToggle ? Palette.HighlightPressedFill : Palette.ButtonText, null, null, null, null, 0);
			TextRenderer.DrawWrappedText(output, FontSet.FontSize.Big, "Shaggy", new Vector2(frame.X+frame.Width/2+56, frame.Y+84), Alignment.TopCenter, characterToggle ? Palette.ButtonText : Palette.HighlightPressedFill, null, null, null, null, 0);
			
			if(multi)
			{
				// After confirm the toggle has been flipped, so the test is inverted to keep
				// "player 1" on the character player 1 chose; for example, toggle true before
				// confirm and false after both put "player 1" on the left.
				TextRenderer.DrawWrappedText(output, FontSet.FontSize.Big, (confirm ? !characterToggle : characterToggle) ? "player 1" : "player 2", new Vector2(frame.X+frame.Width/2-50, frame.Y+84+130), Alignment.TopCenter, characterToggle ? Palette.HighlightPressedFill : Palette.ButtonText, null, null, null, null, 0);
				TextRenderer.DrawWrappedText(output, FontSet.FontSize.Big, (confirm ? !characterToggle : characterToggle) ? "player 2" : "player 1", new Vector2(frame.X+frame.Width/2+50, frame.Y+84+130), Alignment.TopCenter, characterToggle ? Palette.ButtonText : Palette.HighlightPressedFill, null, null, null, null, 0);
			}
			
			TextRenderer.DrawWrappedText(output, FontSet.FontSize.Small, "Use arrow keys to choose and\nSELECT to confirm or press\nBACK UP to exit.", new Vector2(frame.X+19, frame.Y+frame.Height-76), Alignment.TopLeft, Palette.ButtonText, null, null, null, null, 0);
			
			// The filled circle sits behind the selected character, at x offset 160 for Scooby or
			// 260 for Shaggy, and the two outlined circles are drawn over it.
			Primitives.DrawCircle(output, new Vector2(frame.X+160+(characterToggle ? 0 : 100), frame.Y+165), 48, 33, Palette.HighlightFill);
			Primitives.DrawCircle(output, new Vector2(frame.X+160, frame.Y+165), 49, 33, characterToggle ? Palette.HighlightPressedFill : Palette.ButtonText, 3);
			Primitives.DrawCircle(output, new Vector2(frame.X+260, frame.Y+165), 49, 33, characterToggle ? Palette.ButtonText : Palette.HighlightPressedFill, 3);

			SpriteBatchExtensions.DrawSprite(output, scooby, new Vector2(frame.X+135, frame.Y+135), SpriteEffects.None, null, null, 1f, 0f);
			SpriteBatchExtensions.DrawSprite(output, shaggy, new Vector2(frame.X+235, frame.Y+135), SpriteEffects.None, null, null, 1f, 0f);
		}
	}
}
