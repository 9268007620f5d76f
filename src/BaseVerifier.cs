/*
 * Validates the header fields that every sensor message carries: a pass key, a device code and a
 * timer. Each string is parsed into an int property that derived verifiers read later, and
 * CheckSnDevTimer runs the three checks in that order, stopping at the first ParseException.
 */
namespace WebSensorParser.Verifiers
{
    public class BaseVerifier
    {
        public int PassKey { get; private set; }
        public int Device { get; private set; }
        public int Timer { get; protected set; }


        protected void CheckPassKey(string passKey)
        {
            // The key must be exactly eight digits, so leading zeros are allowed: "00001234"
            // yields 1234, while "00000000" passes the regex and is then rejected as the forbidden
            // value 0.
            PassKey = ParseHelper.StringToInt(passKey, "passKey",
                inputLenMin: 8,
                inputLenMax: 8,
                regex: @"^[0-9]{8}$",
                forbiddenOutputValues: new[] { 0 }
                );
        }
        protected virtual void CheckDevice(string device)
        {
            // Up to five digits, then a range of 1..65535: "70000" passes the regex but fails
            // outputMax.
            Device = ParseHelper.StringToInt(device, "device",
                inputLenMax: 5,
                regex: @"^[0-9]{1,5}$",
                outputMin: 1,
                outputMax: ushort.MaxValue
                );
        }
        protected void CheckTimer(string timer)
        {
            Timer = ParseHelper.StringToInt(timer, "timer",
                inputLenMax: 5,
                regex: @"^[0-9]{1,5}$",
                outputMin: 1,
                outputMax: ushort.MaxValue
                );
        }

        protected void CheckSnDevTimer(string passKey, string device, string timer)
        {
            CheckPassKey(passKey);
            CheckDevice(device);
            CheckTimer(timer);
        }
    }
}
