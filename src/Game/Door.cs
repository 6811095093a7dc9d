/*
 * A booth door sprite with a facing and an optional partner door, plus helpers that place it on
 * the tile grid and relative to the level's middle row.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace Game
{
	class Door : GameObject
	{
		MovingEntity.Direction facing;
		public MovingEntity.Direction Facing() { return this.facing; }

		Door partner;
		public Door Partner { get { return this.partner; } private set { this.partner = value; } }

		public bool IsAboveMidline() { return position.Y < Level.Height / 2 * Tile.Size; }
		/// <summary>
		/// The column is the door's left tile plus one minus the numeric Facing value.
		/// </summary>
		public int TileColumn() { return (int)position.X / Tile.Size + (1 - (int)Facing()); }
		public int TileRow() { return (int)position.Y / Tile.Size; }

		public Door(int x, int y, bool left) : base(x, y)
		{
			// A left door faces right and a right door faces left.
			this.facing = left ? MovingEntity.Direction.Right : MovingEntity.Direction.Left;

			LoadTexture("Foreground/Booth/Mouth" + (left ? "Left" : "Right") + "Front");
			// The hitbox is a third of a tile wide and two tiles tall, starting one tile down. It
			// sits a third of a tile in on a left door and two and a third tiles in on a right
			// one.
			this.hitbox = new Rectangle((left ? 0 : Tile.Size * 2) + (Tile.Size / 3), Tile.Size, Tile.Size / 3, Tile.Size * 2);
		}

		public void LinkPartner(Door op)
		{
			  // ensure only matching directional pairs are ever set to face each other
			if (op.Facing() == this.Facing())
				this.Partner = op;
		}
	}
}
