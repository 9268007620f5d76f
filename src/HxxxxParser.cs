/*
 * Builds an HxxxxVerifier from one XML method node in one of two layouts; the second splits the
 * alarm field into alarms1 and alarms2 and uses the V2 checks. Each child element is looked up by
 * name and its text is passed by position, so the argument order must match the verifier's
 * parameter list exactly. After the field checks, the parsed device code selects an HxxxxDiag,
 * which must report the device as supported before unit and quantity codes are checked against it.
 * Failures leave as ParseException.
 */
using System;
using System.Xml;

namespace WebSensorParser.Verifiers
{
    public static class HxxxxParser
    {
        public static HxxxxVerifier Parse(XmlNode methodNode)
        {
            try
            {
                HxxxxVerifier v = new HxxxxVerifier();
                // Arguments are evaluated left to right, so a missing child element raises an
                // exception while the arguments are built, before CheckAll runs. Element names
                // such as pressure or in1 map onto parameters only by their position.
                v.CheckAll
                (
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
                    ParserBase.GetChildNodeByName(methodNode, "pressure").InnerText,
                    ParserBase.GetChildNodeByName(methodNode, "re1").InnerText,
                    ParserBase.GetChildNodeByName(methodNode, "re2").InnerText,
                    ParserBase.GetChildNodeByName(methodNode, "in1").InnerText,
                    ParserBase.GetChildNodeByName(methodNode, "in2").InnerText,
                    ParserBase.GetChildNodeByName(methodNode, "in3").InnerText,
                    ParserBase.GetChildNodeByName(methodNode, "inAlarms").InnerText
                );
                // The diagnostic object needs the device code that CheckAll has just parsed, so it
                // can only be created after the field checks.
                HxxxxDiag diag = new HxxxxDiag((UInt16)v.Device);
                diag.CheckDeviceIsSupported();
                // Runs only once CheckDeviceIsSupported has returned without throwing.
                v.VerifyUnitQuantCodes(diag);
                return v;
            }
            catch (ParseException)
            {
                // A ParseException is rethrown as it is, keeping its message and stack, so the
                // general handler below does not wrap it a second time.
                throw;
            }
            catch (Exception ex)
            {
                // Any other exception, such as one from a missing element, becomes a
                // ParseException that repeats its message and keeps it as the inner exception.
                throw new ParseException("Failed to parse: " + ex.Message, ex);
            }
        }

        public static HxxxxVerifier ParseV2(XmlNode methodNode)
        {
            try
            {
                HxxxxVerifier v = new HxxxxVerifier();
                // The element list is the same as in Parse except that alarms1 and alarms2 replace
                // alarms. CheckAllV2 also reads inAlarms in its no/ac form instead of no/hi/lo.
                v.CheckAllV2
                (
                    ParserBase.GetChildNodeByName(methodNode, "passKey").InnerText,
                    ParserBase.GetChildNodeByName(methodNode, "device").InnerText,
                    ParserBase.GetChildNodeByName(methodNode, "alarms1").InnerText,
                    ParserBase.GetChildNodeByName(methodNode, "alarms2").InnerText,
                    ParserBase.GetChildNodeByName(methodNode, "tempU").InnerText,
                    ParserBase.GetChildNodeByName(methodNode, "timer").InnerText,
                    ParserBase.GetChildNodeByName(methodNode, "compType").InnerText,
                    ParserBase.GetChildNodeByName(methodNode, "pressureU").InnerText,
                    ParserBase.GetChildNodeByName(methodNode, "temp").InnerText,
                    ParserBase.GetChildNodeByName(methodNode, "relHum").InnerText,
                    ParserBase.GetChildNodeByName(methodNode, "compQuant").InnerText,
                    ParserBase.GetChildNodeByName(methodNode, "pressure").InnerText,
                    ParserBase.GetChildNodeByName(methodNode, "re1").InnerText,
                    ParserBase.GetChildNodeByName(methodNode, "re2").InnerText,
                    ParserBase.GetChildNodeByName(methodNode, "in1").InnerText,
                    ParserBase.GetChildNodeByName(methodNode, "in2").InnerText,
                    ParserBase.GetChildNodeByName(methodNode, "in3").InnerText,
                    ParserBase.GetChildNodeByName(methodNode, "inAlarms").InnerText
                );
                HxxxxDiag diag = new HxxxxDiag((UInt16)v.Device);
                diag.CheckDeviceIsSupported();
                v.VerifyUnitQuantCodes(diag);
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
