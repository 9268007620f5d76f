/*
 * Holds the parsed temperature, relative humidity and computed quantity, with their unit and type
 * codes. CheckAll and CheckAllV2 differ only in their alarm fields. Each runs the base-class
 * checks first and then the shared CheckPart.
 */
using WebSensorParserNetStd.Converters;

namespace WebSensorParser.Verifiers
{
    public class TxHxVerifier : EthSensVerifier
    {
        public double Temp { get; private set; } = 999.9;
        public double RelHum { get; private set; } = 999.9;
        public double CompQuant { get; private set; } = 999.9;
        public string TempU { get; private set; } = "n/a";
        public string CompTypeCDB { get; private set; } = "n/a";
        public string CompType { get; private set; } = "n/a";

        /// <summary>
        /// TempU must be set before CheckCompType, because CheckCompType takes it as an argument
        /// and returns both forms of the compType through out parameters.
        /// </summary>
        private void CheckPart(string tempU, string compType, string temp, string relHum, string compQuant)
        {
            TempU = SensVerifier.CheckTempU(tempU);
            SensVerifier.CheckCompType(compType, TempU, out string compTypeCDB, out string _compType);
            CompTypeCDB = compTypeCDB;
            CompType = _compType;
            Temp = SensVerifier.CheckValue(temp, nameof(Temp));
            RelHum = SensVerifier.CheckValue(relHum, nameof(RelHum));
            CompQuant = SensVerifier.CheckValue(compQuant, nameof(CompQuant));
        }

        /// <summary>
        /// Static helper that derived classes use to turn a binary text field into a bool via
        /// ParseHelper.
        /// </summary>
        protected static bool CheckBinValue(string input, string name)
        {
            return ParseHelper.String01ToBool(input, name);
        }

        protected void CheckAll(string passKey, string device, string alarms, string tempU, string timer, string compType, string temp, string relHum, string compQuant)
        {
            // Resolves to a four-argument overload from the base class. Timer is passed before
            // alarms here, unlike this method's own parameter order, so keep the arguments aligned
            // with that overload when editing.
            CheckAll(passKey, device, timer, alarms);
            CheckPart(tempU, compType, temp, relHum, compQuant);
        }

        protected void CheckAllV2(string passKey, string device, string alarms1, string alarms2, string tempU, string timer, string compType, string temp, string relHum, string compQuant)
        {
            // The V2 path passes both alarm fields in place of the single alarms value. The rest
            // is the same as CheckAll.
            CheckAllV2(passKey, device, timer, alarms1, alarms2);
            CheckPart(tempU, compType, temp, relHum, compQuant);
        }
    }
}
