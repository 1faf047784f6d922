/*
 * Builds the start key order contact for a country. The country string is mapped to a DaiCode, and
 * only DE or CH with an existing contact file lead to an XML lookup. A lookup miss falls back to
 * the built-in German/Swiss default, and any other case gets an empty contact.
 */
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.StartKey.Models.Enumerations;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.StartKey.Models.Helper
{
    internal static class OrderStartKeyLoader
    {
        private const string ElementContact = "ANSPRECHPARTNER";
        private const string ElementContactData = "ANSPRECHPARTNERDATA";
        private const string ElementCountryCode = "LANDCODE";
        private const string ElementFunction = "FUNKTION";
        private const string FunctionStartKeyContact = "StartKey Kontakt";

        public static OrderStartKeyContact LoadContactData(string countryString, string contactFilePath)
        {
            OrderStartKeyContact returnContact;
            DaiCode daiCountryCode = CountryCodeParser.GetCurrentDaiCountryCode(countryString);

            //Only for germany and switzerland there exists a contact entry in the contact.xml
            bool regionHasContactData = daiCountryCode == DaiCode.DE || daiCountryCode == DaiCode.CH;
            // File.Exists is checked first so that a missing file gives null instead of an
            // exception. A malformed file still throws from XDocument.Load.
            XDocument xmlContacts = File.Exists(contactFilePath) ? XDocument.Load(contactFilePath) : null;

            if (regionHasContactData && xmlContacts != null)
            {
                // The LANDCODE element is compared against the enum's numeric value written as a
                // string, not against the enum name.
                string daiString = ((int)daiCountryCode).ToString();
                XElement contactElement = GetContactFromXml(xmlContacts, daiString);

                returnContact = (contactElement == null) ?
                    OrderStartKeyContact.GetDefaultGermanAndSwissStartKeyContact() :
                    contactElement.GetContactData();
            }
            else
            {
                returnContact = new OrderStartKeyContact();
            }

            return returnContact;
        }

        private static XElement GetContactFromXml(this XDocument contactXml, string daiString)
        {
            // Picks one ANSPRECHPARTNER entry under any ANSPRECHPARTNERDATA whose LANDCODE matches
            // and whose FUNKTION is exactly "StartKey Kontakt".
            return contactXml.Root.Elements(ElementContactData).AsParallel().Elements(ElementContact).Where(element => element.IsElementEqual(ElementCountryCode, daiString)).FirstOrDefault(element => element.IsElementEqual(ElementFunction, FunctionStartKeyContact));
        }
    }
}
