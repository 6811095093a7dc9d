/*
 * Shows a paged help popup. The constructor fills parallel lists of titles and messages. Update
 * moves between pages with up and down, and it resets to the first page when the base panel
 * reports it finished. Draw renders the current page, a page counter, and an arrow for each side
 * that has another page. The two public static arrow helpers can be called from other screens.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Game;

namespace App.Screens
{
	/* Help message */
	public class HelpPanel : PopupPanel
	{
		/// <summary>
		/// Indexed by page together with messages; add appends to both so they stay the same
		/// length.
		/// </summary>
		private List<string> titles;
		private List<string> messages;
		private int page;

		public HelpPanel()
			: base(MenuLabel.Help)
		{
			titles = new List<string>();
			messages = new List<string>();
			frame = new Rectangle(62, 43, 593, 417);
			add("About the game", "Sky Gamestar was a UK television game provider. It was a service in which Sky TV customers could play interactive games, using a TV remote as a controller. It was shut down on January 31st, 2015.\nOriginal version of this game is now lost media.\n\nRemake by ZennoBex (2024)");
			add("Getting Around", "When walking:\n Arrow LEFT / RIGHT: Move left/right.\n Select / Arrow UP: Jump.\n Arrow DOWN: Stop.\n\nIn air:\n Arrow LEFT / RIGHT: Move left/right.\n Arrow DOWN: Drop back to the ground.");
			add("Villains", "When a villain is directily above you, jump up and bump him from underneath. Once he's flipped, run into him to kick him off the screen.\n\nRing the bell to bump all the bad guys on screen.");
			add("Need more?", "Keep in mind this is not a full game just a partial remake. If you have any suggestions or comments to do with the game please contact ZennoBex.\n\nGame version: "+Program.Version+"\n\nHave fun playing!");
		}

		private void add(string title, string message)
		{
			titles.Add(title);
			messages.Add(message);
		}

		public override void Update()
		{
			// Down advances only while a later page exists, and up goes back only from page 1 or
			// later, so page stays within 0 to Count-1 and changes at most once per frame.
			if(page < messages.Count-1 && InputManager.IsDownPressed(true))
			{
				page++;
			}
			else if(page > 0 && InputManager.IsUpPressed(true))
			{
				page--;
			}
			base.Update();
			
			if(IsFinished())
			{
				// Resetting here makes the next opening start on the first page.
				page = 0;
				SetClosed(true);
			}
		}

		public static void DrawNextArrow(SpriteBatch output, Vector2 position)
		{
			// Each arrow is a 24 by 14 arrowhead with a 14 by 8 one offset inside it; the final
			// bool is true for next and false for previous.
			Primitives.DrawArrowhead(output, position, 24, 14, Palette.MessageArrow, 3, true);
			Primitives.DrawArrowhead(output, position + new Vector2(5, 2), 14, 8, Palette.MessageArrow, 4, true);
		}

		public static void DrawPreviousArrow(SpriteBatch output, Vector2 position)
		{
			Primitives.DrawArrowhead(output, position, 24, 14, Palette.MessageArrow, 3, false);
			Primitives.DrawArrowhead(output, position + new Vector2(5, -3), 14, 8, Palette.MessageArrow, 4, false);
		}
		
		public override void Draw(SpriteBatch output)
		{
			// Line spacing for Big text is set before the base panel and the wrapped messages are
			// drawn.
			TextRenderer.SetLineSpacing(FontSet.FontSize.Big, 24);
			base.Draw(output);
			
			// Draws three outlines at thicknesses 2, 4 and 6.
			for(int i = 2; i <= 6; i+=2)
			{
				Primitives.DrawFrame(output, frame, Palette.MessageOutline, i);
			}
			
			TextRenderer.DrawWrappedText(output, FontSet.FontSize.Large, titles[page], new Vector2(296, 76), Alignment.TopCenter, Palette.MessageTextHeader, null, null, null, null, 0);
			TextRenderer.DrawWrappedText(output, FontSet.FontSize.Big, messages[page], new Vector2(101, 130), Alignment.TopLeft, Palette.MessageText, null, null, null, null, 450);
			TextRenderer.DrawWrappedText(output, FontSet.FontSize.Small, "Press BACK UP to exit", new Vector2(203, 402), Alignment.TopLeft, Palette.MessageText, null, null, null, null, 0);
			
			// On the second of four pages this reads "2  /  4".
			TextRenderer.DrawWrappedText(output, FontSet.FontSize.Small, (page+1)+"  /  "+messages.Count, new Vector2(602, 365), Alignment.TopRight, Palette.MessageTextHeader, null, null, null, null, 0);
			
			// These limits match those in Update, so an arrow appears only where up or down can
			// actually change the page.
			if(page > 0)
			{
				DrawPreviousArrow(output, new Vector2(frame.X+505, frame.Y+303));
			}
			if(page < messages.Count-1)
			{
				DrawNextArrow(output, new Vector2(frame.X+505, frame.Y+360));
			}
		}
	}
}
