/*
 * Shows a popup with a fixed message and an OK label, and sizes and places the frame from the
 * number of lines in the message.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Game;

namespace App.Screens
{
	/* Message popup */
	internal class MessagePanel : PopupPanel
	{
		private string message;

		public MessagePanel(MenuLabel name, string message)
			: base(name)
		{
			this.message = message;
			// Each line moves the frame up 15 pixels and adds one Small line height; a 2-line
			// message gets y = 167 - 30 = 137 and a height of 7 Small line heights minus 7.
			frame = new Rectangle(142, 167-message.Split('\n').Length*15, 416, (message.Split('\n').Length+5) * (int)TextRenderer.GetHeight(FontSet.FontSize.Small)-7);
		}

		public override void Draw(SpriteBatch output)
		{
			DrawFrame(output);
			TextRenderer.DrawWrappedText(output, FontSet.FontSize.Small, message, new Vector2(frame.X + frame.Width / 2, frame.Y+72), Alignment.TopCenter, Palette.MessageText, null, null, null, null, 0);
			TextRenderer.DrawWrappedText(output, FontSet.FontSize.Small, "OK", new Vector2(frame.X+frame.Width/2, frame.Y+frame.Height-24), Alignment.BottomCenter, Palette.MessageTextHeader, null, null, null, null, 0);
		}
	}
}
