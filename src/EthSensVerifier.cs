/*
 * Adds alarm flags for four channels to the shared header checks, packing them into the bytes
 * AlarmsLo and AlarmsHi with channel index 0..3 as the bit index. CheckAll reads one list in which
 * each channel is "no", "hi" or "lo". CheckAllV2 reads separate low and high lists in which each
 * channel is "no" or "ac". Both validate the header fields before the alarms.
 */
using Melvitia.Utils.ConvertUtils;

namespace WebSensorParser.Verifiers
{
    public class EthSensVerifier : SensVerifier
    {
        public byte AlarmsLo { get; protected set; }
        public byte AlarmsHi { get; protected set; }

        protected void CheckAlarms(string alarms)
        {
            ParseHelper.CheckString(alarms, "alarms", inputLenMin: 11, inputLenMax: 11, regex: @"^((no|hi|lo),(no|hi|lo),(no|hi|lo),(no|hi|lo))$");

            for (var chNum = 0; chNum < 4; chNum++)
            {                
                // The regex fixes the shape "xx,xx,xx,xx", so channel i's pair starts at index i*3
                // (0, 3, 6 or 9). For "no,lo,hi,no" the pair at index 3 is "lo", so SetBit on
                // AlarmsLo gets bit index 1 and true.
                AlarmsLo = AlarmsLo.SetBit(chNum, alarms.Substring(chNum * 3, 2) == "lo");
                AlarmsHi = AlarmsHi.SetBit(chNum, alarms.Substring(chNum * 3, 2) == "hi");
            }
                
        }

        protected void CheckAlarmsV2(string alarms1, string alarms2)
        {
            ParseHelper.CheckString(alarms1, "alarms1", inputLenMin: 11, inputLenMax: 11, regex: @"^((no|ac),(no|ac),(no|ac),(no|ac))$");
            ParseHelper.CheckString(alarms2, "alarms2", inputLenMin: 11, inputLenMax: 11, regex: @"^((no|ac),(no|ac),(no|ac),(no|ac))$");

            for (var chNum = 0; chNum < 4; chNum++)
            {
                // An "ac" in alarms1 feeds the low flags, and an "ac" in alarms2 feeds the high
                // flags.
                AlarmsLo = AlarmsLo.SetBit(chNum, alarms1.Substring(chNum * 3, 2) == "ac");
                AlarmsHi = AlarmsHi.SetBit(chNum, alarms2.Substring(chNum * 3, 2) == "ac");
            }
                

        }
        protected void CheckAll(string passKey, string device, string timer, string alarms)
        {
            CheckSnDevTimer(passKey, device, timer);
            CheckAlarms(alarms);
        }

        protected void CheckAllV2(string passKey, string device, string timer, string alarms1, string alarms2)
        {
            CheckSnDevTimer(passKey, device, timer);
            CheckAlarmsV2(alarms1, alarms2);
        }
    }
}
