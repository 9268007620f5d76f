/*
 * Turns a SOAP request string into a parsed sensor object. The text is loaded into an XmlDocument
 * and validated against schemas embedded in the assembly, then the envelope and body are checked.
 * The method element's name selects a SoapMethodEnum and an expected namespace, and a per-method
 * parser builds the result. The method value is returned through an out parameter so callers know
 * which verifier type the returned object holds. Adding a method needs a schema name, a lowercase
 * name key, a namespace entry and a switch case.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Xml;
using System.Xml.Schema;
using WebSensorParser.Verifiers;

namespace WebSensorParserNetStd.Converters
{
    public partial class WebSensorXmlConverter
    {
        /// <summary>
        /// Pairs a method element's name with the namespace that its xmlns attribute must carry.
        /// </summary>
        public class SoapMethod
        {
            public string MethodName { get; set; }

            public string NameSpace { get; set; }
        }


        public static object Parse(string xml, out SoapMethodEnum method)
        {
            // Each file is read as an embedded resource, so each one must be compiled into the
            // assembly under the resource-name prefix used below.
            string[] validatingXSDFiles =
            {
                "soap3rdPartyDevice.xsd",
                "soapHx5xx.xsd",
                "soapHx5xxCO2.xsd",
                "soapHx5xxCO2_v2.xsd",
                "soapHx5xx_v2.xsd",
                "soapModemTxHx.xsd",
                "soapMSx.xsd",
                "soapP2520.xsd",
                "soapP85xx_v2.xsd",
                "soapP8xxx.xsd",
                "soapP8xxxBinIn.xsd",
                "soapTx5xxCO2.xsd",
                "soapTx5xx_v2.xsd",
                "soap_1_1_envelope.xsd",
            };

            // The schema set is rebuilt on every call to Parse.
            var schemaSet = new XmlSchemaSet();
            var assembly = System.Reflection.Assembly.GetExecutingAssembly();

            foreach (var xsdFile in validatingXSDFiles)
            {
                // The schema is added with a null target namespace, so XmlSchemaSet takes the
                // namespace from each schema's own targetNamespace.
                using (var stream = assembly.GetManifestResourceStream("WebSensorParserNetStd.Schemas." + xsdFile))
                using (var xmlReader = XmlReader.Create(stream))
                    schemaSet.Add(null, xmlReader);
            }

            // ProcessIdentityConstraints enforces key and unique constraints declared in the
            // schemas. ReportValidationWarnings sends warnings to the handler along with errors.
            var settings = new XmlReaderSettings
            {
                Schemas = schemaSet,
                ValidationFlags = XmlSchemaValidationFlags.ProcessIdentityConstraints | XmlSchemaValidationFlags.ReportValidationWarnings,
                ValidationType = ValidationType.Schema,
            };


            // The handler throws for every event regardless of severity, so a warning stops
            // loading just as an error does, and surfaces from Load as an XmlException.
            settings.ValidationEventHandler += (s, e) =>
            {
                throw new XmlException("Schema validation error: " + e.Message);
            };

            var doc = new XmlDocument();
            // Clearing the resolver stops the document from fetching external resources itself.
            doc.XmlResolver = null;
            // Validation happens while the document loads, so none of the code below runs on a
            // document that failed its schemas.
            doc.Load(XmlReader.Create(new StringReader(xml), settings));

            // Keys are lowercase because the lookup uses the lowercased local name, which makes
            // the match case-insensitive. For example, InsertTx5xxSample becomes inserttx5xxsample
            // and maps to Txxxx.
            Dictionary<string, SoapMethodEnum> methodEnumBySoapMethodName = new Dictionary<string, SoapMethodEnum>
            {
                { "inserthx5xxsample", SoapMethodEnum.Hxxxx },
                { "inserthx5xxsamplev2", SoapMethodEnum.Hxxxx_V2 },
                { "inserttx5xxsample", SoapMethodEnum.Txxxx },
                { "insertp85xxsample", SoapMethodEnum.P85xx },
                { "insertp8xxxsample", SoapMethodEnum.P8xxx },
                { "insertmodemtxhxsample", SoapMethodEnum.ModemSens },
                { "insertmsxsample", SoapMethodEnum.MSx },
                { "insertp2520sample", SoapMethodEnum.P2520 },
                { "insert3rdpartydevicesample", SoapMethodEnum.ThirdPartyDev },
                { "inserthx5xxco2sample", SoapMethodEnum.HxxxxCo2 },
                { "inserthx5xxco2samplev2", SoapMethodEnum.HxxxxCo2_V2 },
                { "inserttx5xxco2sample", SoapMethodEnum.TxxxxCo2 },
                { "insertp8xxxbininsample", SoapMethodEnum.P8xxxBinIn },
            };

            // Every enum value reachable from the name table needs an entry here, or the indexer
            // lookup below throws KeyNotFoundException.
            Dictionary<SoapMethodEnum, SoapMethod> nameAndNamespaceBySoapMethodEnum = new Dictionary<SoapMethodEnum, SoapMethod>
            {
                { SoapMethodEnum.Hxxxx, new SoapMethod { MethodName = "InsertHx5xxSample", NameSpace = "http://sensors.example/schemas/soapHx5xx.xsd" } },
                { SoapMethodEnum.Hxxxx_V2, new SoapMethod { MethodName = "InsertHx5xxSampleV2", NameSpace = "http://sensors.example/schemas/soapHx5xx_v2.xsd" } },
                { SoapMethodEnum.Txxxx, new SoapMethod { MethodName = "InsertTx5xxSample", NameSpace = "http://sensors.example/schemas/soapTx5xx_v2.xsd" } },
                { SoapMethodEnum.P85xx, new SoapMethod { MethodName = "InsertP85xxSample", NameSpace = "http://sensors.example/schemas/soapP85xx_v2.xsd" } },
                { SoapMethodEnum.P8xxx, new SoapMethod { MethodName = "InsertP8xxxSample", NameSpace = "http://sensors.example/schemas/soapP8xxx.xsd" } },
                { SoapMethodEnum.ModemSens, new SoapMethod { MethodName = "InsertModemTxHxSample", NameSpace = "http://sensors.example/schemas/soapTxHx.xsd" } },
                { SoapMethodEnum.MSx, new SoapMethod { MethodName = "InsertMSxSample", NameSpace = "http://sensors.example/schemas/soapMSx.xsd" } },
                { SoapMethodEnum.P2520, new SoapMethod { MethodName = "InsertP2520Sample", NameSpace = "http://sensors.example/schemas/soapP2520.xsd" } },
                { SoapMethodEnum.ThirdPartyDev, new SoapMethod { MethodName = "Insert3rdPartyDeviceSample", NameSpace = "http://sensors.example/schemas/soap3rdPartyDevice.xsd" } },
                { SoapMethodEnum.HxxxxCo2, new SoapMethod { MethodName = "InsertHx5xxCO2Sample", NameSpace = "http://sensors.example/schemas/soapHx5xxCO2.xsd" } },
                { SoapMethodEnum.HxxxxCo2_V2, new SoapMethod { MethodName = "InsertHx5xxCO2SampleV2", NameSpace = "http://sensors.example/schemas/soapHx5xxCO2_v2.xsd" } },
                { SoapMethodEnum.TxxxxCo2, new SoapMethod { MethodName = "InsertTx5xxCO2Sample", NameSpace = "http://sensors.example/schemas/soapTx5xxCO2.xsd" } },
                { SoapMethodEnum.P8xxxBinIn, new SoapMethod { MethodName = "InsertP8xxxBinInSample", NameSpace = "http://sensors.example/schemas/soapP8xxxBinIn.xsd" } },
            };


            var docEl = doc.DocumentElement;
            // Only local names are compared, ignoring case, so the envelope's prefix and namespace
            // are not checked here.
            ThrowOnNotElement(docEl, "envelope");
            // Body must be the envelope's first child node, so an envelope whose first child is a
            // Header element is rejected.
            var body = docEl.FirstChild;
            ThrowOnNotElement(body, "body");

            // Likewise, the method element must be the first child of Body.
            var node = body.FirstChild;

            if (!IsNodeElement(node))
                throw new XmlException("Mising element 'soap method'");

            // Lowercasing the name here is what lets the lowercase keys above match any casing.
            string soapMethodName = node.LocalName.ToLower();
            if (!methodEnumBySoapMethodName.ContainsKey(soapMethodName))
                throw new XmlException("Unknown method name found: " + node.LocalName);

            var parseMethod = methodEnumBySoapMethodName[soapMethodName];
            // An out parameter writes straight to the caller's variable, so a caller that catches
            // a later exception still sees the recognized method.
            method = parseMethod;

            var nameAndNamespace = nameAndNamespaceBySoapMethodEnum[parseMethod];

            // Only an unprefixed default namespace declaration is found under the name xmlns. A
            // method element that declares its namespace with a prefix has no such attribute and
            // is rejected. The value comparison below ignores case.
            var xmlnsAttr = node.Attributes["xmlns"];
            if (xmlnsAttr != null)
            {
                if (nameAndNamespace.NameSpace.ToLower() != xmlnsAttr.Value.ToLower())
                    throw new Exception("Bad xmlns found for method");
            }
            else
                throw new Exception("Method xmlns atribut not found");

            object parsed;
            // Each parser receives the method element itself and reads its children by name.
            switch (parseMethod)
            {
                case SoapMethodEnum.Hxxxx:
                    parsed = HxxxxParser.Parse(node);
                    break;

                case SoapMethodEnum.Hxxxx_V2:
                    parsed = HxxxxParser.ParseV2(node);
                    break;

                case SoapMethodEnum.Txxxx:
                    parsed = TxxxxParser.Parse(node);
                    break;

                case SoapMethodEnum.P85xx:
                    parsed = P85xxParser.Parse(node);
                    break;

                case SoapMethodEnum.P8xxx:
                    parsed = P8xxxParser.Parse(node);
                    break;

                case SoapMethodEnum.ModemSens:
                    parsed = ModemSensParser.Parse(node);
                    break;

                case SoapMethodEnum.MSx:
                    parsed = MSxParser.Parse(node);
                    break;

                case SoapMethodEnum.P2520:
                    parsed = P2520Parser.Parse(node);
                    break;

                case SoapMethodEnum.ThirdPartyDev:
                    parsed = _3rdPtyDevParser.Parse(node);
                    break;

                case SoapMethodEnum.HxxxxCo2:
                    parsed = HxxxxCO2Parser.Parse(node);
                    break;

                case SoapMethodEnum.HxxxxCo2_V2:
                    parsed = HxxxxCO2Parser.ParseV2(node);
                    break;

                case SoapMethodEnum.TxxxxCo2:
                    parsed = TxxxxCO2Parser.Parse(node);
                    break;

                case SoapMethodEnum.P8xxxBinIn:
                    parsed = P8xxxBinInParser.Parse(node);
                    break;

                default:
                    // Reached only for a value that is present in the name table but has no case
                    // here.
                    throw new NotSupportedException("Unsupported method: " + node.LocalName);
            }


            return parsed;
        }

        /// <summary>
        /// Null-safe test, used before any LocalName is read.
        /// </summary>
        internal static bool IsNodeElement(XmlNode node)
        {
            return node != null && node.NodeType == XmlNodeType.Element;
        }

        /// <summary>
        /// Throws when the node is null, is not an element, or has a local name that differs from
        /// locName, ignoring case.
        /// </summary>
        internal static void ThrowOnNotElement(XmlNode node, string locName)
        {
            if (!IsNodeElement(node) || node.LocalName.ToLower() != locName.ToLower())
                throw new XmlException("Mising element node '" + locName + "'");
        }
    }
}
