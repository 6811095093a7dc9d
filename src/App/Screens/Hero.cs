/*
 * A player-controlled hero run by a state machine of walking, falling, dying and a win dance.
 * Update ticks the invincibility timer and hands each frame to the current state. The states share
 * the hero's speed, gravity, texture and hitbox, and call private helpers for input, movement,
 * wall and ceiling checks and enemy contact. Falling handles head bumps: when the hitbox meets
 * supports, the tiles or bell above are hit and a short bump period begins. Once the win state is
 * set nothing replaces it, and a null state marks a hero that TakeOutOfPlay took out of play.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using System;
using System.Collections.Generic;
using System.Linq;
using Game;

namespace App.Screens
{
	abstract partial class Hero : MovingEntity
	{
		public enum InputAction { Up, Down, Right, Left, Move }

		interface HeroState
		{
			void Enter(Hero hero);
			void Update(Hero hero, GameplayScreen screen);
		}

		/// <summary>
		/// Subclasses fill this map after the base constructor runs. Nothing here reads it during
		/// construction, but every state update does.
		/// </summary>
		protected Dictionary<InputAction, ControlAction> actions;

		/// <summary>
		/// The current state, compared by reference against the four instances below.
		/// </summary>
		HeroState state;

		WalkState walk;
		FallState fall;
		DeathState dead;
		WinState win;

		PlayerIndex playerControl;
		public PlayerIndex PlayerIndex { get { return this.playerControl; } protected set { this.playerControl = value; } }

		Vector2 startPosition;

		/// <summary>
		/// Restarted by each reset to fall. While it runs, enemies and ghosts cannot kill the hero,
		/// and visible counts frames for the flashing.
		/// </summary>
		Timer invincibilityTimer;
		int visible;

		/// <summary>
		/// Filled by CheckAdjacent from the level manager's FindSupports for the current bounds.
		/// </summary>
		Entity hitLeft, hitRight;

		const int maxWalkSpeed = 5;
		/// <summary>
		/// bumpEffect counts down the frames after a head bump; while it is nonzero, FallState
		/// skips wall bumps and ceiling checks.
		/// </summary>
		const int bumpEffectLength = 12;
		int bumpEffect;

		/// <summary>
		/// The null state set by TakeOutOfPlay also counts as dead.
		/// </summary>
		public bool IsDead { get { return this.state == this.dead || this.state == null; } }

		public Hero(int x, int y, bool shiftX, bool shiftY, bool scooby) : base(x, y)
		{
			string name = scooby ? "Scooby" : "Shaggy";
			this.walk = new WalkState(name);
			this.fall = new FallState(name);
			this.dead = new DeathState(name);
			this.win = new WinState(name);

			this.position.X += shiftX ? Tile.Size / 2 : 0;
			this.position.Y += shiftY ? Tile.Size / 2 : 0;
			this.startPosition = position;

			// The timer does not exist yet, so the null-conditional Start is skipped and the first
			// spawn is not invincible.
			ResetToFall();

			CenterOrigin();
			this.invincibilityTimer = new Timer(Program.FPS * 2, null);
			this.actions = new Dictionary<InputAction, ControlAction>();
			ComputeFloorDistance();
		}

		/// <summary>
		/// Returns to the spawn point falling, with zero speed and gravity, and restarts
		/// invincibility. Update also calls this for a living hero that leaves the screen.
		/// </summary>
		public void ResetToFall()
		{
			UseUpperHitbox();
			this.position = startPosition;
			SetState(fall);
			this.invincibilityTimer?.Start();
			gravity = 0;
			speed = 0;
		}

		/// <summary>
		/// Takes the hero out of play. It parks the hero one tile left of the origin, clears the
		/// state so IsDead holds and no state updates run, and disables the entity.
		/// </summary>
		public void TakeOutOfPlay()
		{
			ResetToFall();
			this.position = new Vector2(-Tile.Size, 0);
			this.state = null;
			Disable();
		}

		void SetState(HeroState State)
		{
			UseUpperHitbox();

			// Once in the win state no other state can replace it, though the hitbox is still
			// reset to the upper one.
			if (this.state != this.win)
			{
				this.state = State;
				this.state.Enter(this);
			}
		}

		void CheckAdjacent(GameplayScreen screen)
		{
			this.hitLeft = null;
			this.hitRight = null;
			screen.LevelManagerAccess.FindSupports(this.Bounds, ref this.hitLeft, ref this.hitRight);
		}

		void ControlSpeed()
		{
			// Exactly one of left or right held speeds up by 2 per frame, to at most 5. Neither or
			// both held slows by 2 toward zero: speed 3 goes to 1, then to -1, clamped to 0.
			if (InputManager.IsActionDown(this.actions[InputAction.Left]) ^ InputManager.IsActionDown(this.actions[InputAction.Right]))
			{
				if (InputManager.IsActionDown(this.actions[InputAction.Left]))
					this.speed = Math.Max(this.speed - 2, -maxWalkSpeed);
				if (InputManager.IsActionDown(this.actions[InputAction.Right]))
					this.speed = Math.Min(this.speed + 2, maxWalkSpeed);
			}
			else if (this.speed > 0)
			{
				this.speed -= 2; // don't overshoot zero speed
				if (this.speed < 0)
					this.speed = 0;
			}
			else if (this.speed < 0)
			{
				this.speed += 2; // don't overshoot zero speed
				if (this.speed > 0)
					this.speed = 0;
			}
		}

		void UpdateMovement()
		{
			this.position.X += this.speed;
			// Right wins when both are held. With neither held, facing follows the sign of speed,
			// and zero speed faces left.
			this.direction = InputManager.IsActionDown(this.actions[InputAction.Right]) ? Direction.Right : InputManager.IsActionDown(this.actions[InputAction.Left]) ? Direction.Left : this.speed > 0 ? Direction.Right : Direction.Left;
		}

		void Jump()
		{
			// Subtracts from the current gravity, since negative gravity moves the hero up.
			gravity -= 9.1f;
			SetState(fall);
		}

		void Hop()
		{
			// Sets a small upward velocity and applies it at once; the win dance calls this each
			// frame the hero stands on a floor.
			this.gravity = -3.2f;
			this.position.Y += this.gravity;
		}

		void Bump()
		{
			// Reverses and amplifies horizontal speed, so 4 becomes -6, then moves once at the new
			// speed.
			this.speed = -this.speed * 1.5f;
			UpdateMovement();
		}

		public void Win()
		{
			if (IsDead == false)
				SetState(this.win);
		}

		void CheckContacts(GameplayScreen screen)
		{
			if (screen.LevelManagerAccess.PlayersTouching())
			{
				Bump();
				// Steps apart up to 100 times until the heroes stop overlapping. At step 95 speed
				// is forced to 5, with the sign chosen by IsAheadOfOther.
				for (int i = 0; i < 100; i++)
				{
					if (!screen.LevelManagerAccess.PlayersTouching())
						break;

					if (i == 95)
						speed = 5 * (screen.LevelManagerAccess.IsAheadOfOther(this) ? 1 : -1);

					UpdateMovement();
				}
			}

			Enemy enemy = screen.LevelManagerAccess.FindLiveEnemy(this.Bounds);

			if (enemy != null)
			{
				// A frozen enemy is kicked away from the hero instead of hurting it. The kick's
				// score floats half a tile above the enemy, and the remaining checks are skipped.
				if (enemy.IsFrozen)
				{
					screen.AwardPoints(new FloatingScore(enemy.HandleKick(enemy.Center.X < this.Center.X ? Direction.Left : Direction.Right, this.PlayerIndex, false), Level.RenderPos + enemy.Center + new Vector2(0, -Tile.Size / 2), 1), this.PlayerIndex);
					return;
				}

				// A live enemy kills the hero only after invincibility ends; the hero first faces
				// toward it.
				if (!invincibilityTimer.IsRunning)
				{
					this.direction = enemy.Center.X < this.Center.X ? Direction.Left : Direction.Right;
					SetState(dead);
				}
			}
			else if (!invincibilityTimer.IsRunning)
			{
				// With no enemy touching, a ghost overlap kills the same way. Ghosts are not
				// checked during invincibility.
				int? ghostX = screen.LevelManagerAccess.GetGhostX(this.Bounds);
				if (ghostX.HasValue)
				{
					this.direction = ghostX.Value < this.Center.X ? Direction.Left : Direction.Right;
					SetState(dead);
				}
			}
		}

		public override bool CollidesWith(GameplayScreen screen, Rectangle rect)
		{
			// Dead heroes collide with nothing.
			if (this.state == this.dead)
				return false;

			return base.CollidesWith(screen, rect);
		}

		public override void Update(GameplayScreen screen)
		{
			invincibilityTimer.Tick();

			if (invincibilityTimer.IsRunning)
				this.visible++;
			else
				this.visible = 0;

			state?.Update(this, screen);

			// A living hero off screen with positive Y is sent back to its spawn point.
			if (IsDead == false && this.position.Y > 0 && !IsOnScreen)
				ResetToFall();
		}

		// Draw flashes while respawning, but player is still controllable
		public override void Draw(SpriteBatch batch)
		{
			// Alternates in 4-frame blocks: visible 0 to 3 draws and 4 to 7 hides. Right-facing
			// heroes are drawn flipped.
			if ((visible / 4) % 2 == 0)
				batch.DrawSprite(texture, Level.RenderPos + position, direction == Direction.Right ? SpriteEffects.FlipHorizontally : SpriteEffects.None, null, null, 1f, 0f);
		}

		/// <summary>
		/// Launches the hero with a sideways speed taken from its facing, then flies it under
		/// gravity with wrap-around. When it leaves the screen anywhere but above the top, the
		/// screen's HandleDeath takes over.
		/// </summary>
		private class DeathState : HeroState
		{
			public Texture2D DeathTexture { get; private set; }

			public DeathState(string type)
			{
				this.DeathTexture = ContentLoader.Load<Texture2D>("Textures/Hero/" + type + "/Death", false);
			}

			public void Enter(Hero hero)
			{
				hero.texture = DeathTexture;
				// Speed is taken from the facing before the facing is reset to Left.
				hero.speed = -6 * (int)hero.direction;
				hero.gravity = -7.2f;
				hero.direction = Direction.Left;
				SoundManager.Enqueue(Sound.Death);
			}

			public void Update(Hero hero, GameplayScreen screen)
			{
				hero.texture = DeathTexture;
				hero.position.X += hero.speed;
				hero.WrapAround();
				hero.ApplyGravity();
				hero.position.Y += hero.gravity;

				if (!hero.IsOnScreen && Level.RenderPos.Y + hero.position.Y + hero.hitbox.Height > 0)
					screen.HandleDeath(hero);
			}
		}

		private class FallState : HeroState
		{
			public Texture2D FallTexture { get; private set; }

			public FallState(string type)
			{
				this.FallTexture = ContentLoader.Load<Texture2D>("Textures/Hero/" + type + "/Fall", false);
			}

			public void Enter(Hero hero)
			{
				hero.texture = FallTexture;
			}

			int hitFloorLevel(Entity hit)
			{
				return hit.Bounds.Y + hit.Bounds.Height - 6;
			}

			public void Update(Hero hero, GameplayScreen screen)
			{
				hero.texture = FallTexture;
				hero.ControlSpeed();

				if (hero.speed != 0)
				{
					hero.UpdateMovement();

					// Side walls are checked only off the tile grid and outside a head bump, and a
					// hit rebounds the hero.
					if (hero.IsOffGrid() && hero.bumpEffect == 0)
					{
						hero.CheckAdjacent(screen);
						if (hero.hitLeft != null || hero.hitRight != null)
							hero.Bump();
					}
				}

				hero.WrapAround();
				hero.ApplyGravity();

				// Holding Down while still rising applies gravity twice, cutting the jump short.
				if (InputManager.IsActionDown(hero.actions[InputAction.Down]) && hero.gravity < 0)
					hero.ApplyGravity();

				hero.position.Y += hero.gravity;

				// Landing ends any head bump and switches to walking.
				if (hero.HitFloor(screen))
				{
					hero.SnapToFloor();
					hero.SetState(hero.walk);

					hero.bumpEffect = 0;
				}
				else if (hero.bumpEffect > 0)
				{
					// The lower hitbox is used during a head bump. When the count ends, the upper
					// hitbox returns. If the lower box was clear but the upper one still touches
					// something, the bump lasts one more frame on the lower hitbox.
					hero.bumpEffect--;

					if (hero.bumpEffect == 0)
					{
						hero.CheckAdjacent(screen);
						bool collision = hero.hitLeft != null || hero.hitRight != null;

						hero.UseUpperHitbox();

						if (!collision)
						{
							hero.CheckAdjacent(screen);
							if (hero.hitLeft != null || hero.hitRight != null)
							{
								hero.bumpEffect++;
								hero.UseLowerHitbox();
							}
						}
					}
				}
				else
				{
					// Otherwise a ceiling contact starts a head bump: Y is set to 6 pixels above
					// the bottom of the struck entity and gravity to -2.1.
					hero.CheckAdjacent(screen);
					if (hero.hitLeft != null || hero.hitRight != null)
					{
						hero.position.Y = this.hitFloorLevel(hero.hitLeft ?? hero.hitRight);
						hero.gravity = -2.1f;

						// Each side's Hit gets the other side as its neighbour and the hero's left
						// edge as x, which Floor uses to place its bulge.
						hero.hitLeft?.Hit(hero.PlayerIndex, hero.hitRight, hero.Bounds.X);
						hero.hitRight?.Hit(hero.PlayerIndex, hero.hitLeft, hero.Bounds.X);

						// Striking a bell also bumps every enemy in the level.
						if (hero.hitLeft is Bell || hero.hitRight is Bell)
							screen.LevelManagerAccess.BumpAllEnemies(screen);

						hero.bumpEffect = bumpEffectLength;
						hero.UseLowerHitbox();
					}
				}

				hero.CheckContacts(screen);
			}
		}

		private class WalkState : HeroState
		{
			public SpriteSheet WalkAtlas { get; private set; }

			public WalkState(string type)
			{
				this.WalkAtlas = new SpriteSheet("Textures/Hero/" + type + "/Walk", 4, 1, 0.33f);
			}

			public void Enter(Hero hero)
			{
				WalkAtlas.Reset();
				hero.texture = WalkAtlas.GetFrame(0);
			}

			public void Update(Hero hero, GameplayScreen screen)
			{
				hero.texture = WalkAtlas.GetFrame(0);

				// Holding Down stops the hero at once instead of slowing it.
				if (InputManager.IsActionDown(hero.actions[InputAction.Down]))
					hero.speed = 0;
				else
					hero.ControlSpeed();

				if (hero.speed != 0)
				{
					hero.UpdateMovement();

					// The walk animation advances only while moving; standing shows frame 0.
					hero.texture = WalkAtlas.CurrentFrame;
					WalkAtlas.Advance();
				}

				hero.WrapAround();

				// A jump takes priority over walking off an edge.
				if (InputManager.IsActionPressed(hero.actions[InputAction.Up]))
					hero.Jump();
				else if (!hero.HitFloor(screen))
					hero.SetState(hero.fall);

				hero.CheckContacts(screen);
			}
		}

		private class WinState : HeroState
		{
			/// <summary>
			/// The dance loops through these steps in order. Walk lasts one pass through the walk
			/// sheet. Each Win or Fall step shows for two frames, because updateFrame moves on only
			/// when its texture is already set. Turn flips the facing in one frame.
			/// </summary>
			internal enum DanceStep { Walk, Win1, Fall1, Win2, Fall2, Turn }
			DanceStep dance;

			public Texture2D WinTexture { get; private set; }

			public WinState(string type)
			{
				this.WinTexture = ContentLoader.Load<Texture2D>("Textures/Hero/" + type + "/Win", false);
			}

			public void Enter(Hero hero)
			{
				hero.walk.WalkAtlas.Reset();
				hero.texture = hero.walk.WalkAtlas.GetFrame(0);

				dance = DanceStep.Walk;
				// The speed carried in is halved and the hero faces left.
				hero.speed /= 2;
				hero.direction = Direction.Left;
			}

			void updateFrame(Hero hero, Texture2D frame)
			{
				if (hero.texture == frame)
					dance = (DanceStep)(((int)dance + 1) % Enum.GetValues(typeof(DanceStep)).Length);

				hero.texture = frame;
			}

			public void Update(Hero hero, GameplayScreen screen)
			{
				// Small speeds snap to zero, since the third-of-a-unit braking below would
				// otherwise keep flipping the sign around zero.
				if (Math.Abs(hero.speed) < 0.4f)
					hero.speed = 0;

				switch (dance)
				{
					case DanceStep.Walk:
						hero.texture = hero.walk.WalkAtlas.CurrentFrame;
						hero.walk.WalkAtlas.Advance();

						if (hero.walk.WalkAtlas.IsAtStart)
							dance = DanceStep.Win1;

						break;
					case DanceStep.Win1:
						updateFrame(hero, WinTexture);

						hero.speed += -Math.Sign(hero.speed) / 3f;
						break;
					case DanceStep.Fall1:
						updateFrame(hero, hero.fall.FallTexture);

						break;
					case DanceStep.Win2:
						updateFrame(hero, WinTexture);

						hero.speed += -Math.Sign(hero.speed) / 3f;
						break;
					case DanceStep.Fall2:
						updateFrame(hero, hero.fall.FallTexture);

						break;
					case DanceStep.Turn:
						hero.texture = hero.walk.WalkAtlas.CurrentFrame;
						hero.direction = hero.direction == Direction.Left ? Direction.Right : Direction.Left;
						dance = DanceStep.Walk;
						break;
				}

				hero.position.X += hero.speed;

				// Off the grid, touching a wall undoes this frame's sideways step.
				if (hero.IsOffGrid())
				{
					hero.CheckAdjacent(screen);

					if (hero.hitLeft != null || hero.hitRight != null)
						hero.position.X -= hero.speed;
				}

				hero.WrapAround();

				// On a floor the hero hops. In the air gravity applies, and the hero
				// snaps to the floor on landing.
				if (hero.HitFloor(screen))
				{
					hero.Hop();
				}
				else
				{
					hero.ApplyGravity();
					hero.position.Y += hero.gravity;

					if (hero.HitFloor(screen))
						hero.SnapToFloor();
				}

				hero.CheckContacts(screen);
			}
		}
	}
}
