/*
 * Extends the temperature and humidity verifier with a pressure reading and its unit. Each
 * CheckAll variant runs the inherited checks first and then parses the pressure pair.
 * VerifyUnitQuantCodes then checks the resulting units against the quantities a device diagnostic
 * reports, and keeps that diagnostic.
 */
namespace WebSensorParser.Verifiers
{
    public class TxHxNoCO2Verifier : TxHxVerifier
    {
        /// <summary>
        /// These initial values remain until CheckPart assigns parsed ones.
        /// </summary>
        public double Pressure { get; private set; } = -999.9;
        public string PressureU { get; private set; } = "n/a";

        private void CheckPart(string pressureU, string pressure)
        {
            PressureU = SensVerifier.CheckPressureU(pressureU);
            Pressure = SensVerifier.CheckValue(pressure, nameof(pressure));
        }

        /// <summary>
        /// The first call has nine arguments, so it resolves to the inherited TxHxVerifier
        /// overload. Pressure is parsed only after that call returns, so a failure there leaves
        /// Pressure and PressureU unset.
        /// </summary>
        protected void CheckAll(string passKey, string device, string alarms, string tempU, string timer, string compType, string pressureU, string temp, string relHum, string compQuant, string pressure)
        {

            CheckAll(passKey, device, alarms, tempU, timer, compType, temp, relHum, compQuant);
            CheckPart(pressureU, pressure);
        }

        protected void CheckAllV2(string passKey, string device, string alarms1, string alarms2, string tempU, string timer, string compType, string pressureU, string temp, string relHum, string compQuant, string pressure)
        {

            CheckAllV2(passKey, device, alarms1, alarms2, tempU, timer, compType, temp, relHum, compQuant);
            CheckPart(pressureU, pressure);
        }

        public TxHxDiag Diag { get; private set; }

        /// <summary>
        /// Diag is assigned only after the verification call returns, so it stays null when that
        /// call throws.
        /// </summary>
        public void VerifyUnitQuantCodes(TxHxDiag diag)
        {
            SensVerifier.VerifyTxHxUnitQuantCodes(diag.HasQuantity(TxHxDiag.QuantityEnum.Temp), diag.HasQuantity(TxHxDiag.QuantityEnum.RelHum), diag.HasQuantity(TxHxDiag.QuantityEnum.Pressure), TempU, CompTypeCDB, PressureU);
            Diag = diag;
        }
    }
}
