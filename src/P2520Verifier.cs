/*
 * Adapts the shared dynamic-channel checks to a two-channel device that takes no binary channels.
 * Each channel value is decoded from eight hex characters.
 */
using System;
using Melvitia.Utils.ConvertUtils;


namespace WebSensorParser.Verifiers
{
    public class P2520Verifier : DynSensVerifierBase
    {
        public override int LastChNum { get { return 2; } }
        protected override bool AcceptsBinary { get { return false; } }

        /// <summary>
        /// textVal is not read. floatVal must be eight characters that convert to four bytes, which
        /// MsxBytesToFloatErrorAsNegativeGiga decodes; any failure becomes a ParseException naming
        /// the channel and the raw text.
        /// </summary>
        protected override double CheckValue(string floatVal, string textVal, int chNum)
        {
            try
            {
                ParseHelper.CheckString(floatVal, $"channel[{chNum}].floatVal", 8, 8);

                byte [] _bytes = new byte[0];
                try
                {
                    _bytes = Hexa.StringToByteArray(floatVal, true);
                }
                catch
                {
                    throw new Exception("Bad format");
                }

                return ParseHelper.MsxBytesToFloatErrorAsNegativeGiga(_bytes);
            }
            catch (Exception ex)
            {
                throw new ParseException($"Failed to parse channel[{chNum}].FloatVal: {floatVal} : {ex.Message}", ex);
            }
        }
    }

}
