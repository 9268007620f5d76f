/*
 * Validates readings that a modem relays from a transmitter at a Modbus address. CheckAll parses
 * every field into properties that start with the defaults 999.9, -999.9, -10001 or "n/a". Relay
 * and input texts may carry either a 0/1 state or a negative error code.
 * VerifyParsAccordingToSensType then applies the checks that depend on the transmitter type, so it
 * must run after CheckAll.
 */
namespace WebSensorParser.Verifiers
{
    public class ModemSensVerifier : SensVerifier
    {
        public int Address { get; private set; }

        public double Temp { get; private set; } = 999.9;
        public double RelHum { get; private set; } = 999.9;
        public double CompQuant { get; private set; } = 999.9;
        public double Pressure { get; private set; } = -999.9;

        public bool Re1 { get; private set; }
        public bool Re2 { get; private set; }

        public bool In1 { get; private set; }
        public bool In2 { get; private set; }
        public bool In3 { get; private set; }

        public int Re1ErrCode { get; private set; } = -10001;
        public int Re2ErrCode { get; private set; } = -10001;

        public int In1ErrCode { get; private set; } = -10001;
        public int In2ErrCode { get; private set; } = -10001;
        public int In3ErrCode { get; private set; } = -10001;

        public string TempU { get; private set; } = "n/a";
        public string CompTypeCDB { get; private set; } = "n/a";
        public string CompType { get; private set; } = "n/a";
        public string PressureU { get; private set; } = "n/a";

        protected void CheckAdr(string address)
        {
            // Accepts one to three digits with a value from 1 to 255.
            Address = ParseHelper.StringToInt(address, "modbus address", 1, 3, @"^[0-9]{1,3}$", 1, 255);
        }

        /// <summary>
        /// First tries the text as a strict 0 or 1. If that throws, the text must instead be a
        /// six-character error code from -19999 to -10000; "-10005", for example, leaves
        /// checkedValue false and errCode -10005. If the text matches neither form, the exception
        /// from StringToInt propagates, and a valid state leaves errCode at 0.
        /// </summary>
        protected bool CheckBinValue(string input, string valDesc, out bool checkedValue, out int errCode)
        {
            checkedValue = false;
            errCode = 0;
            try
            {
                checkedValue = ParseHelper.String01ToBoolStrict(input, "Bin value " + valDesc);
                return true;
            }
            catch
            {
                errCode = ParseHelper.StringToInt(input, "Bin value " + valDesc, 6, 6, @"^(-1[0-9]{4})$", -19999, -10000);
                return false;
            }
        }

        public void CheckAll
            (
            string sn,
            string device,
            string address,
            string temp,
            string relHum,
            string compQuant,
            string pressure,
            string re1,
            string re2,
            string in1,
            string in2,
            string in3,
            string compType,
            string tempU,
            string pressureU,
            string timer
            )
            {
                // The header fields are checked first, so a bad serial, device code or timer stops
                // the call before any value is read.
                CheckSnDevTimer(sn, device, timer);
                CheckAdr(address);
                // TempU must be set before CheckCompType, which receives it.
                TempU = CheckTempU(tempU);
                Temp = CheckValue(temp, "Temp");
                CompQuant = CheckValue(compQuant, "CompQuant");
                RelHum = CheckValue(relHum, "RelHum");
                Pressure = CheckValue(pressure, "Pressure");

                bool checkedValue;
                int errCode;
                // The boolean result is not used. errCode alone, with 0 for a valid state, tells
                // the later checks whether the value was valid.
                CheckBinValue(re1, "Relay1", out checkedValue, out errCode);
                Re1 = checkedValue;
                Re1ErrCode = errCode;

                CheckBinValue(re2, "Relay2", out checkedValue, out errCode);
                Re2 = checkedValue;
                Re2ErrCode = errCode;

                CheckBinValue(in1, "Input1", out checkedValue, out errCode);
                In1 = checkedValue;
                In1ErrCode = errCode;

                CheckBinValue(in2, "Input2", out checkedValue, out errCode);
                In2 = checkedValue;
                In2ErrCode = errCode;
 
                CheckBinValue(in3, "Input3", out checkedValue, out errCode);
                In3 = checkedValue;
                In3ErrCode = errCode;

                string compType_CDB;
                string compType_noCDB;
                CheckCompType(compType, TempU, out compType_CDB, out compType_noCDB);
                CompTypeCDB = compType_CDB;
                CompType = compType_noCDB;

                PressureU = CheckPressureU(pressureU);

            }

        /// <summary>
        /// Because the relay and input error codes default to -10001, calling this for an Hxxxx
        /// type before CheckAll has completed fails on relay 1.
        /// </summary>
        public void VerifyParsAccordingToSensType(bool AIsHxxxx, bool AHasBinInputs, bool AHasT, bool AHasCV, bool AHasP)
        {
            // A serial of 99999999 is rejected before any other check, and the message treats it
            // as a failed read by the modem.
            if (PassKey == 99999999) throw new ParseException(string.Format("SN = 99999999 - modem probably cannot read from transmiter at address {0}", Address));
            VerifyTxHxUnitQuantCodes(AHasT, AHasCV, AHasP, TempU, CompTypeCDB, PressureU);

            if (AIsHxxxx)
            {
                if (Re1ErrCode != 0)
                    throw new ParseException("Relay 1 value error");

                if (Re2ErrCode != 0)
                    throw new ParseException("Relay 2 value error");

                // Input error codes are checked only when the Hxxxx transmitter also has binary
                // inputs. Otherwise they are ignored, even if non-zero.
                if (AHasBinInputs)
                {
                    if (In1ErrCode != 0)
                        throw new ParseException("Bin input 1 value error");

                    if (In2ErrCode != 0)
                        throw new ParseException("Bin input 2 value error");

                    if (In3ErrCode != 0)
                        throw new ParseException("Bin input 3 value error");
                }
            }
        }
    }
}
