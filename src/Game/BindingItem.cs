/*
 * Base for menu rows that capture a new input binding while acting as a popup. After StartReading,
 * each Update calls ReadInput, and when it returns false the subclass's Commit stores the binding,
 * settings are saved, and the row marks itself closed. IsFinished reports that flag once, and
 * DrawValue draws the subclass's GetLabel beside the row.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using System;
using App.Screens;

namespace Game
{
	/* Control row - keyboard/gamepad */
	internal abstract class BindingItem : MenuItem, IPopup
	{
		/// <summary>
		/// Set by StartReading and cleared by subclasses when input is accepted or cancelled.
		/// </summary>
		protected bool reading;

		private bool _closed;
		/// <summary>
		/// Reading the flag clears it, so a second call returns false until the row closes again.
		/// </summary>
		public bool IsFinished()
		{
			bool result = _closed;
			_closed = false;
			return result;
		}
		private void SetClosed(bool value)
		{
			_closed = value;
		}
		
		public BindingItem(MenuLabel name, string text, Action onToggle)
			: base(name, text, onToggle)
		{
		}

		public void StartReading()
		{
			reading = true;
		}

		protected virtual bool ReadInput()
		{
			return false;
		}

		protected virtual void Commit()
		{
		}

		public void Update()
		{
			// Commit and Save also run after a cancel; both shown subclasses leave their current
			// value unchanged then, so the stored binding stays the same.
			if(!ReadInput())
			{
				Commit();
				SettingsManager.Save();
				SetClosed(true);
			}
		}

		protected virtual string GetLabel(SpriteBatch output, int yc)
		{
			return "";
		}

		public override bool DrawValue(ref string text, int yOffset, bool selected, SpriteBatch output)
		{
			TextRenderer.DrawText(output, FontSet.FontSize.Small, GetLabel(output, yOffset+ShiftY), new Vector2(MenuScreen.StartPosition.X+ShiftX+70, yOffset+ShiftY+2), Alignment.TopLeft, Palette.ButtonFill, null, null, null, null);
			return true;
		}

		public void Draw(SpriteBatch output)
		{
		}
	}
}
