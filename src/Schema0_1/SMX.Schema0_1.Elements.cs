/*
 * XML classes of the older 0.1 file format, all in the 0.1 namespace, with their values stored as
 * attributes. The file tests show a 0.1 file read through these classes and converted to the
 * current model on load.
 */
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;

namespace Autodesk.SMX.Core.Schema0_1
{
    [XmlType(Namespace = "http://autodesk.smx.0.1.com")]
    public class node
    {
        [XmlAttribute]
        public int id { get; set; }

        [XmlAttribute]
        public double x { get; set; }

        [XmlAttribute]
        public double y { get; set; }

        [XmlAttribute]
        public double z { get; set; }
    }

    /// <summary>
    /// Refers to its end nodes and its section by id, not by object.
    /// </summary>
    [XmlType(Namespace = "http://autodesk.smx.0.1.com")]
    public class bar
    {
        [XmlAttribute]
        public int id { get; set; }

        [XmlAttribute]
        public int startNode { get; set; }

        [XmlAttribute]
        public int endNode { get; set; }

        [XmlAttribute]
        public int sectionId { get; set; }
    }

    [XmlType(Namespace = "http://autodesk.smx.0.1.com")]
    public class section
    {
        [XmlAttribute]
        public int id { get; set; }

        [XmlAttribute]
        public string name { get; set; }
    }

    [XmlType(Namespace = "http://autodesk.smx.0.1.com")]
    public class panel
    {
        [XmlAttribute]
        public int id { get; set; }

        [XmlAttribute]
        public string name { get; set; }
    }

    /// <summary>
    /// Keeps any unknown child XML elements through XmlAnyElement. The list is created in the
    /// constructor, so it is not null on a new object.
    /// </summary>
    [XmlType(Namespace = "http://autodesk.smx.0.1.com")]
    public class externalParams
    {
        public externalParams()
        {
            this.any = new List<XmlElement>();
        }

        [XmlAnyElement]
        public List<XmlElement> any { get; set; }
    }
}
