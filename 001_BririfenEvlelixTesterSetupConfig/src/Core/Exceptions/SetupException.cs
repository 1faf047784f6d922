/*
 * Abstract root of the setup error types. It stores a title, comment text and error code next to
 * the standard message, and every subclass reaches these through one of its two main constructors,
 * which set the same three values.
 */
using System;
using System.Runtime.Serialization;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Core.Exceptions
{
    [Serializable]
    public abstract class SetupException : Exception
    {
        protected SetupException(string title, string message, string commentText, ErrorCode errorCode) : base(message)
        {
            this.ErrorCode = errorCode;
            this.Title = title;
            this.CommentText = commentText;
        }

        protected SetupException(string title, string message, string commentText, ErrorCode errorCode, Exception innerException) : base(message, innerException)
        {
            this.ErrorCode = errorCode;
            this.Title = title;
            this.CommentText = commentText;
        }

        protected SetupException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }


        /// <summary>
        /// Set only in the constructors; the private setters keep these values fixed once the
        /// exception exists.
        /// </summary>
        public string CommentText { get; private set; }
        public ErrorCode ErrorCode { get;private set; }
        public string Title { get; private set; }
    }
}
