namespace WebSensorParser.Verifiers.Diag
{
    /// <summary>
    /// Same device rule as TxxxxCO2Diag, but built on HxxxxDiag.
    /// </summary>
    public class HxxxxCO2Diag : HxxxxDiag
    {

        public HxxxxCO2Diag(ushort deviceIdentifier) : base(deviceIdentifier)
        {
            if (!IsPelican || !HasCO2)
                throw new ParseException("Supports HxCO2 devices only");
        }
    }
}
