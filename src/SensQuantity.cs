/*
 * Declares an empty internal class with no fields or members.
 */
namespace WebSensorParser.Verifiers
{
    class SensQuantity
    {
    }
}
