/*
 * Lists quantity kinds with explicit integer values from 0 to 15, so reordering the members does
 * not change any value.
 */
namespace WebSensorParser.Verifiers
{
    public enum QuanKindEnum
    {
        /// <summary>
        /// Because it is zero, qkNone is the value a default or uninitialized QuanKindEnum holds.
        /// </summary>
        qkNone = 0,
        qkUnknown = 1,
        qkBinIn = 2,
        qkCO2Level = 3,
        qkRelOut = 4,
        qkFarCtrl = 5,
        qkTemper = 6,
        qkRelHum = 7,
        qkAtmPre = 8,
        qkCO2 = 9,
        qkDewPoi = 10,
        qkAbsHum = 11,
        qkSpcHum = 12,
        qkMixPro = 13,
        qkSpcEnt = 14,
        qkHumidex = 15,
    }
}
