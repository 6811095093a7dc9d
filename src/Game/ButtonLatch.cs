using System;
using System.Collections.Generic;

namespace Game
{
	/// <summary>Holds virtual movement buttons that replace the real input while active.</summary>
	public class ButtonLatch
	{
		#region Properties
		/// <summary>Determines if the virtual buttons are in use.</summary>
		private bool isHolding;
		/// <summary>Determines if the virtual buttons are in use.</summary>
		public bool IsHolding
		{
			get { return isHolding; }
			private set { isHolding = value; }
		}
		/// <summary>Stores which virtual buttons are pressed.</summary>
		private Dictionary<ControlAction, bool> buttons;
		#endregion
		#region Constructor
		public ButtonLatch()
		{
			this.ResetButtons();
		}
		#endregion
		#region Methods
		/// <summary>Starts using the virtual buttons and clears them.</summary>
		public void Refresh()
		{
			this.IsHolding = true;
			this.ResetButtons();
		}
		/// <summary>Stops using the virtual buttons.</summary>
		public void Release()
		{
			this.IsHolding = false;
		}
		/// <summary>Determines if a virtual button is pressed.</summary>
		/// <param name="action">Action to test.</param>
		public bool IsPressed(ControlAction action)
		{
			return buttons[action];
		}
		/// <summary>Presses a single virtual button.</summary>
		/// <param name="action">Action to press.</param>
		public void Press(ControlAction action)
		{
			this.ResetButtons();
			buttons[action] = true;
		}
		/// <summary>Clears all virtual buttons.</summary>
		public void ResetButtons()
		{
			buttons = new Dictionary<ControlAction, bool>
			{
				{ ControlAction.P1_Down, false },
				{ ControlAction.P1_Left, false },
				{ ControlAction.P1_Right, false },
				{ ControlAction.P1_Up, false }
			};
		}
		#endregion
	}
}
