/*
 * Helpers for sensors that report fixed quantities. They validate a value, a temperature unit, a
 * computed-value type and a pressure unit, and map each unit or type to a short code, with
 * NOT_AVAILABLE_ABBR marking "not available". VerifyTxHxUnitQuantCodes then demands a known code
 * for each quantity the device reports. The constructor sets Timer to 10, so a subclass that never
 * parses a timer still holds that value.
 */
namespace WebSensorParser.Verifiers
{
    public class SensVerifier : BaseVerifier
    {
        /// <summary>
        /// Accepted as an input value and also returned as the code for "not available".
        /// </summary>
        public const string NOT_AVAILABLE_ABBR = "n/a";

        public SensVerifier()
        {
            // Kept unless CheckTimer runs and replaces it with a parsed value in 1..65535.
            Timer = 10;
        }

        protected static double CheckValue(string value, string valDesc)
        {
            // The accepted format is the one StringToDouble enforces.
            return ParseHelper.StringToDouble(value, valDesc);
        }

        protected static string CheckTempU(string tempU)
        {
            // The regex admits only "C", "F" or "n/a", so an empty string fails.
            ParseHelper.CheckString(tempU, "tempU",
                inputLenMin: 0,
                inputLenMax: 17,
                regex: "^((C)|(F)|(n/a))$");

            if ((tempU == "C") || (tempU == "F"))
                return tempU;
            else
                return NOT_AVAILABLE_ABBR;
        }

        /// <summary>
        /// _compType is the generic code; _compTypeCDB equals it except for dew point, where the
        /// temperature unit is appended. For example, "Dew point" with tempU "F" gives "DewPoint"
        /// and "DewPointF".
        /// </summary>
        protected static void CheckCompType(
            string compType, string tempU,
            out string _compTypeCDB,
            out string _compType)
        {
            ParseHelper.CheckString(compType, "compType",
                inputLenMin: 0,
                inputLenMax: 17,
                regex: @"^((Absolute humidity)|(Specific humidity)|(Mixing proportion)|(Specific enthalpy)|(Dew point)|(n/a))$");

            switch (compType)
            {
                case @"Absolute humidity":
                    {
                        _compTypeCDB = @"AbsHum";
                        _compType = _compTypeCDB;
                        break;
                    }
                case @"Specific humidity":
                    {
                        _compTypeCDB = @"SpecHum";
                        _compType = _compTypeCDB;
                        break;
                    }
                case @"Mixing proportion":
                    {
                        _compTypeCDB = @"MixPro";
                        _compType = _compTypeCDB;
                        break;
                    }
                case @"Specific enthalpy":
                    {
                        _compTypeCDB = @"SpecEnt";
                        _compType = _compTypeCDB;
                        break;
                    }
                case @"Dew point":
                    {
                        _compType = @"DewPoint";
                        // tempU is compared as given, so any value other than "C" or "F",
                        // including "n/a", sets both outputs to "n/a".
                        switch (tempU)
                        {
                            case @"C":
                                {
                                    _compTypeCDB = @"DewPointC";
                                    break;
                                }
                            case @"F":
                                {
                                    _compTypeCDB = @"DewPointF";
                                    break;
                                }
                            default:
                                {
                                    _compTypeCDB = NOT_AVAILABLE_ABBR;
                                    _compType = _compTypeCDB;
                                    break;
                                }
                        }

                        break;
                    }
                // Reached only by "n/a", because the regex has already rejected every other
                // string.
                default:

                    {
                        _compTypeCDB = NOT_AVAILABLE_ABBR;
                        _compType = _compTypeCDB;
                        break;
                    }
            }
        }
        protected static string CheckPressureU(string pressureU)
        {
            ParseHelper.CheckString(pressureU, "pressureU",
                inputLenMin: 0,
                inputLenMax: 17,
                regex: @"^((hPa)|(PSI)|(inHg)|(mBar)|(oz/in\^2)|(mmHg)|(inH2O)|(kPa)|(n/a))$");

            // Each code equals its input except "oz/in^2", which becomes "ozin2"; the regex
            // escapes "^" so that it matches literally.
            switch (pressureU)
            {
                case "hPa":
                    return "hPa";
                case @"PSI":
                    return "PSI";
                case @"inHg":
                    return "inHg";
                case @"mBar":
                    return "mBar";
                case @"oz/in^2":
                    return "ozin2";
                case @"mmHg":
                    return "mmHg";
                case @"inH2O":
                    return "inH2O";
                case @"kPa":
                    return "kPa";
                default:
                    {
                        return NOT_AVAILABLE_ABBR;
                    }
            }
        }
        protected static void VerifyTxHxUnitQuantCodes(bool hasT, bool hasCV, bool hasP, string tempU, string compType, string pressureU)
        {
            // The arguments are expected to be the codes returned by the Check methods, since only
            // "n/a" counts as unknown. A temperature unit is required when the device reports
            // temperature or a computed value.
            if ((hasT | hasCV) && (tempU == NOT_AVAILABLE_ABBR))
                throw new ParseException("VerifyTxHxUnitQuantCodes: Unknown temperature unit");
            if (hasCV && ((compType == NOT_AVAILABLE_ABBR)))
                throw new ParseException("VerifyTxHxUnitQuantCodes: Unknown computed value quantity");
            if (hasP && (pressureU == NOT_AVAILABLE_ABBR))
                throw new ParseException("VerifyTxHxUnitQuantCodes: Unknown pressure unit");
        }
    }
}
