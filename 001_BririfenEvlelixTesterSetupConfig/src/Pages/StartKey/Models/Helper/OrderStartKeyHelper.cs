/*
 * Extension helpers that read contact details from XML elements. Element lookups return empty
 * strings or false when an element is absent, so callers never check for null.
 */
using System.Xml.Linq;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.StartKey.Models.Helper
{
    internal static class OrderStartKeyHelper
    {
        private const string ElementEmail = "EMAIL";
        private const string ElementFax = "FAX";
        private const string ElementPhone = "TELEFON";
        private const string ElementUrl = "URL";

        /// <summary>
        /// Missing EMAIL, TELEFON, FAX or URL children yield empty strings, so every property of
        /// the returned contact is set.
        /// </summary>
        public static OrderStartKeyContact GetContactData(this XContainer contactContainer)
        {
            return new OrderStartKeyContact
            {
                Email = GetElementStringFromXml(contactContainer, ElementEmail),
                Phone = GetElementStringFromXml(contactContainer, ElementPhone),
                Fax = GetElementStringFromXml(contactContainer, ElementFax),
                Url = GetElementStringFromXml(contactContainer, ElementUrl)
            };
        }

        public static string GetElementStringFromXml(this XContainer container, string elementName)
        {
            return container.Element(elementName)?.Value ?? string.Empty;
        }

        public static bool IsElementEqual(this XContainer container, string fieldName, string contentString)
        {
            // The comparison is ordinal and case-sensitive. A missing field gives false, and an
            // element whose value is "A" does not equal "a".
            return container.Element(fieldName)?.Value.Equals(contentString, System.StringComparison.Ordinal) ?? false;
        }

        public static bool IsSubElementEqual(this XContainer container, string subElementName, string fieldName, string contentString)
        {
            // Only the first child element with this name is examined.
            XElement subElement = container.Element(subElementName);

            if (subElement == null)
            {
                return false;
            }

            return IsElementEqual(subElement, fieldName, contentString);
        }
    }
}
