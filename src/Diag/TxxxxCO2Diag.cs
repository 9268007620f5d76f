using WebSensorParserNetStd.Converters;

namespace WebSensorParser.Verifiers.Diag
{
    /// <summary>
    /// Needs both IsPelican and HasCO2, otherwise the constructor throws a ParseException.
    /// </summary>
    public class TxxxxCO2Diag : TxHxDiag
    {
        public TxxxxCO2Diag(ushort deviceIdentifier) : base(deviceIdentifier)
        {
            if (!IsPelican || !HasCO2)
                throw new ParseException("Published supports HxCO2 devices only");
        }
    }
}
