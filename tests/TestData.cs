/*
 * Helpers that attach named attributes to schema elements, so tests can give entities native or
 * foreign ids; every attribute is created from one shared XmlDocument.
 */
using System.Xml;
using Autodesk.SMX.Core.Schema;

static class TestData
{
    static readonly XmlDocument Document = new XmlDocument();

    public static XmlAttribute Attribute(string name, string value)
    {
        var attribute = Document.CreateAttribute(name);
        attribute.Value = value;
        return attribute;
    }

    /// <summary>
    /// Returns the element itself so calls chain, as in new Node().With(a, x).With(b, y).
    /// </summary>
    public static T With<T>(this T element, string name, string value) where T : Element
    {
        element.AnyAttr.Add(Attribute(name, value));
        return element;
    }
}
