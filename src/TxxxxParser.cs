/*
 * Builds a TxxxxVerifier from a SOAP method element by reading eleven named children, including
 * pressure and its unit, into CheckAll. It then checks the device with a TxxxxDiag and verifies
 * the units. A ParseException passes through unchanged, and any other exception is wrapped in one.
 */
using System;
using System.Xml;

namespace WebSensorParser.Verifiers
{
    public static class TxxxxParser
    {
        public static TxxxxVerifier Parse(XmlNode methodNode)
        {
            try
            {
                var txxxx = new TxxxxVerifier();

                // pressureU is the seventh argument and pressure the last, matching CheckAll's
                // parameter order rather than element order.
                txxxx.CheckAll(
                    ParserBase.GetChildNodeByName(methodNode, "passKey").InnerText,
                    ParserBase.GetChildNodeByName(methodNode, "device").InnerText,
                    ParserBase.GetChildNodeByName(methodNode, "alarms").InnerText,
                    ParserBase.GetChildNodeByName(methodNode, "tempU").InnerText,
                    ParserBase.GetChildNodeByName(methodNode, "timer").InnerText,
                    ParserBase.GetChildNodeByName(methodNode, "compType").InnerText,
                    ParserBase.GetChildNodeByName(methodNode, "pressureU").InnerText,
                    ParserBase.GetChildNodeByName(methodNode, "temp").InnerText,
                    ParserBase.GetChildNodeByName(methodNode, "relHum").InnerText,
                    ParserBase.GetChildNodeByName(methodNode, "compQuant").InnerText,
                    ParserBase.GetChildNodeByName(methodNode, "pressure").InnerText
                );

                // This needs the Device value parsed by CheckAll. It must also run before
                // VerifyUnitQuantCodes, which checks the units against this diagnostic and stores
                // it.
                var devDiag = new TxxxxDiag((ushort)txxxx.Device);
                devDiag.CheckDeviceIsSupported();
                txxxx.VerifyUnitQuantCodes(devDiag);

                return txxxx;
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
