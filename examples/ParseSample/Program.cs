// Parses the SOAP message in FILE and prints the method and the checked values as JSON.
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Xml;
using WebSensorParser.Verifiers;
using WebSensorParserNetStd.Converters;

if (args.Length != 1)
{
    Console.Error.WriteLine("usage: dotnet run --project examples/ParseSample -- FILE");
    return 2;
}

try
{
    var parsed = WebSensorXmlConverter.Parse(File.ReadAllText(args[0]), out var method);
    Console.WriteLine(method);
    Console.WriteLine(JsonSerializer.Serialize(parsed, parsed.GetType(), new JsonSerializerOptions
    {
        WriteIndented = true,
        // MSx channel values are NaN when the logger reports an error.
        NumberHandling = JsonNumberHandling.AllowNamedFloatingPointLiterals,
    }));
    return 0;
}
catch (Exception ex) when (ex is ParseException || ex is XmlException)
{
    Console.Error.WriteLine($"{ex.GetType().Name}: {ex.Message}");
    return 1;
}
