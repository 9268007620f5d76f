/*
 * Turns an XML reply with up to five channel elements into a P8xxxVerifier. Children named like c1
 * or c3 are taken as channels and their v, u, a and e texts are stored. The serial, kind and timer
 * values are then checked, and the device type is checked with P85xxDiag. Failures other than
 * ParseException are wrapped in one.
 */
using System;
using System.Xml;

namespace WebSensorParser.Verifiers
{
    public class P8xxxParser
    { 
        public static P8xxxVerifier Parse(XmlNode methodNode)
        {
            try
            {
                P8xxxVerifier res = new P8xxxVerifier();
                XmlNodeList nodes = methodNode.ChildNodes;
                foreach (XmlNode node in nodes)
                {
                    // Returns 0 for any name that is not c followed by an integer, for example sn
                    // or tmr. Those nodes are skipped.
                    int chNum = ParserBase.CheckNodeIsC(node.LocalName);
                    if (chNum == 0)
                        continue;

                    res.SetSoapChanPars(chNum,
                        ParserBase.GetChildNodeByName(node, "v").InnerText,
                        ParserBase.GetChildNodeByName(node, "u").InnerText,
                        ParserBase.GetChildNodeByName(node, "a").InnerText,
                        ParserBase.GetChildNodeByName(node, "e").InnerText);
                }

                res.CheckAll(ParserBase.GetChildNodeByName(methodNode, "sn").InnerText,
                    ParserBase.GetChildNodeByName(methodNode, "kind").InnerText,
                    ParserBase.GetChildNodeByName(methodNode, "tmr").InnerText);

                P85xxDiag diag = new P85xxDiag((ushort)res.Device);
                diag.CheckDeviceIsSupported();

                return res;
            }
            catch (ParseException)
            {
                throw;
            }
            catch (Exception e)
            {
                // This also covers the plain Exception that GetChildNodeByName throws when a child
                // is missing.
                throw new ParseException("Failed to parse: " + e.Message, e);
            }
        }
    }
}
