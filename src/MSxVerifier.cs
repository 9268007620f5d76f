/*
 * Checks and converts a 16-channel device reading. SetSoapChanPars collects the raw channel texts
 * by channel number in SoapChans. CheckAll then validates the header fields and turns each channel
 * into a VerifiedChan, filling the Alarms1 and Alarms2 bit masks as it goes. For each channel, a
 * small state machine parses the supply-info text C, the module code is mapped to a class, and the
 * 4-byte hex value F is decoded according to that class.
 */
using System;
using System.Collections.Generic;
using Melvitia.Utils.ConvertUtils;

namespace WebSensorParser.Verifiers
{
    public class MSxVerifier : BaseVerifier
    {
        public const int FIRST_CH_NUM = 1;
        /// <summary>
        /// Also used as the upper length bound for the description, name, unit and binary-state
        /// texts, so changing it changes those limits too.
        /// </summary>
        public const int LAST_CH_NUM = 16;
        /// <summary>
        /// The internal class of a binary channel. MS6GetModClass returns it for input code 11, and
        /// ParseValue then derives State instead of Value.
        /// </summary>
        private const byte MSXP_MODCLASS_BIN = 5;

        /// <summary>
        /// Raw, unchecked channel texts keyed by channel number. Only SetSoapChanPars fills it, and
        /// CheckAll reads it.
        /// </summary>
        private readonly Dictionary<int, SoapChan> SoapChans = new Dictionary<int, SoapChan>();

        public class SoapChan
        {
            public string N { get; set; }
            public string V { get; set; }
            public string F { get; set; }
            public string U { get; set; }
            public string A { get; set; }
            public string B { get; set; }
            public string I { get; set; }
            public string C { get; set; }
        }
        /// <summary>
        /// The result of checking one channel. For an inactive channel only RecordActive, Alarm1
        /// and Alarm2 are filled, and the other properties keep their defaults.
        /// </summary>
        public class VerifiedChan
        {
            public string Name { get; set; }
            public float Value { get; set; }
            public bool IsValueCorrect { get; set; }
            public byte ValueError { get; set; }
            public bool State { get; set; }
            public string Unit { get; set; }
            public bool RecordActive { get; set; }
            public bool Alarm1 { get; set; }
            public bool Alarm2 { get; set; }
            public byte ModClass { get; set; }
            public byte DecimalPlaces { get; set; }
            public string BinDesc0 { get; set; }
            public string BinDesc1 { get; set; }
            public bool IsBinary { get; set; }
        }

        public string Name { get; private set; }
        public DateTime Time { get; private set; }
        public bool Out { get; private set; }
        /// <summary>
        /// Bit chNum - 1 holds the first alarm flag of channel chNum, so channel 1 is bit 0 and
        /// channel 16 is bit 15.
        /// </summary>
        public UInt16 Alarms1 { get; private set; }
        public UInt16 Alarms2 { get; private set; }
        public Dictionary<int, VerifiedChan> VerifiedChans { get; private set; } = new Dictionary<int, VerifiedChan>();

        public Boolean Self { get; set; }
        public Boolean Acc { get; set; }
        public int Mem { get; set; }


        private void CheckChanNum(int chNum)
        {
            if (chNum < FIRST_CH_NUM || chNum > LAST_CH_NUM)
                throw new ParseException($"{nameof(MSxVerifier)}: Channel number out of range: {chNum}");
        }

        /// <summary>
        /// Stores the raw texts of one channel without checking them. A number outside 1 to 16, or
        /// a second call for the same channel, throws ParseException.
        /// </summary>
        public void SetSoapChanPars(int chNum, string n, string v, string f, string u, string a, string b, string i, string c)
        {
            CheckChanNum(chNum);
            if (SoapChans.ContainsKey(chNum))
                throw new ParseException($"{nameof(MSxVerifier)}: Data for channel {chNum} already set.");

            SoapChans.Add(chNum, (new SoapChan { N = n, V = v, F = f, U = u, A = a, B = b, I = i, C = c }));
        }

        protected override void CheckDevice(string device)
        {
            base.CheckDevice(device);

            if (Device != 6 && Device != 85)
                throw new ParseException("Failed to parse device (kind) unkown value: (" + Device + ")");
        }

        /// <summary>
        /// Must run after every channel from 1 to 16 has been stored, and only once per instance.
        /// Each channel is added with Dictionary.Add, which throws on a repeated key.
        /// </summary>
        public void CheckAll(
            string adscr,
            string ASn,
            string AType,
            string time,
            string _out,
            string ATimer,
            string self,
            string acc,
            string mem
            )
        {
            CheckSnDevTimer(ASn, AType, ATimer);
            Name = ParseHelper.String(adscr, "adscr", 0, LAST_CH_NUM).Replace(ParserEncoding.MSxSoapDegreeSign, ParserEncoding.DegreeSign);
            Time = ParseHelper.StringToDt(time, "time", "dd.MM.yyyy HH:mm:ss");
            Out = ParseHelper.String01ToBool(_out, "_out");
            Self = ParseHelper.String01ToBool(self, "self");
            Acc = ParseHelper.String01ToBool(acc, "acc");
            Mem = ParseHelper.StringToInt(mem, "mem", 1, 3, @"^([0-9]{1,2})|100$", 0, 100);

            for (int chNum = FIRST_CH_NUM; chNum <= LAST_CH_NUM; chNum++)
            {
                if (!SoapChans.ContainsKey(chNum))
                    throw new ParseException($"Channel ({chNum}) was not passed for verification.");

                SoapChan soapChan = SoapChans[chNum];
                VerifiedChan v = new VerifiedChan();
                // The entry is added before its fields are filled, so a throw later in this pass
                // leaves a partly filled channel in VerifiedChans.
                VerifiedChans.Add(chNum, v);
                v.Alarm1 = ParseHelper.String01ToBoolStrict(soapChan.A, $"channel[{chNum}].{nameof(soapChan.A)}");
                v.Alarm2 = ParseHelper.String01ToBoolStrict(soapChan.B, $"channel[{chNum}].{nameof(soapChan.B)}");

                // Sets bit chNum - 1, then flips it back when the alarm is off, so the bit ends
                // equal to the flag. For channel 3 with Alarm1 false, the OR adds 0b100 and the
                // XOR removes it again; all other bits stay unchanged.
                Alarms1 = (ushort)((Alarms1 | (1 << chNum - 1)) ^ (v.Alarm1 ? 0 : 1) << (chNum - 1));
                Alarms2 = (ushort)((Alarms2 | (1 << chNum - 1)) ^ (v.Alarm2 ? 0 : 1) << (chNum - 1));

                (bool Active, bool Positive, byte ModClass, byte DecimalPlaces, byte ModClassFilter) chSupplyInfo;
                try
                {
                    // Any failure inside ParseChSupplyInfo, including a null text, is replaced by
                    // a single ParseException that names the channel and the raw C value.
                    chSupplyInfo = ParseChSupplyInfo(soapChan.C);
                }
                catch
                {
                    throw new ParseException($"Failed to parse channel[{chNum}].{nameof(soapChan.C)} value: {soapChan.C}");
                }

                v.RecordActive = chSupplyInfo.Active;
                // Alarm bits are already set at this point, so an inactive channel still counts in
                // Alarms1 and Alarms2, while its name, unit, binary texts and value are not
                // checked.
                if (!v.RecordActive)
                    continue;

                v.DecimalPlaces = chSupplyInfo.DecimalPlaces;
                v.ModClass = MS6GetModClass(chSupplyInfo.ModClass);
                v.IsBinary = v.ModClass == MSXP_MODCLASS_BIN;

                v.Name = ParseHelper.String(soapChan.N, $"channel[{chNum}].{nameof(soapChan.N)}", 0, LAST_CH_NUM).Replace(ParserEncoding.MSxSoapDegreeSign, ParserEncoding.DegreeSign);
                v.Unit = ParseHelper.String(soapChan.U, $"channel[{chNum}].{nameof(soapChan.U)}", 0, LAST_CH_NUM).Replace(ParserEncoding.MSxSoapDegreeSign, ParserEncoding.DegreeSign);
                // Up to 33 characters, holding two binary-state texts of at most 16 each, split at
                // the first semicolon. "off;on" gives BinDesc0 "off" and BinDesc1 "on", and a text
                // without a semicolon is rejected.
                string binDescFull = ParseHelper.String(soapChan.I, $"channel[{chNum}].{nameof(soapChan.I)}", 0, 33).Replace(ParserEncoding.MSxSoapDegreeSign, ParserEncoding.DegreeSign);
                int splitInd = binDescFull.IndexOf(";");
                if (splitInd < 0)
                    throw new ParseException($"Failed to parse channel[{chNum}].{nameof(soapChan.I)} value: {soapChan.I} : Bad format");

                v.BinDesc0 = binDescFull.Substring(0, splitInd);
                v.BinDesc1 = binDescFull.Substring(splitInd + 1);
                if (v.BinDesc0.Length > LAST_CH_NUM || v.BinDesc1.Length > LAST_CH_NUM)
                    throw new ParseException($"Failed to parse channel[{chNum}].{nameof(soapChan.I)} value: {soapChan.I} : Bad format");

                float value;
                bool state;
                bool isValueCorrect;
                byte errorCode;

                ParseValue(soapChan.F, $"channel[{chNum}].{nameof(soapChan.F)}", v.ModClass, chSupplyInfo.ModClassFilter, out value, out state, out isValueCorrect, out errorCode);
                v.Value = value;
                v.State = state;
                v.IsValueCorrect = isValueCorrect;
                v.ValueError = errorCode;
            }
        }

        /// <summary>
        /// Parses five semicolon-separated fields: two flags written as 0 or 1, then three unsigned
        /// bytes. For example, "1;0;12;2;4" gives Active true, Positive false, ModClass 12,
        /// DecimalPlaces 2 and ModClassFilter 4. State 1 cuts the next token at a semicolon, state
        /// 3 reads a flag, state 4 reads a byte, and state 2 takes the rest of the text as the last
        /// token; state 5 means success and state 6 failure. currTokenType tracks which field comes
        /// next.
        /// </summary>
        private (bool, bool, byte, byte, byte) ParseChSupplyInfo(string input)
        {
            if (input == null)
                throw new ArgumentNullException();

            (bool Active, bool Positive, byte ModClass, byte DecimalPlaces, byte ModClassFilter) result = (false, false, 0, 0, 0);

            int parseTokenState = 1;
            int currTokenType = 1;
            string token = "";
            string remInput = input;

            while ((parseTokenState != 5) && (parseTokenState != 6))
            {
                switch (parseTokenState)
                {
                    case 1:
                        int nextSplitPos = remInput.IndexOf(";");
                        // If a semicolon is missing before the fifth field, the text is too short
                        // and parsing fails.
                        if (nextSplitPos < 0)
                        {
                            parseTokenState = 6;
                            break;
                        }

                        token = remInput.Substring(0, nextSplitPos);
                        remInput = remInput.Substring(nextSplitPos + 1);

                        if ((currTokenType == 1) || (currTokenType == 2))
                            parseTokenState = 3;
                        else if ((currTokenType == 3) || (currTokenType == 4))
                            parseTokenState = 4;
                        else
                            parseTokenState = 6;

                        break;

                    // The fifth field takes everything after the fourth semicolon. A trailing
                    // separator, as in "1;0;12;2;4;", therefore gives the token "4;", which fails
                    // as a byte.
                    case 2:
                        token = remInput;
                        remInput = String.Empty;
                        parseTokenState = 4;
                        if (currTokenType != 5)
                            parseTokenState = 6;

                        break;

                    case 3:
                        bool bl;
                        if (token == "0")
                            bl = false;
                        else if (token == "1")
                            bl = true;
                        else
                        {
                            parseTokenState = 6;
                            break;
                        }

                        parseTokenState = 1;
                        switch (currTokenType)
                        {
                            case 1:
                                result.Item1 = bl;
                                currTokenType = 2;
                                break;

                            case 2:
                                result.Item2 = bl;
                                currTokenType = 3;
                                break;

                            default:
                                parseTokenState = 6;
                                break;
                        }

                        break;

                    case 4:
                        // A byte token must have one to three characters and parse to a value from
                        // 0 to 255. Tokens such as "256" or "abc" switch to the failure state.
                        if (token == String.Empty || token.Length > 3)
                        {
                            parseTokenState = 6;
                            break;
                        }

                        byte b = 0;
                        try
                        {
                            int i = Int32.Parse(token);
                            if (i < 0 || i > 255)
                                throw new Exception();
                            b = (byte)i;
                        }
                        catch
                        {
                            parseTokenState = 6;
                            break;
                        }

                        parseTokenState = 1;
                        switch (currTokenType)
                        {
                            case 3:
                                result.Item3 = b;
                                currTokenType = 4;
                                break;

                            case 4:
                                result.Item4 = b;
                                parseTokenState = 2;
                                currTokenType = 5;
                                break;

                            case 5:
                                result.Item5 = b;
                                parseTokenState = 5;
                                break;

                            default:
                                parseTokenState = 6;
                                break;
                        }

                        break;

                    default:
                        parseTokenState = 6;
                        break;
                }
            }

            // State 5 is the only success. Every failure path ends with a plain Exception, which
            // CheckAll turns into a ParseException.
            if (parseTokenState == 5)
                /*Valid*/
                return result;

            throw new Exception("Failed to parse ChSuplyInfo");
        }

        /// <summary>
        /// Maps the module code from the supply info to an internal class. Code 11 gives the binary
        /// class 5, codes 12 to 15 and 255 map to fixed classes, and any other code, 0 included,
        /// gives 3.
        /// </summary>
        private byte MS6GetModClass(byte chInput)
        {
            switch (chInput) {
                case 11: return MSXP_MODCLASS_BIN;
                case 12: return 9;
                case 13: return 10;
                case 14: return 6;
                case 15: return 8;
                case 255: return 0;
            }
            return 3;
        }

        /// <summary>
        /// Decodes an eight-character hex text into four bytes and interprets them by module class.
        /// The outputs start as value 0, state false, correct true and error 0, and each branch
        /// overwrites only some of them. Every failure, including a ParseException from the length
        /// check, is rethrown as one ParseException that names the field and the raw text.
        /// </summary>
        private void ParseValue(string input, string inputDesc, byte modClass, byte chSuplyInfoFilter, out float value, out bool state, out bool isValueCorrect, out byte errorCode)
        {
            value = 0;
            state = false;
            isValueCorrect = true;
            errorCode = 0;

            try
            {
                ParseHelper.CheckString(input, inputDesc, 8, 8);

                byte [] _bytes = new byte[0];
                try
                {
                    _bytes = Hexa.StringToByteArray(input, true);
                }
                catch
                {
                    throw new Exception("Bad format");
                }

                if (modClass == MSXP_MODCLASS_BIN)
                {
                    float val;
                    ParseHelper.DelphiDHStringsByteToFloat(_bytes, out val);
                    // Binary channels only yield State, which is true when some byte is non-zero
                    // and the decoded float is not zero. Value stays 0.
                    state = (_bytes[0] != 0 || _bytes[1] != 0 || _bytes[2] != 0 || _bytes[3] != 0) && (val != 0);
                }
                else if (modClass == 6 && (chSuplyInfoFilter & 0b100) == 0)
                {
                    // Class 6 with filter bit 2 clear reads the bytes as a little-endian integer,
                    // so 01 02 00 00 gives 1 + 256 * 2 = 513. When the top bit of the last byte is
                    // set, Value stays 0 and is still marked correct.
                    if ((_bytes[3] & 0b10000000) == 0)
                        value = _bytes[0] + 256 * (_bytes[1] + 256 * (_bytes[2] + 256 * _bytes[3]));
                }
                else
                {
                    // All other classes use MsxBytesToFloat: its boolean result becomes
                    // IsValueCorrect and its error code becomes ValueError.
                    isValueCorrect = ParseHelper.MsxBytesToFloat(_bytes, out value, out errorCode);
                }
            }
            catch (Exception ex)
            {
                throw new ParseException("Failed to parse " + inputDesc + " value: " + input + " : " + ex.Message, ex);
            }
        }
    }
}
