/*
 * Extends the temperature and humidity verifier with a CO2 integer and three binary level flags.
 * These are set after the inherited checks in CheckAll or CheckAllV2. VerifyUnitQuantCodes then
 * checks the units without any pressure quantity and keeps the diagnostic.
 */
namespace WebSensorParser.Verifiers
{
    /// <summary>
    /// TxxxxCO2 sensor information sent by SOAP method
    /// </summary>
    public class TxxxxCO2Verifier : TxHxVerifier
    {
        public int CO2 { get; private set; }
        public bool Lev1 { get; private set; }
        public bool Lev2 { get; private set; }
        public bool Lev3 { get; private set; }

        protected void CheckCO2Value(string value)
        {
            CO2 = ParseHelper.StringToInt(value, nameof(CO2), integralDigits: 10);
        }

        public TxHxDiag Diag { get; private set; }

        public void VerifyUnitQuantCodes(TxHxDiag diag)
        {
            // Pressure presence is passed as false because this type holds no pressure value. Diag
            // is stored only if the verification call returns.
            SensVerifier.VerifyTxHxUnitQuantCodes(diag.HasQuantity(TxHxDiag.QuantityEnum.Temp), diag.HasQuantity(TxHxDiag.QuantityEnum.RelHum), false, TempU, CompTypeCDB, "");
            Diag = diag;
        }

        /// <summary>
        /// CO2 is parsed first, then each flag goes through CheckBinValue with its own property
        /// name. A failure at any step leaves the later properties unset.
        /// </summary>
        private void CheckPart(string ACO2, string lev1, string lev2, string lev3)
        {
            CheckCO2Value(ACO2);
            Lev1 = CheckBinValue(lev1, nameof(Lev1));
            Lev2 = CheckBinValue(lev2, nameof(Lev2));
            Lev3 = CheckBinValue(lev3, nameof(Lev3));
        }

        public void CheckAll(string passKey, string device, string alarms, string tempU, string timer, string compType, string temp, string relHum, string compQuant, string co2, string lev1, string lev2, string lev3)
        {
            // Nine arguments select the protected TxHxVerifier overload, so the shared fields are
            // parsed before CO2 and the levels.
            CheckAll(passKey, device, alarms, tempU, timer, compType, temp, relHum, compQuant);
            CheckPart(co2, lev1, lev2, lev3);
        }

        public void CheckAllV2(string passKey, string device, string alarms1, string alarms2, string tempU, string timer, string compType, string temp, string relHum, string compQuant, string co2, string lev1, string lev2, string lev3)
        {
            // Ten arguments select the protected V2 overload, which carries both alarm fields.
            CheckAllV2(passKey, device, alarms1, alarms2, tempU, timer, compType, temp, relHum, compQuant);
            CheckPart(co2, lev1, lev2, lev3);
        }
    }
}
