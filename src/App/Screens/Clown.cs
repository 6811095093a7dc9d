/*
 * A clown enemy that hops at random intervals. A timer fires after FPS times a random value from 2
 * to 6 halved, makes the clown jump if it is walking, and then rearms itself. Respawn also rearms
 * the timer.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;

using System;

using Game;

namespace App.Screens
{
	class Clown : Enemy
	{
		Timer jumpTimer;

		public Clown(int x, int y, MovingEntity.Direction direction) : base(x, y, direction, "Clown", 1.75f)
		{
			this.score = 750;
			SetTimer();

			// Starts in the fall state.
			SetState(fall);
		}

		void SetTimer()
		{
			this.jumpTimer = new Timer(Program.FPS * (RandomSource.NextIntInRange(2, 6) / 2f), new Action(doSpecial));
		}

		void doSpecial()
		{
			// jumping isn't possible when not walking
			if (state == walk)
			{
				// Gravity -6 sends the clown upward, and the fall state carries the jump from
				// there.
				gravity = -6;
				SetState(fall);
			}

			SetTimer();
		}

		protected override void Respawn()
		{
			SetTimer();
			base.Respawn();
		}

		public override void Update(GameplayScreen screen)
		{
			base.Update(screen);
			// Ticked after the base update; its callback can switch the state.
			jumpTimer.Tick();
		}
	}
}
