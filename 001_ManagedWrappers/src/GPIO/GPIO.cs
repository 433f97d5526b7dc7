/*
 * Wraps the native GPIO functions of gpiosdk.dll behind one process-wide instance. Each method
 * returns 0 on success and otherwise the Win32 error code the native call left. A public method
 * copies the caller's Gpio or GpioConfig into a private struct, passes it by ref to the native
 * export, and on success copies out the fields that call reports back. Pin calls and port calls
 * share one native struct in which Pin and Mask occupy the same four bytes. Overloads that take
 * port, pin or mask arguments build a Gpio and delegate to the ref or by-value form.
 */
using System;
using System.Runtime.InteropServices;

namespace ManagedWrappers.GPIO
{
    public sealed class GPIO
    {
        #region Native Interface
        /// <summary>
        /// Every import sets SetLastError, so after a false return the wrappers can read the native
        /// error through Marshal.GetLastWin32Error.
        /// </summary>
        [DllImport("gpiosdk.dll", EntryPoint = "GpioInit", SetLastError = true)]
        private static extern bool GpioInit();

        [DllImport("gpiosdk.dll", EntryPoint = "GpioDeinit", SetLastError = true)]
        private static extern bool GpioDeinit();

        /// <summary>
        /// The config goes by ref, so whatever the native side writes into it is visible to the
        /// wrapper after the call.
        /// </summary>
        [DllImport("gpiosdk.dll", EntryPoint = "GpioGetConfig", SetLastError = true)]
        private static extern bool GpioGetConfig(
                    ref internalGpioConfig gpioConfig
                    // cfgstruct_ptr
                    );

        [DllImport("gpiosdk.dll", EntryPoint = "GpioSetConfig", SetLastError = true)]
        private static extern bool GpioSetConfig(
                    ref internalGpioConfig gpioConfig
                    // cfgstruct_ptr
                    );

        [DllImport("gpiosdk.dll", EntryPoint = "GpioReadPin", SetLastError = true)]
        private static extern bool GpioReadPin(
                    ref internalGpio gpio
                    // Value_Port_ptr
                    );

        [DllImport("gpiosdk.dll", EntryPoint = "GpioWritePin", SetLastError = true)]
        private static extern bool GpioWritePin(
                    ref internalGpio gpio
                    // Value_Port
                    );

        [DllImport("gpiosdk.dll", EntryPoint = "GpioReadPort", SetLastError = true)]
        private static extern bool GpioReadPort(
                    ref internalGpio gpio
                    // Port_ptr
                    );

        [DllImport("gpiosdk.dll", EntryPoint = "GpioWritePort", SetLastError = true)]
        private static extern bool GpioWritePort(
                    ref internalGpio gpio
                    // Port
                    );

        [DllImport("gpiosdk.dll", EntryPoint = "GpioReadIntrPin", SetLastError = true)]
        private static extern bool GpioReadIntrPin(
                    ref internalGpio gpio
                    // Value_Port_ptr
                    );

        [DllImport("gpiosdk.dll", EntryPoint = "GpioReadIntrPort", SetLastError = true)]
        private static extern bool GpioReadIntrPort(
                    ref internalGpio gpio
                    // Port_ptr
                    );

        [DllImport("gpiosdk.dll", EntryPoint = "GpioClearIntrPin", SetLastError = true)]
        private static extern bool GpioClearIntrPin(
                    ref internalGpio gpio
                    // Value_Port
                    );

        [DllImport("gpiosdk.dll", EntryPoint = "GpioClearIntrPort", SetLastError = true)]
        private static extern bool GpioClearIntrPort(
                    ref internalGpio gpio
                    // Port
                    );

        /// <summary>
        /// The event struct carries the name as a raw pointer, so the wrapper allocates and frees
        /// that string around each call.
        /// </summary>
        [DllImport("gpiosdk.dll", EntryPoint = "GpioRegisterEvent", SetLastError = true)]
        private static extern bool GpioRegisterEvent(
                    ref internalGpioEvent gpioEvent
                    // cfgstruct_ptr,Event_Handle_ptr
                    );

        [DllImport("gpiosdk.dll", EntryPoint = "GpioDeregisterEvent", SetLastError = true)]
        private static extern bool GpioDeregisterEvent(
                    ref internalGpioEvent gpioEvent
                    // cfgstruct_ptr
                    );

        [DllImport("gpiosdk.dll", EntryPoint = "GpioGetEvent", SetLastError = true)]
        private static extern bool GpioGetEvent(
                    ref internalGpioEvent gpioEvent
                    // cfgstruct_ptr
                    );

        [DllImport("coredll.dll", EntryPoint = "GetLastError", SetLastError = true)]
		private static extern uint GetLastError();
        #endregion Native Interface

        #region Structs
        /// <summary>
        /// Port is at 0, Pin and Mask are both at 4, and Value is at 8, twelve bytes in all.
        /// Because Pin and Mask overlap, setting one overwrites the other: pin calls set Pin and
        /// port calls set Mask.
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
        /// With no StructLayout attribute a C# struct is laid out sequentially: thirteen uints in
        /// declaration order, 52 bytes. Reordering these fields changes what the native call finds
        /// at each offset.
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
        /// Port is at 0, Pin at 4, the name pointer at 8 and Priority256 at 12. EventName is an
        /// IntPtr rather than a string, so the marshaller does no conversion and RegisterEvent and
        /// GetEvent manage the memory themselves.
        /// </summary>
        [StructLayout(LayoutKind.Explicit, CharSet = CharSet.Unicode)]
        private struct internalGpioEvent
        {
            [FieldOffset(0)]
            public uint Port;
            [FieldOffset(4)]
            public uint Pin;
            [FieldOffset(8)]
            public IntPtr EventName;
            [FieldOffset(12)]
            public uint Priority256;
        }
        #endregion Structs

        #region Constructors
        /// <summary>
        /// Created during type initialization, so the private constructor and its GpioInit call run
        /// once, before Instance can return the object.
        /// </summary>
        static readonly GPIO instance = new GPIO();

        private GPIO()
        {
            GpioInit();
        }

        ~GPIO()
        {
            GpioDeinit();
        }
        #endregion Constructors

        #region Public Properties
        public static GPIO Instance
        {
            get
            {
                return instance;
            }
        }
        #endregion Public Properties

        #region Public Wrapper Methods
        /// <summary>
        /// Only Port and Pin are sent; every other field goes out as zero. On success all thirteen
        /// fields of the caller's struct are overwritten from the returned values, and any nonzero
        /// DriveHigh becomes true. On failure the caller's struct is left untouched.
        /// </summary>
        public int GetConfig(ref GpioConfig gpioConfig)
        {
            int ret  = 0;
            internalGpioConfig winGpioConfig = new internalGpioConfig();

            winGpioConfig.Pin = (uint)gpioConfig.Pin;
            winGpioConfig.Port = (uint)gpioConfig.Port;

            if (false == GpioGetConfig(ref winGpioConfig) )
            {
                // This reads the code the marshaller saved because the import sets SetLastError,
                // so it reflects the GpioGetConfig call just made.
                ret = Marshal.GetLastWin32Error();
            }
            else
            {
                // Raw uints are cast straight to the enums. A value with no named member, such as
                // 7 for GpioVoltage, still casts and is kept as an unnamed enum value.
                gpioConfig.Direction = (GpioDir)winGpioConfig.Direction;
                gpioConfig.Drive = (GpioDrive)winGpioConfig.Drive;
                gpioConfig.DriveHigh = (winGpioConfig.DriveHigh != 0);
                gpioConfig.Function = (GpioFunction)winGpioConfig.Function;
                gpioConfig.Hysteresis = (GpioHysteresis)winGpioConfig.Hysteresis;
                gpioConfig.Interrupt = (GpioIntr)winGpioConfig.Interrupt;
                gpioConfig.Loopback = (GpioLoopback)winGpioConfig.Loopback;
                gpioConfig.OpenDrain = (GpioOpendrain)winGpioConfig.OpenDrain;
                gpioConfig.Pin = (GpioPin)winGpioConfig.Pin;
                gpioConfig.Port = (GpioPort)winGpioConfig.Port;
                gpioConfig.Pull = (GpioPull)winGpioConfig.Pull;
                gpioConfig.Slew = (GpioSlew)winGpioConfig.Slew;
                gpioConfig.Voltage = (GpioVoltage)winGpioConfig.Voltage;
            }

            return ret;
        }

        /// <summary>
        /// DriveHigh is sent as 1 or 0 from the caller's setting; on success the caller's struct
        /// is refreshed with the values the native side returned.
        /// </summary>
        public int SetConfig(ref GpioConfig gpioConfig)
        {
            int ret = 0;
            internalGpioConfig winGpioConfig = new internalGpioConfig();

            winGpioConfig.Direction = (uint)gpioConfig.Direction;
            winGpioConfig.Drive = (uint)gpioConfig.Drive;
            winGpioConfig.DriveHigh = gpioConfig.DriveHigh ? 1u : 0u;
            winGpioConfig.Function = (uint)gpioConfig.Function;
            winGpioConfig.Hysteresis = (uint)gpioConfig.Hysteresis;
            winGpioConfig.Interrupt = (uint)gpioConfig.Interrupt;
            winGpioConfig.Loopback = (uint)gpioConfig.Loopback;
            winGpioConfig.OpenDrain = (uint)gpioConfig.OpenDrain;
            winGpioConfig.Pin = (uint)gpioConfig.Pin;
            winGpioConfig.Port = (uint)gpioConfig.Port;
            winGpioConfig.Pull = (uint)gpioConfig.Pull;
            winGpioConfig.Slew = (uint)gpioConfig.Slew;
            winGpioConfig.Voltage = (uint)gpioConfig.Voltage;

            if (false == GpioSetConfig(ref winGpioConfig))
            {
                ret = Marshal.GetLastWin32Error();
            }
            else
            {
                // Copying every field back means that, after success, the caller's struct holds
                // exactly what the native struct held after the call, Port and Pin included.
                gpioConfig.Direction = (GpioDir)winGpioConfig.Direction;
                gpioConfig.Drive = (GpioDrive)winGpioConfig.Drive;
                gpioConfig.DriveHigh = (winGpioConfig.DriveHigh != 0);
                gpioConfig.Function = (GpioFunction)winGpioConfig.Function;
                gpioConfig.Hysteresis = (GpioHysteresis)winGpioConfig.Hysteresis;
                gpioConfig.Interrupt = (GpioIntr)winGpioConfig.Interrupt;
                gpioConfig.Loopback = (GpioLoopback)winGpioConfig.Loopback;
                gpioConfig.OpenDrain = (GpioOpendrain)winGpioConfig.OpenDrain;
                gpioConfig.Pin = (GpioPin)winGpioConfig.Pin;
                gpioConfig.Port = (GpioPort)winGpioConfig.Port;
                gpioConfig.Pull = (GpioPull)winGpioConfig.Pull;
                gpioConfig.Slew = (GpioSlew)winGpioConfig.Slew;
                gpioConfig.Voltage = (GpioVoltage)winGpioConfig.Voltage;
            }

            return ret;
        }

        /// <summary>
        /// Sends Port and Pin, and on success copies only Value back. On failure gpio.Value keeps
        /// whatever it held before.
        /// </summary>
        public int ReadPin(ref Gpio gpio)
        {
            int ret = 0;
            internalGpio winGpio= new internalGpio();

            winGpio.Port = (uint)gpio.Port;
            winGpio.Pin = (uint)gpio.Pin;

            if (false == GpioReadPin(ref winGpio))
            {
                ret = Marshal.GetLastWin32Error();
            }
            else
            {
                gpio.Value = winGpio.Value;
            }

            return ret;
        }

        /// <summary>
        /// value is zeroed first, so it is 0 whenever the call fails, and it takes the read result
        /// only when ReadPin returns 0.
        /// </summary>
        public int ReadPin(GpioPort port, GpioPin pin, out uint value)
        {
            value = 0;
            Gpio winGpio = new Gpio(port, pin);

            int ret = ReadPin(ref winGpio);
            if (ret == 0)
            {
                value = winGpio.Value;
            }

            return ret;
        }

        /// <summary>
        /// Sends Port, Pin and Value. Nothing is read back, so only the return code reports the
        /// outcome.
        /// </summary>
        public int WritePin(Gpio gpio)
        {
            int ret = 0;
            internalGpio winGpio = new internalGpio();

            winGpio.Port = (uint)gpio.Port;
            winGpio.Pin = (uint)gpio.Pin;
            winGpio.Value = gpio.Value;

            if (false == GpioWritePin(ref winGpio))
            {
                ret = Marshal.GetLastWin32Error();
            }

            return ret;
        }

        public int WritePin(GpioPort port, GpioPin pin, uint value)
        {
            Gpio gpio = new Gpio(port, pin, value);

            return WritePin(gpio);
        }

        /// <summary>
        /// Sends Port, Mask and the caller's current Value. On success both Value and Mask are
        /// taken back, so the caller sees the mask as it stood after the call.
        /// </summary>
        public int ReadPort(ref Gpio gpio)
        {
            int ret = 0;
            internalGpio winGpio = new internalGpio();

            winGpio.Port = (uint)gpio.Port;
            winGpio.Mask = gpio.Mask;
            winGpio.Value = gpio.Value;

            if (false == GpioReadPort(ref winGpio))
            {
                ret = Marshal.GetLastWin32Error();
            }
            else
            {
                gpio.Value = winGpio.Value;
                gpio.Mask = winGpio.Mask;
            }

            return ret;
        }
        /// <summary>
        /// mask is both input and output: it goes in through the Gpio and is replaced by the
        /// returned mask only on success, while value stays 0 on failure. For example, mask
        /// 0x0000000F on PORT_2 sends Port 1 and Mask 15.
        /// </summary>
        public int ReadPort(GpioPort port, ref uint mask, out uint value)
        {
            value = 0;
            Gpio gpio = new Gpio(port, mask, value);

            int ret = ReadPort(ref gpio);
            if (ret == 0)
            {
                value = gpio.Value;
                mask = gpio.Mask;
            }

            return ret;
        }

        /// <summary>
        /// Sends Port, Mask and Value in the twelve-byte struct. Nothing is copied back.
        /// </summary>
        public int WritePort(Gpio gpio)
        {
            int ret = 0;
            internalGpio winGpio = new internalGpio();

            winGpio.Port = (uint)gpio.Port;
            winGpio.Mask = gpio.Mask;
            winGpio.Value = gpio.Value;

            if (false == GpioWritePort(ref winGpio))
            {
                ret = Marshal.GetLastWin32Error();
            }

            return ret;
        }
        public int WritePort(GpioPort port, uint mask, uint value)
        {
            Gpio gpio = new Gpio(port, mask, value);

            return WritePort(gpio);
        }

        /// <summary>
        /// Same shape as ReadPin, but against the interrupt export: Port and Pin go in, and Value
        /// comes back only on success.
        /// </summary>
        public int ReadIntrPin(ref Gpio gpio)
        {
            int ret = 0;
            internalGpio winGpio = new internalGpio();

            winGpio.Port = (uint)gpio.Port;
            winGpio.Pin = (uint)gpio.Pin;

            if (false == GpioReadIntrPin(ref winGpio))
            {
                ret = Marshal.GetLastWin32Error();
            }
            else
            {
                gpio.Value = winGpio.Value;
            }

            return ret;
        }

        /// <summary>
        /// Fills Port and Pin on a default Gpio rather than using the two-argument constructor.
        /// value stays 0 unless the read succeeds.
        /// </summary>
        public int ReadIntrPin(GpioPort port, GpioPin pin, out uint value)
        {
            value = 0;
            Gpio winGpio = new Gpio();

            winGpio.Port = port;
            winGpio.Pin = pin;

            int ret = ReadIntrPin(ref winGpio);
            if (ret == 0)
            {
                value = winGpio.Value;
            }

            return ret;
        }

        /// <summary>
        /// Mirrors ReadPort against the interrupt export: Mask and Value go in, and both come back
        /// only on success.
        /// </summary>
        public int ReadIntrPort(ref Gpio gpio)
        {
            int ret = 0;
            internalGpio winGpio = new internalGpio();

            winGpio.Port = (uint)gpio.Port;
            winGpio.Mask = gpio.Mask;
            winGpio.Value = gpio.Value;

            if (false == GpioReadIntrPort(ref winGpio))
            {
                ret = Marshal.GetLastWin32Error();
            }
            else
            {
                gpio.Value = winGpio.Value;
                gpio.Mask = winGpio.Mask;
            }

            return ret;
        }

        /// <summary>
        /// As in ReadPort's overload, mask is updated and value set only when the call returns 0.
        /// </summary>
        public int ReadIntrPort(GpioPort port, ref uint mask, out uint value)
        {
            value = 0;
            Gpio gpio = new Gpio(port, mask, value);

            int ret = ReadIntrPort(ref gpio);
            if (ret == 0)
            {
                value = gpio.Value;
                mask = gpio.Mask;
            }

            return ret;
        }

        /// <summary>
        /// Only Port and Pin are set; Value stays 0 from the freshly created struct.
        /// </summary>
        public int ClearIntrPin(Gpio gpio)
        {
            int ret = 0;
            internalGpio winGpio = new internalGpio();

            winGpio.Port = (uint)gpio.Port;
            winGpio.Pin = (uint)gpio.Pin;

            if (false == GpioClearIntrPin(ref winGpio))
            {
                ret = Marshal.GetLastWin32Error();
            }

            return ret;
        }
        public int ClearIntrPin(GpioPort port, GpioPin pin)
        {
            Gpio gpio = new Gpio(port,pin);

            return ClearIntrPin(gpio);
        }

        /// <summary>
        /// Value is set to 0 explicitly, so only Port and Mask carry information to the native
        /// clear.
        /// </summary>
        public int ClearIntrPort(Gpio gpio)
        {
            int ret = 0;
            internalGpio winGpio = new internalGpio();

            winGpio.Port = (uint)gpio.Port;
            winGpio.Mask = gpio.Mask;
            winGpio.Value = 0;

            if (false == GpioClearIntrPort(ref winGpio))
            {
                ret = Marshal.GetLastWin32Error();
            }

            return ret;
        }

        public int ClearIntrPort(GpioPort port, uint mask)
        {
            Gpio gpio = new Gpio(port,mask);

            return ClearIntrPort(gpio);
        }

        /// <summary>
        /// Copies eventName into a BSTR that lives only for this call, and passes priority256
        /// through unchanged.
        /// </summary>
        public int RegisterEvent(Gpio gpio, string eventName, uint priority256)
        {
            int ret = 0;
            internalGpioEvent winGpioEvent = new internalGpioEvent();

            winGpioEvent.Port = (uint)gpio.Port;
            winGpioEvent.Pin = (uint)gpio.Pin;
            winGpioEvent.EventName = Marshal.StringToBSTR(eventName);
            winGpioEvent.Priority256 = priority256;

            if (false == GpioRegisterEvent(ref winGpioEvent))
            {
                ret = Marshal.GetLastWin32Error();
            }

            // Runs on both success and failure, so the BSTR never outlives the method.
            Marshal.FreeBSTR(winGpioEvent.EventName);
            
            return ret;

        }

        /// <summary>
        /// Only Port and Pin are filled in. EventName stays a zero pointer and Priority256 stays 0.
        /// </summary>
        public int DeregisterEvent(Gpio gpio)
        {
            int ret = 0;
            internalGpioEvent winGpioEvent = new internalGpioEvent();

            winGpioEvent.Port = (uint)gpio.Port;
            winGpioEvent.Pin = (uint)gpio.Pin;

            if (false == GpioDeregisterEvent(ref winGpioEvent))
            {
                ret = Marshal.GetLastWin32Error();
            }
            return ret;
        }

        /// <summary>
        /// Allocates 360 * 2 = 720 bytes of unmanaged memory, room for 360 UTF-16 code units, for
        /// the native call to write the name into.
        /// </summary>
        public int GetEvent(Gpio gpio, out string eventName)
        {
            int ret = 0;
            internalGpioEvent winGpioEvent = new internalGpioEvent();

            winGpioEvent.Port = (uint)gpio.Port;
            winGpioEvent.Pin = (uint)gpio.Pin;
            winGpioEvent.EventName = Marshal.AllocHGlobal(360 * 2);
            // Writing a 16-bit zero first makes the buffer a valid empty string, so if nothing is
            // written into it, eventName comes back empty instead of reading uninitialized memory.
            Marshal.WriteInt16(winGpioEvent.EventName, 0);

            if (false == GpioGetEvent(ref winGpioEvent))
            {
                ret = Marshal.GetLastWin32Error();
            }

            // The name is read even when the call failed, so on failure eventName holds whatever
            // the buffer contains, which is empty unless the native side wrote to it.
            eventName = Marshal.PtrToStringUni(winGpioEvent.EventName);

            // Freed only after PtrToStringUni has copied the text into a managed string.
            Marshal.FreeHGlobal(winGpioEvent.EventName);

            return ret;
        }

        #endregion Public Wrapper Methods        
    }
}
