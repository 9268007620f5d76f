using System.Collections.Generic;
using Common.NetStd.Json;
using WebSensorParser.Sensors.P2520;
using WebSensorParser.Verifiers.Diag;
using WebSensorParser.Verifiers.P2520;
using WebSensorParser.Verifiers.P85xx;

namespace WebSensorParser.Verifiers
{
    /// <summary>
    /// P2520 sensor information sent by SOAP method
    /// </summary>
    public class P2520Verifier : EthSensVerifier
    {
        /// <summary>
        /// Filled in a fixed order by CheckAll; calling CheckAll twice appends a second set of
        /// entries.
        /// </summary>
        public List<P2520FuncInfo> FuncInfos { get; private set; } = new List<P2520FuncInfo>();


        public void CheckAll(string passKey, string device, string timer, string alarms, string feedingScan, string triggerFeeding, string transmFeeding, string doFullTestO2, string fuelType, string sensitivity, string co)
        {
            // The common fields are checked first, so a bad device or pass key fails before any
            // function entry is added.
            CheckAll(passKey, device, timer, alarms);
            FuncInfos.Add(new P2520FuncInfo("Feeding", SensVerifier.CheckOnOff(feedingScan)));
            FuncInfos.Add(new P2520FuncInfo("O2 test", SensVerifier.CheckOnOff(doFullTestO2)));
            FuncInfos.Add(new P2520FuncInfo("TX funcrion", SensVerifier.CheckOnOff(transmFeeding)));

            // The field must be one of the listed strings; otherwise CheckValueInSet rejects it.
            FuncInfos.Add(new P2520FuncInfo("Feeding Trigger", SensVerifier.CheckValueInSet(triggerFeeding, nameof(triggerFeeding), "Rising edge", "Falling edge")));
            FuncInfos.Add(new P2520FuncInfo("Fuel type", SensVerifier.CheckValueInSet(fuelType, nameof(fuelType), "Natural gas", "Liquified gas")));
            FuncInfos.Add(new P2520FuncInfo("Sensitivity", SensVerifier.CheckValueInSet(sensitivity, nameof(sensitivity), "H1", "L", "M", "H")));
            FuncInfos.Add(new P2520FuncInfo("CO", SensVerifier.CheckOnOff(co)));

            // A null value is added on purpose, because no calibration lock field is read from the
            // message.
            FuncInfos.Add(new P2520FuncInfo("Calibr. lock", null));
            // Internal battery is always reported as "No".
            FuncInfos.Add(new P2520FuncInfo(ParkHelper.INTERNAL_BATTERY, "No"));
        }
    }
}
