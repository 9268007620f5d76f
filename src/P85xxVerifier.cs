/*
 * Validates a four-temperature device reading. The inherited CheckAll handles the common fields,
 * and the temperature unit must be recognised. Each temperature then replaces its 999.9 default in
 * order, and a failing check stops the ones after it.
 */
namespace WebSensorParser.Verifiers
{
    public class P85xxVerifier : EthSensVerifier
    {
        public P85xxDiag Diag { get; private set; }

        public string TempU { get; private set; } = "n/a";
        public double Temp1 { get; set; } = 999.9;
        public double Temp2 { get; set; } = 999.9;
        public double Temp3 { get; set; } = 999.9;
        public double Temp4 { get; set; } = 999.9;

        public void CheckAll
            (
            string passKey,
            string device,
            string timer,
            string alarms,
            string tempU,
            string temp1,
            string temp2,
            string temp3,
            string temp4
            )
        {

            CheckAll(passKey, device, timer, alarms);
            TempU = CheckTempU(tempU);
            // An unknown unit is an error here, so no temperatures are read for it.
            if (TempU == NOT_AVAILABLE_ABBR)
                throw new ParseException("Unknown temperature unit");

            Temp1 = CheckValue(temp1, "Temp1");
            Temp2 = CheckValue(temp2, "Temp2");
            Temp3 = CheckValue(temp3, "Temp3");
            Temp4 = CheckValue(temp4, "Temp4");
        }

        /// <summary>
        /// The parser calls this after the device support check, and Diag stays null until then.
        /// </summary>
        public void SetDiag(P85xxDiag diag) => Diag = diag;
    }
}
