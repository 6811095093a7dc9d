/*
 * Gives moving objects signed direction, speed and gravity plus tile-based floor helpers. Gravity
 * builds up by 0.375 per call and is capped at Tile.Size/2. HitFloor also probes 8 pixels higher
 * on fast falls, and SnapToFloor rounds down to the tile row plus FloorDistance.
 */
using App.Screens;
using Microsoft.Xna.Framework;
using System;

namespace Game
{
	abstract class MovingEntity : GameObject
	{
		public enum Direction
		{
			/// <summary>
			/// Values are ±1 so (int)direction can be used as a sign.
			/// </summary>
			Left = -1,
			Right = 1
		}

		protected const int walkSpeedInc = 2;

		protected Direction direction;
		protected float speed;
		protected float gravity;
		protected int FloorDistance;

		public MovingEntity(int x, int y) : base(x, y)
		{

		}

		protected void UseUpperHitbox()
		{
			hitbox = new Rectangle(Tile.Size / 4, 8, Tile.Size / 2, Tile.Size + Tile.Size / 2);
		}

		protected void UseLowerHitbox()
		{
			hitbox = new Rectangle(Tile.Size / 4, Tile.Size + 8, Tile.Size / 2, Tile.Size / 2);
		}

		protected void WrapAround()
		{
			if (position.X < -Tile.Size)
				position.X = Level.Width * Tile.Size;
			else if (position.X > Level.Width * Tile.Size)
				position.X = -Tile.Size;
		}

		protected void ComputeFloorDistance()
		{
			FloorDistance = Tile.Size - hitbox.Y + 3;
		}

		protected void ApplyGravity()
		{
			gravity = Math.Min(gravity + 0.375f, Tile.Size / 2);
		}

		protected bool IsOffGrid()
		{
			return (position.Y - FloorDistance) % Tile.Size != 0;
		}

		protected bool HitFloor(GameplayScreen screen)
		{
			bool hit = false;
			// Above 8 pixels per tick, the bounds 8 pixels higher are also tested, so a floor
			// passed in one step still counts.
			if (gravity > 8)
			{
				position.Y -= 8;
				hit = screen.LevelManagerAccess.HasFloorBelow(Bounds);
				position.Y += 8;
			}

			return hit || screen.LevelManagerAccess.HasFloorBelow(Bounds);
		}

		protected void SnapToFloor()
		{
			position.Y -= gravity;
			// E.g. Y 100 with gravity 5 becomes 95, then row 2 (64) plus FloorDistance 29 gives
			// 93.
			position.Y = (int)position.Y / Tile.Size * Tile.Size + FloorDistance;
			gravity = 0;
		}
	}
}
