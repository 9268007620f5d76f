using Common.NetStd.Json;
using WebSensorParser.Sensors.P8xxxBinIn;
using WebSensorParserNetStd.Converters;

namespace WebSensorParser.Verifiers
{
    /// <summary>
    /// P8xxxBinIn sensor information sent by SOAP method
    /// </summary>
    public class P8xxxBinInVerifier : EthSensVerifier
    {
        public bool BinIn1 { get; private set; }
        public bool BinIn2 { get; private set; }


        /// <summary>
        /// The timer is fixed at "0" because this message does not send one.
        /// </summary>
        public void CheckAll(string passKey, string device, string binIn1, string binIn2, string alarms)
        {
            CheckAll(passKey, device, "0", alarms);

            BinIn1 = ParseHelper.String01ToBool(binIn1, nameof(BinIn1));
            BinIn2 = ParseHelper.String01ToBool(binIn2, nameof(BinIn2));

            // Only the P83xx_BinIn device type is accepted; any other device throws after the
            // inputs are parsed.
            if (Device != (ushort)SensorTypeEnum.P83xx_BinIn)
                throw new ParseException($"{nameof(CheckAll)} supports {SensorTypeEnum.P83xx_BinIn} devices only");
        }
    }
}
