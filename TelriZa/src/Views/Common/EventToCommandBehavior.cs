/*
 * Connects an event of a view to an ICommand. When the behavior is attached, or when EventName
 * changes, it finds the named event on the view's runtime type by reflection and hooks up a
 * delegate built from OnEvent. Detaching or renaming unhooks the old delegate first, so at most
 * one handler is live at a time. OnEvent passes CommandParameter, or the event arguments when that
 * is null, through CanExecute before calling Execute. The behavior's BindingContext follows the
 * view's, so Command and CommandParameter bindings resolve against the same context as the view.
 */
using System;
using System.Reflection;
using System.Windows.Input;
using Xamarin.Forms;

namespace TelriZa.Views.Common
{
    /// <summary>
    /// Runs Command when the view raises the event named by EventName. The command gets CommandParameter, or the
    /// event's arguments when no parameter is given. A behavior does not inherit the view's BindingContext, so it
    /// takes it over from the view it is attached to.
    /// </summary>
    public class EventToCommandBehavior : Behavior<View>
    {
        public static readonly BindableProperty EventNameProperty = BindableProperty.Create(nameof(EventName), typeof(string), typeof(EventToCommandBehavior), null, propertyChanged: OnEventNameChanged);
        public static readonly BindableProperty CommandProperty = BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(EventToCommandBehavior), null);
        public static readonly BindableProperty CommandParameterProperty = BindableProperty.Create(nameof(CommandParameter), typeof(object), typeof(EventToCommandBehavior), null);

        /// <summary>
        /// The delegate and event hooked up now; DeregisterEvent needs both to remove exactly the
        /// handler that RegisterEvent added.
        /// </summary>
        Delegate eventHandler;
        EventInfo eventInfo;

        public View AssociatedObject { get; private set; }

        public string EventName
        {
            get => (string)GetValue(EventNameProperty);
            set => SetValue(EventNameProperty, value);
        }

        public ICommand Command
        {
            get => (ICommand)GetValue(CommandProperty);
            set => SetValue(CommandProperty, value);
        }

        public object CommandParameter
        {
            get => GetValue(CommandParameterProperty);
            set => SetValue(CommandParameterProperty, value);
        }

        protected override void OnAttachedTo(View bindable)
        {
            base.OnAttachedTo(bindable);
            AssociatedObject = bindable;
            // Copies the current context at once; the BindingContextChanged subscription below
            // keeps it in step afterwards.
            BindingContext = bindable.BindingContext;
            bindable.BindingContextChanged += OnBindingContextChanged;
            // If EventName was set before attaching, its change callback found no AssociatedObject
            // and returned early, so the event is hooked up here.
            RegisterEvent(EventName);
        }

        protected override void OnDetachingFrom(View bindable)
        {
            DeregisterEvent();
            bindable.BindingContextChanged -= OnBindingContextChanged;
            AssociatedObject = null;
            base.OnDetachingFrom(bindable);
        }

        void OnBindingContextChanged(object sender, EventArgs e)
        {
            BindingContext = AssociatedObject.BindingContext;
        }

        void RegisterEvent(string name)
        {
            if (AssociatedObject == null || string.IsNullOrEmpty(name))
            {
                return;
            }

            // An unknown name, for example a typo, gives null, and the behavior then does nothing.
            eventInfo = AssociatedObject.GetType().GetRuntimeEvent(name);
            if (eventInfo == null)
            {
                return;
            }

            var methodInfo = typeof(EventToCommandBehavior).GetTypeInfo().GetDeclaredMethod(nameof(OnEvent));
            // OnEvent takes (object, object), so delegate parameter contravariance lets one method
            // bind to any handler type whose arguments are reference types, such as EventHandler
            // or EventHandler<TextChangedEventArgs>.
            eventHandler = methodInfo.CreateDelegate(eventInfo.EventHandlerType, this);
            eventInfo.AddEventHandler(AssociatedObject, eventHandler);
        }

        void DeregisterEvent()
        {
            if (AssociatedObject != null && eventInfo != null && eventHandler != null)
            {
                eventInfo.RemoveEventHandler(AssociatedObject, eventHandler);
            }

            eventInfo = null;
            eventHandler = null;
        }

        void OnEvent(object sender, object eventArgs)
        {
            if (Command == null)
            {
                return;
            }

            // Example: with no CommandParameter set, a TextChanged event hands its
            // TextChangedEventArgs to the command.
            var parameter = CommandParameter ?? eventArgs;
            if (Command.CanExecute(parameter))
            {
                Command.Execute(parameter);
            }
        }

        static void OnEventNameChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var behavior = (EventToCommandBehavior)bindable;
            // Unhooks the old event before hooking up the new one, so a rename never leaves two
            // handlers attached.
            behavior.DeregisterEvent();
            behavior.RegisterEvent((string)newValue);
        }
    }
}
