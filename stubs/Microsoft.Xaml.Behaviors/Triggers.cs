// Stand-in for Microsoft.Xaml.Behaviors.Wpf (not that package): only what this project uses, written from how its
// code and its views call it.
using System;
using System.Collections.Specialized;
using System.Reflection;
using System.Windows;
using System.Windows.Input;
using System.Windows.Markup;

namespace Microsoft.Xaml.Behaviors
{
    /// <summary>
    /// The triggers of an element, in XAML <c>i:Interaction.Triggers</c>.
    /// </summary>
    public static class Interaction
    {
        private static readonly DependencyProperty TriggersProperty = DependencyProperty.RegisterAttached(
            "ShadowTriggers", typeof(TriggerCollection), typeof(Interaction), new PropertyMetadata(null));

        public static TriggerCollection GetTriggers(DependencyObject obj)
        {
            var triggers = (TriggerCollection)obj.GetValue(TriggersProperty);
            if (triggers == null)
            {
                triggers = new TriggerCollection(obj);
                obj.SetValue(TriggersProperty, triggers);
            }

            return triggers;
        }
    }

    /// <summary>
    /// Attaches each trigger that is added to the element that the collection belongs to.
    /// </summary>
    public sealed class TriggerCollection : FreezableCollection<TriggerBase>
    {
        private readonly DependencyObject _associatedObject;

        internal TriggerCollection(DependencyObject associatedObject)
        {
            _associatedObject = associatedObject;
            ((INotifyCollectionChanged)this).CollectionChanged += (sender, e) =>
            {
                foreach (TriggerBase trigger in e.NewItems ?? Array.Empty<TriggerBase>())
                {
                    trigger.Attach(_associatedObject);
                }
            };
        }

        protected override Freezable CreateInstanceCore()
        {
            return new TriggerCollection(null);
        }
    }

    /// <summary>
    /// Base class of the triggers: runs its actions when it fires.
    /// </summary>
    [ContentProperty("Actions")]
    public abstract class TriggerBase : Freezable
    {
        private static readonly DependencyPropertyKey ActionsPropertyKey = DependencyProperty.RegisterReadOnly(
            "Actions", typeof(TriggerActionCollection), typeof(TriggerBase), new PropertyMetadata(null));

        protected TriggerBase()
        {
            SetValue(ActionsPropertyKey, new TriggerActionCollection());
        }

        public TriggerActionCollection Actions => (TriggerActionCollection)GetValue(ActionsPropertyKey.DependencyProperty);

        internal abstract void Attach(DependencyObject associatedObject);

        protected void InvokeActions(object parameter)
        {
            foreach (var action in Actions)
            {
                action.Invoke(parameter);
            }
        }
    }

    /// <summary>
    /// Fires when the element raises the event that <see cref="EventName"/> names, with the event's arguments.
    /// </summary>
    public class EventTrigger : TriggerBase
    {
        public string EventName { get; set; }

        internal override void Attach(DependencyObject associatedObject)
        {
            var eventInfo = associatedObject.GetType().GetEvent(EventName);
            var handler = typeof(EventTrigger).GetMethod(nameof(OnEvent), BindingFlags.NonPublic | BindingFlags.Instance);
            eventInfo.AddEventHandler(associatedObject, Delegate.CreateDelegate(eventInfo.EventHandlerType, this, handler));
        }

        protected override Freezable CreateInstanceCore()
        {
            return new EventTrigger();
        }

        private void OnEvent(object sender, EventArgs eventArgs)
        {
            InvokeActions(eventArgs);
        }
    }

    public sealed class TriggerActionCollection : FreezableCollection<TriggerAction>
    {
        protected override Freezable CreateInstanceCore()
        {
            return new TriggerActionCollection();
        }
    }

    public abstract class TriggerAction : Freezable
    {
        internal abstract void Invoke(object parameter);
    }

    /// <summary>
    /// Runs its command, with the trigger's event arguments when <see cref="PassEventArgsToCommand"/> is set.
    /// </summary>
    public sealed class InvokeCommandAction : TriggerAction
    {
        public static readonly DependencyProperty CommandProperty = DependencyProperty.Register(
            "Command", typeof(ICommand), typeof(InvokeCommandAction), new PropertyMetadata(null));

        public ICommand Command
        {
            get => (ICommand)GetValue(CommandProperty);
            set => SetValue(CommandProperty, value);
        }

        public bool PassEventArgsToCommand { get; set; }

        internal override void Invoke(object parameter)
        {
            var commandParameter = PassEventArgsToCommand ? parameter : null;
            if (Command != null && Command.CanExecute(commandParameter))
            {
                Command.Execute(commandParameter);
            }
        }

        protected override Freezable CreateInstanceCore()
        {
            return new InvokeCommandAction();
        }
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
