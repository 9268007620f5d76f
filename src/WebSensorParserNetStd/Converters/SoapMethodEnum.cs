namespace WebSensorParserNetStd.Converters
{
    /// <summary>
    /// The SOAP methods that WebSensorXmlConverter.Parse maps.
    /// </summary>
    public enum SoapMethodEnum
    {
        Hxxxx,
        Hxxxx_V2,
        Txxxx,
        P85xx,
        P8xxx,
        ModemSens,
        MSx,
        P2520,
        ThirdPartyDev,
        HxxxxCo2,
        HxxxxCo2_V2,
        TxxxxCo2,
        P8xxxBinIn,
    }
}
