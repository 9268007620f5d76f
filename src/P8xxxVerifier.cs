/*
 * Stores raw per-channel strings and then turns them into checked readings plus bitmasks of
 * alarms. SetSoapChanPars must be called for each channel first; it rejects numbers outside 1 to 5
 * and duplicates. CheckAll then validates the shared fields. Each enabled channel with a known
 * unit is turned into a VerifiedChan, and its lo/hi alarm is recorded as a bit in AlarmsLo or
 * AlarmsHi.
 */
using System.Collections.Generic;
using Melvitia.Utils.ConvertUtils;

namespace WebSensorParser.Verifiers
{
    public class P8xxxVerifier: SensVerifier
    {
        public const int FIRST_CH_NUM = 1;
        public const int LAST_CH_NUM = 5;

        public List<VerifiedChan> VerifiedChans { get; private set; } = new List<VerifiedChan>();

        public byte AlarmsLo { get; protected set; }
        public byte AlarmsHi { get; protected set; }
        
        public class SoapChan
        {
            public int ChNum { get; set; }
            public string V { get; set; }
            public string U { get; set; }
            public string A { get; set; }
            public string E { get; set; }
        }

        public class VerifiedChan
        {
            public int ChNum { get; set; }
            public double Value { get; set; }
            public string QCode { get; set; }
            public string UCode { get; set; }
        }

        private readonly Dictionary<int, SoapChan> SoapChans = new Dictionary<int, SoapChan>();

        private void CheckChanNum(int chNum)
        {
            if (chNum < FIRST_CH_NUM || chNum > LAST_CH_NUM)
                throw new ParseException($"{nameof(P8xxxVerifier)}: Channel number out of range: {chNum}");
        }

        /// <summary>
        /// Keyed by channel number, so a second call for the same channel throws instead of
        /// overwriting.
        /// </summary>
        public void SetSoapChanPars(int chNum, string v, string u, string a, string e)
        {
            CheckChanNum(chNum);
            if (SoapChans.ContainsKey(chNum))
                throw new ParseException($"{nameof(P8xxxVerifier)}: Data for channel {chNum} already set.");

            SoapChans.Add(chNum, new SoapChan { ChNum = chNum, V = v, U = u, A = a, E = e });
        }

        public virtual void CheckAll(string passKey, string device, string timer)
        {
            CheckSnDevTimer(passKey, device, timer);
            bool wasOk = false;
            // Cleared before the loop so that only bits for channels checked in this call can be
            // set.
            AlarmsLo = 0;
            AlarmsHi = 0;
            foreach (SoapChan sc in SoapChans.Values)
            {
                bool enabled = ParseHelper.String01ToBoolStrict(sc.E, $"channel[{sc.ChNum}].Enabled");
                // The e text must be strictly 0 or 1. A disabled channel is neither validated
                // further nor counted.
                if (!enabled) continue;

                VerifiedChan cv = new VerifiedChan { ChNum = sc.ChNum };
                cv.Value = SensVerifier.CheckValue(sc.V, $"channel[{sc.ChNum}].Value");
                // The regex is case-sensitive, so "c" fails here even though the switch below
                // lowers the case.
                ParseHelper.CheckString(sc.U, $"channel[{sc.ChNum}].Unit", 1, 3, "^((C)|(F)|(RH)|(n/a))$");
                switch (sc.U.ToLower())
                {
                    case "c":
                        cv.QCode = "P8xTemp";
                        cv.UCode = "C";
                        break;
                    case "f":
                        cv.QCode = "P8xTemp";
                        cv.UCode = "F";
                        break;
                    case "rh":
                        cv.QCode = "P8xRelHum";
                        cv.UCode = "percent";
                        break;
                    default:
                        cv.QCode = cv.UCode = SensVerifier.NOT_AVAILABLE_ABBR;
                        break;
                }
                // An n/a channel is dropped before its alarm text is read, so its alarm bits stay
                // clear.
                if (cv.QCode == SensVerifier.NOT_AVAILABLE_ABBR || cv.UCode == SensVerifier.NOT_AVAILABLE_ABBR)
                {
                    // skip disconnected sensors
                    continue;
                }
                VerifiedChans.Add(cv);
                wasOk = true;

                string a = ParseHelper.String(sc.A, $"channel[{sc.ChNum}].alarm", 2, 2, "^(no|hi|lo)$");
                // Channel n maps to bit n-1. For example, channel 3 with "hi" sets bit 2 of
                // AlarmsHi, and channel 3 with "lo" sets bit 2 of AlarmsLo.
                AlarmsLo = Numerics.SetBit(AlarmsLo, sc.ChNum - 1, a == "lo");
                AlarmsHi = Numerics.SetBit(AlarmsHi, sc.ChNum - 1, a == "hi");
            }

            // Fails when every channel is disabled or n/a.
            if (!wasOk)
                throw new ParseException("No channel was set");
        }
    }
}
