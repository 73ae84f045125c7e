using System;
using de.belderio.VPC14;

namespace HorstInterfaces
{
    /// <summary>
    /// High dynamic range characteristic of the camera sensor, as UserControlHighDyn shows it: the integration
    /// time t splits into three knee times, t2 = t / 2^T2ratio, t3 = t / 2^T3ratio, t1 = t - t2 - t3; the knee
    /// voltages V1 >= V2 >= V3 >= V4 are register values 0..31 of a 5 bit DAC over 3.3 V.
    /// </summary>
    public class HdrCharacteristic
    {
        private VPC14Component vpcComponent;
        private TimeCharacteristic hdrTimes;
        private VoltageCharacteristic hdrVoltages = new VoltageCharacteristic();

        /// <summary>
        /// The times need this owner to reach VpcComponent for the time of one step.
        /// </summary>
        public HdrCharacteristic()
        {
            hdrTimes = new TimeCharacteristic(this);
        }

        /// <summary>
        /// The component whose camera gives the time of one integration time step.
        /// </summary>
        public VPC14Component VpcComponent
        {
            get { return vpcComponent; }
            set { vpcComponent = value; }
        }

        public TimeCharacteristic HdrTimes
        {
            get { return hdrTimes; }
        }

        public VoltageCharacteristic HdrVoltages
        {
            get { return hdrVoltages; }
        }

        public class TimeCharacteristic
        {
            private HdrCharacteristic owner;

            public short IntegrationTime_RegValue = 1;
            public short KneeTimeRatioT2 = 4;
            public short KneeTimeRatioT3 = 6;

            internal TimeCharacteristic(HdrCharacteristic owner)
            {
                this.owner = owner;
            }

            /// <summary>
            /// Integration time in seconds: register value times the camera's time a register step.
            /// </summary>
            private double IntegrationTime
            {
                get
                {
                    // VpcComponent must be set before any time is read. Example: 1 ms with ratios
                    // 4 and 6 gives t2 = 62.5 µs, t3 ≈ 15.6 µs, t1 ≈ 921.9 µs.
                    VPC14CamParams camParams = owner.VpcComponent.CamParams;
                    return IntegrationTime_RegValue * camParams.ShutterMicroSec / camParams.ShutterRegValue / 1e6;
                }
            }

            public double GetTime1FromRatio()
            {
                return IntegrationTime - GetTime2FromRatio() - GetTime3FromRatio();
            }

            public double GetTime2FromRatio()
            {
                return IntegrationTime / Math.Pow(2, KneeTimeRatioT2);
            }

            public double GetTime3FromRatio()
            {
                return IntegrationTime / Math.Pow(2, KneeTimeRatioT3);
            }
        }

        public class VoltageCharacteristic
        {
            private short[] kneeVoltages = new short[] { 29, 24, 21, 4 };

            /// <summary>
            /// V1..V4 register values; a value out of 0..31 or above the one before is adjusted into range.
            /// </summary>
            public short[] KneeVoltages
            {
                // Returns a copy, so changing the returned array leaves the stored values alone.
                get { return (short[])kneeVoltages.Clone(); }
                set
                {
                    short[] adjusted = (short[])value.Clone();
                    // One pass clamps each value and then caps it at the one before, so the result
                    // never rises: {40, 35, -2, 10} becomes {31, 31, 0, 0}.
                    for (int i = 0; i < adjusted.Length; i++)
                    {
                        adjusted[i] = Math.Max((short)0, Math.Min((short)31, adjusted[i]));
                        if (i > 0 && adjusted[i] > adjusted[i - 1])
                        {
                            adjusted[i] = adjusted[i - 1];
                        }
                    }
                    kneeVoltages = adjusted;
                }
            }

            public double Voltage1 { get { return Voltage(0); } }
            public double Voltage2 { get { return Voltage(1); } }
            public double Voltage3 { get { return Voltage(2); } }

            private double Voltage(int knee)
            {
                // 32 steps over 3.3 V; register 31 gives about 3.197 V.
                return kneeVoltages[knee] * 3.3 / 32;
            }
        }
    }
}
