using System.Windows.Controls;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core.Wpf.Mvvm;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Localization;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.MessageBox
{
    /// <summary>
    /// View model of the setup message boxes: the model's texts and buttons, and an optional
    /// content shown under the text.
    /// </summary>
    public class MessageBoxViewModel : ViewModel<MessageBoxModel>
    {
        public MessageBoxViewModel(MessageBoxModel model, ContentControl content) : base(model)
        {
            Content = content;
        }

        public ContentControl Content { get; }

        public MessageBoxType Type => Model.Type;

        public MessageBoxMode Mode => Model.Mode;

        public string Title => Model.Title;

        public string Text => Model.Text;

        public string CommentText => Model.CommentText;

        public bool TextCenter => Model.TextCenter;

        public bool ShowCloseButton => Model.ShowCloseButton;

        public bool ShowSupportButton => Model.ShowSupportButton;

        public bool ShowCheckBox => Model.CheckBoxType != MessageBoxCheckBoxType.None;

        public string CheckBoxText => Resources.Common_DoNotShowAgain;

        public bool IsCheckBoxChecked
        {
            get => Model.IsAlwaysAllowedToSkip;
            set
            {
                Model.IsAlwaysAllowedToSkip = value;
                OnPropertyChanged();
            }
        }

        public MessageBoxButtonViewModel SupportButton => Model.SupportButton;

        public MessageBoxButtonViewModel LeftButton => Model.LeftButton;

        public MessageBoxButtonViewModel MiddleButton => Model.MiddleButton;

        public MessageBoxButtonViewModel RightButton => Model.RightButton;
    }
}
