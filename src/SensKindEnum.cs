namespace WebSensorParser.Verifiers
{
    /// <summary>
    /// Device kinds that SensTypeResolver knows; 0 means unknown.
    /// </summary>
    public enum SensKindEnum
    {
        skUnknown = 0,
        skTx5xx,
        skTx5xxP,
        skTx5xxCO2,
        skHx5xx,
        skHx5xxP,
        skHx5xxCO2,
        skP8510,
        skP8511,
        skP8541,
        skP8610,
        skP8631,
        skP83xxBinIn,
        skP2520,
    }
}
