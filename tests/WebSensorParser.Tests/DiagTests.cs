/*
 * Checks the diag classes against device codes from the type table. The tests cover which codes
 * each diag accepts and what it reports about quantities, binary inputs and channels once it has
 * accepted one. Most tests build a diag from a name through NewDiag, then expect either a plain
 * return or a ParseException. The last test covers the quantity and unit lookup of
 * WebSensorXmlConverter.GetQU.
 */
using System.Collections.Generic;
using WebSensorParser.Verifiers;
using WebSensorParserNetStd.Converters;

namespace WebSensorParser.Tests
{
    public class DiagTests
    {
        /// <summary>
        /// Any name not listed, such as "3rdParty", falls through to _3rdPtyDevDiag, so a misspelt
        /// diag name would silently test the third-party diag.
        /// </summary>
        private static DiagBase NewDiag(string diag, ushort code)
        {
            switch (diag)
            {
                case "Txxxx": return new TxxxxDiag(code);
                case "Hxxxx": return new HxxxxDiag(code);
                case "TxxxxCO2": return new TxxxxCO2Diag(code);
                case "HxxxxCO2": return new HxxxxCO2Diag(code);
                case "P85xx": return new P85xxDiag(code);
                case "P8xxxBinIn": return new P8xxxBinInDiag(code);
                case "P2520": return new P2520Diag(code);
                default: return new _3rdPtyDevDiag(code);
            }
        }

        /// <summary>
        /// 0xFFDD is 65501, the kind used by the third-party sample message.
        /// </summary>
        [Theory]
        [InlineData("Txxxx", 4001)]
        [InlineData("Hxxxx", 4011)]
        [InlineData("TxxxxCO2", 4003)]
        [InlineData("HxxxxCO2", 4013)]
        [InlineData("P85xx", 8510)]
        [InlineData("P8xxxBinIn", 8300)]
        [InlineData("P2520", 2520)]
        [InlineData("3rdParty", 0xFFDD)]
        public void CheckDeviceIsSupported_AcceptsItsKinds(string diag, ushort code)
        {
            // Passes if no exception is thrown; there is nothing else to assert.
            NewDiag(diag, code).CheckDeviceIsSupported();
        }

        /// <summary>
        /// Each row pairs a diag with a code outside its scope: another family, the wrong relay or
        /// CO2 flag, a P device other than the one the diag covers, or a code not in the table.
        /// </summary>
        [Theory]
        [InlineData("Txxxx", 8510)]     // other family
        [InlineData("Txxxx", 4011)]     // has relays
        [InlineData("Txxxx", 1234)]     // unknown code
        [InlineData("Hxxxx", 8510)]
        [InlineData("Hxxxx", 4001)]     // T device without relays
        [InlineData("TxxxxCO2", 4001)]  // no CO2
        [InlineData("TxxxxCO2", 4013)]  // has relays
        [InlineData("HxxxxCO2", 4011)]  // no CO2
        [InlineData("HxxxxCO2", 8510)]
        [InlineData("P85xx", 4001)]
        [InlineData("P8xxxBinIn", 8510)] // P device that is not a dynamic one
        [InlineData("P8xxxBinIn", 4001)]
        [InlineData("P2520", 8300)]     // P device that is not a P2520
        [InlineData("3rdParty", 4001)]
        public void CheckDeviceIsSupported_RefusesOtherDevices(string diag, ushort code)
        {
            Assert.Throws<ParseException>(() => NewDiag(diag, code).CheckDeviceIsSupported());
        }

        [Fact]
        public void HasQuantity_FollowsTheDeviceOutputsAndRefusesUnsupportedDevice()
        {
            Assert.True(new TxxxxDiag(4002).HasQuantity(TxHxDiag.QuantityEnum.Pressure));
            Assert.False(new TxxxxDiag(4001).HasQuantity(TxHxDiag.QuantityEnum.Pressure));
            // CompQuant counts as present for 4001 even though its table entry lists only
            // temperature and humidity as outputs.
            Assert.True(new TxxxxDiag(4001).HasQuantity(TxHxDiag.QuantityEnum.CompQuant));
            Assert.True(new HxxxxCO2Diag(4013).HasQuantity(TxHxDiag.QuantityEnum.CO2));
            // An unsupported code makes HasQuantity throw instead of returning false.
            Assert.Throws<ParseException>(() => new TxxxxDiag(8510).HasQuantity(TxHxDiag.QuantityEnum.Temp));
        }

        [Fact]
        public void HasBinInputs_OnlyForDevicesWithInputs()
        {
            // Follows the HasInputs flag of the table: 4011 has inputs and 4012 does not.
            Assert.True(new HxxxxDiag(4011).HasBinInputs);
            Assert.False(new HxxxxDiag(4012).HasBinInputs);
        }

        [Fact]
        public void HasChannel_FollowsTheKind()
        {
            // 8541 accepts channels 1 to 4 and 8510 accepts only channel 1, so the channel count
            // comes from the device kind and not from the diag class.
            var fourChannels = new P85xxDiag(8541);
            Assert.True(fourChannels.HasChannel(1));
            Assert.True(fourChannels.HasChannel(4));
            Assert.False(fourChannels.HasChannel(5));
            var oneChannel = new P85xxDiag(8510);
            Assert.True(oneChannel.HasChannel(1));
            Assert.False(oneChannel.HasChannel(2));
        }

        [Fact]
        public void GetQU_ResolvesQuantityAndUnit()
        {
            var tempF = WebSensorXmlConverter.GetQU(WebSensorXmlConverter.QCODE_Temp, WebSensorXmlConverter.UCODE_F);
            Assert.Equal("Temperature", tempF.Quantity.Name);
            Assert.Equal("°F", tempF.Unit.Name);

            // A single-unit quantity ignores the unit it is given.
            var co2 = WebSensorXmlConverter.GetQU(WebSensorXmlConverter.QCODE_CO2, WebSensorXmlConverter.UCODE_C);
            Assert.Equal("CO2", co2.Quantity.Name);
            Assert.Equal("ppm", co2.Unit.Name);
            Assert.Equal("ppm", WebSensorXmlConverter.GetQU(WebSensorXmlConverter.QCODE_CO2).Unit.Name);

            // Temperature has more than one unit, so it has no entry without a unit. A unit that
            // belongs to another quantity does not match either, and both lookups fail with
            // KeyNotFoundException.
            Assert.Throws<KeyNotFoundException>(() => WebSensorXmlConverter.GetQU(WebSensorXmlConverter.QCODE_Temp, WebSensorXmlConverter.UCODE_ppm));
            Assert.Throws<KeyNotFoundException>(() => WebSensorXmlConverter.GetQU(WebSensorXmlConverter.QCODE_Temp));
        }
    }
}
