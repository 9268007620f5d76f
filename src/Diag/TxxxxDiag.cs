using WebSensorParserNetStd.Converters;

namespace WebSensorParser.Verifiers.Diag
{
    /// <summary>
    /// Check in the constructor: building it throws unless IsPelican holds for the device.
    /// </summary>
    public class TxxxxDiag : TxHxDiag
    {
        public TxxxxDiag(ushort deviceIdentifier) : base(deviceIdentifier)
        {
            if (!IsPelican)
                throw new ParseException("Published supports Hx devices only");
        }
    }
}
