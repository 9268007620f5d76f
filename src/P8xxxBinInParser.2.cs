using System;
using System.Xml;

namespace WebSensorParser.Verifiers
{
    /// <summary>
    /// Parses the binary input message. It has no Timer element.
    /// </summary>
    public static class P8xxxBinInParser
    {
        static public P8xxxBinInVerifier Parse(XmlNode methodNode)
        {
            try
            {
                var binIn = new P8xxxBinInVerifier();

                // The argument order puts the alarms field last, matching
                // P8xxxBinInVerifier.CheckAll.
                binIn.CheckAll(
                    ParserBase.GetChildNodeByName(methodNode, "PassKey").InnerText,
                    ParserBase.GetChildNodeByName(methodNode, "Device").InnerText,
                    ParserBase.GetChildNodeByName(methodNode, "BinIn1").InnerText,
                    ParserBase.GetChildNodeByName(methodNode, "BinIn2").InnerText,
                    ParserBase.GetChildNodeByName(methodNode, "Alarms").InnerText
                );


                var devDiag = new P8xxxBinInDiag(binIn.Device);
                devDiag.CheckDeviceIsSupported();

                return binIn;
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
