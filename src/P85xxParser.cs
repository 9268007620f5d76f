/*
 * Builds a P85xxVerifier from an XML method node. CheckAll reads the serial, device, timer,
 * alarms, unit and four temperatures. A P85xxDiag created from the parsed device code must then
 * report support before SetDiag attaches it. A ParseException passes through, and other exceptions
 * are wrapped in one.
 */
using System;
using System.Xml;

namespace WebSensorParser.Verifiers
{
    public static class P85xxParser
    {
        public static P85xxVerifier Parse(XmlNode methodNode)
        {
            try
            {
                P85xxVerifier v = new P85xxVerifier();
                v.CheckAll
                   (
                       ParserBase.GetChildNodeByName(methodNode, "passKey").InnerText,
                       ParserBase.GetChildNodeByName(methodNode, "device").InnerText,
                       ParserBase.GetChildNodeByName(methodNode, "timer").InnerText,
                       ParserBase.GetChildNodeByName(methodNode, "alarms").InnerText,
                       ParserBase.GetChildNodeByName(methodNode, "tempU").InnerText,
                       ParserBase.GetChildNodeByName(methodNode, "temp1").InnerText,
                       ParserBase.GetChildNodeByName(methodNode, "temp2").InnerText,
                       ParserBase.GetChildNodeByName(methodNode, "temp3").InnerText,
                       ParserBase.GetChildNodeByName(methodNode, "temp4").InnerText
                   );
                P85xxDiag diag = new P85xxDiag((UInt16)v.Device);
                diag.CheckDeviceIsSupported();
                // Attached only after CheckDeviceIsSupported has returned without throwing, so
                // every verifier returned from here carries that diagnostic object.
                v.SetDiag(diag);
                return v;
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
