/*
 * Links each quantity code to the unit codes it allows, and resolves a code pair into a QUInfo
 * holding the matching Q and U entries from the quantity and unit tables. GetQU with a unit
 * accepts any listed unit and ignores the unit for single-unit quantities. GetQU without a unit
 * works only for single-unit quantities.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using WebSensorParser.Verifiers;

namespace WebSensorParserNetStd.Converters
{
    public partial class WebSensorXmlConverter
    {
        /// <summary>
        /// Pairs a quantity description with the unit chosen for it, both taken from the shared
        /// tables.
        /// </summary>
        public class QUInfo
        {
            public Q Quantity { get; set; }

            public U Unit { get; set; }
        }



        /// <summary>
        /// qCode repeats the dictionary key. uCodes lists the allowed unit codes, and its first
        /// entry is used when it holds only one.
        /// </summary>
        private class QuantUnitsCode
        {
            public string qCode;

            public string[] uCodes;

            public QuantUnitsCode(string qCode, string[] uCodes)
            {
                this.qCode = qCode;
                this.uCodes = uCodes;
            }
        }

        private static readonly Dictionary<string, QuantUnitsCode> QUs = new Dictionary<string, QuantUnitsCode>
        {
            { QCODE_Temp, new QuantUnitsCode("Temp", new[] { UCODE_C, UCODE_F}) },
            { QCODE_RelHum, new QuantUnitsCode("RelHum", new[] { UCODE_percent }) },
            { QCODE_AbsHum, new QuantUnitsCode("AbsHum", new[] { UCODE_gm3 }) },
            { QCODE_SpecHum, new QuantUnitsCode("SpecHum", new[] { UCODE_gkg }) },
            { QCODE_MixPro, new QuantUnitsCode("MixPro", new[] { UCODE_gkg }) },
            { QCODE_SpecEnt, new QuantUnitsCode("SpecEnt", new[] { UCODE_kjkg }) },
            { QCODE_DewPoint, new QuantUnitsCode("DewPoint", new[] {UCODE_C, UCODE_F}) },
            { QCODE_Press, new QuantUnitsCode("Press", new[] { UCODE_hPa, UCODE_PSI, UCODE_inHg, UCODE_mBar, UCODE_ozin2, UCODE_mmHg, UCODE_inH2O, UCODE_kPa }) },
            { QCODE_RelayOut, new QuantUnitsCode("RelayOut", new[] { UCODE_state }) },
            { QCODE_BinIn, new QuantUnitsCode("BinIn", new[] { UCODE_state }) },
            { QCODE_CO2, new QuantUnitsCode("CO2", new[] { UCODE_ppm}) },
            { QCODE_CO2Level, new QuantUnitsCode("CO2Level", new[] { UCODE_state}) },
            { QCODE_P8xTemp, new QuantUnitsCode("P8xTemp", new [] { UCODE_C, UCODE_F}) },
            { QCODE_P8xRelHum, new QuantUnitsCode("P8xRelHum", new [] { UCODE_percent }) },
            { QCODE_Humidex, new QuantUnitsCode("Humidex", new [] { UCODE_C }) },
        };

        public static QUInfo GetQU(string qCode, string uCode)
        {

            // The indexer throws KeyNotFoundException for an unknown quantity code.
            var qu_for_qCode = QUs[qCode]; // e.g. two or multiple unit codes for P8xTemp, or only CO2

            // With only one allowed unit the passed uCode is ignored, so GetQU("CO2", "C") still
            // returns CO2 with ppm.
            if (qu_for_qCode.uCodes.Count() == 1)
                return new QUInfo
                {
                    Quantity = QuantitiesByCodes[qCode], // e.g. CO2
                    Unit = UnitsByCodes[qu_for_qCode.uCodes[0]], // e.g. ppm
                };

            // Contains uses default case-sensitive string equality. GetQU("Temp", "F") yields °F,
            // while "f" or "ppm" throws KeyNotFoundException.
            if (!QUs[qCode].uCodes.Contains(uCode))
                throw new KeyNotFoundException();

            return new QUInfo
            {
                Quantity = QuantitiesByCodes[qCode],
                Unit = UnitsByCodes[uCode],
            };
        }

        public static QUInfo GetQU(string qCode)
        {
            var qu_for_qCode = QUs[qCode]; // e.g. two or multiple unit codes for P8xTemp, or only CO2
            // Multi-unit quantities are refused: GetQU("Press") throws because Press lists eight
            // units.
            if (qu_for_qCode.uCodes.Count() != 1)
                throw new KeyNotFoundException();

            return new QUInfo
            {
                Quantity = QuantitiesByCodes[qCode],
                Unit = UnitsByCodes[qu_for_qCode.uCodes[0]],
            };
        }
        
    }
}
