/*
 * Defines the unit code strings and a public table that maps each code to a display name and a
 * decimal-place count. GetQU looks units up here using the codes listed for each quantity.
 */
using System.Collections.Generic;
using WebSensorParser.Verifiers;

namespace WebSensorParserNetStd.Converters
{
    public partial class WebSensorXmlConverter
    {
        /// <summary>
        /// Codes are case-sensitive dictionary keys, so C and F do not match c and f.
        /// </summary>
        public const string UCODE_C = "C";
        public const string UCODE_F = "F";
        public const string UCODE_percent = "percent";
        public const string UCODE_gm3 = "gm3";
        public const string UCODE_gkg = "gkg";
        public const string UCODE_kjkg = "kjkg";
        public const string UCODE_hPa = "hPa";
        public const string UCODE_PSI = "PSI";
        public const string UCODE_inHg = "inHg";
        public const string UCODE_mBar = "mBar";
        public const string UCODE_ozin2 = "ozin2";
        public const string UCODE_mmHg = "mmHg";
        public const string UCODE_inH2O = "inH2O";
        public const string UCODE_kPa = "kPa";
        public const string UCODE_state = "state";
        public const string UCODE_none = "none";
        public const string UCODE_ppm = "ppm";

        /// <summary>
        /// Name holds the unit's symbol text. DecimalPlaces is the count stored with it.
        /// </summary>
        public class U
        {
            public string Name { get; set; }

            public int DecimalPlaces { get; set; }
        }

        /// <summary>
        /// Every code listed in the quantity-unit table needs an entry here, or GetQU throws
        /// KeyNotFoundException. Decimal places are 3 for PSI, 2 for inHg and kPa, 0 for state,
        /// none and ppm, and 1 for all the others.
        /// </summary>
        public static readonly Dictionary<string, U> UnitsByCodes = new Dictionary<string, U>
        {
            { UCODE_C, new U { Name = "°C", DecimalPlaces = 1 } },
            { UCODE_F, new U { Name = "°F", DecimalPlaces = 1 } },
            { UCODE_percent, new U { Name = "%", DecimalPlaces = 1 } },
            { UCODE_gm3, new U { Name = "g/m^3", DecimalPlaces = 1 } },
            { UCODE_gkg, new U { Name = "g/kg", DecimalPlaces = 1 } },
            { UCODE_kjkg, new U { Name = "kJ/kg", DecimalPlaces = 1 } },
            { UCODE_hPa, new U { Name = "hPa", DecimalPlaces = 1 } },
            { UCODE_PSI, new U { Name = "PSI", DecimalPlaces = 3 } },
            { UCODE_inHg, new U { Name = "inHg", DecimalPlaces = 2 } },
            { UCODE_mBar, new U { Name = "mBar", DecimalPlaces = 1 } },
            { UCODE_ozin2, new U { Name = "oz/in^2", DecimalPlaces = 1 } },
            { UCODE_mmHg, new U { Name = "mmHg", DecimalPlaces = 1 } },
            { UCODE_inH2O, new U { Name = "inH2O", DecimalPlaces = 1 } },
            { UCODE_kPa, new U { Name = "kPa", DecimalPlaces = 2 } },
            { UCODE_state, new U { Name = "state", DecimalPlaces = 0 } },
            { UCODE_none, new U { Name = "", DecimalPlaces = 0 } },
            { UCODE_ppm, new U { Name = "ppm", DecimalPlaces = 0 } },
        };
    }
}
