/*
 * Holds one function-button mapping entry for display: a title, the mapping file path, an icon
 * path and a flag fixed at construction. The constructor's relativeIconPath is stored unchanged in
 * IconPath, and no path is resolved here.
 */
namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.Connections.FunctionButtons
{
    /// <summary>
    /// Mapping
    /// </summary>
    public class Mapping
    {
        public Mapping(string title, string filePath, string relativeIconPath, bool isAlternationEven)
        {
            Title = title;
            FilePath = filePath;
            IconPath = relativeIconPath;
            IsAlternationEven = isAlternationEven;
        }

        /// <summary>
        /// File path of the mapping file
        /// </summary>
        public string FilePath { get; set; }
        /// <summary>
        /// File path of the tooltip icon
        /// </summary>
        public string IconPath { get; set; }
        /// <summary>
        /// Even number indicator
        /// </summary>
        public bool IsAlternationEven { get; }
        /// <summary>
        /// Title of the tooltip icon or mapping
        /// </summary>
        public string Title { get; set; }
    }
}
