/*
 * Base for popups that close on back or confirm. A subclass must set frame, which is used for
 * drawing and for the mouse check.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Game
{
	/* Basic message popup */
	public abstract class PopupPanel : IPopup
	{
		private MenuLabel name;
		protected Rectangle frame;

		private bool _closed;
		/// <summary>
		/// Reading the flag also clears it, so each close is reported by only one call.
		/// </summary>
		public bool IsFinished()
		{
			bool result = _closed;
			_closed = false;
			return result;
		}
		protected void SetClosed(bool value)
		{
			_closed = value;
		}
		
		public PopupPanel(MenuLabel name)
		{
			this.name = name;
		}
		
		public virtual void Update()
		{
			// The confirm check is told whether the mouse is over the frame.
			if(InputManager.IsBackPressed() || InputManager.IsConfirmPressed(InputManager.Mouse.IsOver(frame)))
			{
				SetClosed(true);
			}
		}

		protected void DrawFrame(SpriteBatch output)
		{
			Primitives.DrawThickFrame(output, frame, Palette.MessageFill, 3);
			Primitives.DrawBeveledFrame(output, frame, Palette.MessageOutline);
		}

		public virtual void Draw(SpriteBatch output)
		{
			DrawFrame(output);
		}
	}
}
