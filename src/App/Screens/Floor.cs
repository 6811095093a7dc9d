/*
 * A floor tile that heroes bump from below, raising a bulge and knocking out enemies standing on
 * it. Hit records who bumped and where along the tile the bump falls, snapped to 8 pixels. Update
 * then steps through the bump frame table, asks the level manager to hit enemies over the raised
 * strip each frame and credits the count to the bumping player. Draw overlays shading sized by the
 * table's current value. A tile only takes a new bump once its previous animation has ended.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;

using System;

using Game;

namespace App.Screens
{
	class Floor : Entity
	{
		public enum FloorStyle { Normal = 1, Left = 2, Right = 3, Solid = 4 }

		FloorStyle style;
		bool isEdge;

		bool canBeBumped;
		int bumpPos;
		int bumpIndex;
		PlayerIndex bumpedBy;

		/// <summary>
		/// Shading size per animation frame: 1 small, 2 medium, 3 large. Update advances bumpIndex
		/// and Draw reads entry bumpIndex - 1.
		/// </summary>
		readonly int[] bumpFrames =
		{
			1, 1, 2, 2, 2, 3, 3, 3, 2, 2, 1, 1
		};

		string textureName(FloorStyle style)
		{
			switch (style)
			{
				case FloorStyle.Left:
					return "Left";
				case FloorStyle.Right:
					return "Right";
				case FloorStyle.Solid:
					return "Solid";
				default:
					return "Normal";
			}
		}

		public Floor(int x, int y, FloorStyle style, bool isEdge) : base(x, y)
		{
			this.style = style;
			this.isEdge = isEdge;
			LoadTexture("Floor/" + textureName(style));
			this.position.Y += 2f;
		}

		public override void Hit(PlayerIndex player, Entity other, int x)
		{
			if (style != FloorStyle.Solid && canBeBumped)
			{
				// If the neighbour is a Floor still mid-bump, the hit is ignored. A null or
				// non-floor neighbour lets it through.
				if ((other as Floor)?.canBeBumped ?? true)
				{
					bumpedBy = player;
					bumpIndex = 1;

					if (other == null || (other as Floor)?.style == FloorStyle.Solid)
					{
						// With no neighbour, or a solid one, the bulge starts at this tile's own
						// left edge.
						bumpPos = 0;
					}
					else
					{
						// update bump position relative to the upper left corner of the object
						bumpPos = x % Tile.Size;
						// A hit left of this tile gives a negative offset, so the bulge sits
						// partly over the left neighbour.
						if (x < this.Bounds.X)
							bumpPos -= Tile.Size;
						
						if (bumpPos == 24)
							bumpPos = 16;
					}

					// Snaps to a multiple of 8: 13 gives 8, and -5 gives (0 - 1) * 8 = -8. A
					// negative value already on a multiple, such as -8, moves one step further, to
					// -16.
					bumpPos = ((bumpPos / 8) - (bumpPos < 0 ? 1 : 0)) * 8;

					// Negative offsets stay silent. When Hero hits two side-by-side tiles with its
					// left edge, the right tile gets the negative offset, so only one sound plays.
					if (bumpPos >= 0)
						SoundManager.Enqueue(Sound.Bump);
				}
			}
		}

		public override void Update(GameplayScreen screen)
		{
			// bumpIndex 0 means idle; otherwise it counts up each frame and returns to 0 when it
			// passes the table's length, once Draw has read the last entry.
			if (bumpIndex > 0)
			{
				bumpIndex++;
				if (bumpIndex > this.bumpFrames.Length)
					bumpIndex = 0;

				// From the second frame on, enemies are hit every frame. The area starts bumpPos
				// pixels in for a positive offset, reaches 4 pixels above the tile and is narrowed
				// by the absolute offset. The returned count is credited to bumpedBy.
				if (bumpIndex > 1)
					screen.AwardPointCount(screen.LevelManagerAccess.BumpEnemiesInArea(screen, new Rectangle(Bounds.X + (bumpPos > 0 ? bumpPos : 0), Bounds.Y - 4, Bounds.Width + (bumpPos < 0 ? bumpPos : -bumpPos), Bounds.Height), Bounds.X + bumpPos, bumpedBy), bumpedBy);
			}

			// Set after the step above, so a tile accepts a new bump only once its animation is
			// back at 0.
			canBeBumped = bumpIndex == 0;
		}

		/// <summary>
		/// Width of the dark middle band: normally Tile.Size - (width + gap). It shrinks once the
		/// bump offset reaches past either side.
		/// </summary>
		int dark(int width, int gap, int bumpAmount)
		{
			int dark = Tile.Size - (width + gap);

			if (bumpAmount <= -width)
				dark = (Tile.Size - (width + gap)) - Math.Abs(bumpAmount) + width;

			if (bumpAmount >= gap)
				dark = Tile.Size - bumpAmount - width;

			return dark;
		}

		void drawShading(SpriteBatch batch, int sides, int top, int height)
		{
			// Shading shifts 3 pixels left, except on an edge tile bumped at its own left edge.
			int adjustSides = this.isEdge && bumpPos == 0 ? 0 : -3;
			// A black bar, height pixels tall, fills the bottom of the tile under the raised
			// strip.
			Primitives.DrawLineScaled(batch, Level.RenderPos + this.position + new Vector2(bumpPos + adjustSides, Tile.Size - height), new Vector2(Tile.Size, height), Color.Black, 0f);

			// Both loops copy one-pixel texture columns, each raised a bit more, to draw the
			// bulge's slanted sides. Columns that fall outside the tile are skipped.
			for (int i = 0; i < sides; i++)
			{
				if (bumpPos >= -i && i + bumpPos < Tile.Size)
					batch.DrawSpriteRegion(this.texture, new Rectangle(i + bumpPos, 0, 1, Tile.Size), Level.RenderPos + this.position + new Vector2(adjustSides, -(i + (height > 10 ? 5 : 1))), null);
			}

			for (int i = 0; i < top; i++)
			{
				if (bumpPos >= -(Tile.Size - (i + 1)) && Tile.Size - (i + 1) + bumpPos < Tile.Size)
					batch.DrawSpriteRegion(this.texture, new Rectangle(Tile.Size - (i + 1) + bumpPos, 0, 1, Tile.Size), Level.RenderPos + this.position + new Vector2(adjustSides, -((i * (sides != top ? 2 : 1)) + (height > 10 ? 5 : 1))), null);
			}

			batch.DrawSpriteRegion(this.texture, new Rectangle(Math.Max(sides + bumpPos, 0), 0, dark(sides, top, bumpPos), Tile.Size), Level.RenderPos + this.position + new Vector2(adjustSides, -height), null);
		}

		public override void Draw(SpriteBatch batch)
		{
			base.Draw(batch);

			if (bumpIndex > 0)
			{
				// Larger table values raise the bulge higher: 3, 7 and 11 pixels.
				switch (bumpFrames[bumpIndex - 1])
				{
					case 1:
						drawShading(batch, 2, 2, 3);
						break;
					case 2:
						drawShading(batch, 6, 3, 7);
						break;
					case 3:
						drawShading(batch, 6, 6, 11);
						break;
					default:
						break;
				}
			}
		}

	}
}
