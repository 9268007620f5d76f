/*
 * Turns an XML method node into a checked HxxxxCO2Verifier. The text of named child elements goes
 * to the verifier's CheckAll or CheckAllV2. An HxxxxCO2Diag is then built from the verified device
 * code, the device must be of a supported kind, and the unit and quantity codes are checked
 * against it. Parse and ParseV2 differ only in taking one "alarms" element or the pair "alarms1"
 * and "alarms2". Every failure reaches the caller as a ParseException.
 */
using System;
using System.Xml;

namespace WebSensorParser.Verifiers
{
    public static class HxxxxCO2Parser
    {
        public static HxxxxCO2Verifier Parse(XmlNode methodNode)
        {
            try
            {
                var ver = new HxxxxCO2Verifier();
                // The arguments are positional, so this element order is what binds each element's
                // text to a verifier parameter; note that tempU comes before timer here.
                ver.CheckAll(
                        ParserBase.GetChildNodeByName(methodNode, "passKey").InnerText,
                        ParserBase.GetChildNodeByName(methodNode, "device").InnerText,
                        ParserBase.GetChildNodeByName(methodNode, "alarms").InnerText,
                        ParserBase.GetChildNodeByName(methodNode, "tempU").InnerText,
                        ParserBase.GetChildNodeByName(methodNode, "timer").InnerText,
                        ParserBase.GetChildNodeByName(methodNode, "compType").InnerText,
                        ParserBase.GetChildNodeByName(methodNode, "temp").InnerText,
                        ParserBase.GetChildNodeByName(methodNode, "relHum").InnerText,
                        ParserBase.GetChildNodeByName(methodNode, "compQuant").InnerText,
                        ParserBase.GetChildNodeByName(methodNode, "co2").InnerText,
                        ParserBase.GetChildNodeByName(methodNode, "re1").InnerText,
                        ParserBase.GetChildNodeByName(methodNode, "re2").InnerText,
                        ParserBase.GetChildNodeByName(methodNode, "lev1").InnerText,
                        ParserBase.GetChildNodeByName(methodNode, "lev2").InnerText,
                        ParserBase.GetChildNodeByName(methodNode, "lev3").InnerText
                    );

                // The diagnostic needs the verified device code, so it is built only after
                // CheckAll succeeds; a device of an unsupported kind throws before the unit and
                // quantity codes are compared.
                var diag = new HxxxxCO2Diag((ushort)ver.Device);
                diag.CheckDeviceIsSupported();
                ver.VerifyUnitQuantCodes(diag);
                return ver;
            }

            catch (ParseException)
            {
                // A ParseException passes through unchanged, so its message is not wrapped a
                // second time.
                throw;
            }

            catch (Exception e)
            {
                // Any other failure becomes a ParseException that keeps the original as its inner
                // exception, so callers need to catch only one type.
                throw new ParseException("Failed to parse: " + e.Message, e);
            }
        }

        public static HxxxxCO2Verifier ParseV2(XmlNode methodNode)
        {
            try
            {
                var ver = new HxxxxCO2Verifier();
                // Same sequence as Parse, except the alarms come as the two lists alarms1 and
                // alarms2.
                ver.CheckAllV2(
                        ParserBase.GetChildNodeByName(methodNode, "passKey").InnerText,
                        ParserBase.GetChildNodeByName(methodNode, "device").InnerText,
                        ParserBase.GetChildNodeByName(methodNode, "alarms1").InnerText,
                        ParserBase.GetChildNodeByName(methodNode, "alarms2").InnerText,
                        ParserBase.GetChildNodeByName(methodNode, "tempU").InnerText,
                        ParserBase.GetChildNodeByName(methodNode, "timer").InnerText,
                        ParserBase.GetChildNodeByName(methodNode, "compType").InnerText,
                        ParserBase.GetChildNodeByName(methodNode, "temp").InnerText,
                        ParserBase.GetChildNodeByName(methodNode, "relHum").InnerText,
                        ParserBase.GetChildNodeByName(methodNode, "compQuant").InnerText,
                        ParserBase.GetChildNodeByName(methodNode, "co2").InnerText,
                        ParserBase.GetChildNodeByName(methodNode, "re1").InnerText,
                        ParserBase.GetChildNodeByName(methodNode, "re2").InnerText,
                        ParserBase.GetChildNodeByName(methodNode, "lev1").InnerText,
                        ParserBase.GetChildNodeByName(methodNode, "lev2").InnerText,
                        ParserBase.GetChildNodeByName(methodNode, "lev3").InnerText
                );

                var diag = new HxxxxCO2Diag((ushort)ver.Device);
                diag.CheckDeviceIsSupported();
                ver.VerifyUnitQuantCodes(diag);
                return ver;
            }

            catch (ParseException)
            {
                throw;
            }

            catch (Exception e)
            {
                throw new ParseException("Failed to parse: " + e.Message, e);
            }
        }
    }
}
