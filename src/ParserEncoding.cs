using System.Text;

namespace WebSensorParser.Verifiers
{
    public static class ParserEncoding
    {
        public static Encoding Encoding { get; private set; }

        public static char MSxSoapDegreeSign { get; private set; }

        public static char DegreeSign { get; private set; }

        /// <summary>
        /// Choose encoding in order to decode MSx replies and to non-ASCII chars in strings.
        /// 
        /// In .Net Framework we can use Encoding.Default.
        /// On .Net Core non-ASCII 1-byte encodings are not included by default,
        /// so the code pages provider is used.
        /// </summary>
        static ParserEncoding()
        {
            // Falls back to code page 28591 if 1252 is not single-byte.
            Encoding enc = System.Text.CodePagesEncodingProvider.Instance.GetEncoding(1252);
            if (!enc.IsSingleByte)
                enc = Encoding.GetEncoding(28591);
            Encoding = enc;
            // Byte 223 decoded with the chosen encoding is the character MSx replies use for the
            // degree sign.
            char d = enc.GetString(new byte[] { 223 })[0];
            MSxSoapDegreeSign = d;
            DegreeSign = '°'; // should be the same char on all platforms.
        }
    }
}
