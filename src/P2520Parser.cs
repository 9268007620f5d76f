/*
 * Builds a P2520Verifier from an XML method node. Each channel child element is stored with
 * SetSoapChanPars, then CheckAll checks the serial, kind and timer fields and converts the stored
 * channels. Last, a P2520Diag built from the parsed device code must report the device as
 * supported. A ParseException passes through unchanged, and other exceptions are wrapped in one.
 */
using System;
using System.Xml;
using Melvitia.Utils.ConvertUtils;

namespace WebSensorParser.Verifiers
{
    public static class P2520Parser
    {
        public static P2520Verifier Parse(XmlNode methodNode)
        {
            try
            {
                P2520Verifier v = new P2520Verifier();
                XmlNodeList soapChans = methodNode.ChildNodes;
                foreach (XmlNode n in soapChans)
                {
                    int chanNum = ParserBase.CheckNodeIsC(n.LocalName);
                    if (chanNum == 0)
                        continue;

                    // Positions for which this node has no element are filled with fixed literals.
                    // The argument order must match the verifier's parameter list.
                    v.SetSoapChanPars
                       (
                        chanNum,
                        ParserBase.GetChildNodeByName(n, "e").InnerText,
                        ParserBase.GetChildNodeByName(n, "n").InnerText,
                        ParserBase.GetChildNodeByName(n, "u").InnerText,
                        ParserBase.GetChildNodeByName(n, "p").InnerText,
                        "0",
                        "1",
                        "0",
                        ParserBase.GetChildNodeByName(n, "f").InnerText,
                        ParserBase.GetChildNodeByName(n, "v").InnerText,
                        "0",
                        ParserBase.GetChildNodeByName(n, "a").InnerText
                       );
                }

                v.CheckAll(
                   ParserBase.GetChildNodeByName(methodNode, "sn").InnerText,
                   ParserBase.GetChildNodeByName(methodNode, "kind").InnerText,
                   ParserBase.GetChildNodeByName(methodNode, "tmr").InnerText
                   );
                // The diagnostic object is used only for the support check and is not kept on the
                // verifier.
                P2520Diag diag = new P2520Diag((UInt16)v.Device);
                diag.CheckDeviceIsSupported();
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
