/*
 * Turns an XML reply listing analog and binary channels into a P8xxxBinInVerifier and checks it.
 * P8xxxBinInParser.Parse walks the method node's children and feeds each analog or binary channel
 * element into the verifier. It then calls CheckAll with the sn, kind and tmr values, and finally
 * checks that the device is supported. P8xxxBinInVerifier adjusts the base class's unit, value and
 * alarm checks so that binary channels carry no unit and use a no/ac alarm.
 */
using System.Xml;
using Melvitia.Utils.ConvertUtils;

namespace WebSensorParser.Verifiers
{
    public static class P8xxxBinInParser
    {
        /// <summary>
        /// Returns false for any element not named c or b (in any case), so callers can skip it.
        /// For a b element, isBin is set.
        /// </summary>
        private static bool CheckChNode(XmlNode node, out bool isBin, out int chNum)
        {
            isBin = false;
            chNum = -1;
            string nm = node.LocalName.ToLower();
            if (nm != "c" && nm != "b") return false;
            isBin = nm == "b";
            // A channel element without an 'i' attribute is an error rather than being skipped.
            if (node.Attributes?["i"] == null) throw new ParseException("Channel element must have 'i' attribute");
            chNum = ParseHelper.StringToInt(node.Attributes["i"].Value, "channel node 'i' attribute");
            return true;
        }

        public static P8xxxBinInVerifier Parse(XmlNode methodNode)
        {
            try
            {
                P8xxxBinInVerifier res = new P8xxxBinInVerifier();
                XmlNodeList nodes = methodNode.ChildNodes;
                foreach (XmlNode node in nodes)
                {
                    bool binary;
                    int chNum;
                    // Non-channel children such as sn, kind or tmr are skipped here and read after
                    // the loop.
                    if (!CheckChNode(node, out binary, out chNum)) continue;
                    // Analog and binary channels fill the same positional parameters differently.
                    // Analog channels use u and p and leave the b0/b1 slots empty. Binary channels
                    // use b0 and b1, leave u empty and pass fixed strings elsewhere.
                    if (!binary)
                        res.SetSoapChanPars(chNum,
                            ParserBase.GetChildNodeByName(node, "e").InnerText,
                            ParserBase.GetChildNodeByName(node, "n").InnerText,
                            ParserBase.GetChildNodeByName(node, "u").InnerText,
                            ParserBase.GetChildNodeByName(node, "p").InnerText,
                            "", "", "0", "",
                            ParserBase.GetChildNodeByName(node, "v").InnerText,
                            "0",
                            ParserBase.GetChildNodeByName(node, "a").InnerText);
                    else
                        res.SetSoapChanPars(chNum,
                            ParserBase.GetChildNodeByName(node, "e").InnerText,
                            ParserBase.GetChildNodeByName(node, "n").InnerText,
                            "", "0",
                            ParserBase.GetChildNodeByName(node, "b0").InnerText,
                            ParserBase.GetChildNodeByName(node, "b1").InnerText,
                            "1", "", "",
                            ParserBase.GetChildNodeByName(node, "v").InnerText,
                            ParserBase.GetChildNodeByName(node, "a").InnerText);
                }

                // Runs only after every channel is stored, so the whole set is checked together
                // with the serial, kind and timer values.
                res.CheckAll(ParserBase.GetChildNodeByName(methodNode, "sn").InnerText,
                    ParserBase.GetChildNodeByName(methodNode, "kind").InnerText,
                    ParserBase.GetChildNodeByName(methodNode, "tmr").InnerText);

                // Device is only known after CheckAll has run.
                new P8xxxBinInDiag((ushort)res.Device).CheckDeviceIsSupported();

                return res;
            }
            catch (ParseException)
            {
                // Rethrown unchanged so its message is not wrapped a second time.
                throw;
            }
            catch (System.Exception e)
            {
                // Wraps any other failure, such as a missing child node. For example, a missing v
                // becomes "Failed to parse: Node 'v' not found."
                throw new ParseException("Failed to parse: " + e.Message, e);
            }
        }
    }


    public class P8xxxBinInVerifier: DynSensVerifierBase
    {
        /// <summary>
        /// Sets the highest channel number the base class accepts to 10.
        /// </summary>
        public override int LastChNum { get => 10; }
        protected override bool AcceptsBinary { get => true; }

        protected override string CheckUnit(string input, int chNum, bool isBinary)
        {
            if (!isBinary)
            {
                // Analog units must match exactly C, F, RH or n/a in any case. They are mapped as
                // C to "°C", F to "°F" and RH to "%", and n/a gives an empty string.
                string u = ParseHelper.String(input, $"channel[{chNum}].unit", 0, 10, "^(C|F|RH|[nN]/[aA])$") ;
                if (u == "C") return "°C";
                else if (u == "F") return "°F";
                else if (u == "RH") return "%";
                else return "";
            }
            else return "";
        }

        protected override double CheckValue(string floatVal, string textVal, int chNum)
        {
            // Parses only the text form of the value; floatVal is ignored.
            return ParseHelper.StringToDouble(textVal, $"channel[{chNum}].textVal");
        }

        protected override void CheckAlarm(string input, int chNum, bool isBinary, out bool alarmLo, out bool alarmHi)
        {
            if (!isBinary)
                base.CheckAlarm(input, chNum, isBinary, out alarmLo, out alarmHi);
            else
            {
                // A binary alarm is either "no" or "ac". An "ac" alarm counts as a high alarm, and
                // a binary channel never raises a low alarm.
                ParseHelper.CheckString(input, $"channel[{chNum}].alarm", 2, 2, "^(no|ac)$");
                alarmLo = false;
                alarmHi = (input == "ac");
            }
        }
    }

}
