/*
 * Loads a background texture, or a foreground one with "Back" changed to "Fore" in the path, and
 * draws it at a tile offset. Taller textures are raised so their bottom row sits at startY; e.g. a
 * 96-pixel texture is raised 2 rows. A "Wheel" tileset is shifted 2 columns left.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;

namespace Game
{
	class Tile
	{
		public static readonly int Size = 32;
		private const string BaseString = "Textures/Background/";

		private Point position;

		private Texture2D texture;

		public Point TileOffset => position;

		private void SetTileOffset(Point position)
		{
			this.position = position;
		}

		public Tile(int startX, int startY, string tileset, bool back)
		{
			if (back)
				texture = ContentLoader.Load<Texture2D>(BaseString + tileset, false);
			else
				texture = ContentLoader.Load<Texture2D>(BaseString.Replace("Back", "Fore") + tileset, false);

			int wheelTest = 0;
			if (tileset == "Wheel")
				wheelTest = 2;

			SetTileOffset(new Point(startX - wheelTest, startY - (texture.Height / Size - 1)));
		}

		public void Draw(SpriteBatch spriteBatch)
		{
			SpriteBatchExtensions.DrawSprite(spriteBatch, texture, Level.RenderPos + TileOffset.ToVector2() * Size, SpriteEffects.None, null, null, 1f, 0f);
		}
	}
}
