using System;
using System.Xml;

namespace WebSensorParser.Verifiers
{
    /// <summary>
    /// Parses InsertP8xxxSample, whose element names are lower camel case.
    /// </summary>
    public static class P8xxxParser
    {
        private static void ParseP8xxxBody(XmlNode methodNode, P8xxxVerifier p8xxx)
        {
            // The argument order must match P8xxxVerifier.CheckAll: compType and compQuant come
            // before temp.
            p8xxx.CheckAll(
                ParserBase.GetChildNodeByName(methodNode, "passKey").InnerText,
                ParserBase.GetChildNodeByName(methodNode, "device").InnerText,
                ParserBase.GetChildNodeByName(methodNode, "alarms").InnerText,
                ParserBase.GetChildNodeByName(methodNode, "timer").InnerText,
                ParserBase.GetChildNodeByName(methodNode, "compType").InnerText,
                ParserBase.GetChildNodeByName(methodNode, "compQuant").InnerText,
                ParserBase.GetChildNodeByName(methodNode, "temp").InnerText,
                ParserBase.GetChildNodeByName(methodNode, "relHum").InnerText
            );

        }

        static public P8xxxVerifier Parse(XmlNode methodNode)
        {
            try
            {
                var p8xxx = new P8xxxVerifier();

                ParseP8xxxBody(methodNode, p8xxx);

                var devDiag = new P8xxxDiag(p8xxx.Device);
                devDiag.CheckDeviceIsSupported();

                return p8xxx;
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
