/*
 * Static helpers that validate raw strings and convert them to int, double, DateTime or bool. They
 * throw ParseException on any length, format, range or conversion failure. Every string converter
 * runs CheckString first, so length and regex limits apply before any parse is tried. The byte
 * helpers decode four bytes to a float and report error readings as an error byte, either folded
 * into a large negative number or returned separately.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;


namespace WebSensorParser.Verifiers
{
    public static class ParseHelper
    {
        /// <summary>
        /// MsxBytesToFloatErrorAsNegativeGiga reports an error reading as this base minus the error
        /// byte.
        /// </summary>
        public const int MS_VAL_ERR_BASE = -1000000000;

        public static int DelphiDHStringsByteToFloat(byte[] flbyt, out float value)
        {
            // When the low seven bits of byte 3 are all set and the top bit of byte 2 is set, no
            // float is decoded: value becomes -1e10 and the returned code is 0xFF * 256 + 0xFF =
            // 65535. Otherwise the first four bytes are read with BitConverter in machine byte
            // order and 0 is returned.
            if ((flbyt[3] & 0x7F) == 0x7F && (flbyt[2] & 0x80) == 0x80)
            {
                var flbop = new byte[] { 0xFF, 0xFF, 0x7F, flbyt[3] };
                value = -1e+10f;
                return flbop[1] * 256 + flbop[0];
            }
            else
            {
                value = BitConverter.ToSingle(flbyt, 0);
                return 0;
            }
        }

        public static float MsxBytesToFloatErrorAsNegativeGiga(byte[] valByteArr)
        {
            float result;
            var err = DelphiDHStringsByteToFloat(valByteArr, out var value);
            // A decoded value is kept only when its magnitude is below 1e9. Otherwise byte 0 is
            // the error byte, forced to 0xFF for an out-of-range value or when it is 0, and the
            // caller's array is modified in place. For example, byte 0 = 5 gives MS_VAL_ERR_BASE -
            // 5.
            if (err == 0 &&
                (valByteArr[3] != 0x7f || valByteArr[2] != 0x80) &&
                (valByteArr[3] != 0xff || valByteArr[2] != 0x80) &&
                Math.Abs(value) < 1e+9f)
                result = value;
            else
            {
                if (err == 0)
                    if (Math.Abs(value) >= 1e+9f) valByteArr[0] = 0xff;
                if (valByteArr[0] == 0) valByteArr[0] = 0xff;
                result = MS_VAL_ERR_BASE - valByteArr[0];
            }

            return result;
        }

        /// <summary>
        /// Same classification as MsxBytesToFloatErrorAsNegativeGiga, but the value and the error
        /// byte come back separately. On failure value stays NaN. Byte 0 of the array may be
        /// rewritten.
        /// </summary>
        public static bool MsxBytesToFloat(byte[] valByteArr, out float value, out byte errorVal)
        {
            value = float.NaN;
            errorVal = 0;
            var err = DelphiDHStringsByteToFloat(valByteArr, out var val);
            if (err == 0 &&
                (valByteArr[3] != 0x7f || valByteArr[2] != 0x80) &&
                (valByteArr[3] != 0xff || valByteArr[2] != 0x80) &&
                Math.Abs(val) < 1e+9f)
            {
                value = val;
                return true;
            }
            else
            {
                if (err == 0)
                    if (Math.Abs(val) >= 1e+9f) valByteArr[0] = 0xff;
                if (valByteArr[0] == 0) valByteArr[0] = 0xff;
                // errorVal is never 0 here, because a zero in byte 0 has already been replaced by
                // 0xFF.
                errorVal = valByteArr[0];
                return false;
            }
        }

        // ================================================================================
        public static void CheckString(string input, string name, int? inputLenMin = null, int? inputLenMax = null,
            string regex = null)
        {
            // A null name is a mistake in the calling code, so it gets ArgumentNullException
            // rather than ParseException.
            if (name == null)
                throw new ArgumentNullException("ParseHelper.CheckString Argument name is null.");

            if (input == null)
                throw new ParseException($"'{name}' is null");

            // Both length bounds are inclusive, and each one applies only when it is given.
            if ((inputLenMin.HasValue && input.Length < inputLenMin.Value) || (inputLenMax.HasValue && input.Length > inputLenMax.Value))
                throw new ParseException($"Incorrect length of '{name}', length: {input.Length}, min: {(inputLenMin.HasValue ? inputLenMin.Value.ToString() : "-")}, min: {(inputLenMax.HasValue ? inputLenMax.Value.ToString() : "-")}");

            if (regex != null && !Regex.IsMatch(input, regex))
                throw new ParseException($"Incorrect format of '{name}'");
        }

        public static string String(string input, string name, int? inputLenMin = null, int? inputLenMax = null, string regex = null)
        {
            CheckString(input, name, inputLenMin, inputLenMax, regex);
            return input;
        }

        public static int StringToInt(string input, string name
            , int? inputLenMin = null, int? inputLenMax = null, string regex = null
            , int? outputMin = null, int? outputMax = null, IEnumerable<int> forbiddenOutputValues = null
            , int? integralDigits = null
        )
        {
            // Length and format are checked before parsing, because int.TryParse would accept
            // surrounding whitespace that a digits-only regex rejects.
            CheckString(input, name, inputLenMin, inputLenMax, regex);
            // At most integralDigits digits after an optional sign, and nothing else.
            if (integralDigits.HasValue)
                CheckString(input, name, regex: $"^[+-]?[0-9]{{1,{integralDigits.Value}}}$");

            // TryParse also fails on overflow: "99999999999" ends here as a ParseException.
            if (!int.TryParse(input, out int tmpOutput))
                throw new ParseException($"Failed to parse '{name}' to int");

            // The bounds are inclusive, and forbidden values are tested only after the range check
            // passes.
            if ((outputMin.HasValue && tmpOutput < outputMin.Value) || (outputMax.HasValue && tmpOutput > outputMax.Value))
                throw new ParseException($"Parsed '{name}' is out of range, value: {tmpOutput}, min: {(outputMin.HasValue ? outputMin.Value.ToString() : "-")}, min: {(outputMax.HasValue ? outputMax.Value.ToString() : "-")}");

            if (forbiddenOutputValues != null && forbiddenOutputValues.Any(x => x == tmpOutput))
                throw new ParseException($"Parsed '{name}' can not have this value, value: {tmpOutput}, forbidden values: {string.Join(",", forbiddenOutputValues)}");

            return tmpOutput;
        }

        public static double StringToDouble(string input, string name)
        {
            // Up to ten digits with an optional sign and up to ten decimals, so the maximum length
            // is 22 = 1 + 10 + 1 + 10. The pattern also matches "" and "+", which then fail in
            // TryParse.
            CheckString(input, name, 0, 22, @"^([+-]?[0-9]{0,10})(\.[0-9]{1,10}|())$");

            // InvariantCulture makes "." the decimal separator whatever the machine's locale, so
            // "3.25" gives 3.25.
            if (!double.TryParse(input, NumberStyles.Float, CultureInfo.InvariantCulture, out double output))
                throw new ParseException($"Converting {name} ({input}) to double failed");

            return output;
        }

        public static DateTime StringToDt(string input, string name, string format)
        {
            // The input length must equal the format's length, so the format "yyyyMMdd" needs
            // exactly eight characters; format itself must not be null.
            CheckString(input, name
                , inputLenMin: format.Length
                , inputLenMax: format.Length
                );

            try
            {
                return DateTime.ParseExact(input, format, CultureInfo.InvariantCulture);
            }
            catch (Exception e)
            {
                throw new ParseException($"Failed to convert '{name}' value ({input}) to datetime. Message: {e.Message}", e);
            }
        }

        public static bool String01ToBool(string input, string name)
        {
            // Any single character is accepted, and only "1" gives true, so "x" yields false.
            CheckString(input, name, inputLenMin: 1, inputLenMax: 1);
            return input == "1";
        }

        public static bool String01ToBoolStrict(string input, string name)
        {
            // Unlike String01ToBool, any character other than "0" or "1" throws.
            CheckString(input, name, inputLenMin: 1, inputLenMax: 1, regex: @"^((0)|(1))$");
            return input == "1";
        }
    }
}
