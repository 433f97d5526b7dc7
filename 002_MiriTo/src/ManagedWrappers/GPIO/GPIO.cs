/*
 * Wraps a native GPIO driver library behind one process-wide object. Each method copies a managed
 * Gpio or GpioConfig into a native struct, calls the matching driver function and returns 0 on
 * success or the saved Win32 error code on failure. Pin, port, interrupt and event calls use the
 * small internalGpio or internalGpioEvent structs; the configuration calls use internalGpioConfig.
 * Results go back into the caller's ref arguments only when the call succeeds, so on failure those
 * keep their old values. The driver is initialized when the single instance is built and released
 * in its finalizer.
 */
using System;
using System.Runtime.InteropServices;

namespace ManagedWrappers.GPIO
{
    public sealed class GPIO
    {
        #region DLL Imports

        /// <summary>
        /// SetLastError = true makes the runtime save the driver's error code right after each
        /// call, which is what Marshal.GetLastWin32Error reads in the methods below.
        /// </summary>
        [DllImport("gpiosdk.dll", SetLastError = true)]
        private static extern bool GpioInit();

        [DllImport("gpiosdk.dll", SetLastError = true)]
        private static extern bool GpioDeinit();

        [DllImport("gpiosdk.dll", SetLastError = true)]
        private static extern bool GpioGetConfig(ref internalGpioConfig gpioConfig);

        [DllImport("gpiosdk.dll", SetLastError = true)]
        private static extern bool GpioSetConfig(ref internalGpioConfig gpioConfig);

        [DllImport("gpiosdk.dll", SetLastError = true)]
        private static extern bool GpioReadPin(ref internalGpio gpio);

        [DllImport("gpiosdk.dll", SetLastError = true)]
        private static extern bool GpioWritePin(ref internalGpio gpio);

        [DllImport("gpiosdk.dll", SetLastError = true)]
        private static extern bool GpioReadPort(ref internalGpio gpio);

        [DllImport("gpiosdk.dll", SetLastError = true)]
        private static extern bool GpioWritePort(ref internalGpio gpio);

        [DllImport("gpiosdk.dll", SetLastError = true)]
        private static extern bool GpioReadIntrPin(ref internalGpio gpio);

        [DllImport("gpiosdk.dll", SetLastError = true)]
        private static extern bool GpioReadIntrPort(ref internalGpio gpio);

        [DllImport("gpiosdk.dll", SetLastError = true)]
        private static extern bool GpioClearIntrPin(ref internalGpio gpio);

        [DllImport("gpiosdk.dll", SetLastError = true)]
        private static extern bool GpioClearIntrPort(ref internalGpio gpio);

        [DllImport("gpiosdk.dll", SetLastError = true)]
        private static extern bool GpioRegisterEvent(ref internalGpioEvent gpioEvent);

        [DllImport("gpiosdk.dll", SetLastError = true)]
        private static extern bool GpioDeregisterEvent(ref internalGpioEvent gpioEvent);

        [DllImport("gpiosdk.dll", SetLastError = true)]
        private static extern bool GpioGetEvent(ref internalGpioEvent gpioEvent);

        [DllImport("coredll.dll", SetLastError = true)]
        private static extern uint GetLastError();

        #endregion


        /// <summary>
        /// Private, so the static field holds the only instance; GpioInit's result is not checked.
        /// </summary>
        private GPIO()
        {
            GpioInit();
        }

        /// <summary>
        /// Runs only when the runtime finalizes the instance; the static field keeps it reachable,
        /// so GpioDeinit is not reached while the app domain is running.
        /// </summary>
        ~GPIO()
        {
            GpioDeinit();
        }

        public static GPIO Instance
        {
            get
            {
                return instance;
            }
        }

        /// <summary>
        /// Built once by the type's static initialization, which is when GpioInit is called.
        /// </summary>
        private static readonly GPIO instance = new GPIO();

        /// <summary>
        /// Explicit layout makes Pin and Mask share bytes 4 to 7: pin calls fill Pin, port calls
        /// fill Mask, and the driver sees whichever was written. The struct is 12 bytes: Port, then
        /// Pin or Mask, then Value.
        /// </summary>
        [StructLayout(LayoutKind.Explicit)]
        private struct internalGpio
        {
            [FieldOffset(0)]
            public uint Port;

            [FieldOffset(4)]
            public uint Pin;

            [FieldOffset(4)]
            public uint Mask;

            [FieldOffset(8)]
            public uint Value;
        }

        /// <summary>
        /// Default sequential layout of thirteen uints, 52 bytes, in this order; the marshaler
        /// passes the fields by position, so reordering them changes what the driver receives.
        /// </summary>
        private struct internalGpioConfig
        {
            public uint Port;
            public uint Pin;
            public uint DriveHigh;
            public uint Function;
            public uint Direction;
            public uint Interrupt;
            public uint Loopback;
            public uint Slew;
            public uint Drive;
            public uint OpenDrain;
            public uint Pull;
            public uint Hysteresis;
            public uint Voltage;
        }

        /// <summary>
        /// Sequential, so EventName takes a pointer's size (bytes 8 to 11 on 32-bit Windows CE) and
        /// Priority256 follows it: fixed offsets put Priority256 inside an 8-byte pointer.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet=CharSet.Unicode)]
        private struct internalGpioEvent
        {
            public uint Port;

            public uint Pin;

            public System.IntPtr EventName;
            
            public uint Priority256;
        }

        /// <summary>
        /// Only Port and Pin are sent and every other field starts at zero. On success all thirteen
        /// fields, Port and Pin included, are copied back with plain casts, so a number with no
        /// matching enum member is kept as it is.
        /// </summary>
        public int GetConfig(ref GpioConfig gpioConfig)
        {
            int error = 0;

            internalGpioConfig ptr = new internalGpioConfig();
            ptr.Pin = (uint)gpioConfig.Pin;
            ptr.Port = (uint)gpioConfig.Port;

            if (!GpioGetConfig(ref ptr))
            {
                error = System.Runtime.InteropServices.Marshal.GetLastWin32Error();
            }
            else
            {
                gpioConfig.Direction = (GpioDir)ptr.Direction;
                gpioConfig.Drive = (GpioDrive)ptr.Drive;
                gpioConfig.DriveHigh = (ptr.DriveHigh != 0);
                gpioConfig.Function = (GpioFunction)ptr.Function;
                gpioConfig.Hysteresis = (GpioHysteresis)ptr.Hysteresis;
                gpioConfig.Interrupt = (GpioIntr)ptr.Interrupt;
                gpioConfig.Loopback = (GpioLoopback)ptr.Loopback;
                gpioConfig.OpenDrain = (GpioOpendrain)ptr.OpenDrain;
                gpioConfig.Pin = (GpioPin)ptr.Pin;
                gpioConfig.Port = (GpioPort)ptr.Port;
                gpioConfig.Pull = (GpioPull)ptr.Pull;
                gpioConfig.Slew = (GpioSlew)ptr.Slew;
                gpioConfig.Voltage = (GpioVoltage)ptr.Voltage;
            }

            return error;
        }
        
        /// <summary>
        /// Sends every field of the caller's config and, on success, overwrites that config with
        /// whatever the driver leaves in the struct.
        /// </summary>
        public int SetConfig(ref GpioConfig gpioConfig)
        {
            int error = 0;

            internalGpioConfig ptr = new internalGpioConfig();
            ptr.Direction = (uint)gpioConfig.Direction;
            ptr.Drive = (uint)gpioConfig.Drive;
            // The caller's DriveHigh is sent as 1 or 0. On success the caller's DriveHigh is
            // replaced by whatever the driver leaves in this field.
            ptr.DriveHigh = gpioConfig.DriveHigh ? 1u : 0u;
            ptr.Function = (uint)gpioConfig.Function;
            ptr.Hysteresis = (uint)gpioConfig.Hysteresis;
            ptr.Interrupt = (uint)gpioConfig.Interrupt;
            ptr.Loopback = (uint)gpioConfig.Loopback;
            ptr.OpenDrain = (uint)gpioConfig.OpenDrain;
            ptr.Pin = (uint)gpioConfig.Pin;
            ptr.Port = (uint)gpioConfig.Port;
            ptr.Pull = (uint)gpioConfig.Pull;
            ptr.Slew = (uint)gpioConfig.Slew;
            ptr.Voltage = (uint)gpioConfig.Voltage;

            if (!GpioSetConfig(ref ptr))
            {
                error = System.Runtime.InteropServices.Marshal.GetLastWin32Error();
            }
            else
            {
                gpioConfig.Direction = (GpioDir)ptr.Direction;
                gpioConfig.Drive = (GpioDrive)ptr.Drive;
                gpioConfig.DriveHigh = (ptr.DriveHigh != 0);
                gpioConfig.Function = (GpioFunction)ptr.Function;
                gpioConfig.Hysteresis = (GpioHysteresis)ptr.Hysteresis;
                gpioConfig.Interrupt = (GpioIntr)ptr.Interrupt;
                gpioConfig.Loopback = (GpioLoopback)ptr.Loopback;
                gpioConfig.OpenDrain = (GpioOpendrain)ptr.OpenDrain;
                gpioConfig.Pin = (GpioPin)ptr.Pin;
                gpioConfig.Port = (GpioPort)ptr.Port;
                gpioConfig.Pull = (GpioPull)ptr.Pull;
                gpioConfig.Slew = (GpioSlew)ptr.Slew;
                gpioConfig.Voltage = (GpioVoltage)ptr.Voltage;
            }

            return error;
        }

        /// <summary>
        /// Sends Port and Pin; the driver's Value is copied to gpio.Value only on success.
        /// </summary>
        public int ReadPin(ref Gpio gpio)
        {
            int error = 0;

            internalGpio ptr = new internalGpio();
            ptr.Port = (uint)gpio.Port;
            ptr.Pin = (uint)gpio.Pin;
            
            if (!GpioReadPin(ref ptr))
            {
                error = System.Runtime.InteropServices.Marshal.GetLastWin32Error();
            }
            else
            {
                gpio.Value = ptr.Value;
            }

            return error;
        }

        /// <summary>
        /// value stays 0 when the read fails, so a 0 here means a low pin only once the returned
        /// error is 0.
        /// </summary>
        public int ReadPin(GpioPort port, GpioPin pin, out uint value)
        {
            value = 0;

            Gpio gpio = new Gpio(port, pin);
            int error = ReadPin(ref gpio);
            if (error == 0)
            {
                value = gpio.Value;
            }

            return error;
        }

        /// <summary>
        /// Gpio is taken by value and nothing is copied back; Mask is not sent, because Pin
        /// occupies its bytes.
        /// </summary>
        public int WritePin(Gpio gpio)
        {
            int error = 0;

            internalGpio ptr = new internalGpio();
            ptr.Port = (uint)gpio.Port;
            ptr.Pin = (uint)gpio.Pin;
            ptr.Value = gpio.Value;

            if (!GpioWritePin(ref ptr))
            {
                error = System.Runtime.InteropServices.Marshal.GetLastWin32Error();
            }

            return error;
        }

        public int WritePin(GpioPort port, GpioPin pin, uint value)
        {
            Gpio gpio = new Gpio(port, pin, value);
            return WritePin(gpio);
        }

        /// <summary>
        /// Port calls put Mask into the shared bytes instead of Pin and also send the caller's
        /// Value; on success both Value and Mask come back from the driver. For example, a mask of
        /// 0x0000000F sits in bytes 4 to 7 where a pin number would otherwise go.
        /// </summary>
        public int ReadPort(ref Gpio gpio)
        {
            int error = 0;

            internalGpio ptr = new internalGpio();
            ptr.Port = (uint)gpio.Port;
            ptr.Mask = gpio.Mask;
            ptr.Value = gpio.Value;
            
            if (!GpioReadPort(ref ptr))
            {
                error = System.Runtime.InteropServices.Marshal.GetLastWin32Error();
            }
            else
            {
                gpio.Value = ptr.Value;
                gpio.Mask = ptr.Mask;
            }

            return error;
        }

        /// <summary>
        /// Starts value at 0, so the driver receives 0 in Value; mask is both input and output and
        /// stays unchanged on failure.
        /// </summary>
        public int ReadPort(GpioPort port, ref uint mask, out uint value)
        {
            value = 0;

            Gpio gpio = new Gpio(port, mask, value);
            int error = ReadPort(ref gpio);
            if (error == 0)
            {
                value = gpio.Value;
                mask = gpio.Mask;
            }

            return error;
        }

        /// <summary>
        /// Sends Port, Mask and Value together; nothing is copied back, so the caller's Gpio is
        /// unchanged.
        /// </summary>
        public int WritePort(Gpio gpio)
        {
            int error = 0;

            internalGpio ptr = new internalGpio();
            ptr.Port = (uint)gpio.Port;
            ptr.Mask = gpio.Mask;
            ptr.Value = gpio.Value;
            
            if (!GpioWritePort(ref ptr))
            {
                error = System.Runtime.InteropServices.Marshal.GetLastWin32Error();
            }

            return error;
        }

        public int WritePort(GpioPort port, uint mask, uint value)
        {
            Gpio gpio = new Gpio(port, mask, value);
            return WritePort(gpio);
        }

        /// <summary>
        /// Same exchange as ReadPin, but through the driver's interrupt read call.
        /// </summary>
        public int ReadIntrPin(ref Gpio gpio)
        {
            int error = 0;

            internalGpio ptr = new internalGpio();
            ptr.Port = (uint)gpio.Port;
            ptr.Pin = (uint)gpio.Pin;
            
            if (!GpioReadIntrPin(ref ptr))
            {
                error = System.Runtime.InteropServices.Marshal.GetLastWin32Error();
            }
            else
            {
                gpio.Value = ptr.Value;
            }

            return error;
        }

        public int ReadIntrPin(GpioPort port, GpioPin pin, out uint value)
        {
            value = 0;
            // Built field by field rather than through the two-argument constructor used by
            // ReadPin; Value starts at its default.
            Gpio gpio = new Gpio();
            gpio.Port = port;
            gpio.Pin = pin;
            
            int error = ReadIntrPin(ref gpio);
            if (error == 0)
            {
                value = gpio.Value;
            }

            return error;
        }

        /// <summary>
        /// Same exchange as ReadPort, but through the driver's interrupt read call; Mask and Value
        /// come back only on success.
        /// </summary>
        public int ReadIntrPort(ref Gpio gpio)
        {
            int error = 0;

            internalGpio ptr = new internalGpio();
            ptr.Port = (uint)gpio.Port;
            ptr.Mask = gpio.Mask;
            ptr.Value = gpio.Value;

            if (!GpioReadIntrPort(ref ptr))
            {
                error = System.Runtime.InteropServices.Marshal.GetLastWin32Error();
            }
            else
            {
                gpio.Value = ptr.Value;
                gpio.Mask = ptr.Mask;
            }

            return error;
        }

        /// <summary>
        /// Same pattern as the ReadPort overload: Value goes in as 0, and mask is updated only on
        /// success.
        /// </summary>
        public int ReadIntrPort(GpioPort port, ref uint mask, out uint value)
        {
            value = 0;
            Gpio gpio = new Gpio(port, mask, value);
            
            int error = ReadIntrPort(ref gpio);
            if (error == 0)
            {
                value = gpio.Value;
                mask = gpio.Mask;
            }

            return error;
        }

        /// <summary>
        /// Only Port and Pin are sent; Value stays zero in the struct.
        /// </summary>
        public int ClearIntrPin(Gpio gpio)
        {
            int error = 0;

            internalGpio ptr = new internalGpio();
            ptr.Port = (uint)gpio.Port;
            ptr.Pin = (uint)gpio.Pin;

            if (!GpioClearIntrPin(ref ptr))
            {
                error = System.Runtime.InteropServices.Marshal.GetLastWin32Error();
            }

            return error;
        }

        public int ClearIntrPin(GpioPort port, GpioPin pin)
        {
            Gpio gpio = new Gpio(port, pin);
            return ClearIntrPin(gpio);
        }

        /// <summary>
        /// Mask is sent in the shared bytes and Value stays zero.
        /// </summary>
        public int ClearIntrPort(Gpio gpio)
        {
            int error = 0;

            internalGpio ptr = new internalGpio();
            ptr.Port = (uint)gpio.Port;
            ptr.Mask = gpio.Mask;

            if (!GpioClearIntrPort(ref ptr))
            {
                error = System.Runtime.InteropServices.Marshal.GetLastWin32Error();
            }

            return error;
        }

        public int ClearIntrPort(GpioPort port, uint mask)
        {
            Gpio gpio = new Gpio(port, mask);
            return ClearIntrPort(gpio);
        }

        /// <summary>
        /// StringToBSTR allocates an unmanaged copy of the name, and EventName points at its first
        /// UTF-16 character. The copy is freed right after the call whether or not it succeeded, so
        /// the pointer is valid only during GpioRegisterEvent.
        /// </summary>
        public int RegisterEvent(Gpio gpio, string eventName, uint priority256)
        {
            int error = 0;

            internalGpioEvent ptr = new internalGpioEvent();
            ptr.Port = (uint)gpio.Port;
            ptr.Pin = (uint)gpio.Pin;
            ptr.EventName = Marshal.StringToBSTR(eventName);
            ptr.Priority256 = priority256;

            if (!GpioRegisterEvent(ref ptr))
            {
                error = System.Runtime.InteropServices.Marshal.GetLastWin32Error();
            }

            Marshal.FreeBSTR(ptr.EventName);

            return error;
        }

        /// <summary>
        /// EventName stays null and Priority256 zero; only Port and Pin are filled in.
        /// </summary>
        public int DeregisterEvent(Gpio gpio)
        {
            int error = 0;

            internalGpioEvent ptr = new internalGpioEvent();
            ptr.Port = (uint)gpio.Port;
            ptr.Pin = (uint)gpio.Pin;

            if (!GpioDeregisterEvent(ref ptr))
            {
                error = System.Runtime.InteropServices.Marshal.GetLastWin32Error();
            }

            return error;
        }

        /// <summary>
        /// The driver gets a 720-byte buffer for the name, room for 360 UTF-16 characters including
        /// the terminating null. PtrToStringUni reads up to the first null, and the buffer is then
        /// freed.
        /// </summary>
        public int GetEvent(Gpio gpio, out string eventName)
        {
            int error = 0;

            internalGpioEvent ptr = new internalGpioEvent();
            ptr.Port = (uint)gpio.Port;
            ptr.Pin = (uint)gpio.Pin;
            ptr.EventName = Marshal.AllocHGlobal(720);

            if (!GpioGetEvent(ref ptr))
            {
                error = System.Runtime.InteropServices.Marshal.GetLastWin32Error();
            }

            eventName = Marshal.PtrToStringUni(ptr.EventName);
            Marshal.FreeHGlobal(ptr.EventName);

            return error;
        }
    }
}
