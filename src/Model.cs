/*
 * Wraps an SMXModel and moves it to and from files. Load reads the file's version, deserializes
 * with the schema class of that version and converts the result to the latest one before wrapping
 * it. Save does the reverse conversion when an older version is asked for. GetTable and GetEntity
 * map each ETable member to the matching collection or by-id dictionary of the data. The unknown
 * member gives an empty sequence or null.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Serialization;
using Autodesk.SMX.Core.Schema;

namespace Autodesk.SMX.Core
{
    public class Model
    {
        /// <summary>
        /// Every Model, including those made by Load, calls InitCollectionsObservers on its data
        /// before any use.
        /// </summary>
        public Model(SMXModel data)
        {
            Data = data;
            data.InitCollectionsObservers();
        }

        public SMXModel Data { get; private set; }

        public static Model Load(string smxFile)
        {
            var version = SMXVersion.GetSmxVersion(smxFile);
            // The serializer type comes from a fresh object made for that version, so a 0.1 file
            // is read with the 0.1 classes.
            var serializer = new XmlSerializer(SMXVersioning.CreateSmxObjectForVersion(version).GetType());
            object smx;
            using (var stream = File.OpenRead(smxFile))
            {
                smx = serializer.Deserialize(stream);
            }

            // Only an older file is converted; a file already at the latest version is wrapped as
            // read.
            if (version != SMXVersion.LatestVersion)
                smx = SMXVersioning.SmxConvertToVersion(smx, SMXVersion.LatestVersion);

            return new Model((SMXModel)smx);
        }

        public void Save(string smxFile, SMXVersion version)
        {
            // At the latest version the live Data itself is serialized. Otherwise a converted
            // object is written, and the file tests expect an unreachable version such as 9.9 to
            // throw InvalidOperationException.
            var smx = version == SMXVersion.LatestVersion ? Data : SMXVersioning.SmxConvertToVersion(Data, version);
            var serializer = new XmlSerializer(smx.GetType());
            using (var stream = File.Create(smxFile))
            {
                serializer.Serialize(stream, smx);
            }
        }

        public IEnumerable<Element> GetTable(ETable table)
        {
            switch (table)
            {
                case ETable.Nodes: return Data.Nodes;
                case ETable.Bars: return Data.Bars;
                case ETable.Panels: return Data.Panels;
                case ETable.PointSupports: return Data.PointSupports;
                case ETable.LineSupports: return Data.LineSupports;
                case ETable.AreaSupports: return Data.AreaSupports;
                case ETable.Levels: return Data.Levels;
                case ETable.Loads: return Data.Loads;
                case ETable.LoadCases: return Data.LoadCases;
                case ETable.LoadCombinations: return Data.LoadCombinations;
                case ETable.RigidLinks: return Data.RigidLinks;
                // unknown, and any value outside the listed members, yields an empty sequence
                // rather than null.
                default: return Enumerable.Empty<Element>();
            }
        }

        public Element GetEntity(ETable table, int smxId)
        {
            switch (table)
            {
                case ETable.Nodes: return Find(Data.NodesById, smxId);
                case ETable.Bars: return Find(Data.BarsById, smxId);
                case ETable.Panels: return Find(Data.PanelsById, smxId);
                case ETable.PointSupports: return Find(Data.PointSupportsById, smxId);
                case ETable.LineSupports: return Find(Data.LineSupportsById, smxId);
                case ETable.AreaSupports: return Find(Data.AreaSupportsById, smxId);
                case ETable.Levels: return Find(Data.LevelsById, smxId);
                case ETable.Loads: return Find(Data.LoadsById, smxId);
                case ETable.LoadCases: return Find(Data.LoadCasesById, smxId);
                case ETable.LoadCombinations: return Find(Data.LoadCombinationsById, smxId);
                case ETable.RigidLinks: return Find(Data.RigidLinksById, smxId);
                default: return null;
            }
        }

        /// <summary>
        /// Walks every ETable value; unknown always gives an empty table, so the result is true
        /// exactly when all eleven listed tables are empty. Tables outside ETable, such as
        /// sections, are not checked.
        /// </summary>
        public bool IsModelEmpty()
        {
            return Enum.GetValues(typeof(ETable)).Cast<ETable>().All(table => !GetTable(table).Any());
        }

        /// <summary>
        /// Reads a model-level attribute, not an element one. A value of "7 8" gives the strings
        /// "7" and "8"; a missing attribute gives an empty sequence.
        /// </summary>
        public IEnumerable<string> GetSelection(string idName)
        {
            var attribute = Data.AnyAttr.FirstOrDefault(a => a.Name == idName);
            if (attribute == null)
                return Enumerable.Empty<string>();

            return attribute.Value.Split(ExternalParameters.ExternalAttributeListSeparators, StringSplitOptions.RemoveEmptyEntries);
        }

        /// <summary>
        /// Keeps only public instance properties with both a public getter and setter and no
        /// XmlIgnore, so a get-only property is skipped.
        /// </summary>
        public static IEnumerable<PropertyInfo> GetXmlProperties(Type type)
        {
            return type.GetProperties(BindingFlags.Public | BindingFlags.Instance)
                .Where(p => p.GetGetMethod() != null && p.GetSetMethod() != null && !p.IsDefined(typeof(XmlIgnoreAttribute), true));
        }

        public static PropertyInfo GetProperty(Type type, string name)
        {
            return type.GetProperty(name, BindingFlags.Public | BindingFlags.Instance);
        }

        /// <summary>
        /// An id missing from the dictionary gives null instead of throwing.
        /// </summary>
        static Element Find<T>(Dictionary<int, T> elementsById, int smxId) where T : Element
        {
            T element;
            return elementsById.TryGetValue(smxId, out element) ? element : null;
        }
    }
}
