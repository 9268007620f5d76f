/*
 * Runs every sample message through WebSensorXmlConverter.Parse and checks the reported
 * SoapMethodEnum, the type of verifier returned and the values it decoded. Negative tests take a
 * valid sample, replace one piece of text through Refused and expect a ParseException, so each
 * case hits exactly the check it breaks. Faults in the envelope, the method or the namespace are
 * tested directly instead, because they surface as an XmlException or a plain Exception.
 */
using System;
using System.Xml;
using WebSensorParser.Verifiers;
using WebSensorParserNetStd.Converters;

namespace WebSensorParser.Tests
{
    public class ParseTests
    {
        /// <summary>
        /// Fails unless the converter names the expected method and returns exactly type T, so a
        /// message that lands on a neighbouring verifier is caught.
        /// </summary>
        private static T Parse<T>(string name, SoapMethodEnum expected)
        {
            var parsed = WebSensorXmlConverter.Parse(Messages.ByName[name], out var method);
            Assert.Equal(expected, method);
            return Assert.IsType<T>(parsed);
        }

        /// <summary>
        /// Parses the named message with oldText replaced (every occurrence) and expects a ParseException.
        /// </summary>
        internal static ParseException Refused(string name, string oldText, string newText)
        {
            var xml = Messages.ByName[name];
            // Guards the replacement. An oldText that does not occur would leave the valid message
            // unchanged, and the test would then fail with a missing exception instead of naming
            // the missing text.
            Assert.Contains(oldText, xml);
            return Assert.Throws<ParseException>(() => WebSensorXmlConverter.Parse(xml.Replace(oldText, newText), out _));
        }

        [Fact]
        public void Txxxx_ChecksValuesAndMapsUnits()
        {
            var v = Parse<TxxxxVerifier>("Txxxx", SoapMethodEnum.Txxxx);
            Assert.Equal(12345678, v.PassKey);
            Assert.Equal(4002, v.Device);
            Assert.Equal(60, v.Timer);
            // lo,hi,no,no puts channel 1 in the low mask and channel 2 in the high mask. Dew point
            // with tempU C becomes DewPointC for the CDB value but plain DewPoint for CompType.
            Assert.Equal(0b0001, v.AlarmsLo);
            Assert.Equal(0b0010, v.AlarmsHi);
            Assert.Equal(21.5, v.Temp);
            Assert.Equal("DewPointC", v.CompTypeCDB);
            Assert.Equal("DewPoint", v.CompType);
            Assert.Equal("ozin2", v.PressureU);
            Assert.Equal(1013.2, v.Pressure);
            Assert.IsType<TxxxxDiag>(v.Diag);
        }

        [Fact]
        public void Hxxxx_ReadsRelaysInputsAndInputAlarms()
        {
            var v = Parse<HxxxxVerifier>("Hxxxx", SoapMethodEnum.Hxxxx);
            Assert.True(v.Re1);
            Assert.False(v.Re2);
            Assert.False(v.In1);
            Assert.True(v.In3);
            Assert.Equal(0x10, v.AlarmsLo);          // input 1 low
            Assert.Equal(0x08 | 0x20, v.AlarmsHi);   // channel 4 and input 2 high
            Assert.Equal("AbsHum", v.CompTypeCDB);
            Assert.Equal("n/a", v.PressureU);        // 4011 has no pressure
            Assert.True(v.Diag.HasBinInputs);
        }

        [Fact]
        public void HxxxxV2_ReadsSplitAlarms()
        {
            var v = Parse<HxxxxVerifier>("Hxxxx_V2", SoapMethodEnum.Hxxxx_V2);
            Assert.Equal(0x01, v.AlarmsLo);
            Assert.Equal(0x02 | 0x10 | 0x40, v.AlarmsHi);
            // Same compType as in Txxxx, but tempU F selects DewPointF.
            Assert.Equal("DewPointF", v.CompTypeCDB);
            Assert.Equal("kPa", v.PressureU);
            Assert.True(v.Re2);
            Assert.False(v.Diag.HasBinInputs);
        }

        [Fact]
        public void TxxxxCo2_ReadsCO2AndLevels()
        {
            var v = Parse<TxxxxCO2Verifier>("TxxxxCo2", SoapMethodEnum.TxxxxCo2);
            Assert.Equal(600, v.CO2);
            Assert.True(v.Lev3);
            Assert.False(v.Lev1);
            // Mixing proportion shortens to MixPro.
            Assert.Equal("MixPro", v.CompTypeCDB);
            Assert.IsType<TxxxxCO2Diag>(v.Diag);
        }

        [Fact]
        public void HxxxxCo2_ReadsCO2AndRelays()
        {
            var v = Parse<HxxxxCO2Verifier>("HxxxxCo2", SoapMethodEnum.HxxxxCo2);
            Assert.Equal(850, v.CO2);
            Assert.True(v.Re1);
            Assert.True(v.Lev1);
            Assert.Equal("SpecHum", v.CompTypeCDB);
            Assert.IsType<HxxxxCO2Diag>(v.Diag);
        }

        [Fact]
        public void HxxxxCo2V2_ReadsSplitAlarms()
        {
            var v = Parse<HxxxxCO2Verifier>("HxxxxCo2_V2", SoapMethodEnum.HxxxxCo2_V2);
            Assert.Equal(0b0100, v.AlarmsLo);
            Assert.Equal(0b1000, v.AlarmsHi);
            Assert.Equal(1200, v.CO2);
            Assert.True(v.Re2);
            Assert.True(v.Lev2);
        }

        [Fact]
        public void P85xx_ReadsFourTemperatures()
        {
            var v = Parse<P85xxVerifier>("P85xx", SoapMethodEnum.P85xx);
            Assert.Equal("F", v.TempU);
            Assert.Equal(-4.5, v.Temp3);
            // no,no,lo,no sets only bit 2 of the low mask.
            Assert.Equal(0b0100, v.AlarmsLo);
            Assert.True(v.Diag.HasChannel(4));
        }

        [Fact]
        public void P8xxx_MapsUnitsAndSkipsDisconnectedAndDisabledChannels()
        {
            var v = Parse<P8xxxVerifier>("P8xxx", SoapMethodEnum.P8xxx);
            // Channel 3 reports unit n/a and channel 4 has e 0, so only two channels remain, and
            // RH maps to UCode percent. The hi alarm of c1 and the lo alarm of c2 give the two
            // masks below.
            Assert.Collection(v.VerifiedChans,
                c => { Assert.Equal(1, c.ChNum); Assert.Equal(21.5, c.Value); Assert.Equal("P8xTemp", c.QCode); Assert.Equal("C", c.UCode); },
                c => { Assert.Equal(2, c.ChNum); Assert.Equal("P8xRelHum", c.QCode); Assert.Equal("percent", c.UCode); });
            Assert.Equal(0b01, v.AlarmsHi);
            Assert.Equal(0b10, v.AlarmsLo);
        }

        [Fact]
        public void P2520_DecodesHexValuesAndErrors()
        {
            var v = Parse<P2520Verifier>("P2520", SoapMethodEnum.P2520);
            Assert.Collection(v.VerifiedChans,
                c => { Assert.Equal(20.5, c.Value); Assert.Equal("C", c.Unit); Assert.Equal(1, c.DecPlaces); Assert.True(c.AlarmHi); },
                c => Assert.True(c.Value <= ParseHelper.MS_VAL_ERR_BASE));  // error byte 7, in the error range
        }

        [Fact]
        public void P8xxxBinIn_ReadsAnalogAndBinaryChannels()
        {
            var v = Parse<P8xxxBinInVerifier>("P8xxxBinIn", SoapMethodEnum.P8xxxBinIn);
            // Unit F becomes °F. On the binary channel, v 1 sets State and alarm ac sets AlarmHi,
            // while the analog channel uses lo.
            Assert.Collection(v.VerifiedChans,
                c => { Assert.Equal("°F", c.Unit); Assert.Equal(70.2, c.Value); Assert.True(c.AlarmLo); Assert.False(c.IsBinary); },
                c => { Assert.True(c.IsBinary); Assert.True(c.State); Assert.True(c.AlarmHi); Assert.Equal("open", c.BinDesc1); });
        }

        [Fact]
        public void MSx_DecodesChannelsTimeAndDegreeSign()
        {
            var v = Parse<MSxVerifier>("MSx", SoapMethodEnum.MSx);
            Assert.Equal("Lab °", v.Name);
            Assert.Equal(new DateTime(2026, 12, 14, 10, 30, 0), v.Time);
            Assert.Equal(50, v.Mem);
            Assert.Equal(0b01, v.Alarms1);
            Assert.Equal(0b10, v.Alarms2);
            // Channels 4 to 16 are all present even though they are inactive. VerifiedChans is
            // indexed by channel number, so [1] below is channel 1.
            Assert.Equal(16, v.VerifiedChans.Count);

            var analog = v.VerifiedChans[1];
            Assert.Equal(20.5f, analog.Value);
            Assert.Equal("°C", analog.Unit);
            Assert.Equal("off", analog.BinDesc0);
            Assert.True(analog.IsValueCorrect);

            var binary = v.VerifiedChans[2];
            Assert.True(binary.IsBinary);
            Assert.True(binary.State);

            var error = v.VerifiedChans[3];
            // The error channel keeps its error byte in ValueError and marks its value as
            // incorrect; the message as a whole is not refused.
            Assert.False(error.IsValueCorrect);
            Assert.Equal(5, error.ValueError);
            Assert.False(v.VerifiedChans[4].RecordActive);
        }

        [Fact]
        public void ThirdPartyDev_DecodesDoublesAndBinaryState()
        {
            var v = Parse<_3rdPtyDevVerifier>("ThirdPartyDev", SoapMethodEnum.ThirdPartyDev);
            // serialNumber fills PassKey here. The NaN of channel 3 is expected as
            // -1.000000001e+09, not as NaN.
            Assert.Equal(50000001, v.PassKey);
            Assert.Collection(v.VerifiedChans,
                c => { Assert.Equal(12.5, c.Value); Assert.Equal("l/s", c.Unit); Assert.Equal(2, c.DecPlaces); Assert.True(c.AlarmHi); },
                c => { Assert.True(c.IsBinary); Assert.True(c.State); Assert.Equal("on", c.BinDesc1); },
                c => Assert.Equal(-1.000000001e+09, c.Value));
        }

        [Fact]
        public void ModemSens_ChecksValuesAgainstTheTransmitter()
        {
            var v = Parse<ModemSensVerifier>("ModemSens", SoapMethodEnum.ModemSens);
            Assert.Equal(12, v.Address);
            Assert.Equal(4011, v.Device);
            Assert.Equal(21.5, v.Temp);
            Assert.Equal(9.1, v.CompQuant);
            Assert.True(v.Re1);
            Assert.False(v.Re2);
            Assert.True(v.In2);
            // in1 reads 0, a normal reading, so its error code is 0.
            Assert.Equal(0, v.In1ErrCode);
            Assert.Equal("DewPointC", v.CompTypeCDB);
            Assert.Equal("C", v.TempU);
            Assert.Equal("n/a", v.PressureU);
        }

        /// <summary>
        /// 49999999 lies below the accepted serials, and 4001 is a Tx device, not a third-party
        /// kind.
        /// </summary>
        [Theory]
        [InlineData("<serialNumber>50000001<", "<serialNumber>49999999<")]
        [InlineData("<kind>65501<", "<kind>4001<")]
        public void ThirdPartyDev_RefusesSerialAndDeviceOutsideItsRange(string oldText, string newText)
        {
            Refused("ThirdPartyDev", oldText, newText);
        }

        /// <summary>
        /// -10001 is refused here because 4011 has relays and inputs, and -9999 is refused as an
        /// input value too. 99999999 fails the serial check, and 8510 is not a transmitter. 4002
        /// measures pressure, so its pressureU cannot be n/a.
        /// </summary>
        [Theory]
        [InlineData("<sn>12345678<", "<sn>99999999<")]
        [InlineData("<re1>1<", "<re1>-10001<")]          // 4011 has relays
        [InlineData("<in2>1<", "<in2>-10001<")]          // and inputs
        [InlineData("<device>4011<", "<device>8510<")]
        [InlineData("<device>4011<", "<device>4002<")]   // 4002 measures pressure, whose unit is n/a
        [InlineData("<in2>1<", "<in2>-9999<")]
        public void ModemSens_RefusesBadReadsAndUnits(string oldText, string newText)
        {
            Refused("ModemSens", oldText, newText);
        }

        [Fact]
        public void ModemSens_KeepsErrorCodesOfRelaysAndInputsTheDeviceLacks()
        {
            var xml = Messages.ByName["ModemSens"];
            // -10001 passes when the device lacks the relay or input it is written to: 4001 has no
            // relays, and 4012 has no inputs. The 4012 case also needs a real pressure unit,
            // because 4012 measures pressure.
            var noRelays = (ModemSensVerifier)WebSensorXmlConverter.Parse(
                xml.Replace("<device>4011<", "<device>4001<").Replace("<re1>1<", "<re1>-10001<"), out _);
            Assert.Equal(-10001, noRelays.Re1ErrCode);
            var noInputs = (ModemSensVerifier)WebSensorXmlConverter.Parse(
                xml.Replace("<device>4011<", "<device>4012<").Replace("<pressureU>n/a<", "<pressureU>hPa<").Replace("<in2>1<", "<in2>-10001<"), out _);
            Assert.Equal(-10001, noInputs.In2ErrCode);
        }

        [Fact]
        public void Converter_RefusesBadEnvelopeMethodAndNamespace()
        {
            var txxxx = Messages.ByName["Txxxx"];
            // A root outside the SOAP namespace, an envelope with no body and an unknown method
            // name all raise XmlException.
            Assert.Throws<XmlException>(() => WebSensorXmlConverter.Parse("<Envelope/>", out _));
            Assert.Throws<XmlException>(() => WebSensorXmlConverter.Parse(
                "<soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\"/>", out _));
            Assert.Throws<XmlException>(() => WebSensorXmlConverter.Parse(Messages.Soap("InsertTx6xxSample", "soapTx5xx_v2.xsd", ""), out _));
            // A namespace inherited from the body is valid XML, but not the literal xmlns that the converter reads.
            var inherited = txxxx.Replace("<soap:Body>", "<soap:Body xmlns=\"http://sensors.example/schemas/soapTx5xx_v2.xsd\">")
                .Replace("<InsertTx5xxSample xmlns=\"http://sensors.example/schemas/soapTx5xx_v2.xsd\">", "<InsertTx5xxSample>");
            // A namespace inherited from soap:Body fails with a plain Exception that carries this
            // exact text. Assert.Throws<Exception> matches only that exact type, so a
            // ParseException here would fail the test.
            Assert.Equal("Method xmlns atribut not found", Assert.Throws<Exception>(() => WebSensorXmlConverter.Parse(inherited, out _)).Message);
            // A schema that belongs to another method and a missing pressure element also raise
            // XmlException, not ParseException.
            Assert.Throws<XmlException>(() => WebSensorXmlConverter.Parse(txxxx.Replace("soapTx5xx_v2.xsd", "soapTx5xx.xsd"), out _));
            Assert.Throws<XmlException>(() => WebSensorXmlConverter.Parse(txxxx.Replace("<pressure>1013.2</pressure>", ""), out _));
        }

        /// <summary>
        /// Each row swaps the device or kind for one that the method's diag refuses, for example a
        /// relay device in Txxxx or 8510 in Hxxxx_V2.
        /// </summary>
        [Theory]
        [InlineData("Txxxx", "<device>4002<", "<device>4011<")]
        [InlineData("Hxxxx", "<device>4011<", "<device>4001<")]
        [InlineData("Hxxxx_V2", "<device>4012<", "<device>8510<")]
        [InlineData("TxxxxCo2", "<device>4003<", "<device>4001<")]
        [InlineData("HxxxxCo2", "<device>4013<", "<device>4011<")]
        [InlineData("HxxxxCo2_V2", "<device>4013<", "<device>4003<")]
        [InlineData("P85xx", "<device>8541<", "<device>4001<")]
        [InlineData("P8xxx", "<kind>8631<", "<kind>4001<")]
        [InlineData("P2520", "<kind>2520<", "<kind>8300<")]
        [InlineData("P8xxxBinIn", "<kind>8300<", "<kind>8510<")]
        [InlineData("MSx", "<type>6<", "<type>7<")]
        public void Parse_RefusesDeviceOfWrongKind(string name, string oldText, string newText)
        {
            Refused(name, oldText, newText);
        }

        /// <summary>
        /// The rows cover a zero pass key, ac in a plain alarms list, lo in a V2 list that allows
        /// only ac and no, and the same two mix-ups in inAlarms. They also cover a relay value of
        /// 10, unknown units and compType, a comma as decimal separator, and n/a as the P85xx
        /// tempU.
        /// </summary>
        [Theory]
        [InlineData("Txxxx", "<passKey>12345678<", "<passKey>00000000<")]
        [InlineData("Txxxx", "lo,hi,no,no", "lo,ac,no,no")]
        [InlineData("Hxxxx_V2", "ac,no,no,no", "lo,no,no,no")]
        [InlineData("Hxxxx", "<inAlarms>lo,hi,no<", "<inAlarms>ac,hi,no<")]
        [InlineData("Hxxxx_V2", "<inAlarms>ac,no,ac<", "<inAlarms>lo,no,ac<")]
        [InlineData("Hxxxx", "<re1>1<", "<re1>10<")]
        [InlineData("Txxxx", "<tempU>C<", "<tempU>K<")]
        [InlineData("Txxxx", "<pressureU>oz/in^2<", "<pressureU>bar<")]
        [InlineData("Txxxx", "<compType>Dew point<", "<compType>Heat index<")]
        [InlineData("Txxxx", "<temp>21.5<", "<temp>21,5<")]
        [InlineData("P85xx", "<tempU>F<", "<tempU>n/a<")]
        public void Parse_RefusesBadHeaderAlarmAndUnitValues(string name, string oldText, string newText)
        {
            Refused(name, oldText, newText);
        }

        [Theory]
        [InlineData("Txxxx", "<pressureU>oz/in^2<", "<pressureU>n/a<")]  // 4002 measures pressure
        [InlineData("Txxxx", "<tempU>C<", "<tempU>n/a<")]
        [InlineData("Txxxx", "<compType>Dew point<", "<compType>n/a<")]
        [InlineData("TxxxxCo2", "<compType>Mixing proportion<", "<compType>n/a<")]
        public void Parse_RefusesUnitsThatTheDeviceQuantitiesNeed(string name, string oldText, string newText)
        {
            // n/a is refused for a unit or compType whose quantity the device has, and the message
            // names VerifyTxHxUnitQuantCodes as the failing check.
            Assert.StartsWith("VerifyTxHxUnitQuantCodes", Refused(name, oldText, newText).Message);
        }

        [Fact]
        public void Parse_RefusesCO2OfMoreThanTenDigits()
        {
            // Eleven digits with leading zeros are refused although the number is still 600, so
            // the limit applies to digits, not to the value.
            Refused("TxxxxCo2", "<co2>600<", "<co2>00000000600<");
        }

        /// <summary>
        /// Breaks one MSx channel in turn: four parts in c, a first part of 2, a last part of 256,
        /// a non-hex digit, nine hex digits, a dash between the binary descriptions, a time in
        /// another format and a non-numeric alarm flag.
        /// </summary>
        [Theory]
        [InlineData("<c>1;1;0;1;0<", "<c>1;1;0;1<")]
        [InlineData("<c>1;1;0;1;0<", "<c>2;1;0;1;0<")]
        [InlineData("<c>1;1;0;1;0<", "<c>1;1;0;1;256<")]
        [InlineData("<f>41A40000<", "<f>41A4000G<")]
        [InlineData("<f>41A40000<", "<f>41A400000<")]
        [InlineData("<i>off;on<", "<i>off-on<")]
        [InlineData("<time>14.12.2026 10:30:00<", "<time>2026-12-14 10:30:00<")]
        [InlineData("<a>1<", "<a>x<")]
        public void Parse_RefusesBadMSxChannels(string oldText, string newText)
        {
            Refused("MSx", oldText, newText);
        }

        /// <summary>
        /// Replace hits every occurrence, so the third row disables channels 1 to 3 and no channel
        /// is left. The fourth row makes the enabled flag of c4 non-numeric even though that
        /// channel is disabled, and ac is not accepted as a P8xxx alarm.
        /// </summary>
        [Theory]
        [InlineData("P8xxx", "<u>C</u><a>hi<", "<u>K</u><a>hi<")]
        [InlineData("P8xxx", "<a>hi<", "<a>ac<")]
        [InlineData("P8xxx", "<e>1</e>", "<e>0</e>")]     // no channel left
        [InlineData("P8xxx", "<e>0</e></c4>", "<e>x</e></c4>")]
        public void Parse_RefusesBadP8xxxChannels(string name, string oldText, string newText)
        {
            Refused(name, oldText, newText);
        }

        /// <summary>
        /// In P2520 the first row turns every e of 1 into 0. An e of 2, a name over twenty
        /// characters, a p of 11, an ac alarm and a bad hex digit are also refused. In P8xxxBinIn,
        /// K as a unit, index 11, a repeated index 1, hi on the binary channel and on as a binary
        /// value are refused.
        /// </summary>
        [Theory]
        [InlineData("P2520", "<e>1</e>", "<e>0</e>")]     // no channel enabled
        [InlineData("P2520", "<e>1</e><n>Temp<", "<e>2</e><n>Temp<")]
        [InlineData("P2520", "<n>Temp<", "<n>A name over twenty chars<")]
        [InlineData("P2520", "<p>1<", "<p>11<")]
        [InlineData("P2520", "<a>hi<", "<a>ac<")]
        [InlineData("P2520", "<f>41A40000<", "<f>41A4000G<")]
        [InlineData("P8xxxBinIn", "<u>F<", "<u>K<")]
        [InlineData("P8xxxBinIn", "<b i=\"2\">", "<b i=\"11\">")]
        [InlineData("P8xxxBinIn", "<b i=\"2\">", "<b i=\"1\">")]  // channel given twice
        [InlineData("P8xxxBinIn", "<a>ac<", "<a>hi<")]
        [InlineData("P8xxxBinIn", "<v>1</v>", "<v>on</v>")]
        public void Parse_RefusesBadDynamicChannels(string name, string oldText, string newText)
        {
            Refused(name, oldText, newText);
        }
    }
}
