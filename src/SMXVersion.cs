/*
 * Maps SMX format versions to their root schema type and a converter, and reads a file's version
 * from the namespace of its root element. SMXVersioning holds the ordered registry, and a lookup
 * by version creates the root object or the converter through a parameterless constructor. A
 * converter deep-copies a source model of any version into its own root type by matching property
 * names; the 0.2 converter also renumbers duplicate panel ids. Registry lookups rely on SMXVersion
 * comparing by its major.minor text.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;

namespace Autodesk.SMX.Core
{
    internal class SMXVersioning
    {
        /// <summary>
        /// Entries must stay in ascending order because LatestVersion takes the last one, so a new
        /// version is appended at the end.
        /// </summary>
        static List<VersionInfo> _versions = new List<VersionInfo> 
        {
            new VersionInfo(new SMXVersion(0, 1), typeof(Schema0_1.SMX), typeof(SMXConverter0_1)),
            new VersionInfo(new SMXVersion(0, 2), typeof(Schema.SMXModel), typeof(SMXConverter0_2))
        };
        public static List<VersionInfo> Versions { get { return _versions; } }

        internal static object CreateSmxObjectForVersion(SMXVersion version)
        {
            var smxType = _versions.FirstOrDefault(vi => vi.Version==version);
            if (smxType != null)
                return smxType.SMXType.GetConstructor(new Type[0]).Invoke(new object[0]);

            throw new InvalidOperationException("No SMX object for version " + version.ToString());
        }

        internal static SMXConverter GetSmxConverterForVersion(SMXVersion version)
        {
            var converter = _versions.FirstOrDefault(vi => vi.Version == version);
            if (converter != null)
                return (SMXConverter) converter.SMXConverterType.GetConstructor(new Type[0]).Invoke(new object[0]);

            throw new InvalidOperationException("No converter for SMX output version " + version.ToString());
        }

        /// <summary>
        /// The source's own version is not checked; the target converter copies whatever properties
        /// match by name.
        /// </summary>
        internal static object SmxConvertToVersion(object smxSource, SMXVersion version)
        {
            return GetSmxConverterForVersion(version).ConvertFrom(smxSource);
        }
    }

    internal class VersionInfo
    {
        public VersionInfo(SMXVersion version, Type smxType, Type smxConverterType)
        {
            this.Version = version;
            this.SMXType = smxType;
            this.SMXConverterType = smxConverterType;
        }

        public SMXVersion Version { get; private set; }
        public Type SMXType { get; private set; }
        public Type SMXConverterType { get; private set; }
    }

    internal abstract class SMXConverter
    {
        public abstract object ConvertFrom(object input);
        public abstract SMXVersion OutputVersion { get; }

        /// <summary>
        /// Picks a copy strategy: null stays null; an object already of the target type that
        /// implements ICloneable is cloned, which covers strings; any other reference object is
        /// rebuilt as a new target-type instance with matching properties copied; value types such
        /// as ints and enums are returned as they are.
        /// </summary>
        public static object DeepCopy(object input, Type outputElementType)
        {
            if (input == null)
                return null;
            if (input.GetType().Equals(outputElementType) && input is ICloneable) 
            {
                return ((ICloneable)input).Clone();
            }
            else if (input.GetType().IsClass) 
            {
                var output = outputElementType.GetConstructor(new Type[0]).Invoke(new object[0]);
                DeepCopyProperties(input, output);
                return output;
            }
            else
            {
                return input;
            }
        }

        /// <summary>
        /// The copy is driven from the output side: each XML property of the output type is looked
        /// up on the input by the same name, then by the name with its first letter's case changed,
        /// so a property can match across versions whose names differ only in that way. Output
        /// properties with no input counterpart keep the values the output constructor gave them.
        /// </summary>
        public static void DeepCopyProperties(object input, object output)
        {
            foreach (var prop in Model.GetXmlProperties(output.GetType()))
            {
                var inputProp = Model.GetProperty(input.GetType(), prop.Name);
                if (inputProp == null)
                    inputProp = Model.GetProperty(input.GetType(), Schema.Element.ChangeFirstCharCase(prop.Name));

                if (inputProp != null)
                {
                    // Generic lists are filled in place rather than replaced, so the output
                    // constructor must already have created the list; copied elements are appended
                    // after anything it already holds.
                    if (prop.GetValue(output, null) is IList && prop.PropertyType.GetGenericArguments().Count() > 0)
                    {
                        DeepCopyCollection((IList) inputProp.GetValue(input, null), (IList) prop.GetValue(output, null), prop.PropertyType.GetGenericArguments()[0]);
                    }
                    else
                    {
                        prop.SetValue(output, DeepCopy(inputProp.GetValue(input, null), prop.PropertyType), null);
                    }                    
                }
            }
        }

        /// <summary>
        /// Each element is converted to the output list's generic argument type; the input list
        /// must be non-null, because it is enumerated directly.
        /// </summary>
        static void DeepCopyCollection(IList input, IList output, Type outputElementType)
        {
            foreach (var element in input)
            {
                var elementOutput = DeepCopy(element, outputElementType);
                output.Add(elementOutput);
            }
        }

    }

    internal class SMXConverter0_1 : SMXConverter
    {
        public override object ConvertFrom(object input)
        {
            var outputSmx = new Schema0_1.SMX();
            DeepCopyProperties(input, outputSmx);

            return outputSmx;
        }

        public override SMXVersion OutputVersion
        {
            get { return new SMXVersion(0,1); }
        }
    }

    internal class SMXConverter0_2 : SMXConverter
    {
        public override object ConvertFrom(object input)
        {
            var outputSmxModel = new Schema.SMXModel();
            DeepCopyProperties(input, outputSmxModel);

            // Panel ids must be unique after conversion: the first panel with a given id keeps it,
            // and each later duplicate takes the next number above the highest original id.
            // Example: ids 3, 5, 3 give a highest id of 5, so the second 3 becomes 6, leaving 3,
            // 5, 6.
            var ids = new HashSet<int>();
            // Max throws on an empty sequence, hence the fallback to 0; with no panels the loop
            // then does nothing.
            int highestId = outputSmxModel.Panels.Any()
                ? outputSmxModel.Panels.Max(p => p.Id)
                : 0;
            foreach(var p in outputSmxModel.Panels)
            {
                if (ids.Contains(p.Id))
                    p.Id = ++highestId;
                
                ids.Add(p.Id);
            }
            
            return outputSmxModel;
        }

        public override SMXVersion OutputVersion
        {
            get { return new SMXVersion(0,2); }
        }
    }

    public class SMXVersion
    {
        public SMXVersion(int major, int minor)
        {
            Major = major;
            Minor = minor;
        }

        public int Major { get; private set; }
        public int Minor { get; private set; }

        public static SMXVersion LatestVersion
        {
            get 
            { 
                return SMXVersioning.Versions.Last().Version;
            }
        }

        public override string ToString()
        {
            return string.Format("{0}.{1}", Major, Minor);
        }

        /// <summary>
        /// Equality compares the major.minor text, so two instances of 0.2 are equal, and an object
        /// that is not an SMXVersion never is.
        /// </summary>
        public override bool Equals(object obj)
        {
            return obj is SMXVersion && this.ToString() == obj.ToString();
        }

        public override int GetHashCode()
        {
            // Equal versions always get equal hashes; for example 0.2 gives 2 and 1.5 gives 1005.
            return Minor + 1000 * Major;
        }

        public static bool operator ==(SMXVersion a, SMXVersion b) 
        { 
            // Static object.Equals handles nulls before the override runs: two nulls are equal,
            // and a single null is unequal.
            return Equals(a, b);
        }

        public static bool operator !=(SMXVersion a, SMXVersion b)
        {
            return !(a == b);
        }
        
        public static SMXVersion GetSmxVersion(string smxFile)
        {
            using (FileStream stream = File.OpenRead(smxFile))
            using (var reader = new StreamReader(stream))
            {
                return GetSmxVersion(reader);
            }
        }

        public static SMXVersion GetSmxVersion(TextReader smxTextReader)
        {
            using (var reader = new XmlTextReader(smxTextReader))
            {
                // Nodes are scanned in document order and the scan stops at the first one named
                // SMX or SMXModel; nothing after it is read.
                while (reader.Read())
                {
                    if (reader.Name == "SMX" || reader.Name == "SMXModel")
                    {
                        // The version sits between a fixed prefix and the .com suffix. Example: a
                        // namespace made of the prefix followed by 0.2.com leaves 0.2.com once the
                        // prefix is stripped and 0.2 once it is cut at the suffix, giving major 0
                        // and minor 2.
                        var smxNsPrefix = "http://autodesk.smx.";
                        var smxNsSuffix = ".com";
                        var ns = reader.NamespaceURI;

                        if (ns.IndexOf(smxNsPrefix) != 0)
                        {
                            throw new InvalidDataException("Invalid version format in SMX NamespaceURI: " + reader.NamespaceURI);
                        }
                        ns = ns.Substring(smxNsPrefix.Length);
                        if (ns.IndexOf(smxNsSuffix) < 0)
                        {
                            throw new InvalidDataException("Invalid version format in SMX NamespaceURI: " + reader.NamespaceURI);
                        }
                        ns = ns.Substring(0, ns.IndexOf(smxNsSuffix));

                        // Exactly two dot-separated integer parts are accepted; anything else
                        // throws InvalidDataException carrying the full namespace.
                        string[] parts = ns.Split(new Char[] { '.' });
                        if (parts.Length != 2)
                        {
                            throw new InvalidDataException("Invalid version format in SMX NamespaceURI: " + reader.NamespaceURI);
                        }
                        int minor;
                        int major;
                        if (!int.TryParse(parts[0], out major))
                        {
                            throw new InvalidDataException("Invalid version format in SMX NamespaceURI: " + reader.NamespaceURI);
                        }
                        if (!int.TryParse(parts[1], out minor))
                        {
                            throw new InvalidDataException("Invalid version format in SMX NamespaceURI: " + reader.NamespaceURI);
                        }

                        return new SMXVersion(major, minor);
                    }
                }
            }
            // Reached when no node has either root name.
            throw new InvalidDataException("no NamespaceURI for version info in SMX");
        }
    }
}
