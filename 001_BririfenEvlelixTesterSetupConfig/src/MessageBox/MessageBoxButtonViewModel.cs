/*
 * Describes one message box button. Every constructor funnels into the five-argument one, which
 * hands text, image path, action and visibility to the base class. From which of text and image
 * path are present, it then derives the MessageBoxButtonType, the value ButtonStyleConverter maps
 * to a style.
 */
using Bririfen.Evlelix.TesterSetup.ConfigAssist.Core.Gui;
using System;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.MessageBox
{
    public class MessageBoxButtonViewModel : BaseButtonViewModel
    {
        /// <summary>
        /// Constructors without isCancelButton set this member to false.
        /// </summary>
        public MessageBoxButtonViewModel() : this(string.Empty, false)
        {
        }

        /// <summary>
        /// Overloads without an image path pass null for it, so they always produce a Text button.
        /// </summary>
        public MessageBoxButtonViewModel(string text, bool visible) : this(text, null, null, visible, false)
        {
        }

        public MessageBoxButtonViewModel(string text, Action action, bool visible) : this(text, null, action, visible, false)
        {
        }

        public MessageBoxButtonViewModel(string text, string imagePath, Action action, bool visible) : this(text, imagePath, action, visible, false)
        {
        }

        public MessageBoxButtonViewModel(
            string text,
            Action action,
            bool visible,
            bool isCancel) : this(text, null, action, visible, isCancel)
        { }

        public MessageBoxButtonViewModel(
            string text,
            bool visible,
            bool isCancel) : this(text, null, null, visible, isCancel)
        { }

        public MessageBoxButtonViewModel(
            string text,
            string imagePath,
            bool visible,
            bool isCancel) : this(text, imagePath, null, visible, isCancel)
        { }


        public MessageBoxButtonViewModel(
            string text,
            string imagePath,
            Action action,
            bool visible,
            bool isCancel) : base(text, imagePath, action, visible)
        {
            // A blank image path gives Text even when the text is blank too. Only an image with
            // blank text gives Image, and both present give TextImage. Example: ("OK", null) gives
            // Text, (null, "x.svg") gives Image, and ("OK", "x.svg") gives TextImage.
            if (string.IsNullOrWhiteSpace(imagePath))
            {
                Type = MessageBoxButtonType.Text;
            }
            else if (string.IsNullOrWhiteSpace(text))
            {
                Type = MessageBoxButtonType.Image;
            }
            else
            {
                Type = MessageBoxButtonType.TextImage;
            }

            IsCancelButton = isCancel;
        }

        /// <summary>
        /// Set only in the constructor, so it reflects the text and image path passed at creation.
        /// </summary>
        public MessageBoxButtonType Type { get; private set; }

        /// <summary>
        /// Cancel buttons are considered as close messagebox and are always enabled
        /// </summary>
        public bool IsCancelButton { get; set; }
    }
}
