// Stand-in for Microsoft.Xaml.Behaviors.Wpf (not that package): only what this project uses, written from how its
// code calls it.
using System;

namespace Microsoft.Xaml.Behaviors
{
    /// <summary>
    /// Base class of the triggers. The stand-in has no trigger behaviour.
    /// </summary>
    public abstract class TriggerBase
    {
    }

    /// <summary>
    /// Names the trigger that a behaviour uses by default for a target type.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Property, AllowMultiple = true)]
    public sealed class DefaultTriggerAttribute : Attribute
    {
        public DefaultTriggerAttribute(Type targetType, Type triggerType, object parameter)
        {
            TargetType = targetType;
            TriggerType = triggerType;
            Parameter = parameter;
        }

        public Type TargetType { get; }

        public Type TriggerType { get; }

        public object Parameter { get; }
    }
}
