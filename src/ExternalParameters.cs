/*
 * Reads extension attributes of a schema Element by name. A null element or a missing attribute
 * gives null, or an empty sequence for the list form, whose values are split on spaces and commas.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.SMX.Core.Schema;

namespace Autodesk.SMX.Core
{
    public static class ExternalParameters
    {
        public static readonly char[] ExternalAttributeListSeparators = { ' ', ',' };

        public static string GetSmxAttribute(Element element, string name)
        {
            if (element == null)
                return null;

            var attribute = element.AnyAttr.FirstOrDefault(a => a.Name == name);
            return attribute == null ? null : attribute.Value;
        }

        public static IEnumerable<int> GetSmxAttributeListInt(Element element, string name)
        {
            var value = GetSmxAttribute(element, name);
            if (value == null)
                return Enumerable.Empty<int>();

            // "10 11" and "12,13" both give two ints. A token that is not an integer makes
            // int.Parse throw.
            return value.Split(ExternalAttributeListSeparators, StringSplitOptions.RemoveEmptyEntries).Select(int.Parse).ToList();
        }
    }
}
