/*
 * Builds an MSxVerifier from an XML method node that holds per-channel elements plus top-level
 * device fields. The channel elements are stored first, each through SetSoapChanPars, because
 * CheckAll then requires stored data for every channel from 1 to 16 and converts it. A
 * ParseException passes through unchanged, and any other exception is wrapped in one.
 */
using System;
using System.Xml;
using Melvitia.Utils.ConvertUtils;

namespace WebSensorParser.Verifiers
{
    public class MSxParser
    {
        public static MSxVerifier Parse(XmlNode methodNode)
        {
            try
            {
                MSxVerifier v = new MSxVerifier();
                XmlNodeList soapChans = methodNode.ChildNodes;
                foreach (XmlNode n in soapChans)
                {
                    // A result of 0 marks a child that is not taken as a channel. Such a child is
                    // skipped here, and the top-level fields are read by name afterwards.
                    int chanNum = ParserBase.CheckNodeIsC(n.LocalName);
                    if (chanNum == 0)
                        continue;

                    // A repeated channel number, or one outside 1 to 16, makes SetSoapChanPars
                    // throw and aborts the whole parse.
                    v.SetSoapChanPars
                       (
                        chanNum,
                        ParserBase.GetChildNodeByName(n, "n").InnerText,
                        ParserBase.GetChildNodeByName(n, "v").InnerText,
                        ParserBase.GetChildNodeByName(n, "f").InnerText,
                        ParserBase.GetChildNodeByName(n, "u").InnerText,
                        ParserBase.GetChildNodeByName(n, "a").InnerText,
                        ParserBase.GetChildNodeByName(n, "b").InnerText,
                        ParserBase.GetChildNodeByName(n, "i").InnerText,
                        ParserBase.GetChildNodeByName(n, "c").InnerText
                       );
                }

                // This must follow the loop, because CheckAll reads the channel data the loop
                // stored.
                v.CheckAll
                   (
                    ParserBase.GetChildNodeByName(methodNode, "dscr").InnerText,
                    ParserBase.GetChildNodeByName(methodNode, "sn").InnerText,
                    ParserBase.GetChildNodeByName(methodNode, "type").InnerText,
                    ParserBase.GetChildNodeByName(methodNode, "time").InnerText,
                    ParserBase.GetChildNodeByName(methodNode, "out").InnerText,
                    ParserBase.GetChildNodeByName(methodNode, "timer").InnerText,
                    ParserBase.GetChildNodeByName(methodNode, "self").InnerText,
                    ParserBase.GetChildNodeByName(methodNode, "acc").InnerText,
                    ParserBase.GetChildNodeByName(methodNode, "mem").InnerText
                   );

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
