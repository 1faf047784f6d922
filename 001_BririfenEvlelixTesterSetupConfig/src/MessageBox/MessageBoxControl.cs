/*
 * Base for message box views. Each instance gets a fresh Guid id, takes keyboard focus when
 * displayed, and raises OnCloseRequested at most once, carrying that id in
 * MessageBoxCloseEventArgs.
 */
using System;
using System.Windows.Controls;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.MessageBox
{
    public class MessageBoxCloseEventArgs : EventArgs
    {
        public Guid MessageBoxId { get; set; }
    }

    public class MessageBoxControl : UserControl
    {
        private bool hasRequestedClose;

        private readonly object locker = new object();

        protected MessageBoxControl()
        {
            MessageBoxId = Guid.NewGuid();
            Focusable = true;
        }

        public event EventHandler<MessageBoxCloseEventArgs> OnCloseRequested;

        public Guid MessageBoxId { get; }

        public MessageBoxType MessageBoxType { get; set; }

        public virtual void OnDisplayed()
        {
            Focus();
        }

        public void RequestClose()
        {
            // The lock makes the check-and-set atomic, so repeated or concurrent calls raise the
            // event once. The event itself is raised after the lock is released.
            lock (locker)
            {
                if (hasRequestedClose)
                {
                    return;
                }

                hasRequestedClose = true;
            }

            OnCloseRequested?.Invoke(this, new MessageBoxCloseEventArgs
            {
                MessageBoxId = MessageBoxId
            });
        }
    }
}
