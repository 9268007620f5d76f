/*
 * Builds a _3rdPtyDevVerifier from an XML method node. Each child element named "channel" supplies
 * one channel's raw fields, which are stored first. The header fields are then validated through
 * CheckAll, which also checks the stored channels. Finally the device code must be the third-party
 * code. Any exception that is not a ParseException is wrapped in one.
 */
using System;
using System.Xml;

using Melvitia.Utils.ConvertUtils;


namespace WebSensorParser.Verifiers
{
    public static class _3rdPtyDevParser
    {
        public static _3rdPtyDevVerifier Parse(XmlNode methodNode)
        {
            try
            {
                var ver = new _3rdPtyDevVerifier();

                var cNodes = methodNode.ChildNodes;
                foreach (XmlNode cNode in cNodes)
                {
                    // Other child elements, the header fields among them, are skipped here and
                    // read after the loop.
                    if (cNode.LocalName != "channel")
                        continue;

                    var chNumNode = ParserBase.GetChildNodeByName(cNode, "number");
                    // The number must lie in 1..32; a repeated number is rejected later by
                    // SetSoapChanPars.
                    var chNum = ParseHelper.StringToInt(chNumNode.InnerText, "channel.number",
                        outputMin: _3rdPtyDevVerifier.FIRST_CH_NUM,
                        outputMax: ver.LastChNum);

                    // The "value" element goes to the float parameter and the text value is left
                    // empty, because this verifier's CheckValue reads only the float string.
                    ver.SetSoapChanPars(chNum,
                        ParserBase.GetChildNodeByName(cNode, "enabled").InnerText,
                        ParserBase.GetChildNodeByName(cNode, "name").InnerText,
                        ParserBase.GetChildNodeByName(cNode, "unit").InnerText,
                        ParserBase.GetChildNodeByName(cNode, "decimalPlaces").InnerText,
                        ParserBase.GetChildNodeByName(cNode, "binDesc0").InnerText,
                        ParserBase.GetChildNodeByName(cNode, "binDesc1").InnerText,
                        ParserBase.GetChildNodeByName(cNode, "isBinary").InnerText,
                        ParserBase.GetChildNodeByName(cNode, "value").InnerText,
                        string.Empty,
                        ParserBase.GetChildNodeByName(cNode, "state").InnerText,
                        ParserBase.GetChildNodeByName(cNode, "alarm").InnerText
                        );
                }
                // Must run after every channel is stored. "serialNumber" serves as the pass key
                // and "kind" as the device code.
                ver.CheckAll(
                    ParserBase.GetChildNodeByName(methodNode, "serialNumber").InnerText,
                    ParserBase.GetChildNodeByName(methodNode, "kind").InnerText,
                    ParserBase.GetChildNodeByName(methodNode, "timer").InnerText
                    );

                // CheckDevice has already limited Device to 1..65535, so the cast to ushort keeps
                // its value.
                var tpDiag = new _3rdPtyDevDiag((ushort)ver.Device);
                tpDiag.CheckDeviceIsSupported();
                return ver;
            }

            catch (ParseException)
            {
                throw;
            }

            catch (Exception e)
            {
                throw new ParseException("Failed to parse: " + e.Message, e);
            }
        }
    }
}
