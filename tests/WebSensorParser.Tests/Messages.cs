/*
 * Supplies one valid SOAP message for each method the converter maps, keyed by the names that
 * ParseTests passes to Parse and Refused. Each message is a string built from a compact field spec
 * plus hand-written channel elements. A test can therefore break one field by text replacement
 * while the rest of the message stays valid. The values are chosen to give known alarm bits, units
 * and channel states.
 */
using System.Collections.Generic;
using System.Linq;

namespace WebSensorParser.Tests
{
    /// <summary>
    /// Whole SOAP envelopes, one per method, that the tests parse as they are or with one text replaced.
    /// </summary>
    public static class Messages
    {
        /// <summary>
        /// The method element carries its namespace as a literal xmlns attribute built from the
        /// schema file name. The converter reads that attribute, so the schema must fit the method;
        /// the converter test shows this by swapping the schema.
        /// </summary>
        public static string Soap(string method, string schema, string body) =>
            "<soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\"><soap:Body>"
            + $"<{method} xmlns=\"http://sensors.example/schemas/{schema}\">{body}</{method}>"
            + "</soap:Body></soap:Envelope>";

        /// <summary>"a=1|b=2" gives "&lt;a&gt;1&lt;/a&gt;&lt;b&gt;2&lt;/b&gt;".</summary>
        private static string Fields(string spec) =>
            string.Concat(spec.Split('|').Select(f => f.Split(new[] { '=' }, 2)).Select(f => $"<{f[0]}>{f[1]}</{f[0]}>"));

        /// <summary>
        /// Builds MSx channel ch with the value field v fixed at 0, so the values the tests expect
        /// come from the hex text in f. c holds five semicolon-separated numbers, and i holds the
        /// two binary descriptions. a and b default to 0; when set to 1 they set the channel's bit
        /// in Alarms1 and Alarms2.
        /// </summary>
        private static string MSxChannel(int ch, string c, string f, string a = "0", string b = "0") =>
            $"<c{ch}><n>Ch{ch}</n><v>0</v><f>{f}</f><u>\u00dfC</u><a>{a}</a><b>{b}</b><i>off;on</i><c>{c}</c></c{ch}>";

        /// <summary>
        /// Alarm texts map to bits by position, with the first entry on bit 0: lo,hi,no,no gives
        /// AlarmsLo 0b0001 and AlarmsHi 0b0010. Input alarms start at bit 4, so Hxxxx inAlarms
        /// lo,hi,no adds 0x10 low and 0x20 high. The V2 methods split the alarms into alarms1 and
        /// alarms2, which use ac: Hxxxx_V2 gives AlarmsLo 0x01, and AlarmsHi 0x02 plus 0x10 and
        /// 0x40 from inAlarms. In P8xxx, c3 has unit n/a and c4 is disabled, so only two channels
        /// survive. MSx pads channels 4 to 16, giving sixteen channels in all.
        /// </summary>
        public static readonly Dictionary<string, string> ByName = new Dictionary<string, string>
        {
            ["Txxxx"] = Soap("InsertTx5xxSample", "soapTx5xx_v2.xsd", Fields(
                "passKey=12345678|device=4002|alarms=lo,hi,no,no|tempU=C|timer=60|compType=Dew point|pressureU=oz/in^2|temp=21.5|relHum=45.2|compQuant=9.1|pressure=1013.2")),
            ["Hxxxx"] = Soap("InsertHx5xxSample", "soapHx5xx.xsd", Fields(
                "passKey=12345678|device=4011|alarms=no,no,no,hi|tempU=C|timer=60|compType=Absolute humidity|pressureU=n/a|temp=21.5|relHum=45.2|compQuant=8.4|pressure=0|re1=1|re2=0|in1=0|in2=1|in3=1|inAlarms=lo,hi,no")),
            ["Hxxxx_V2"] = Soap("InsertHx5xxSampleV2", "soapHx5xx_v2.xsd", Fields(
                "passKey=12345678|device=4012|alarms1=ac,no,no,no|alarms2=no,ac,no,no|tempU=F|timer=60|compType=Dew point|pressureU=kPa|temp=70.7|relHum=45.2|compQuant=48.2|pressure=101.3|re1=0|re2=1|in1=0|in2=0|in3=0|inAlarms=ac,no,ac")),
            ["TxxxxCo2"] = Soap("InsertTx5xxCO2Sample", "soapTx5xxCO2.xsd", Fields(
                "passKey=12345678|device=4003|alarms=no,no,no,no|tempU=C|timer=60|compType=Mixing proportion|temp=22|relHum=40|compQuant=6.7|co2=600|lev1=0|lev2=0|lev3=1")),
            ["HxxxxCo2"] = Soap("InsertHx5xxCO2Sample", "soapHx5xxCO2.xsd", Fields(
                "passKey=12345678|device=4013|alarms=no,no,no,no|tempU=C|timer=60|compType=Specific humidity|temp=22|relHum=40|compQuant=6.6|co2=850|re1=1|re2=0|lev1=1|lev2=0|lev3=0")),
            ["HxxxxCo2_V2"] = Soap("InsertHx5xxCO2SampleV2", "soapHx5xxCO2_v2.xsd", Fields(
                "passKey=12345678|device=4013|alarms1=no,no,ac,no|alarms2=no,no,no,ac|tempU=C|timer=60|compType=Specific enthalpy|temp=22|relHum=40|compQuant=39|co2=1200|re1=0|re2=1|lev1=0|lev2=1|lev3=0")),
            ["P85xx"] = Soap("InsertP85xxSample", "soapP85xx_v2.xsd", Fields(
                "passKey=12345678|device=8541|timer=60|alarms=no,no,lo,no|tempU=F|temp1=70.1|temp2=71.2|temp3=-4.5|temp4=0")),
            ["P8xxx"] = Soap("InsertP8xxxSample", "soapP8xxx.xsd", Fields("sn=12345678|kind=8631|tmr=60")
                + "<c1><v>21.5</v><u>C</u><a>hi</a><e>1</e></c1><c2><v>55</v><u>RH</u><a>lo</a><e>1</e></c2>"
                + "<c3><v>0</v><u>n/a</u><a>no</a><e>1</e></c3><c4><v>0</v><u>C</u><a>no</a><e>0</e></c4>"),
            ["P2520"] = Soap("InsertP2520Sample", "soapP2520.xsd", Fields("sn=12345678|kind=2520|tmr=60")
                + "<c1><e>1</e><n>Temp</n><u>C</u><p>1</p><f>41A40000</f><v>20.5</v><a>hi</a></c1>"
                + "<c2><e>1</e><n>Err</n><u>C</u><p>2</p><f>7F800007</f><v>0</v><a>no</a></c2>"),
            ["P8xxxBinIn"] = Soap("InsertP8xxxBinInSample", "soapP8xxxBinIn.xsd", Fields("sn=12345678|kind=8300|tmr=60")
                + "<c i=\"1\"><e>1</e><n>Temp</n><u>F</u><p>1</p><v>70.2</v><a>lo</a></c>"
                + "<b i=\"2\"><e>1</e><n>Door</n><b0>closed</b0><b1>open</b1><v>1</v><a>ac</a></b>"),
            ["ModemSens"] = Soap("InsertModemTxHxSample", "soapTxHx.xsd", Fields(
                "sn=12345678|device=4011|address=12|temp=21.5|relHum=45.2|compQuant=9.1|pressure=0|re1=1|re2=0|in1=0|in2=1|in3=0|compType=Dew point|tempU=C|pressureU=n/a|timer=60")),
            // Channel 1 holds the double 12.5, channel 3 a NaN.
            ["ThirdPartyDev"] = Soap("Insert3rdPartyDeviceSample", "soap3rdPartyDevice.xsd", Fields("serialNumber=50000001|kind=65501|timer=60")
                + "<channel>" + Fields("number=1|enabled=1|name=Flow|unit=l/s|decimalPlaces=2|binDesc0=|binDesc1=|isBinary=0|value=4029000000000000|state=0|alarm=hi") + "</channel>"
                + "<channel>" + Fields("number=2|enabled=1|name=Pump|unit=|decimalPlaces=0|binDesc0=off|binDesc1=on|isBinary=1|value=|state=1|alarm=no") + "</channel>"
                + "<channel>" + Fields("number=3|enabled=1|name=Level|unit=m|decimalPlaces=1|binDesc0=|binDesc1=|isBinary=0|value=7FF8000000000000|state=0|alarm=no") + "</channel>"),
            // Channel 1 is analog (20.5, alarm 1), 2 binary and on (alarm 2), 3 carries error byte 5,
            // the rest are inactive. \u00df is the byte that MSx sends for the degree sign.
            ["MSx"] = Soap("InsertMSxSample", "soapMSx.xsd", Fields(
                "dscr=Lab \u00df|sn=12345678|type=6|time=14.12.2026 10:30:00|out=1|timer=60|self=0|acc=1|mem=50")
                + MSxChannel(1, "1;1;0;1;0", "41A40000", a: "1")
                + MSxChannel(2, "1;0;11;0;0", "3F800000", b: "1")
                + MSxChannel(3, "1;1;0;2;0", "7F800005")
                + string.Concat(Enumerable.Range(4, 13).Select(ch => MSxChannel(ch, "0;0;0;0;0", "00000000")))),
        };
    }
}
