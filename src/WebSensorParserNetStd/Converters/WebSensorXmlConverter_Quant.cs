/*
 * Defines the quantity code strings and a table that maps each code to a display name and to texts
 * for the binary values 0 and 1. GetQU reads this table, so its keys must cover every code in the
 * quantity-unit table.
 */
using System.Collections.Generic;
using WebSensorParser.Verifiers;

namespace WebSensorParserNetStd.Converters
{
    public partial class WebSensorXmlConverter
    {
        public const string QCODE_Temp = "Temp";
        public const string QCODE_RelHum = "RelHum";
        public const string QCODE_AbsHum = "AbsHum";
        public const string QCODE_SpecHum = "SpecHum";
        public const string QCODE_MixPro = "MixPro";
        public const string QCODE_SpecEnt = "SpecEnt";
        public const string QCODE_DewPoint = "DewPoint";
        public const string QCODE_Press = "Press";
        public const string QCODE_RelayOut = "RelayOut";
        public const string QCODE_BinIn = "BinIn";
        public const string QCODE_CO2 = "CO2";
        public const string QCODE_CO2Level = "CO2Level";
        public const string QCODE_Humidex = "Humidex";

        /// <summary>
        /// The P8x codes reuse the Temp and RelHum display names under separate keys, so each pair
        /// can be looked up on its own.
        /// </summary>
        public const string QCODE_P8xTemp = "P8xTemp";
        public const string QCODE_P8xRelHum = "P8xRelHum";



        /// <summary>
        /// Describes one quantity. BinDesc0 and BinDesc1 hold the texts for the values 0 and 1.
        /// </summary>
        public class Q
        {
            public string Name { get; set; }

            public string BinDesc0 { get; set; }

            public string BinDesc1 { get; set; }
        }

        /// <summary>
        /// Private, so it is reached only through GetQU. Non-binary quantities carry the plain
        /// texts 0 and 1. RelayOut and BinIn map the same values in opposite ways: 0 is Open for
        /// RelayOut but Closed for BinIn. CO2Level uses Inactive and Active.
        /// </summary>
        private static readonly Dictionary<string, Q> QuantitiesByCodes = new Dictionary<string, Q>
        {
            { QCODE_Temp, new Q { Name = "Temperature", BinDesc0="0", BinDesc1 = "1" } },
            { QCODE_RelHum, new Q { Name = "Relative humidity", BinDesc0="0", BinDesc1 = "1" } },
            { QCODE_AbsHum, new Q { Name = "Absolute humidity", BinDesc0="0", BinDesc1 = "1" } },
            { QCODE_SpecHum, new Q { Name = "Specific humidity" , BinDesc0="0", BinDesc1 = "1"} },
            { QCODE_MixPro, new Q { Name = "Mixing proportion", BinDesc0="0", BinDesc1 = "1" } },
            { QCODE_SpecEnt, new Q { Name = "Specific enthalpy", BinDesc0="0", BinDesc1 = "1" } },
            { QCODE_DewPoint, new Q { Name = "Dew point" , BinDesc0="0", BinDesc1 = "1"} },
            { QCODE_Press, new Q { Name = "Pressure", BinDesc0="0", BinDesc1 = "1" } },
            { QCODE_RelayOut, new Q { Name = "Relay output", BinDesc0 = "Open", BinDesc1 = "Closed" } },
            { QCODE_BinIn, new Q { Name = "Binary intput", BinDesc0 = "Closed", BinDesc1 = "Open" } },
            { QCODE_CO2, new Q { Name = "CO2" , BinDesc0="0", BinDesc1 = "1"} },
            { QCODE_CO2Level, new Q { Name = "CO2 Level", BinDesc0 = "Inactive", BinDesc1 = "Active"} },
            { QCODE_P8xTemp, new Q { Name = "Temperature", BinDesc0="0", BinDesc1 = "1" } },
            { QCODE_P8xRelHum, new Q { Name = "Relative humidity", BinDesc0="0", BinDesc1 = "1" } },
            { QCODE_Humidex, new Q { Name = "Humidex", BinDesc0 = "0", BinDesc1 = "1"} },
        };
    }
}
