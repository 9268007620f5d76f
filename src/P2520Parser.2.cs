using System;
using System.Xml;

namespace WebSensorParser.Verifiers
{
    /// <summary>
    /// Parses InsertP2520Sample. Note that Timer comes before Alarms here.
    /// </summary>
    public static class P2520Parser
    {
        static public P2520Verifier Parse(XmlNode methodNode)
        {
            try
            {
                var p2520 = new P2520Verifier();

                p2520.CheckAll(
                    ParserBase.GetChildNodeByName(methodNode, "PassKey").InnerText,
                    ParserBase.GetChildNodeByName(methodNode, "Device").InnerText,
                    ParserBase.GetChildNodeByName(methodNode, "Timer").InnerText,
                    ParserBase.GetChildNodeByName(methodNode, "Alarms").InnerText,
                    ParserBase.GetChildNodeByName(methodNode, "FeedingScan").InnerText,
                    ParserBase.GetChildNodeByName(methodNode, "TriggerFeeding").InnerText,
                    ParserBase.GetChildNodeByName(methodNode, "TransmFeeding").InnerText,
                    ParserBase.GetChildNodeByName(methodNode, "DoFullTestO2").InnerText,
                    ParserBase.GetChildNodeByName(methodNode, "FuelType").InnerText,
                    ParserBase.GetChildNodeByName(methodNode, "Sensitivity").InnerText,
                    ParserBase.GetChildNodeByName(methodNode, "Co").InnerText
                );

                // There is no unit check here, only the device support check.
                var devDiag = new P2520Diag(p2520.Device);
                devDiag.CheckDeviceIsSupported();

                return p2520;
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
