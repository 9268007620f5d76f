/*
 * Third-party variant of the dynamic-channel verifier: up to 32 channels, binary channels allowed,
 * analog values given as a 16-character string decoded to a double, and serial numbers limited to
 * a fixed range.
 */
using System;

using Melvitia.Utils.ConvertUtils;

namespace WebSensorParser.Verifiers
{
    public class _3rdPtyDevVerifier : DynSensVerifierBase
    {
        public override int LastChNum => 32;

        protected override bool AcceptsBinary => true;

        protected override double CheckValue(string floatVal, string textVal, int chNum)
        {
            try
            {
                // The 16-character string goes to Hexa.StringToByteArray, and the first eight
                // bytes of the result are read as a double in machine byte order.
                ParseHelper.CheckString(floatVal, $"channel[{chNum}].floatVal", inputLenMin: 16, inputLenMax: 16);
                var byteArr = new byte[] { };
                try
                {
                    byteArr = Hexa.StringToByteArray(floatVal, true);
                }
                catch
                {
                    throw new Exception("Bad format");
                }
                var memVal = BitConverter.ToDouble(byteArr, 0);
                // NaN and the infinities are replaced by fixed negative values: NaN gives
                // -1.000000001e9, +infinity -1.000000002e9 and -infinity -1.000000003e9.
                if (double.IsNaN(memVal))
                    return -1.000000001e+09;
                if (double.IsPositiveInfinity(memVal))
                    return -1.000000002e+09;
                if (double.IsNegativeInfinity(memVal))
                    return -1.000000003e+09;
                return memVal;
            }
            catch (Exception e)
            {
                // Every failure, "Bad format" included, becomes a ParseException that names the
                // channel.
                throw new ParseException($"Failed to parse channel[{chNum}].FloatVal: {floatVal} : {e.Message}", e);
            }
        }

        protected override void CheckSNRange()
        {
            // The range is inclusive, and PassKey is already parsed when CheckAll calls this.
            if (this.PassKey < 50000000 ||  this.PassKey > 50999999)
                throw new ParseException($"3rd party device serial number ({this.PassKey}) must be in this range: 50000000 <= SerialNumber <= 50999999");
        }
    }
}
