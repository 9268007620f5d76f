using System;
using System.Xml;
using WebSensorParser.Verifiers.Diag;

namespace WebSensorParser.Verifiers
{
    /// <summary>
    /// Turns InsertHx5xxCO2Sample calls into a verifier. Its element names start with a capital
    /// letter, unlike the Tx messages.
    /// </summary>
    public static class HxxxxCO2Parser
    {
        /// <summary>
        /// The v2 flag is not read in this method.
        /// </summary>
        private static void ParseHxxxxCO2Body(XmlNode methodNode, HxxxxCO2Verifier hxxxx, bool v2)
        {
            // The argument order must match HxxxxCO2Verifier.CheckAll.
            hxxxx.CheckAll(
                ParserBase.GetChildNodeByName(methodNode, "PassKey").InnerText,
                ParserBase.GetChildNodeByName(methodNode, "Device").InnerText,
                ParserBase.GetChildNodeByName(methodNode, "Alarms").InnerText,
                ParserBase.GetChildNodeByName(methodNode, "TempU").InnerText,
                ParserBase.GetChildNodeByName(methodNode, "Timer").InnerText,
                ParserBase.GetChildNodeByName(methodNode, "CompType").InnerText,
                ParserBase.GetChildNodeByName(methodNode, "Temp").InnerText,
                ParserBase.GetChildNodeByName(methodNode, "RelHum").InnerText,
                ParserBase.GetChildNodeByName(methodNode, "CO2").InnerText,
                ParserBase.GetChildNodeByName(methodNode, "Lev1").InnerText,
                ParserBase.GetChildNodeByName(methodNode, "Lev2").InnerText,
                ParserBase.GetChildNodeByName(methodNode, "Lev3").InnerText
            );

        }


        private static void ParseHxxxxCO2BodyV2(XmlNode methodNode, HxxxxCO2Verifier hxxxx, bool v2)
        {
            hxxxx.CheckAllV2(
                ParserBase.GetChildNodeByName(methodNode, "PassKey").InnerText,
                ParserBase.GetChildNodeByName(methodNode, "Device").InnerText,
                ParserBase.GetChildNodeByName(methodNode, "Alarms1").InnerText,
                ParserBase.GetChildNodeByName(methodNode, "Alarms2").InnerText,
                ParserBase.GetChildNodeByName(methodNode, "TempU").InnerText,
                ParserBase.GetChildNodeByName(methodNode, "Timer").InnerText,
                ParserBase.GetChildNodeByName(methodNode, "CompType").InnerText,
                ParserBase.GetChildNodeByName(methodNode, "Temp").InnerText,
                ParserBase.GetChildNodeByName(methodNode, "RelHum").InnerText,
                ParserBase.GetChildNodeByName(methodNode, "CO2").InnerText,
                ParserBase.GetChildNodeByName(methodNode, "Lev1").InnerText,
                ParserBase.GetChildNodeByName(methodNode, "Lev2").InnerText,
                ParserBase.GetChildNodeByName(methodNode, "Lev3").InnerText
            );

        }



        public static HxxxxCO2Verifier Parse(XmlNode methodNode)
        {
            try
            {
                var hxxxx = new HxxxxCO2Verifier();

                ParseHxxxxCO2Body(methodNode, hxxxx, false);

                // The HxxxxCO2Diag constructor throws unless the device is a Pelican with CO2.
                var devDiag = new HxxxxCO2Diag((ushort)hxxxx.Device);
                devDiag.CheckDeviceIsSupported();
                // The unit checks run only after the device has been accepted.
                hxxxx.VerifyUnitQuantCodes(devDiag);

                return hxxxx;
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

        /// <summary>
        /// V2: reads Alarms1 and Alarms2 instead of Alarms.
        /// </summary>
        public static HxxxxCO2Verifier ParseV2(XmlNode methodNode)
        {
            try
            {
                var hxxxx = new HxxxxCO2Verifier();

                ParseHxxxxCO2BodyV2(methodNode, hxxxx, false);

                var devDiag = new HxxxxCO2Diag((ushort)hxxxx.Device);
                devDiag.CheckDeviceIsSupported();
                hxxxx.VerifyUnitQuantCodes(devDiag);

                return hxxxx;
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
