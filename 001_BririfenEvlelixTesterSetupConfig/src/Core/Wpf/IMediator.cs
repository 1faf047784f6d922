/*
 * Declares a mediator keyed by message: callbacks register under a message, with or without a
 * typed argument, and NotifyColleagues sends that message with no payload, one typed object or a
 * params array.
 */
using System;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Core.Wpf
{
    public interface IMediator<TMessage>
    {
        void NotifyColleagues(TMessage message, params object[] args);

        void NotifyColleagues<T>(TMessage message, T obj);

        void NotifyColleagues(TMessage message);

        void Register<T>(TMessage message, Action<T> callback);

        void Register(TMessage message, Action callback);
    }
}
