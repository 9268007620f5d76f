using System;
using Common.NetStd.Json;
using WebSensorParser.Verifiers.Diag;
using WebSensorParserNetStd.Converters;

namespace WebSensorParser.Verifiers
{
    /// <summary>
    /// P8xxx sensor information sent by SOAP method
    /// </summary>
    public class P8xxxVerifier : EthSensVerifier
    {
        public double Temp { get; private set; } = 999.9;
        public double RelHum { get; private set; } = 999.9;
        /// <summary>
        /// Null when the compQuant element is empty.
        /// </summary>
        public double? CompQuant { get; private set; } 
        public uint CompType { get; private set; }


        public void CheckAll(string passKey, string device, string alarms, string timer, string compType, string compQuant, string tempValue, string relHumValue)
        {
            CheckAll(passKey, device, timer, alarms);

            // CompType must be an unsigned integer; "-1" or text fails with a ParseException.
            if (uint.TryParse(compType, out uint parsedCompType))
                CompType = parsedCompType;
            else
                throw new ParseException($"Failed to parse Comparison type from the input value {compType}");


            // An empty or null compQuant means no compensated reading, so CompQuant stays null.
            if (!string.IsNullOrEmpty(compQuant))
                CompQuant = ParseHelper.StringToDbl(compQuant, nameof(CompQuant));
            else
                CompQuant = null;

            Temp = ParseHelper.StringToDbl(tempValue, nameof(Temp));
            RelHum = ParseHelper.StringToDbl(relHumValue, nameof(RelHum));
        }

    }
}
