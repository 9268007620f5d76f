using Common.NetStd.Json;
using WebSensorParserNetStd.Converters;

namespace WebSensorParser.Verifiers
{
    /// <summary>
    /// Hx sensor with CO2 and three level flags. This message has no compensated quantity, so
    /// compQuant is passed in as an empty string.
    /// </summary>
    public class HxxxxCO2Verifier : HxxxxVerifier
    {
        public int CO2 { get; private set; }
        public bool Lev1 { get; private set; }
        public bool Lev2 { get; private set; }
        public bool Lev3 { get; private set; }

        /// <summary>
        /// Up to 10 integral digits are allowed.
        /// </summary>
        protected void CheckCO2Value(string value)
        {
            CO2 = ParseHelper.StringToInt(value, nameof(CO2), integralDigits: 10);
        }

        private void CheckPart(string ACO2, string lev1, string lev2, string lev3)
        {
            CheckCO2Value(ACO2);
            Lev1 = CheckBinValue(lev1, nameof(Lev1));
            Lev2 = CheckBinValue(lev2, nameof(Lev2));
            Lev3 = CheckBinValue(lev3, nameof(Lev3));
        }

        public void CheckAll(string passKey, string device, string alarms, string tempU, string timer, string compType, string temp, string relHum, string co2, string lev1, string lev2, string lev3)
        {
            // compQuant is given as "", so the empty-string case must be accepted by CheckValue
            // for this call to succeed.
            CheckAll(passKey, device, alarms, tempU, timer, compType, temp, relHum, compQuant: "");
            CheckPart(co2, lev1, lev2, lev3);
        }

        public void CheckAllV2(string passKey, string device, string alarms1, string alarms2, string tempU, string timer, string compType, string temp, string relHum, string co2, string lev1, string lev2, string lev3)
        {
            CheckAllV2(passKey, device, alarms1, alarms2, tempU, timer, compType, temp, relHum, compQuant: "");
            CheckPart(co2, lev1, lev2, lev3);
        }
    }
}
