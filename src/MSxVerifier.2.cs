using Common.NetStd.Json;
using WebSensorParser.Verifiers.Diag;
using WebSensorParser.Sensors;
using WebSensorParserNetStd.Converters;
using WebSensorParser.Sensors.MSx;
using WebSensorParser.Verifiers.Ms;

namespace WebSensorParser.Verifiers
{
    /// <summary>
    /// MSx sensor information sent by SOAP method
    /// </summary>
    public class MSxVerifier : EthSensVerifier
    {
        /// <summary>
        /// Each flag is parsed in order, and the first value that is not "0" or "1" throws before
        /// the later flags are set.
        /// </summary>
        public void CheckAll(string passKey, string device, string alarms, string timer, string ai1, string ai2, string vai1, string vai2, string s1, string s2, string s3, string s4, string s5, string s6)
        {
            CheckAll(passKey, device, timer, alarms);
            SetEquipFuncInfos("Ai1", ParseHelper.String01ToBool(ai1, nameof(ai1)));
            SetEquipFuncInfos("Ai2", ParseHelper.String01ToBool(ai2, nameof(ai2)));
            SetEquipFuncInfos("Vai1", ParseHelper.String01ToBool(vai1, nameof(vai1)));
            SetEquipFuncInfos("Vai2", ParseHelper.String01ToBool(vai2, nameof(vai2)));
            SetEquipFuncInfos("S1", ParseHelper.String01ToBool(s1, nameof(s1)));
            SetEquipFuncInfos("S2", ParseHelper.String01ToBool(s2, nameof(s2)));
            SetEquipFuncInfos("S3", ParseHelper.String01ToBool(s3, nameof(s3)));
            SetEquipFuncInfos("S4", ParseHelper.String01ToBool(s4, nameof(s4)));
            SetEquipFuncInfos("S5", ParseHelper.String01ToBool(s5, nameof(s5)));
            SetEquipFuncInfos("S6", ParseHelper.String01ToBool(s6, nameof(s6)));
        }
    }
}
