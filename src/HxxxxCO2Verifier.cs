/*
 * Validates the readings of a CO2-capable transmitter that also reports two relay states. Each
 * public entry point first passes the shared fields to the inherited overload of the same name,
 * then reads the two relay flags through CheckPart. The relay values are only examined after the
 * base checks pass, so a failing base check ends the call before Re1 and Re2 change.
 */
namespace WebSensorParser.Verifiers
{
    public class HxxxxCO2Verifier : TxxxxCO2Verifier
    {
        public bool Re1 { get; private set; }
        public bool Re2 { get; private set; }

        /// <summary>
        /// Both flags go through TxHxVerifier.CheckBinValue, and each call passes a label that
        /// names the value for that method's error reporting.
        /// </summary>
        private void CheckPart(string re1, string re2)
        {
            Re1 = TxHxVerifier.CheckBinValue(re1, "Re1");
            Re2 = TxHxVerifier.CheckBinValue(re2, "Re2");
        }

        public void CheckAll
            (
            string passKey,
            string device,
            string alarms,
            string tempU,
            string timer,
            string compType,
            string temp,
            string relHum,
            string compQuant,
            string co2,
            string re1,
            string re2,
            string lev1,
            string lev2,
            string lev3
            )
        {
            CheckAll(passKey, device, alarms, tempU, timer, compType, temp, relHum, compQuant, co2, lev1, lev2, lev3);
            CheckPart(re1, re2);
        }

        public void CheckAllV2
        (
            string passKey,
            string device,
            string alarms1,
            string alarms2,
            string tempU,
            string timer,
            string compType,
            string temp,
            string relHum,
            string compQuant,
            string co2,
            string re1,
            string re2,
            string lev1,
            string lev2,
            string lev3
        )
        {
            CheckAllV2(passKey, device, alarms1, alarms2, tempU, timer, compType, temp, relHum, compQuant, co2, lev1, lev2, lev3);
            CheckPart(re1, re2);
        }
    }
}
