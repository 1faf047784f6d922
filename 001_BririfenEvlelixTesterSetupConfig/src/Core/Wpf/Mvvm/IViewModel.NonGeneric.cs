namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Core.Wpf.Mvvm
{
    /// <summary>
    /// Marks a view model.
    /// </summary>
    public interface IViewModel
    {
    }
}
