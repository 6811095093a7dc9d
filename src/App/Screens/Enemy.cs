/*
 * Runs each enemy as a state machine with one Walk, Fall, Bumped, Kicked and Dead instance per
 * enemy. SetState swaps the current state and calls its Enter, and Update calls that state's Tick
 * every frame. A bump from below sends a walking or falling enemy into Bumped, where it freezes
 * and shakes, then drops back through Fall to Walk; each Reset on the way raises its top walk
 * speed. A kick starts Kicked, which slides through other enemies for combo points, while Update
 * also moves enemies between spawner doors after a half-second delay. Robot needs a second bump
 * and turns red after the first.
 */
using Game;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;

namespace App.Screens
{
	class Strongman : Enemy
	{
		public Strongman(int x, int y, Direction direction) : base(x, y, direction, "Strongman", 1.75f)
		{
			// Multiplied by timesBumped in HandleKick to give the kick reward.
			score = 500;
		}
	}

	class Robot : Enemy
	{
		/// <summary>
		/// Set by the first bump; while it is set, further bumps go through the base Enemy
		/// handling.
		/// </summary>
		private bool red;

		public Robot(int x, int y, Direction direction) : base(x, y, direction, "Robot", 2.1f)
		{
			score = 1000;
		}

		public override int HandleBump(GameplayScreen screen, PlayerIndex by, int x)
		{
			// Once red, or already bumped, the base rules apply; red is cleared only after the
			// bump delay has run out, so a bump within that delay neither clears it nor scores.
			if (red || state == bumped)
			{
				if (!bumpDelay.IsRunning)
					red = false;

				return base.HandleBump(screen, by, x);
			}
			else
			{
				if (!bumpDelay.IsRunning)
				{
					bumpDelay.Start();
					red = true;

					// Land resets to walking (raising top speed), gives an upward hop of gravity
					// -3.5 and keeps the current direction, then switches to Fall.
					bumped.Land(this, false, true);
					// With a 2.1 start the limit is 4.2, so speed becomes 1.4, and Slide then
					// triples it to about 4.2 and picks its sign from x.
					speed = speedLimit / 3;
					Slide(x);
				}
			}

			// The first bump, and any bump while the delay runs, earns no points.
			return 0;
		}

		public override void Draw(SpriteBatch spriteBatch)
		{
			// Same placement and flip as Enemy.Draw, but tinted with Palette.BumpRed.
			if (red)
				SpriteBatchExtensions.DrawSprite(spriteBatch, texture, Level.RenderPos + position, direction == Direction.Right ? SpriteEffects.FlipHorizontally : SpriteEffects.None, null, Palette.BumpRed, 1f, 0f);
			else
				base.Draw(spriteBatch);
		}
	}

	abstract class Enemy : MovingEntity
	{
		#region State Interface and Sub-classes
		/// <summary>
		/// Enter runs once inside SetState; Tick runs every frame from Enemy.Update.
		/// </summary>
		protected interface EnemyState
		{
			void Enter(Enemy enemy);
			void Tick(Enemy enemy, GameplayScreen screen);
		}

		protected class Walk : EnemyState
		{
			private SpriteSheet walk;
			/// <summary>
			/// Enemy skipped for collisions after a reversal that still leaves the two overlapping,
			/// so they do not flip back and forth each frame; ignoreTime clears it after
			/// Program.FPS ticks.
			/// </summary>
			private Enemy ignore;
			private Timer ignoreTime;

			public SpriteSheet WalkAnimation => walk;

			public Walk(string name)
			{
				// Burger names load straight from the Burger folder, others from
				// Villain/<name>/Walk; Clown sheets have 3 frames, the rest 4.
				walk = new SpriteSheet(name.Contains("Burger") ? "Textures/Burger/" + name : "Textures/Villain/" + name + "/Walk",
									 name.Contains("Clown") ? 3 : 4, 1, 0.33f);
			}

			public void Enter(Enemy enemy)
			{
				enemy.texture = WalkAnimation.GetFrame(0);
				enemy.IsFrozen = false;
			}

			public void Tick(Enemy enemy, GameplayScreen screen)
			{
				switch (enemy.direction)
				{
					case Direction.Left:
						// Speed moves by walkSpeedInc (2) per tick toward ±maxWalkSpeed; e.g.
						// heading left with a max of 3.0, speed goes 0, -2, -3.
						enemy.speed = Math.Max(enemy.speed - walkSpeedInc, -enemy.maxWalkSpeed);
						break;
					case Direction.Right:
						enemy.speed = Math.Min(enemy.speed + walkSpeedInc, enemy.maxWalkSpeed);
						break;
				}

				enemy.position.X += enemy.speed;

				enemy.texture = WalkAnimation.CurrentFrame;
				WalkAnimation.Advance();

				Enemy enemyHit = screen.LevelManagerAccess.FindOverlappingEnemy(enemy);
				if (enemyHit != null && enemyHit != ignore)
				{
					enemy.ChangeDirection();
					// After this enemy turns, the other is turned too if both now point the same
					// way, so they end up facing opposite directions.
					if (enemy.direction == enemyHit.direction)
						enemyHit.ChangeDirection();

					// ChangeDirection has already stepped this enemy back by its speed; if they
					// still overlap, the other enemy is ignored for a while.
					if (enemyHit == screen.LevelManagerAccess.FindOverlappingEnemy(enemy))
					{
						ignore = enemyHit;
						ignoreTime = new Timer(Program.FPS, null);
						ignoreTime.Start();
					}
				}

				ignoreTime?.Tick();

				if (ignoreTime != null && !ignoreTime.IsRunning)
				{
					ignore = null;
					ignoreTime = null;
				}

				enemy.WrapAround();

				// No floor under the hitbox means the enemy starts falling.
				if (!enemy.HitFloor(screen))
					enemy.SetState(enemy.fall);
			}
		}

		protected class Fall : EnemyState
		{
			/// <summary>
			/// Toggled every tick so the horizontal decay below applies on every other tick.
			/// </summary>
			private bool slowDown;
			/// <summary>
			/// Once Jump sets it, horizontal speed no longer decays during falls.
			/// </summary>
			private bool jumper;

			public void Enter(Enemy enemy)
			{
				enemy.texture = enemy.walk.WalkAnimation.GetFrame(0);
				slowDown = false;
			}

			public void Jump()
			{
				jumper = true;
			}

			public void Tick(Enemy enemy, GameplayScreen screen)
			{
				slowDown = !slowDown;
				if (!jumper && slowDown)
				{
					if (enemy.speed > 0)
					{
						// Speed moves 0.5 toward zero and is clamped so it never crosses zero.
						enemy.speed -= 0.5f;
						if (enemy.speed < 0)
							enemy.speed = 0;
					}
					else if (enemy.speed < 0)
					{
						enemy.speed += 0.5f;
						if (enemy.speed > 0)
							enemy.speed = 0;
					}
				}
				
				enemy.position.X += enemy.speed;
				// While between tile rows or still descending, the sideways step is undone if the
				// moved bounds overlap floor.
				if (enemy.IsOffGrid() || enemy.gravity > 0)
					if (screen.LevelManagerAccess.IsOnFloor(enemy.Bounds))
						enemy.position.X -= enemy.speed;

				enemy.texture = enemy.walk.WalkAnimation.GetFrame(0);

				enemy.WrapAround();
				enemy.ApplyGravity();

				enemy.position.Y += enemy.gravity;
				// A landing snaps to the tile row and resumes walking; otherwise overlapping floor
				// while moving (such as rising into it) undoes the vertical step.
				if (enemy.HitFloor(screen))
				{
					enemy.SnapToFloor();
					enemy.SetState(enemy.walk);
				}
				else if (screen.LevelManagerAccess.IsOnFloor(enemy.Bounds))
					enemy.position.Y -= enemy.gravity;
			}
		}

		protected class Bumped : EnemyState
		{
			private SpriteSheet bumpedAnimation;

			/// <summary>
			/// shakeTimer (7*FPS) starts the shaking and upTimer (11*FPS) ends the bumped state.
			/// </summary>
			private Timer shakeTimer;
			private Timer upTimer;
			private bool shake;
			private bool shakeDelay;
			private bool fall;

			/// <summary>
			/// Direction before the bump, restored when the enemy gets back up by itself.
			/// </summary>
			private Direction walkDirection;

			public SpriteSheet BumpedAnimation => bumpedAnimation;

			public Bumped(string name)
			{
				// Burgers get no bumped sheet; Kicked and Dead remove such an enemy on their first
				// tick.
				bumpedAnimation = name.Contains("Burger") ? null : new SpriteSheet("Textures/Villain/" + name + "/Bumped", 4, 1, 0.33f);

				shakeTimer = new Timer(Program.FPS * 7, null);
				upTimer = new Timer(Program.FPS * 11, null);
			}

			public void Enter(Enemy enemy)
			{
				if (BumpedAnimation != null)
				{
					enemy.texture = BumpedAnimation.GetFrame(0);
					BumpedAnimation.Reset();
				}

				walkDirection = enemy.direction;
				enemy.direction = Direction.Left;

				// Stop then Start restarts both timers from zero for a repeated bump.
				shakeTimer.Stop();
				upTimer.Stop();

				shakeTimer.Start();
				upTimer.Start();

				fall = true;
				// A negative gravity launches the enemy upward before ApplyGravity pulls it back.
				enemy.gravity = -3.9f;
			}

			/// <summary>
			/// Reset raises top walk speed and puts the enemy in Walk before it is moved on to
			/// Fall.
			/// </summary>
			public void Land(Enemy enemy, bool keepDirection = true, bool adjustGravity = true)
			{
				enemy.Reset();

				if (adjustGravity)
					enemy.gravity = -3.5f;
				if (keepDirection)
					enemy.direction = walkDirection;
				enemy.SetState(enemy.fall);
			}

			public void Tick(Enemy enemy, GameplayScreen screen)
			{
				if (BumpedAnimation != null)
				{
					enemy.texture = BumpedAnimation.CurrentFrame;

					// The animation stops one frame before its last; the first tick there counts
					// one more bump and freezes the enemy.
					if (BumpedAnimation.CurrentFrameIndex != BumpedAnimation.FrameCount - 2)
						BumpedAnimation.Advance();
					else
					{
						if (!enemy.IsFrozen)
							enemy.timesBumped++;
						enemy.IsFrozen = true;
					}
				}

				enemy.position.X += enemy.speed;

				// Speed loses 1 per tick and is zeroed below 1; e.g. 4.2 gives 3.2, 2.2, 1.2, 0.2,
				// then 0.
				enemy.speed -= Math.Sign(enemy.speed);
				if (Math.Abs(enemy.speed) < 1f)
					enemy.speed = 0;

				enemy.WrapAround();

				if (fall)
				{
					enemy.ApplyGravity();
					enemy.position.Y += enemy.gravity;

					if (enemy.HitFloor(screen))
						enemy.SnapToFloor();
				}

				shakeTimer.Tick();
				if (!shakeTimer.IsRunning)
				{
					// After shakeTimer runs out, every second tick nudges the enemy 1 pixel,
					// alternating right and left.
					shakeDelay = !shakeDelay;

					if (shakeDelay)
					{
						shake = !shake;
						enemy.position.X += shake ? 1 : -1;
					}
				}

				upTimer.Tick();
				if (!upTimer.IsRunning)
				{
					// The enemy gets up by itself, keeping its current gravity and facing its
					// pre-bump direction.
					Land(enemy, true, false);
				}
			}
		}

		protected class Kicked : EnemyState
		{
			public void Enter(Enemy enemy)
			{
				if (enemy.bumped.BumpedAnimation != null)
					enemy.texture = enemy.bumped.BumpedAnimation.GetFrame(3);

				// HandleKick set speed to ±1, so the kick travels at 12.8 pixels per tick.
				enemy.speed *= 12.8f;
			}

			public void Tick(Enemy enemy, GameplayScreen screen)
			{
				if (enemy.IsRemoved)
					return;

				enemy.position.X += enemy.speed;

				if (!enemy.IsOnScreen || enemy.bumped.BumpedAnimation == null)
				{
					enemy.SetRemoved(true);

					// Enemies removed through Kill carry -1 here and queue nothing; otherwise the
					// flag is true when this kick knocked out at least one enemy.
					if (enemy.enemiesKilled >= 0)
						screen.LevelManagerAccess.QueueBurger(enemy.enemiesKilled > 0);

					return;
				}

				int? value = 0;
				// KickEnemyAt is called until it returns null. A positive value scores with a
				// multiplier of 2^enemiesKilled (2, 4, 8…) and plays the combo sound; a negative
				// value is negated and scores with a multiplier of 1.
				while (value != null)
				{
					value = screen.LevelManagerAccess.KickEnemyAt(enemy.Bounds, enemy.killedBy);
					if (value != null)
					{
						int data = value.Value;
						if (data > 0)
						{
							enemy.enemiesKilled++;

							screen.AwardPoints(new FloatingScore(data,
																Level.RenderPos + enemy.Center + new Vector2(0, -Tile.Size / 2),
																(int)Math.Pow(2, enemy.enemiesKilled)), enemy.killedBy);

							SoundManager.Enqueue(Sound.Combo);
						}
						if (data < 0)
						{
							data *= -1;
							screen.AwardPoints(new FloatingScore(data,
																Level.RenderPos + enemy.Center + new Vector2(0, -Tile.Size / 2),
																1), enemy.killedBy);
						}
					}
				}
			}
		}

		protected class Dead : EnemyState
		{
			public void Enter(Enemy enemy)
			{
				if (enemy.bumped.BumpedAnimation != null)
				{
					enemy.texture = enemy.bumped.BumpedAnimation.GetFrame(3);
					enemy.direction = Direction.Left;
				}

				// Halves the horizontal speed and launches upward with gravity -6.5, then disables
				// the enemy.
				enemy.speed /= 2;
				enemy.gravity = -6.5f;

				enemy.Disable();
			}

			public void Tick(Enemy enemy, GameplayScreen screen)
			{
				if (enemy.IsRemoved)
					return;

				enemy.position.X += enemy.speed;

				enemy.ApplyGravity();

				enemy.position.Y += enemy.gravity;

				// Requiring Y > 0 keeps the enemy alive while it rises off the top and removes it
				// once it falls off screen.
				if ((!enemy.IsOnScreen && enemy.position.Y > 0) || enemy.bumped.BumpedAnimation == null)
					enemy.SetRemoved(true);
			}
		}
		#endregion

		protected EnemyState state;

		protected Walk walk;
		protected Fall fall;
		protected Bumped bumped;
		protected Kicked kicked;
		protected Dead dead;

		/// <summary>
		/// Set while the bumped animation holds its last shown frame; Walk.Enter clears it.
		/// </summary>
		private bool frozen;

		protected float maxWalkSpeed;
		protected float speedLimit;

		/// <summary>
		/// Counts completed bump freezes and multiplies score in HandleKick.
		/// </summary>
		protected int timesBumped;
		protected int score;
		/// <summary>
		/// Combo count during a kick; Kill sets it to -1.
		/// </summary>
		protected int enemiesKilled;

		protected Timer respawnTimer;
		protected Timer bumpDelay;

		private Point exitPosition;
		private Direction exitDirection;

		protected PlayerIndex killedBy;

		/// <summary>
		/// Kicked and dead enemies skip door spawning in Update and ignore further kicks.
		/// </summary>
		public bool IsDefeated => state == kicked || state == dead;

		public bool IsFrozen { get => frozen; protected set => frozen = value; }

		#region Regular Enemy Methods
		public Enemy(int x, int y, Direction direction, string name, float maxWalkSpeed = 1.75f) : base(x, y)
		{
			this.direction = direction;

			walk = new Walk(name);
			fall = new Fall();
			bumped = new Bumped(name);
			kicked = new Kicked();
			dead = new Dead();

			// Reset runs before maxWalkSpeed and speedLimit are assigned, so AccelerateWalk clamps
			// to 0; the real start speed is set afterwards.
			Reset();
			CenterOrigin();
			hitbox = new Rectangle(4, 6, Tile.Size - 8, Tile.Size + Tile.Size / 2);

			// Calls Respawn when it runs out and stays stopped until Update finds a ready spawner
			// door.
			respawnTimer = new Timer(Program.FPS / 2, Respawn);
			respawnTimer.Stop();
			bumpDelay = new Timer(Program.FPS / 2, null);

			this.maxWalkSpeed = maxWalkSpeed;
			speedLimit = maxWalkSpeed * 2;

			ComputeFloorDistance();

			// FloorDistance puts the hitbox bottom just below the tile; with Tile.Size 32 and
			// hitbox.Y 6 it is 29.
			position.Y += FloorDistance;
		}

		private void Reset()
		{
			speed = 0;
			AccelerateWalk();
			SetState(walk);
			gravity = 0;
		}

		/// <summary>
		/// Each Reset adds 1.25 up to twice the start speed; e.g. Strongman goes 1.75, 3.0, then
		/// 3.5.
		/// </summary>
		public void AccelerateWalk()
		{
			maxWalkSpeed += 1.25f;
			if (maxWalkSpeed > speedLimit)
				maxWalkSpeed = speedLimit;
		}

		protected virtual void Respawn()
		{
			respawnTimer.Stop();

			// exitPosition is in tiles, so it is scaled to pixels and lowered onto the floor.
			position = exitPosition.ToVector2() * Tile.Size;
			position.Y += FloorDistance;

			direction = exitDirection;

			Reset();
		}

		protected void SetState(EnemyState newState)
		{
			state = newState;
			state.Enter(this);
		}

		protected void Slide(int x)
		{
			// Triples the current magnitude, capped at 2×speedLimit. The bump x relative to Center
			// picks the direction: above Center.X-10 sends it left, between Center.X-22 and
			// Center.X-10 stops it (Tile.Size 32), and lower sends it right.
			speed = Math.Min(Math.Abs(speed) * 3, speedLimit * 2);

			if (x + 10 > Center.X)
				speed *= -1;
			else if (x + Tile.Size - 10 > Center.X)
				speed = 0;
		}

		public virtual int HandleBump(GameplayScreen screen, PlayerIndex by, int x)
		{
			// Only one bump is taken per half-second bumpDelay.
			if (!bumpDelay.IsRunning)
			{
				bumpDelay.Start();

				if (state == walk || state == fall)
				{
					Slide(x);
					SetState(bumped);

					// A walking or falling enemy slides and flips into Bumped for 10 points.
					return 10;
				}
				else if (state == bumped)
				{
					// Bumping an already bumped enemy makes it get back up at once with a hop.
					bumped.Land(this, true, true);
				}
			}

			return 0;
		}

		protected virtual void PlayKickSound()
		{
			SoundManager.Enqueue(Sound.Kick);
		}

		public virtual int HandleKick(Direction direction, PlayerIndex by, bool silent = false)
		{
			if (!IsDefeated)
			{
				// The Direction value (-1 or 1) gives the sign of speed, which Kicked.Enter then
				// scales.
				speed = (int)direction;
				SetState(kicked);

				if (timesBumped == 0)
					timesBumped++;

				if (!silent)
					PlayKickSound();

				killedBy = by;

				// A kick scores at least the base score, because timesBumped is raised to 1 if it
				// is 0; e.g. a Robot frozen twice gives 2000.
				return score * timesBumped;
			}

			return 0;
		}

		public void Kill(PlayerIndex by)
		{
			killedBy = by;
			enemiesKilled = -1;
			SetState(dead);
		}

		private void ChangeDirection()
		{
			if (state == walk)
			{
				// Only walking enemies turn: the speed keeps its magnitude with the new sign, and
				// the enemy takes one step away at once.
				direction = direction == Direction.Left ? Direction.Right : Direction.Left;
				speed = Math.Abs(speed) * (int)direction;
				position.X += speed;
			}
		}

		public override void Update(GameplayScreen screen)
		{
			state.Tick(this, screen);

			if (!respawnTimer.IsRunning && !IsDefeated)
			{
				// Enemies off screen are moved to the origin.
				if (!IsOnScreen)
					position = Vector2.Zero;

				if (state != bumped)
				{
					Door door = screen.LevelManagerAccess.FindReadySpawner(Bounds);
					if (door != null)
					{
						// The partner door's tile and facing are stored for Respawn, and the enemy
						// is parked far off at (1000,1000) until the timer fires.
						exitPosition = new Point(door.Partner.TileColumn(), door.Partner.TileRow());
						exitDirection = door.Partner.Facing();

						position = new Vector2(1000, 1000);
						respawnTimer.Start();
					}
				}
			}

			// Timers advance after the state logic, so a bumpDelay started this frame counts from
			// the next tick.
			respawnTimer.Tick();
			bumpDelay.Tick();
		}

		public override void Draw(SpriteBatch spriteBatch)
		{
			SpriteBatchExtensions.DrawSprite(spriteBatch, texture, Level.RenderPos + position, direction == Direction.Right ? SpriteEffects.FlipHorizontally : SpriteEffects.None, null, null, 1f, 0f);
		}
		#endregion
	}
}
