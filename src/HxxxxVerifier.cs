/*
 * Validates a transmitter without CO2 that adds two relay flags, three binary inputs and a
 * per-input alarm string. The shared fields go to the inherited CheckAll or CheckAllV2 overload
 * first, then the relay and input flags are read. Last, the input alarms are written into bits 4
 * to 6 of the AlarmsLo and AlarmsHi masks held by the base class.
 */
using Melvitia.Utils.ConvertUtils;

namespace WebSensorParser.Verifiers
{
    public class HxxxxVerifier : TxHxNoCO2Verifier
    {
        /// <summary>
        /// Because of the as cast, this returns null when the base diagnostic object is not an
        /// HxxxxDiag.
        /// </summary>
        public HxxxxDiag Diag { get { return base.Diag as HxxxxDiag; } }

        public bool Re1 { get; private set; }
        public bool Re2 { get; private set; }
        public bool In1 { get; private set; }
        public bool In2 { get; private set; }
        public bool In3 { get; private set; }

        /// <summary>
        /// Input alarm i, for i from 0 to 2, is stored at bit i + 4 of the alarm masks.
        /// </summary>
        const int IN_ALARMS_OFFSET = 4;

        private void CheckPart(string re1, string re2, string in1, string in2, string in3)
        {
            Re1 = TxHxVerifier.CheckBinValue(re1,"Re1");
            Re2 = TxHxVerifier.CheckBinValue(re2, "Re2");

            In1 = TxHxVerifier.CheckBinValue(in1, "In1");
            In2 = TxHxVerifier.CheckBinValue(in2, "In2");
            In3 = TxHxVerifier.CheckBinValue(in3, "In3");
        }

        private void CheckInAlarms(string inAlarms)
        {
            // The pattern only matches eight characters: three two-letter codes separated by
            // commas. The code for input i therefore starts at index i * 3, so in "hi,no,lo" input
            // 0 is hi, input 1 is no and input 2 is lo.
            ParseHelper.CheckString(inAlarms, "inAlarms", 8, 8, @"^((no|hi|lo),(no|hi|lo),(no|hi|lo))$");
            for(int i = 0; i < 3; i++)
            {
                // For that example, AlarmsHi gets true at bit 4, AlarmsLo gets true at bit 6, and
                // bit 5 is passed false in both masks. Every pass writes its bit in both masks.
                AlarmsLo = AlarmsLo.SetBit(i + IN_ALARMS_OFFSET, inAlarms.Substring(i * 3, 2) == "lo");
                AlarmsHi = AlarmsHi.SetBit(i + IN_ALARMS_OFFSET, inAlarms.Substring(i * 3, 2) == "hi");
            }
        }

        private void CheckInAlarmsV2(string inAlarms)
        {
            // The V2 form only knows no and ac. An ac code marks the input in AlarmsHi, and bits 4
            // to 6 of AlarmsLo are not touched here.
            ParseHelper.CheckString(inAlarms, "inAlarms", 8, 8, @"^((no|ac),(no|ac),(no|ac))$");
            for (int i = 0; i < 3; i++)
            {
                AlarmsHi = AlarmsHi.SetBit(i + IN_ALARMS_OFFSET, inAlarms.Substring(i * 3, 2) == "ac");
            }
        }


        public void CheckAll
            (
            string passKey,
            string device,
            string alarms,
            string tempU,
            string timer,
            string compType,
            string pressureU,
            string temp,
            string relHum,
            string compQuant,
            string pressure,
            string re1,
            string re2,
            string in1,
            string in2,
            string in3,
            string inAlarms
            )
        {
            CheckAll(passKey, device, alarms, tempU, timer, compType, pressureU, temp, relHum, compQuant, pressure);
            CheckPart(re1, re2, in1, in2, in3);
            CheckInAlarms(inAlarms);
        }

        public void CheckAllV2
        (
            string passKey,
            string device,
            string alarms1,
            string alarms2,
            string tempU,
            string timer,
            string compType,
            string pressureU,
            string temp,
            string relHum,
            string compQuant,
            string pressure,
            string re1,
            string re2,
            string in1,
            string in2,
            string in3,
            string inAlarms
        )
        {
            CheckAllV2(passKey, device, alarms1, alarms2, tempU, timer, compType, pressureU, temp, relHum, compQuant, pressure);
            CheckPart(re1, re2, in1, in2, in3);
            CheckInAlarmsV2(inAlarms);
        }
    }
}
