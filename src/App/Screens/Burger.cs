/*
 * A burger enemy that stays frozen, so a hero touching it kicks it instead of dying. Update
 * refreezes it every frame after the base update and removes it once its respawn timer is running.
 */
using Microsoft.Xna.Framework;

using Game;

namespace App.Screens
{
	class Burger : Enemy
	{
		public Burger(int x, int y, MovingEntity.Direction direction, string name = "Burger") : base(x, y, direction, name, 1.75f)
		{
			this.score = 500;
			IsFrozen = true;
			this.enemiesKilled = -1;
		}

		public override int HandleBump(GameplayScreen screen, PlayerIndex playerControl, int x)
		{
			// A bump credited to PlayerIndex.Four bounces it through bumped. Any other player's
			// bump kicks it left and shows the kick score half a tile above it.
			if (playerControl != PlayerIndex.Four)
			{
				screen.AwardPoints(new FloatingScore(HandleKick(MovingEntity.Direction.Left, playerControl, false), Level.RenderPos + this.Center + new Vector2(0, -Tile.Size / 2), 1), playerControl);
			}
			else
			{
				bumped.Land(this, false, true);
			}

			// Always returns 0; any points come from the AwardPoints call.
			return 0;
		}

		protected override void PlayKickSound()
		{
			SoundManager.Enqueue(Sound.Burger);
		}

		public override int HandleKick(MovingEntity.Direction direction, PlayerIndex playerControl, bool attackPatty = false)
		{
			// attackPatty is ignored and false is always passed.
			return base.HandleKick(direction, playerControl, false);
		}

		public override void Update(GameplayScreen screen)
		{
			base.Update(screen);

			if (respawnTimer.IsRunning)
				SetRemoved(true);

			IsFrozen = true;
		}
	}
}
