using Common.NetStd.Json;
using WebSensorParserNetStd.Converters;

namespace WebSensorParser.Verifiers
{
    /// <summary>
    /// Hx sensor with pressure. It has no compensated quantity, so compQuant is passed as "".
    /// </summary>
    public class HxxxxVerifier : TxHxNoCO2Verifier
    {
        public void CheckAll(string passKey, string device, string alarms, string tempU, string timer, string compType, string pressureU, string temp, string relHum, string pressure)
        {
            // A named argument followed by a positional one needs C# 7.2 or later, and compQuant
            // must stay in its own position.
            CheckAll(passKey, device, alarms, tempU, timer, compType, pressureU, temp, relHum, compQuant: "", pressure);
        }

        public void CheckAllV2(string passKey, string device, string alarms1, string alarms2, string tempU, string timer, string compType, string pressureU, string temp, string relHum, string pressure)
        {
            CheckAllV2(passKey, device, alarms1, alarms2, tempU, timer, compType, pressureU, temp, relHum, compQuant: "", pressure);
        }
    }
}
