using System;
using System.Reflection;
using Common.Logging;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Core.Wpf
{
    // ReSharper disable once InconsistentNaming
    /// <summary>
    /// Mediator Action
    /// </summary>
    internal class MediatorAction
    {
        #region members
        private static readonly ILog Logger = LogManager.GetLogger<MediatorAction>();

        /// <summary>
        /// Type of the delegate
        /// </summary>
        private readonly Type delegateType;

        /// <summary>
        /// The method
        /// </summary>
        private readonly MethodInfo method;

        /// <summary>
        /// The target
        /// </summary>
        private readonly object target;
        #endregion

        #region constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="MediatorAction" /> class.
        /// </summary>
        /// <param name="target">The target.</param>
        /// <param name="method">The method.</param>
        /// <param name="parameterType">Type of the parameter.</param>
        internal MediatorAction(object target, MethodInfo method, Type parameterType)
        {
            this.target = target;
            this.method = method;
            this.ParameterType = parameterType;
            if (parameterType == null)
            {
                this.delegateType = typeof(Action);
            }
            else
            {
                this.delegateType = typeof(Action<>).MakeGenericType(parameterType);
            }
        }
        #endregion

        #region properties
        /// <summary>
        /// Gets the type of the parameter.
        /// </summary>
        /// <value>
        /// The type of the parameter.
        /// </value>
        internal Type ParameterType { get; }
        #endregion

        #region methods

        /// <summary>
        /// Creates the action.
        /// </summary>
        /// <returns></returns>
        internal Delegate CreateAction()
        {
            if (target == null)
            {
                return Delegate.CreateDelegate(delegateType, method);
            }

            try
            {
                return Delegate.CreateDelegate(delegateType, target, method);
            }
            catch (Exception ex)
            {
                Logger.Error($"Cannot bind '{method}' to '{delegateType}'.", ex);
            }

            return null;
        }
        #endregion
    }
}
