/*
 * A burger set at a fixed spot that never updates and ignores floor bumps; kicking it removes it
 * and returns the base kick result.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;


using Game;

namespace App.Screens
{
	class PositionedBurger : Burger
	{
		/// <summary>
		/// Wide moves the burger half a tile right, Tall half a tile down and WideTall both.
		/// </summary>
		public enum BurgerPlacement { Normal = 100, Wide = 101, Tall = 102, WideTall = 103 }
		public PositionedBurger(int x, int y, BurgerPlacement startPos) : base(x, y, MovingEntity.Direction.Left, "Burger")
		{
			this.score = 250;

			this.position.X -= 3;
			// Lifted by its floor distance plus 21, one pixel more when Y is above 150, after
			// moving 3 pixels left.
			this.position.Y -= this.FloorDistance + 21 + (this.position.Y > 150 ? 1 : 0);

			switch (startPos)
			{
				case BurgerPlacement.Wide:
					this.position.X += (Tile.Size / 2);
					break;
				case BurgerPlacement.Tall:
					this.position.Y += (Tile.Size / 2);
					break;
				case BurgerPlacement.WideTall:
					this.position.X += (Tile.Size / 2);
					this.position.Y += (Tile.Size / 2);
					break;
			}

			this.UseLowerHitbox();
		}

		public override int HandleKick(MovingEntity.Direction direction, PlayerIndex playerControl, bool attackPatty = false)
		{
			this.SetRemoved(true);
			return base.HandleKick(direction, playerControl, false);
		}

		public override int HandleBump(GameplayScreen screen, PlayerIndex playerControl, int x)
		{
			return 0;
		}

		/// <summary>
		/// Replaces Burger's update entirely, so it is never refrozen and never removed by a
		/// respawn timer.
		/// </summary>
		public override void Update(GameplayScreen screen)
		{
			// do nothing
		}
	}
}
