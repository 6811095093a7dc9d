/*
 * A bell on a rope that heroes strike from below; each strike plays a sound and counts down the
 * strikes left, and the bell disables itself at zero. The constructor loads the textures, but
 * MeasureRope must run once the level exists. It measures the rope down to the nearest floor, sets
 * the strike count and reshapes the hitbox. Draw stacks rope segments down to the bottom piece and
 * shows the top frame for the strikes left.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;

using Game;

namespace App.Screens
{
	class Bell : Entity
	{
		Texture2D bottom;
		Texture2D middle;
		Texture2D dark;

		SpriteSheet top;

		int length;
		bool shiftY;

		int bumps;
		public int Strikes { get { return this.bumps; } private set { this.bumps = value; } }

		public Bell(int x, int y, bool shiftX, bool shiftY, bool dark) : base(x, y)
		{
			this.shiftY = shiftY;
			this.position.X += shiftX ? Tile.Size / 2 : 0;
			this.position.Y += shiftY ? Tile.Size / 2 : 0;

			this.top = new SpriteSheet("Textures/Bell/Top", 3, 1, 1f);
			this.bottom = ContentLoader.Load<Texture2D>("Textures/Bell/Bottom", false);
			this.middle = ContentLoader.Load<Texture2D>("Textures/Bell/Middle", false);

			if (dark)
				this.dark = ContentLoader.Load<Texture2D>("Textures/Bell/Dark", false);

			this.texture = this.top.GetFrame(0);

			CenterOrigin();
		}

		public void MeasureRope(Level level, int strikes)
		{
			this.length = 1;
			// Grows a test rectangle one tile per step until the level reports a floor below it.
			// length starts at 1 and gains one for each clear tile, so it tops out at 101.
			for (int i = 0; i < 100; i++)
			{
				if (level.HasFloorBelow(new Rectangle(this.Bounds.X, this.Bounds.Y, this.Bounds.Width, this.Bounds.Height + (this.shiftY ? Tile.Size / 2 : 0) + Tile.Size * (i + 1))))
					break;

				this.length++;
			}

			// A strike count of zero or less disables the bell at once.
			this.Strikes = strikes;
			CheckBumps();

			// With shiftY the hitbox moves up half a tile and is a tile high minus 2. Otherwise it
			// stays in place and is half a tile high minus 2.
			this.hitbox.Y += this.shiftY ? Tile.Size / 2 - Tile.Size : 0;
			this.hitbox.Height = ((this.shiftY ? Tile.Size : Tile.Size / 2) - 2);
		}

		void CheckBumps()
		{
			if (Strikes <= 0)
				Disable();
		}

		/// <summary>
		/// Hits after the last strike do nothing; the player, neighbour and x arguments are not
		/// used.
		/// </summary>
		public override void Hit(PlayerIndex player, Entity other, int x)
		{
			if (Strikes > 0)
			{
				SoundManager.Enqueue(Sound.Bell);
				Strikes--;
				CheckBumps();
			}
		}

		public override void Draw(SpriteBatch batch)
		{
			int adjustDown = this.shiftY ? -1 : 0;

			// Segments run from adjustDown (-1 when shifted) to length - 2. If a dark texture was
			// loaded, the first pass draws it instead of a middle segment, one tile higher than a
			// middle segment with that index would sit.
			for (int i = adjustDown; i < this.length - 1; i++)
			{
				if (this.dark != null && i == adjustDown)
				{
					batch.DrawSprite(this.dark, Level.RenderPos + this.position + new Vector2(0, (Tile.Size * i) + (this.shiftY ? Tile.Size / 2 : 0)), SpriteEffects.None, null, null, 1f, 0f);
				}
				else if (!this.shiftY || i >= adjustDown)
				{
					batch.DrawSprite(this.middle, Level.RenderPos + this.position + new Vector2(0, (Tile.Size * (i + 1)) + (this.shiftY ? Tile.Size / 2 : 0)), SpriteEffects.None, null, null, 1f, 0f);
				}
			}

			batch.DrawSprite(this.bottom, Level.RenderPos + this.position + new Vector2(0, (Tile.Size * this.length) + (this.shiftY ? Tile.Size / 2 : 0)), SpriteEffects.None, null, null, 1f, 0f);
			// The top uses frame Strikes - 1 and is not drawn once no strikes remain.
			if (this.Strikes > 0)
				batch.DrawSprite(this.top.GetFrame(this.Strikes - 1), Level.RenderPos + this.position, SpriteEffects.None, null, null, 1f, 0f);
		}
	}
}
