/*
 * Maps named board functions onto fixed GPIO pins and one analog input, driving the pins through
 * the GPIO.Instance singleton. These functions are the red and green LEDs, the case fan, the vent
 * and washout valves, a two-pin stirrer, the buzzer and two PGA-detect inputs. The constructor
 * configures every pin's direction and then stops the stirrer. Each output method sets the pin
 * handle's Value and writes it; inputs are read back into their handles by reference.
 */
namespace MiriTo.Peripheral.BusinessObjects
{
    using ManagedWrappers.GPIO;
    using System;
    using MiriTo.Common.BusinessObjects;
    using MiriTo.Infrastructure.Services;

    internal class TS4900 : IGPIO, IDisposable
    {
        Gpio _redLED = new Gpio(GpioPort.PORT_1, GpioPin.PIN_02);
        Gpio _greenLED = new Gpio(GpioPort.PORT_2, GpioPin.PIN_24);
        Gpio _caseFan = new Gpio(GpioPort.PORT_7, GpioPin.PIN_12);
        Gpio _washoutValve = new Gpio(GpioPort.PORT_2, GpioPin.PIN_15);
        Gpio _ventValve = new Gpio(GpioPort.PORT_7, GpioPin.PIN_11);
        Gpio _stirrer = new Gpio(GpioPort.PORT_5, GpioPin.PIN_30);
        Gpio _buzzer = new Gpio(GpioPort.PORT_5, GpioPin.PIN_31);
        Gpio _stirrerSlow = new Gpio(GpioPort.PORT_4, GpioPin.PIN_05);
        Gpio _pgaConnectedCTS = new Gpio(GpioPort.PORT_5, GpioPin.PIN_19);
        Gpio _pgaConnected1 = new Gpio(GpioPort.PORT_5, GpioPin.PIN_18);
        TemperatureMonitor _tempMon = new TemperatureMonitor(1);

        public TS4900()
        {
            // Any failure while configuring pins, or while stopping the stirrer, is rethrown as an
            // ArgumentException carrying only the inner exception's message.
            try
            {
                InitialiseIO();
                StopStirrer();
            }
            catch (Exception ex)
            {
                throw new ArgumentException(string.Format(
                    "[MiriTo.Peripheral.Bitsy] " +
                    string.Format("Could not initialise GPIO: Error {0}", ex.Message))
                    );
            }
        }
        private void InitialiseIO()
        {
            InitialisePin(ref _redLED, GpioDir.DIR_OUT);
            InitialisePin(ref _greenLED, GpioDir.DIR_OUT);
            InitialisePin(ref _caseFan, GpioDir.DIR_OUT);
            InitialisePin(ref _ventValve, GpioDir.DIR_OUT);
            InitialisePin(ref _washoutValve, GpioDir.DIR_OUT);
            InitialisePin(ref _stirrer, GpioDir.DIR_OUT);
            InitialisePin(ref _buzzer, GpioDir.DIR_OUT);
            InitialisePin(ref _stirrerSlow, GpioDir.DIR_OUT);
            InitialisePin(ref _pgaConnectedCTS, GpioDir.DIR_IN);
            InitialisePin(ref _pgaConnected1, GpioDir.DIR_IN);
        }
        /// <summary>
        /// Inputs keep their current configuration and only have the listed fields changed,
        /// including a 22 kΩ pull-up, so an undriven input reads 1. Outputs get a complete
        /// configuration with high drive and no pull.
        /// </summary>
        private void InitialisePin(ref Gpio gpio, GpioDir direction)
        {
            if (direction == GpioDir.DIR_IN)
            {
                var gpioConfig = new GpioConfig(gpio);
                GPIO.Instance.GetConfig(ref gpioConfig);
                gpioConfig.Direction = GpioDir.DIR_IN;
                gpioConfig.Drive = GpioDrive.DRIVE_NORMAL;
                gpioConfig.Hysteresis = GpioHysteresis.HYSTERESIS_ENABLE;
                gpioConfig.Interrupt = GpioIntr.INTR_NONE;
                gpioConfig.Loopback = GpioLoopback.LOOPBACK_DISABLE;
                gpioConfig.OpenDrain = GpioOpendrain.OPENDRAIN_DISABLE;
                gpioConfig.Pull = GpioPull.PULL_UP_22K;
                gpioConfig.Slew = GpioSlew.SLEW_FAST;
                gpioConfig.Voltage = GpioVoltage.VOLTAGE_3V3;
                GPIO.Instance.SetConfig(ref gpioConfig);
            }
            else
            {
                var gpioConfig = new GpioConfig(gpio,
                    GpioDir.DIR_OUT,
                    GpioIntr.INTR_NONE,
                    GpioLoopback.LOOPBACK_DISABLE,
                    GpioSlew.SLEW_FAST,
                    GpioDrive.DRIVE_HIGH,
                    GpioOpendrain.OPENDRAIN_DISABLE,
                    GpioPull.PULL_NONE,
                    GpioHysteresis.HYSTERESIS_ENABLE,
                    GpioVoltage.VOLTAGE_3V3);
                GPIO.Instance.SetConfig(ref gpioConfig);
            }
        }
        public int StateBits { get { return 0; } }
        public void Dispose() { }
        /// <summary>
        /// Answers from the pin's configuration, not from a pin read: it returns DriveHigh only
        /// when GetConfig returns 0, and false for any other result.
        /// </summary>
        public bool GetCaseFan()
        {
            var gpioConfig = new GpioConfig(_caseFan);
            return (0 == GPIO.Instance.GetConfig(ref gpioConfig)) && gpioConfig.DriveHigh;
        }
        /// <summary>
        /// Integer arithmetic with the multiply done first: raw 2048 gives 165, and raw 1000 gives
        /// 165000 / 2048 = 80 (truncated). A negative raw value gives -1.
        /// </summary>
        public float ReadTemperatureProbe()
        {
            int raw = ManagedWrappers.A2D.A2D.Instance.AuxIn4;
            int value = -1;
            if (raw >= 0)
            {
                value = raw * 165 / 2048;
            }
            return value;
        }
        public void SetBuzzer(bool on)
        {
            _buzzer.Value = (uint)(on ? 1 : 0);
            GPIO.Instance.WritePin(_buzzer);
        }
        public void SetCaseFan(bool on)
        {
            _caseFan.Value = (uint)(on ? 1 : 0);
            GPIO.Instance.WritePin(_caseFan);
        }
        /// <summary>
        /// Stopping first drives both stirrer pins low before the new combination is set. Fast is
        /// slow pin low and main pin high; slow is both pins high.
        /// </summary>
        public void StartStirrerFast()
        {
            StopStirrer();
            _stirrerSlow.Value = 0;
            _stirrer.Value = 1;
            // The slow pin is written before the main pin, so when the main pin goes high the
            // speed pin is already set.
            GPIO.Instance.WritePin(_stirrerSlow);
            GPIO.Instance.WritePin(_stirrer);
        }
        public void StartStirrerSlow()
        {
            StopStirrer();
            _stirrerSlow.Value = _stirrer.Value = 1;
            GPIO.Instance.WritePin(_stirrerSlow);
            GPIO.Instance.WritePin(_stirrer);
        }
        public void StopStirrer()
        {
            _stirrerSlow.Value = _stirrer.Value = 0;
            GPIO.Instance.WritePin(_stirrerSlow);
            GPIO.Instance.WritePin(_stirrer);
        }
        public void VentValveClose()
        {
            _ventValve.Value = 0;
            GPIO.Instance.WritePin(_ventValve);
        }
        public void VentValveOpen()
        {
            _ventValve.Value = 1;
            GPIO.Instance.WritePin(_ventValve);
        }
        public void WashoutValveClose()
        {
            _washoutValve.Value = 0;
            GPIO.Instance.WritePin(_washoutValve);
        }
        public void WashoutValveOpen()
        {
            _washoutValve.Value = 1;
            GPIO.Instance.WritePin(_washoutValve);
        }
        /// <summary>
        /// Both inputs are read, but the result depends only on _pgaConnected1. Because of the
        /// pull-up, it reads 0 only when something drives it low.
        /// </summary>
        public bool PGAConnected()
        {
            GPIO.Instance.ReadPin(ref _pgaConnectedCTS);
            GPIO.Instance.ReadPin(ref _pgaConnected1);
            return (_pgaConnected1.Value == 0);
        }
    }
}
