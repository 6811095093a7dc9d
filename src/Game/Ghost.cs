/*
 * Runs a ghost that waits above the level's centre and then chases through three states. FlyState
 * first waits 145*FPS ticks, then drops four tiles with a sound. Its later waits start at 3.5
 * seconds and shrink by 0.3 down to 1. Each wait ends in ChaseState: the first chase is a
 * 3.5-second slow descent, and later chases alternate horizontal and vertical runs at 3.3 toward
 * the nearest player until it passes them, then it returns to flying. Disappear disables the ghost
 * and sends it off screen.
 */
using App.Screens;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Game
{
	class Ghost : GameObject
	{
		private const int above = 4;

		private interface IGhostState
		{
			void Enter(Ghost ghost, GameplayScreen screen);
			void Tick(Ghost ghost, GameplayScreen screen);
		}

		private class FlyState : IGhostState
		{
			private SpriteSheet animation;
			private Timer timeToChase;
			private bool longWait;
			/// <summary>
			/// Seconds for the next short wait; e.g. 3.5 gives 3.2, 2.9 … down to 1.
			/// </summary>
			private float wait;

			public SpriteSheet Animation => animation;

			public FlyState()
			{
				animation = new SpriteSheet("Textures/Villain/Ghost/Fly", 4, 1, 0.33f);
				longWait = true;
				wait = 3.5f;
			}

			public void Enter(Ghost ghost, GameplayScreen screen)
			{
				ghost.texture = Animation.CurrentFrame;

				if (longWait)
					timeToChase = new Timer(Program.FPS * 145, null);
				else
				{
					timeToChase = new Timer(Program.FPS * wait, null);
					wait -= 0.3f;
					if (wait < 1)
						wait = 1;
				}

				timeToChase.Start();
			}

			public void Tick(Ghost ghost, GameplayScreen screen)
			{
				ghost.texture = Animation.CurrentFrame;
				Animation.Advance();

				timeToChase.Tick();
				if (!timeToChase.IsRunning)
				{
					if (longWait)
					{
						longWait = false;
						SoundManager.Enqueue(Sound.Ghost);
						// The first long wait ends with a four-tile drop, and the ghost then
						// re-enters FlyState with short waits.
						ghost.position.Y += Tile.Size * 4;
						ghost.ChangeState(ghost.idle);
					}
					else
						ghost.ChangeState(ghost.chase, screen);
				}
			}
		}

		private class ChaseState : IGhostState
		{
			private const float maxSpeed = 3.3f;
			private Vector2 speed;

			/// <summary>
			/// Started in the constructor and ticked only during the first chase, so only that
			/// chase is the slow descent.
			/// </summary>
			private Timer introTimer;

			private Hero player;

			public ChaseState()
			{
				introTimer = new Timer(Program.FPS * 3.5f, null);
				introTimer.Start();
			}

			public void Enter(Ghost ghost, GameplayScreen screen)
			{
				ghost.texture = ghost.idle.Animation.CurrentFrame;

				if (introTimer.IsRunning)
				{
					speed = new Vector2(0, 1.75f);
					return;
				}

				player = screen.LevelManagerAccess.GetNearestPlayer(ghost.Center);
				if (player == null)
				{
					ghost.ChangeState(ghost.idle);
					return;
				}

				// Axes alternate: after a vertical or intro move it runs horizontally toward the
				// player, and otherwise vertically.
				if (speed.X == 0)
				{
					speed = new Vector2(maxSpeed * (player.Center.X > ghost.Center.X ? 1 : -1), 0);
					ghost.flipped = speed.X > 0;
				}
				else
					speed = new Vector2(0, maxSpeed * (player.Center.Y > ghost.Center.Y ? 1 : -1));
			}

			public void Tick(Ghost ghost, GameplayScreen screen)
			{
				ghost.texture = ghost.idle.Animation.CurrentFrame;
				ghost.idle.Animation.Advance();
				ghost.position += speed;

				if (introTimer.IsRunning)
				{
					introTimer.Tick();

					if (!introTimer.IsRunning)
					{
						ghost.position.Y = (int)ghost.position.Y;
						ghost.ChangeState(ghost.idle);
					}

					return;
				}

				if (!player.IsDead)
				{
					// The run stops once the ghost passes the player's centre on its axis; after a
					// vertical run its Y is aligned with the player.
					if ((speed.X > 0 && ghost.Center.X > player.Center.X)
						|| (speed.X < 0 && ghost.Center.X < player.Center.X)
						|| (speed.Y > 0 && ghost.Center.Y > player.Center.Y)
						|| (speed.Y < 0 && ghost.Center.Y < player.Center.Y))
					{
						if (speed.Y != 0)
						{
							ghost.position.Y = player.Center.Y - ghost.Origin.Y;
						}
						ghost.ChangeState(ghost.idle);
					}
				}
				else
					ghost.ChangeState(ghost.idle);
			}
		}

		private class DisappearState : IGhostState
		{
			private SpriteSheet animation;

			public DisappearState()
			{
				animation = new SpriteSheet("Textures/Villain/Ghost/Disappear", 4, 1, 0.33f);
			}

			public void Enter(Ghost ghost, GameplayScreen screen)
			{
				ghost.flipped = false;
				animation.Reset();
				ghost.texture = animation.CurrentFrame;
				ghost.Disable();
			}
	
			public void Tick(Ghost ghost, GameplayScreen screen)
			{
				ghost.texture = animation.CurrentFrame;
				animation.Advance();

				// When the animation wraps back to its first frame, the ghost is moved far above
				// the level.
				if (animation.IsAtStart)
					ghost.position.Y = -1000;
			}
		}

		private IGhostState state;

		private FlyState idle;
		private ChaseState chase;
		private DisappearState disappear;

		private bool flipped;

		/// <summary>
		/// Starts just above the level's top centre, offset 10 pixels left and down.
		/// </summary>
		public Ghost() : base(Level.Width / 2, -6)
		{
			flipped = true;

			position.X -= 10;
			position.Y += 10;

			idle = new FlyState();
			chase = new ChaseState();
			disappear = new DisappearState();

			ChangeState(idle);
			CenterOrigin();
			hitbox = new Rectangle(4, 6, Tile.Size - 8, Tile.Size + Tile.Size / 2);
		}

		private void ChangeState(IGhostState newState, GameplayScreen screen = null)
		{
			state = newState;
			state.Enter(this, screen);
		}

		public void Disappear()
		{
			if (state != disappear)
				ChangeState(disappear);
		}

		public override void Update(GameplayScreen screen)
		{
			state.Tick(this, screen);
		}

		public override void Draw(SpriteBatch spriteBatch)
		{
			SpriteBatchExtensions.DrawSprite(spriteBatch, texture, Level.RenderPos + position, flipped ? SpriteEffects.FlipHorizontally : SpriteEffects.None, null, null, 1f, 0f);
		}
	}
}
