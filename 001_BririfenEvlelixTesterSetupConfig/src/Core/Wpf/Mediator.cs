using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Threading;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Core.Wpf
{
    /// <summary>
    /// Mediator
    /// </summary>
    /// <typeparam name="TMessage"></typeparam>
    public class Mediator<TMessage> : DispatcherObject, IMediator<TMessage> where TMessage : IComparable, IFormattable, IConvertible
    {
        #region members
        /// <summary>
        /// Mediations map
        /// </summary>
        private readonly Dictionary<TMessage, List<MediatorAction>> mediationsMap;
        #endregion

        #region constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="Mediator{TMessage}" /> class.
        /// </summary>
        /// <exception cref="System.InvalidOperationException">Cannot create Mediator on a thread that does not have a Dispatcher.</exception>
        public Mediator()
        {
            if (Dispatcher == null)
            {
                throw new InvalidOperationException("Cannot create Mediator on a thread that does not have a Dispatcher.");
            }

            this.mediationsMap = new Dictionary<TMessage, List<MediatorAction>>();
        }
        #endregion

        #region methods

        /// <summary>
        /// Notifies the colleagues.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="args">The args.</param>
        /// <exception cref="System.Reflection.TargetParameterCountException">Cannot pass a parameter with message '{0}'. Registered action(s) expect no parameter. args</exception>
        public void NotifyColleagues(TMessage message, params object[] args)
        {
            Mediator<TMessage>.CheckMessageIsNotNull(message);

            if (args != null && TryGetParameterType(message, out var parameterType))
            {
                if (parameterType == null)
                {
                    throw new TargetParameterCountException($"Cannot pass a parameter with message '{message}'. Registered action(s) expect no parameter.");
                }
            }

            var list = GetActions(message);
            if (list.Any())
            {
                if (args != null)
                {
                    list.ForEach(delegate (Delegate action) { action.DynamicInvoke(args); });
                }
                else
                {
                    list.ForEach(delegate (Delegate action) { action.DynamicInvoke(Array.Empty<object>()); });
                }
            }
        }

        /// <summary>
        /// Notifies the colleagues.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="message">The message.</param>
        /// <param name="obj">The object.</param>
        /// <exception cref="System.Reflection.TargetParameterCountException">Cannot pass a parameter with message '{0}'. Registered action(s) expect no parameter. message</exception>
        public void NotifyColleagues<T>(TMessage message, T obj)
        {
            Mediator<TMessage>.CheckMessageIsNotNull(message);

            if (TryGetParameterType(message, out var parameterType) && (parameterType == null))
            {
                throw new TargetParameterCountException($"Cannot pass a parameter with message '{message}'. Registered action(s) expect no parameter.");
            }

            var list = GetActions(message);
            if (list.Any())
            {
                if (obj != null)
                {
                    list.ForEach(delegate (Delegate action) { action.DynamicInvoke(new object[] { obj }); });
                }
                else
                {
                    list.ForEach(delegate (Delegate action) { action.DynamicInvoke(new object[] { null }); });
                }
            }
        }

        /// <summary>
        /// Notifies the colleagues.
        /// </summary>
        /// <param name="message">The message.</param>
        public void NotifyColleagues(TMessage message)
        {
            NotifyColleagues(message, null);
        }

        /// <summary>
        /// Registers the specified message.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="message">The message.</param>
        /// <param name="callback">The callback.</param>
        public void Register<T>(TMessage message, Action<T> callback)
        {
            Mediator<TMessage>.CheckMessageIsNotNull(message);

            Mediator<TMessage>.CheckCallbackIsNotNull(callback);

            AddAction(message, callback.Target, callback.Method, typeof(T));
        }

        /// <summary>
        /// Registers the specified message.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="callback">The callback.</param>
        public void Register(TMessage message, Action callback)
        {
            Mediator<TMessage>.CheckMessageIsNotNull(message);

            Mediator<TMessage>.CheckCallbackIsNotNull(callback);

            AddAction(message, callback.Target, callback.Method, null);
        }

        /// <summary>
        /// Adds the action.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="target">The target.</param>
        /// <param name="method">The method.</param>
        /// <param name="actionType">Type of the action.</param>
        /// <exception cref="System.ArgumentNullException">method</exception>
        internal void AddAction(TMessage message, object target, MethodInfo method, Type actionType)
        {
            Mediator<TMessage>.CheckMessageIsNotNull(message);

            if (method == null)
            {
                throw new ArgumentNullException(nameof(method));
            }

            lock (this.mediationsMap)
            {
                if (!this.mediationsMap.ContainsKey(message))
                {
                    this.mediationsMap[message] = new List<MediatorAction>();
                }

                this.mediationsMap[message].Add(new MediatorAction(target, method, actionType));
            }
        }

        /// <summary>
        /// Gets the actions.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <returns></returns>
        internal List<Delegate> GetActions(TMessage message)
        {
            Mediator<TMessage>.CheckMessageIsNotNull(message);

            List<Delegate> actionList;
            lock (this.mediationsMap)
            {
                if (!this.mediationsMap.ContainsKey(message))
                {
                    return new List<Delegate>();
                }

                var list = this.mediationsMap[message];
                actionList = new List<Delegate>(list.Count);
                for (var i = list.Count - 1; i > -1; i--)
                {
                    var item = list[i];
                    if (item == null)
                    {
                        continue;
                    }

                    var @delegate = item.CreateAction();
                    if (@delegate != null)
                    {
                        actionList.Add(@delegate);
                    }
                    else
                    {
                        list.Remove(item);
                    }
                }

                if (list.Count == 0)
                {
                    this.mediationsMap.Remove(message);
                }
            }

            actionList.Reverse();

            return actionList;
        }

        /// <summary>
        /// Tries the get type of the parameter.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="parameterType">Type of the parameter.</param>
        /// <returns></returns>
        internal bool TryGetParameterType(TMessage message, out Type parameterType)
        {
            Mediator<TMessage>.CheckMessageIsNotNull(message);

            parameterType = null;
            List<MediatorAction> list;
            lock (this.mediationsMap)
            {
                if (!this.mediationsMap.TryGetValue(message, out list) || (list.Count == 0))
                {
                    return false;
                }

                parameterType = list[0].ParameterType;
            }

            return true;
        }

        /// <summary>
        /// Checks the callback is not null.
        /// </summary>
        /// <param name="callback">The callback.</param>
        /// <exception cref="System.ArgumentNullException">callback</exception>
        private static void CheckCallbackIsNotNull(Action callback)
        {
            if (callback == null)
            {
                throw new ArgumentNullException(nameof(callback));
            }
        }

        /// <summary>
        /// Checks the callback is not null.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="callback">The callback.</param>
        /// <exception cref="System.ArgumentNullException">callback</exception>
        private static void CheckCallbackIsNotNull<T>(Action<T> callback)
        {
            if (callback == null)
            {
                throw new ArgumentNullException(nameof(callback));
            }
        }

        /// <summary>
        /// Checks the message is not null.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <exception cref="System.ArgumentNullException">message</exception>
        private static void CheckMessageIsNotNull(TMessage message)
        {
            if (message == null)
            {
                throw new ArgumentNullException(nameof(message));
            }
        }

        [Conditional("DEBUG")]
        private void ThrowTargetParameterCountException(TMessage message, Type parameterType, Type previouslyRegisteredParameterType)
        {
            throw new TargetParameterCountException(
                string.Format(
                    "The registered action has a number of parameters inconsistent with the previously registered actions for message \"{0}\".\nExpected: {1}\nAdding: {2}",
                    message,
                    previouslyRegisteredParameterType == null ? 0 : 1,
                    parameterType == null ? 0 : 1
                )
            );
        }

        [Conditional("DEBUG")]
        private void VerifyParameterType(TMessage message, Type parameterType)
        {
            if (TryGetParameterType(message, out var currentlyRegisteredParameterType))
            {
                if (currentlyRegisteredParameterType != null && parameterType != null)
                {
                    if (!currentlyRegisteredParameterType.Equals(parameterType))
                    {
                        throw new InvalidOperationException($"The registered action's parameter type is inconsistent with the previously registered actions for message '{message}'.\nExpected: {currentlyRegisteredParameterType.FullName}\nAdding: {parameterType.FullName}");
                    }
                }
            }
        }
        #endregion
    }
}
