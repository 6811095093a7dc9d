/*
 * Menu row holding a Percentage level drawn as a progress bar. From the menu, Increment and
 * Decrement step it by 10. As a popup, Update follows the mouse x position until the left button
 * is released and then marks itself closed. onDrag runs after each of these changes, and Activate
 * runs onPress.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using App.Screens;

namespace Game
{
	internal class SliderItem : MenuItem, IPopup
	{
		private Action onDrag;
		private Percentage level
		{
			get;
			set;
		}

		private ProgressBar bar;

		private bool _closed;
		public Percentage GetValue()
		{
			return level;
		}
		public bool IsFinished()
		{
			bool result = _closed;
			// Reading the flag clears it, so it reports each close once.
			_closed = false;
			return result;
		}
		private void SetClosed(bool value)
		{
			_closed = value;
		}
		
		public SliderItem(MenuLabel name, Action onToggle, Action onDrag)
			: base(name, "", onToggle)
		{
			bar = new ProgressBar();
			this.onDrag = onDrag;
		}

		public override void Activate()
		{
			if(onPress != null)
			{
				onPress.Invoke();
			}
		}
		
		public void Update()
		{
			if(InputManager.Mouse.IsButtonReleased(MouseButton.Left))
			{
				SetClosed(true);
				return;
			}
			// Mouse x minus the bar's left edge minus 1, clamped to 0 to 100; a mouse 50 pixels
			// right of the bar's left edge gives 49.
			int newLevel = Math.Min(Math.Max(InputManager.Mouse.Position.X-MenuScreen.StartPosition.X-ShiftX - 1, 0), 100);
			// onDrag fires only when the level actually changes.
			if((int)level != newLevel)
			{
				level = newLevel;
				if(onDrag != null)
				{
					onDrag.Invoke();
				}
			}
		}

		public void SetValue(int value)
		{
			level = value;
		}

		public override void Increment()
		{
			// Steps through the int value of level and invokes onDrag on every call.
			level = (int)level+10;
			if(onDrag != null)
			{
				onDrag.Invoke();
			}
		}

		public override void Decrement()
		{
			level = (int)level-10;
			if(onDrag != null)
			{
				onDrag.Invoke();
			}
		}

		public override bool DrawValue(ref string text, int yOffset, bool selected, SpriteBatch output)
		{
			bar.FillColor = selected ? Palette.HighlightText : Palette.ButtonText;
			// The bar's left edge is the same point Update measures the mouse from.
			bar.Draw(output, new Rectangle(MenuScreen.StartPosition.X+ShiftX, yOffset+1+ShiftY, 102, 22), level);
			return true;
		}

		public void Draw(SpriteBatch output)
		{
		}
	}
}
