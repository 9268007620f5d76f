/*
 * Provides XML lookup and node-name helpers that both channel parsers share.
 */
using System;
using System.Xml;

namespace WebSensorParser.Verifiers
{
    public static class ParserBase
    {
        public static XmlNode GetChildNodeByName(XmlNode node, string name)
        {
            // Only direct children are searched, and names are compared case-sensitively. The
            // first match wins.
            foreach (XmlNode child in node.ChildNodes)
            {
                if (child.LocalName == name)
                    return child;
            }
            throw new Exception("Node '" + name + "' not found.");
        }

        public static int CheckNodeIsC(string ANodeName)
        {
            // "c3" gives 3 and "C12" gives 12. "c" and "cx" give 0, and so does "c0", so callers
            // cannot tell it apart from a non-channel node.
            if (ANodeName.Length < 2) return 0;
            else
            {
                if (ANodeName.ToLower()[0] != 'c') return 0;
                else
                {
                    int chNum;
                    if (!Int32.TryParse(ANodeName.Substring(1), out chNum))
                        return 0;
                    else
                        return chNum;
                }
            }
        }
    }
}
