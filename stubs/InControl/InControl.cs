// Stand-in for InControl (gamepad library): devices whose controls the host sets.
using System.Collections.Generic;

namespace InControl
{
    public class InputControl
    {
        internal InputDevice owner;
        internal bool last, now; // pressed at the previous / this frame

        public float Value { get; private set; }
        public bool IsPressed => Value > 0.5f;
        public bool WasPressed => now && !last;
        public bool WasReleased => !now && last;

        // Host side.
        public void SetValue(float value)
        {
            Value = value;
            if (value != 0f)
            {
                InputManager.active = owner;
            }
        }

        public static implicit operator bool(InputControl c) => c.IsPressed;
        public static implicit operator float(InputControl c) => c.Value;
    }

    public class InputDevice
    {
        public static readonly InputDevice Null = new InputDevice();

        public readonly InputControl LeftStickX, LeftStickY, RightStickX, RightStickY, LeftBumper, RightBumper,
            LeftTrigger, RightTrigger, Action2;
        internal readonly InputControl[] all;

        public InputDevice()
        {
            InputControl C() => new InputControl { owner = this };
            all = new[] { LeftStickX = C(), LeftStickY = C(), RightStickX = C(), RightStickY = C(), LeftBumper = C(),
                RightBumper = C(), LeftTrigger = C(), RightTrigger = C(), Action2 = C() };
        }
    }

    public static class InputManager
    {
        static readonly List<InputDevice> devices = new List<InputDevice>();
        internal static InputDevice active;

        public static IList<InputDevice> Devices { get; } = devices.AsReadOnly();
        public static InputDevice ActiveDevice => active ?? InputDevice.Null;

        // Host side: plug a device in (appended to Devices).
        public static void Attach(InputDevice device)
        {
            devices.Add(device);
        }

        internal static void HostFrame()
        {
            foreach (InputDevice d in devices)
            {
                foreach (InputControl c in d.all)
                {
                    c.last = c.now;
                    c.now = c.IsPressed;
                }
            }
        }

        internal static void HostReset()
        {
            devices.Clear();
            active = null;
        }
    }
}
