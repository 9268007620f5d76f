using System;
using System.Xml;

namespace WebSensorParser.Verifiers
{
    /// <summary>
    /// Parses InsertHx5xxSample and its V2 variant. Element names start with a capital letter.
    /// </summary>
    public static class HxxxxParser
    {
        /// <summary>
        /// The argument order must match HxxxxVerifier.CheckAll, including PressureU before Temp.
        /// </summary>
        private static void ParseHxxxxBody(XmlNode methodNode, HxxxxVerifier hxxxx)
        {
            hxxxx.CheckAll(
                ParserBase.GetChildNodeByName(methodNode, "PassKey").InnerText,
                ParserBase.GetChildNodeByName(methodNode, "Device").InnerText,
                ParserBase.GetChildNodeByName(methodNode, "Alarms").InnerText,
                ParserBase.GetChildNodeByName(methodNode, "TempU").InnerText,
                ParserBase.GetChildNodeByName(methodNode, "Timer").InnerText,
                ParserBase.GetChildNodeByName(methodNode, "CompType").InnerText,
                ParserBase.GetChildNodeByName(methodNode, "PressureU").InnerText,
                ParserBase.GetChildNodeByName(methodNode, "Temp").InnerText,
                ParserBase.GetChildNodeByName(methodNode, "RelHum").InnerText,
                ParserBase.GetChildNodeByName(methodNode, "Pressure").InnerText
            );
        }

        private static void ParseHxxxxBodyV2(XmlNode methodNode, HxxxxVerifier hxxxx)
        {
            hxxxx.CheckAllV2(
                ParserBase.GetChildNodeByName(methodNode, "PassKey").InnerText,
                ParserBase.GetChildNodeByName(methodNode, "Device").InnerText,
                ParserBase.GetChildNodeByName(methodNode, "Alarms1").InnerText,
                ParserBase.GetChildNodeByName(methodNode, "Alarms2").InnerText,
                ParserBase.GetChildNodeByName(methodNode, "TempU").InnerText,
                ParserBase.GetChildNodeByName(methodNode, "Timer").InnerText,
                ParserBase.GetChildNodeByName(methodNode, "CompType").InnerText,
                ParserBase.GetChildNodeByName(methodNode, "PressureU").InnerText,
                ParserBase.GetChildNodeByName(methodNode, "Temp").InnerText,
                ParserBase.GetChildNodeByName(methodNode, "RelHum").InnerText,
                ParserBase.GetChildNodeByName(methodNode, "Pressure").InnerText
            );
        }


        public static HxxxxVerifier Parse(XmlNode methodNode)
        {
            try
            {
                var hxxxx = new HxxxxVerifier();

                ParseHxxxxBody(methodNode, hxxxx);

                // Device is passed without a cast here, unlike in the Tx parsers.
                var devDiag = new HxxxxDiag(hxxxx.Device);
                devDiag.CheckDeviceIsSupported();
                // Runs after the device check, so the unit codes are only checked for a supported
                // device.
                hxxxx.VerifyUnitQuantCodes(devDiag);

                return hxxxx;
            }
            catch (ParseException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw new ParseException("Failed to parse: " + ex.Message, ex);
            }
        }

        /// <summary>
        /// Same as Parse, but reads Alarms1 and Alarms2.
        /// </summary>
        public static HxxxxVerifier ParseV2(XmlNode methodNode)
        {
            try
            {
                var hxxxx = new HxxxxVerifier();

                ParseHxxxxBodyV2(methodNode, hxxxx);

                var devDiag = new HxxxxDiag(hxxxx.Device);
                devDiag.CheckDeviceIsSupported();
                hxxxx.VerifyUnitQuantCodes(devDiag);

                return hxxxx;
            }
            catch (ParseException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw new ParseException("Failed to parse: " + ex.Message, ex);
            }
        }
    }
}
