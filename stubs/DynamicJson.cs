// Stand-in for the DynamicJson library (namespace Codeplex.Data), which no package registry serves here.
// Only what the program calls, parsed by the framework's own JSON reader (JsonReaderWriterFactory).
using System;
using System.Collections;
using System.Dynamic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Json;
using System.Xml;
using System.Xml.Linq;

namespace Codeplex.Data
{
    public class DynamicJson : DynamicObject
    {
        readonly XElement xml;

        DynamicJson(XElement element)
        {
            xml = element;
        }

        public static dynamic Parse(Stream stream)
        {
            using (XmlDictionaryReader reader = JsonReaderWriterFactory.CreateJsonReader(stream, XmlDictionaryReaderQuotas.Max))
            {
                return ToValue(XElement.Load(reader));
            }
        }

        public bool IsObject
        {
            get { return (string)xml.Attribute("type") == "object"; }
        }

        // JSON objects and arrays stay dynamic; a missing member or JSON null is null.
        static object ToValue(XElement element)
        {
            if (element == null)
            {
                return null;
            }
            switch ((string)element.Attribute("type"))
            {
                case "object":
                case "array":
                    return new DynamicJson(element);
                case "number":
                    return (double)element;
                case "boolean":
                    return (bool)element;
                case "null":
                    return null;
                default:
                    return element.Value;
            }
        }

        public override bool TryGetMember(GetMemberBinder binder, out object result)
        {
            result = ToValue(xml.Element(binder.Name));
            return true;
        }

        public override bool TryGetIndex(GetIndexBinder binder, object[] indexes, out object result)
        {
            result = ToValue(xml.Element((string)indexes[0]));
            return true;
        }

        // foreach over an array, or a cast of an object to a [DataContract] class.
        public override bool TryConvert(ConvertBinder binder, out object result)
        {
            if (binder.Type == typeof(IEnumerable))
            {
                result = xml.Elements().Select(ToValue).ToList();
            }
            else
            {
                result = new DataContractJsonSerializer(binder.Type).ReadObject(xml.CreateReader(), false);
            }
            return true;
        }
    }
}
