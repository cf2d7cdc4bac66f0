// Stand-in for XInputDotNetPure's native side (XInput driver): four virtual pads the host sets.
using System;
using System.Runtime.InteropServices;

namespace XInputDotNetPure
{
    public enum PlayerIndex { One, Two, Three, Four }

    public class GamePadState
    {
        [StructLayout(LayoutKind.Sequential)]
        public struct RawState
        {
            public uint dwPacketNumber;
            public GamePad Gamepad;

            [StructLayout(LayoutKind.Sequential)]
            public struct GamePad
            {
                public ushort wButtons;
                public byte bLeftTrigger, bRightTrigger;
                public short sThumbLX, sThumbLY, sThumbRX, sThumbRY;
            }
        }

        readonly RawState raw;

        internal GamePadState(bool isConnected, RawState rawState)
        {
            IsConnected = isConnected;
            raw = rawState;
        }

        public bool IsConnected { get; }
        public uint PacketNumber => raw.dwPacketNumber;
        public float LeftTrigger => raw.Gamepad.bLeftTrigger / 255f;
        public float RightTrigger => raw.Gamepad.bRightTrigger / 255f;
    }

    public class VirtualPad
    {
        public bool Connected;
        public GamePadState.RawState State;
        public float LeftMotor, RightMotor;
    }

    public static class Imports
    {
        public static readonly VirtualPad[] Pads = { new VirtualPad(), new VirtualPad(), new VirtualPad(), new VirtualPad() };

        internal static uint XInputGamePadGetState(uint playerIndex, IntPtr pState)
        {
            bool on = playerIndex < 4 && Pads[playerIndex].Connected;
            Marshal.StructureToPtr(on ? Pads[playerIndex].State : default(GamePadState.RawState), pState, false);
            return on ? 0u : 1167u; // ERROR_DEVICE_NOT_CONNECTED
        }

        /// <summary>
        /// Rumble strengths are only stored on the virtual pad, and nothing vibrates.
        /// </summary>
        internal static void XInputGamePadSetState(uint playerIndex, float leftMotor, float rightMotor)
        {
            Pads[playerIndex].LeftMotor = leftMotor;
            Pads[playerIndex].RightMotor = rightMotor;
        }

        internal static void HostReset()
        {
            for (int i = 0; i < 4; i++)
            {
                Pads[i] = new VirtualPad();
            }
        }
    }
}
