/*
 * Declares the contract of a setup page: navigation guards, an id, a change flag, a PageState and
 * its WPF Page view, plus calls for one-time and per-direction initialisation, saving, skipping
 * and closing. The generic form adds import and export of a configuration type restricted to
 * classes with a parameterless constructor, the same constraint ISerializationService uses.
 */
using Bririfen.Evlelix.TesterSetup.ConfigAssist.StateMachine;
using System.Windows.Controls;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages
{
    public interface ISetupPage
    {
        bool BackwardAllowed { get; }

        bool ForwardAllowed { get; }

        Core.PageId Id { get; }

        bool IsChanged { get; }

        PageState PageState { get; }

        Page PageView { get; }

        void Close();

        void Init(Direction direction);

        void InitOnce();

        void Save(bool throwError);

        void Skip();

        void TryToSkip();
    }

    public interface ISetupPage<T> : ISetupPage where T : class, new()
    {
        T ExportConfig();

        void ImportConfig(T configuration);
    }

    public enum PageState
    {
        /// <summary>
        /// Init is value 0, so an unset PageState reads as Init.
        /// </summary>
        Init,
        PartlyComplete,
        Complete,
        Error,
        Info
    }
}
