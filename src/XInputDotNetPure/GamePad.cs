using System;
using System.Runtime.InteropServices;
using UnityEngine;

namespace XInputDotNetPure
{
	/// <summary>
	/// A class to get XBOX 360 gamepad state and set vibration.
	/// </summary>
	public class GamePad
	{
		public GamePad() { }

        
        /// <summary>
        /// Gets GamePad state.
        /// </summary>
        /// <param name="playerIndex">The index of attached player.</param>
        /// <returns> 
        /// Wrapper object for GamePad state.
        /// </returns>
        public static GamePadState GetState(PlayerIndex playerIndex)
		{
			// The buffer is sized to RawState and receives the native state; the finally block
			// frees it even if the call or the marshalling throws.
			IntPtr ptr = Marshal.AllocHGlobal(Marshal.SizeOf(typeof (GamePadState.RawState)));
			try
			{
				uint packetNumber = Imports.XInputGamePadGetState((uint) playerIndex, ptr);
				GamePadState.RawState manageRawState = (GamePadState.RawState) Marshal.PtrToStructure(ptr, typeof (GamePadState.RawState));
				// Only a return value of zero passes true; any other value still builds a state
				// from the buffer.
				return new GamePadState(packetNumber == 0, manageRawState);
			}
			finally
			{
				Marshal.FreeHGlobal(ptr);
			}
		}


        /// <summary>
        /// Sets vibration.
        /// </summary>
        /// <param name="playerIndex">The index of attached player.</param>
        /// <param name="leftMotor">The speed of left motor.(Float value must between 0 to 1)</param>
        /// <param name="rightMotor">The speed of right motor.(Float value must between 0 to 1)</param>
        public static void SetVibration(PlayerIndex playerIndex, float leftMotor, float rightMotor)
		{
			Imports.XInputGamePadSetState((uint)playerIndex, leftMotor, rightMotor);
		}

	}
}
