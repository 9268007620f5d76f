/*
 * Builds a ModemSensVerifier from the InsertModemTxHxSample method element in two passes. First it
 * reads the text of sixteen named child elements and hands all of them to CheckAll. Then it
 * resolves the device code to decide which transmitter the values must fit. A device with relays
 * gets an HxxxxDiag and any other device gets a TxxxxDiag. The diag must accept the device before
 * its relay, input and quantity flags drive VerifyParsAccordingToSensType. Every failure inside
 * the method leaves it as a ParseException.
 */
using System;
using System.Xml;

namespace WebSensorParser.Verifiers
{
    /// <summary>
    /// Turns the method element of an InsertModemTxHxSample call into a checked ModemSensVerifier.
    /// </summary>
    public static class ModemSensParser
    {
        public static ModemSensVerifier Parse(XmlNode methodNode)
        {
            try
            {
                var v = new ModemSensVerifier();
                v.CheckAll(
                    ParserBase.GetChildNodeByName(methodNode, "sn").InnerText,
                    ParserBase.GetChildNodeByName(methodNode, "device").InnerText,
                    ParserBase.GetChildNodeByName(methodNode, "address").InnerText,
                    ParserBase.GetChildNodeByName(methodNode, "temp").InnerText,
                    ParserBase.GetChildNodeByName(methodNode, "relHum").InnerText,
                    ParserBase.GetChildNodeByName(methodNode, "compQuant").InnerText,
                    ParserBase.GetChildNodeByName(methodNode, "pressure").InnerText,
                    ParserBase.GetChildNodeByName(methodNode, "re1").InnerText,
                    ParserBase.GetChildNodeByName(methodNode, "re2").InnerText,
                    ParserBase.GetChildNodeByName(methodNode, "in1").InnerText,
                    ParserBase.GetChildNodeByName(methodNode, "in2").InnerText,
                    ParserBase.GetChildNodeByName(methodNode, "in3").InnerText,
                    ParserBase.GetChildNodeByName(methodNode, "compType").InnerText,
                    ParserBase.GetChildNodeByName(methodNode, "tempU").InnerText,
                    ParserBase.GetChildNodeByName(methodNode, "pressureU").InnerText,
                    ParserBase.GetChildNodeByName(methodNode, "timer").InnerText
                );

                // A transmitter with relays is an Hxxxx, any other a Txxxx.
                var device = (ushort)v.Device;
                // The choice rests only on HasRelays from the device table. 4011, 4012 and 4013
                // give an HxxxxDiag, while every other code, listed or not (such as 4001 or 1234),
                // gives a TxxxxDiag.
                TxHxDiag diag;
                if (new SensTypeResolver { Code2 = device }.HasRelays)
                    diag = new HxxxxDiag(device);
                else
                    diag = new TxxxxDiag(device);
                // Refuses a code that the chosen diag does not cover, so a code such as 1234 or
                // 8510 stops here with a ParseException.
                diag.CheckDeviceIsSupported();

                var hxxxxDiag = diag as HxxxxDiag;
                // Relay checks apply only to an Hxxxx, and input checks only to an Hxxxx that
                // reports binary inputs, which holds for 4011 but not for 4012.
                v.VerifyParsAccordingToSensType(hxxxxDiag != null, hxxxxDiag != null && hxxxxDiag.HasBinInputs,
                    diag.HasQuantity(TxHxDiag.QuantityEnum.Temp),
                    diag.HasQuantity(TxHxDiag.QuantityEnum.CompQuant),
                    diag.HasQuantity(TxHxDiag.QuantityEnum.Pressure));
                return v;
            }
            catch (ParseException)
            {
                // Rethrown as it is, so a message from CheckAll or the diag reaches the caller
                // without the wrapper prefix.
                throw;
            }
            catch (Exception ex)
            {
                // Any other exception raised above becomes a ParseException that keeps the
                // original as its inner exception, so callers need to catch only one type.
                throw new ParseException("Failed to parse: " + ex.Message, ex);
            }
        }
    }
}
