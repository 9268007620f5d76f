/*
 * Makes the protected eleven-argument CheckAll callable from outside the hierarchy. The base
 * prefix is required, because an unqualified call with the same signature would call this method
 * itself.
 */
namespace WebSensorParser.Verifiers
{
    public class TxxxxVerifier : TxHxNoCO2Verifier
    {
        public void CheckAll(string passKey, string device, string alarms, string tempU, string timer, string compType, string pressureU, string temp, string relHum, string compQuant, string pressure)
        {

            base.CheckAll(passKey, device, alarms, tempU, timer, compType, pressureU, temp, relHum, compQuant, pressure);
        }
    }
}
