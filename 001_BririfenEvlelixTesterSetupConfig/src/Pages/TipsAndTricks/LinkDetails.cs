namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.TipsAndTricks
{
    public class LinkDetails
    {
        /// <summary>
        /// To read the nodes (elements) of the XML file, the link node should include 3 segments; Title, URL and path of the icon.
        /// Please note that IconPath is optional element and there is no need to value it in the XML file.
        /// </summary>
        public const int NumberOfElementsWithIcon = 3;

        /// <summary>
        /// To read the nodes (elements) of the XML file, the link node should include 2 segments; Title, and URL.
        /// </summary>
        public const int NumberOfElementsWithoutIcon = 2;

        public LinkDetails(string title, string url, string relativeIconPath)
        {
            Title = title;
            Url = url;
            IconPath = relativeIconPath;
        }

        /// <summary>
        /// Path of the icon (this property is optional).
        /// </summary>
        public string IconPath { get; set; }

        /// <summary>
        /// Title name of the link.
        /// </summary>
        public string Title { get; set; }

        /// <summary>
        /// URL of the link.
        /// </summary>
        public string Url { get; set; }
    }
}
