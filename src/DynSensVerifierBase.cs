/*
 * Collects raw per-channel strings through SetSoapChanPars, keyed by channel number, and then has
 * CheckAll turn every enabled channel into a typed VerifiedChan. All SetSoapChanPars calls must
 * come before CheckAll, because CheckAll only walks what is already stored. Subclasses supply the
 * channel limit, whether binary channels are allowed and how an analog value is converted. They
 * may also override the unit, state, alarm and serial-range checks. Each check throws
 * ParseException on the first bad field.
 */
using System;
using System.Collections.Generic;

namespace WebSensorParser.Verifiers
{
    public abstract class DynSensVerifierBase : BaseVerifier
    {
        /// <summary>
        /// Holds one channel's fields exactly as received, all as strings; none of them is checked
        /// until CheckAll.
        /// </summary>
        public class SoapChan
        {
            public int ChNum { get; set; }
            public string Enabled { get; set; }
            public string Name { get; set; }
            public string Unit { get; set; }
            public string DecPlaces { get; set; }
            public string BinDesc0 { get; set; }
            public string BinDesc1 { get; set; }
            public string IsBinary { get; set; }
            public string ValueText { get; set; }
            public string ValueFloat { get; set; }
            public string State { get; set; }
            public string Alarm { get; set; }
        }

        /// <summary>
        /// Typed result for one enabled channel; fields that do not apply to the channel's kind get
        /// the fixed defaults set in CheckAll.
        /// </summary>
        public class VerifiedChan
        {
            public int ChNum { get; set; }

            public string Name { get; set; }
            public string Unit { get; set; }
            public byte DecPlaces { get; set; }
            public string BinDesc0 { get; set; }
            public string BinDesc1 { get; set; }
            public bool IsBinary { get; set; }
            public double Value { get; set; }
            public bool State { get; set; }
            public bool AlarmLo { get; set; }
            public bool AlarmHi { get; set; }
        }

        public const int FIRST_CH_NUM = 1;
        /// <summary>
        /// Highest accepted channel number, inclusive; the third-party verifier sets it to 32.
        /// </summary>
        public abstract int LastChNum { get; }

        /// <summary>
        /// Keyed by channel number, so each channel can be stored at most once.
        /// </summary>
        private readonly Dictionary<int, SoapChan> SoapChans = new Dictionary<int, SoapChan>();
        public List<VerifiedChan> VerifiedChans { get; private set; } = new List<VerifiedChan>();

        /// <summary>
        /// When false, any channel marked binary makes CheckAll throw.
        /// </summary>
        protected abstract bool AcceptsBinary { get; }

        /// <summary>
        /// Converts an analog channel's value; CheckAll calls it only for channels that are enabled
        /// and not binary.
        /// </summary>
        protected abstract double CheckValue(string floatVal, string textVal, int chNum);

        private void CheckChanNum(int chNum)
        {
            // Valid channels run from FIRST_CH_NUM to LastChNum, both inclusive.
            if (chNum < FIRST_CH_NUM || chNum > LastChNum)
                throw new ParseException($"{nameof(MSxVerifier)}: Channel number out of range: {chNum}");
        }

        public void SetSoapChanPars(int chNum, string enabled, string name, string unit,
            string decPlaces, string binDesc0, string binDesc1, string isBinary, string valueFloat,
            string valueText, string state, string alarm)
        {
            CheckChanNum(chNum);
            // A second call for the same channel number throws instead of overwriting the first
            // data.
            if (SoapChans.ContainsKey(chNum))
                throw new ParseException($"{nameof(MSxVerifier)}: Data for channel {chNum} already set.");
            SoapChans.Add(chNum, new SoapChan
            {
                ChNum = chNum,
                Enabled = enabled,
                Name = name,
                Unit = unit,
                DecPlaces = decPlaces,
                BinDesc0 = binDesc0,
                BinDesc1 = binDesc1,
                IsBinary = isBinary,
                ValueText = valueText,
                ValueFloat = valueFloat,
                State = state,
                Alarm = alarm,
            });
        }

        public virtual void CheckAll(string passKey, string device, string timer)
        {
            // The header fields must be parsed first because CheckSNRange reads PassKey, which
            // CheckPassKey sets.
            CheckSnDevTimer(passKey, device, timer);
            CheckSNRange();

            bool anyEnabled = false;
            foreach (var soapCh in SoapChans.Values)
            {
                // Enabled must be exactly "0" or "1"; for a disabled channel no other field is
                // checked.
                if (ParseHelper.String01ToBoolStrict(soapCh.Enabled, $"channel[{soapCh.ChNum}].{nameof(soapCh.Enabled)}") == false)
                    continue;

                // Entries are appended in the dictionary's enumeration order, with no sorting by
                // channel number.
                var ch = new VerifiedChan() { ChNum = soapCh.ChNum };
                VerifiedChans.Add(ch);
                anyEnabled = true;

                ch.Name = ParseHelper.String(soapCh.Name, $"channel[{soapCh.ChNum}].{nameof(soapCh.Name)}", 0, 20);
                ch.IsBinary = ParseHelper.String01ToBoolStrict(soapCh.IsBinary, $"channel[{soapCh.ChNum}].{nameof(soapCh.IsBinary)}");

                if (ch.IsBinary && !AcceptsBinary)
                    throw new ParseException($"Binary data not supported: channel[{soapCh.ChNum}]");

                ch.Unit = CheckUnit(soapCh.Unit, soapCh.ChNum, ch.IsBinary);

                // Analog channels need 1 to 3 digits in the range 0..10; the regex rejects an
                // empty string despite inputLenMin 0, and "12" passes the regex but fails
                // outputMax.
                if (!ch.IsBinary)
                    ch.DecPlaces = (byte)ParseHelper.StringToInt(soapCh.DecPlaces,
                        $"channel[{soapCh.ChNum}].{nameof(soapCh.DecPlaces)}",
                        inputLenMin: 0,
                        inputLenMax: 3,
                        regex: @"^[0-9]{1,3}$",
                        outputMin: 0,
                        outputMax: 10);
                else
                    ch.DecPlaces = 0;

                if (ch.IsBinary)
                {
                    ch.BinDesc0 = ParseHelper.String(soapCh.BinDesc0, $"channel[{soapCh.ChNum}].{nameof(soapCh.BinDesc0)}", 0, 16);
                    ch.BinDesc1 = ParseHelper.String(soapCh.BinDesc1, $"channel[{soapCh.ChNum}].{nameof(soapCh.BinDesc1)}", 0, 16);
                }
                else
                {
                    // Analog channels get the fixed descriptions "0" and "1".
                    ch.BinDesc0 = "0";
                    ch.BinDesc1 = "1";
                }

                CheckAlarm(soapCh.Alarm, ch.ChNum, ch.IsBinary, out bool alarmLo, out bool alarmHi);
                ch.AlarmLo = alarmLo;
                ch.AlarmHi = alarmHi;

                // A binary channel carries its reading in State with Value set to 0.0, and an
                // analog channel carries it in Value with State set to false.
                if (ch.IsBinary)
                {
                    ch.Value = 0.0;
                    ch.State = CheckState(soapCh.State, ch.ChNum);
                }
                else
                {
                    ch.State = false;
                    ch.Value = CheckValue(soapCh.ValueFloat, soapCh.ValueText, ch.ChNum);
                }
            }

            // Also thrown when no channel data was stored at all, because the loop then never
            // runs.
            if (!anyEnabled)
                throw new ParseException("No channel was set");
        }

        protected virtual string CheckUnit(string input, int chNum, bool isBinary)
        {
            return ParseHelper.String(input, $"channel[{chNum}].unit", inputLenMin: 0, inputLenMax: 10);
        }

        protected virtual bool CheckState(string input, int chNum)
        {
            return ParseHelper.String01ToBoolStrict(input, $"channel[{chNum}].state");
        }

        protected virtual void CheckAlarm(string input, int chNum, bool isBinary, out bool alarmLo, out bool alarmHi)
        {
            // The alarm must be exactly "no", "hi" or "lo"; "no" leaves both flags false, and this
            // base version does not use isBinary.
            var alarm = ParseHelper.String(input, $"channel[{chNum}].alarm", inputLenMin: 2, inputLenMax: 2, regex: @"^(no|hi|lo)$");
            alarmLo = alarm == "lo";
            alarmHi = alarm == "hi";
        }

        /// <summary>
        /// Hook for subclass serial-number range checks; the base version accepts any PassKey.
        /// </summary>
        protected virtual void CheckSNRange()
        { }
    }
}
