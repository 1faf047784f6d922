/*
 * A password box whose password can be bound: Password (a SecureString, two-way by default) follows
 * what is typed, and a password set from the source is shown in the box.
 */
using System.Security;
using System.Windows;
using System.Windows.Controls;
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.CustomControls
{
    public class CustomPasswordBox : UserControl
    {
        public static readonly DependencyProperty PasswordProperty =
            DependencyProperty.Register(nameof(Password), typeof(SecureString), typeof(CustomPasswordBox),
                new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnPasswordChanged));

        private readonly PasswordBox passwordBox = new PasswordBox();

        private bool isTyping;

        public CustomPasswordBox()
        {
            Content = passwordBox;
            passwordBox.PasswordChanged += (sender, e) =>
            {
                isTyping = true;
                SetCurrentValue(PasswordProperty, passwordBox.SecurePassword);
                isTyping = false;
            };
        }

        public SecureString Password
        {
            get => (SecureString)GetValue(PasswordProperty);
            set => SetValue(PasswordProperty, value);
        }

        private static void OnPasswordChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            var box = (CustomPasswordBox)sender;
            if (!box.isTyping)
            {
                box.passwordBox.Password = (e.NewValue as SecureString)?.Decrypt() ?? string.Empty;
            }
        }
    }
}
