using Bririfen.Evlelix.TesterSetup.ConfigAssist.Localization;

using System.Linq;
using System.Reflection;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.StartKey.Models
{
    internal class OrderStartKeyContact
    {
        /// <summary>
        /// The email of <see cref="GermanAndSwissAdditionalText"/>
        /// </summary>
        public const string GermanAndSwissEmail = "keyorders@helpdesk.example";

        /// <summary>
        /// The fax of <see cref="GermanAndSwissAdditionalText"/>
        /// </summary>
        public const string GermanAndSwissFax = "+00 12 34 56 78 90";

        /// <summary>
        /// The phone number of <see cref="GermanAndSwissAdditionalText"/>
        /// </summary>
        public const string GermanAndSwissPhone = "+00 12 34 567 890";

        /// <summary>
        /// The additional text for <see cref="GermanAndSwissEmail"/>, <see cref="GermanAndSwissFax"/>, <see cref="GermanAndSwissPhone"/>
        /// as fixed value in XD pad Config Assist
        /// </summary>
        public static readonly string GermanAndSwissAdditionalText = Resources.StartKey_OrderStartKey_GermanAndSwiss;

        /// <summary>
        /// Contains default values for German- and Switzerland-markets.
        /// </summary>
        /// <returns>The new <see cref="OrderStartKeyContact"/></returns>
        public static OrderStartKeyContact GetDefaultGermanAndSwissStartKeyContact()
        {
            return new OrderStartKeyContact
            {
                Email = OrderStartKeyContact.GermanAndSwissEmail,
                Phone = OrderStartKeyContact.GermanAndSwissPhone,
                Fax = OrderStartKeyContact.GermanAndSwissFax,
                AdditionalText = OrderStartKeyContact.GermanAndSwissAdditionalText
            };
        }

        /// <summary>
        /// gets or sets additional text
        /// </summary>
        public string AdditionalText { get; set; } = string.Empty;

        /// <summary>
        /// gets or sets address string
        /// </summary>
        public string Address { get; set; } = string.Empty;

        /// <summary>
        /// gets or sets company name
        /// </summary>
        public string CompanyName { get; set; } = string.Empty;

        /// <summary>
        /// gets or sets email address string in format 'email: ...@....com',
        /// </summary>
        public string Email { get; set; } = string.Empty;

        /// <summary>
        /// gets or sets fax string in format 'fax: ...',
        /// </summary>
        public string Fax { get; set; } = string.Empty;

        /// <summary>
        /// gets or sets phone string in format 'phone: ...',
        /// </summary>
        public string Phone { get; set; } = string.Empty;

        /// <summary>
        /// gets or sets url string in format 'www.mycompany.com'
        /// </summary>
        public string Url { get; set; } = string.Empty;

        /// <summary>
        /// determine if all properties are empty (null, empty, whitespace)
        /// </summary>
        /// <returns>true, if all properties are null or empty</returns>
        public bool IsEmpty()
        {
            return typeof(OrderStartKeyContact).GetProperties()
                .Where(property => property.GetValue(this) is string)
                .Select(property => (string)property.GetValue(this))
                .All(value => string.IsNullOrWhiteSpace(value));
        }
    }
}
