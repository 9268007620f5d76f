using System;
using System.Xml;

namespace WebSensorParser.Verifiers
{
    /// <summary>
    /// Parses InsertMSxSample: six S flags and four AI flags, each "0" or "1".
    /// </summary>
    public static class MSxParser
    {
        static public MSxVerifier Parse(XmlNode methodNode)
        {
            try
            {
                var msx = new MSxVerifier();

                msx.CheckAll(
                    ParserBase.GetChildNodeByName(methodNode, "PassKey").InnerText,
                    ParserBase.GetChildNodeByName(methodNode, "Device").InnerText,
                    ParserBase.GetChildNodeByName(methodNode, "Alarms").InnerText,
                    ParserBase.GetChildNodeByName(methodNode, "Timer").InnerText,
                    ParserBase.GetChildNodeByName(methodNode, "Ai1").InnerText,
                    ParserBase.GetChildNodeByName(methodNode, "Ai2").InnerText,
                    ParserBase.GetChildNodeByName(methodNode, "Vai1").InnerText,
                    ParserBase.GetChildNodeByName(methodNode, "Vai2").InnerText,
                    ParserBase.GetChildNodeByName(methodNode, "S1").InnerText,
                    ParserBase.GetChildNodeByName(methodNode, "S2").InnerText,
                    ParserBase.GetChildNodeByName(methodNode, "S3").InnerText,
                    ParserBase.GetChildNodeByName(methodNode, "S4").InnerText,
                    ParserBase.GetChildNodeByName(methodNode, "S5").InnerText,
                    ParserBase.GetChildNodeByName(methodNode, "S6").InnerText
            );

                // Only the device support check; the message carries no units to check.
                var devDiag = new MSxDiag(msx.Device);
                devDiag.CheckDeviceIsSupported();

                return msx;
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
