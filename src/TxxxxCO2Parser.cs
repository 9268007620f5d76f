/*
 * Builds a TxxxxCO2Verifier from a SOAP method element. The text of each named child element is
 * read and passed to CheckAll or CheckAllV2. The parsed device code then drives a TxxxxCO2Diag
 * support check and unit verification, and any failure surfaces as a ParseException. Parse reads
 * one alarms element, while ParseV2 reads alarms1 and alarms2 and is otherwise identical.
 */
using System;
using System.Xml;

namespace WebSensorParser.Verifiers
{
    public static class TxxxxCO2Parser
    {
        public static TxxxxCO2Verifier Parse(XmlNode methodNode)
        {
            try
            {
                var txhxCO2 = new TxxxxCO2Verifier();

                // All thirteen element lookups run before CheckAll starts. Their order must match
                // CheckAll's parameter order, not the order of the elements in the message.
                txhxCO2.CheckAll(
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
                    ParserBase.GetChildNodeByName(methodNode, "lev1").InnerText,
                    ParserBase.GetChildNodeByName(methodNode, "lev2").InnerText,
                    ParserBase.GetChildNodeByName(methodNode, "lev3").InnerText
                );

                // This must run after CheckAll, because the diagnostic is built from the parsed
                // Device value, which is narrowed to ushort by an explicit cast.
                var devDiag = new TxxxxCO2Diag((ushort)txhxCO2.Device);
                devDiag.CheckDeviceIsSupported();
                // Unit verification comes last because it needs the diagnostic as well as the
                // TempU and CompTypeCDB values that CheckAll set.
                txhxCO2.VerifyUnitQuantCodes(devDiag);

                return txhxCO2;
            }
            catch (ParseException)
            {
                // A ParseException is rethrown unchanged so it is not wrapped twice. This clause
                // must precede the general one, which would otherwise catch it.
                throw;
            }
            catch (Exception ex)
            {
                // Any other exception from element lookup, value checking or the diagnostic is
                // wrapped, with its message prefixed and the original kept as the inner exception.
                throw new ParseException("Failed to parse: " + ex.Message, ex);
            }
        }


        public static TxxxxCO2Verifier ParseV2(XmlNode methodNode)
        {
            try
            {
                var txhxCO2 = new TxxxxCO2Verifier();

                // Same flow as Parse, except that alarms1 and alarms2 replace alarms, giving
                // fourteen lookups in CheckAllV2's parameter order.
                txhxCO2.CheckAllV2(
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
                    ParserBase.GetChildNodeByName(methodNode, "lev1").InnerText,
                    ParserBase.GetChildNodeByName(methodNode, "lev2").InnerText,
                    ParserBase.GetChildNodeByName(methodNode, "lev3").InnerText
                );

                var devDiag = new TxxxxCO2Diag((ushort)txhxCO2.Device);
                devDiag.CheckDeviceIsSupported();
                txhxCO2.VerifyUnitQuantCodes(devDiag);

                return txhxCO2;
            }
            catch (ParseException)
            {
                throw;
            }
            catch (Exception ex)
            {
                // Same wrapping rule as Parse: only exceptions that are not ParseException are
                // converted.
                throw new ParseException("Failed to parse: " + ex.Message, ex);
            }
        }
    }
}
