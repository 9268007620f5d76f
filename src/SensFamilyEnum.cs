/*
 * Defines three sensor family codes; sfUnknown is zero, so it is the type's default value.
 */
namespace WebSensorParser.Verifiers
{
    public enum SensFamilyEnum
    {
        sfUnknown = 0,
        sfT = 1,
        sfP = 2,
    }
}
