/*
 * Lets XAML bind a command to any event of a view. On attach it finds the event named EventName by
 * reflection and hooks a delegate of that event's own handler type pointing at OnEvent, and on
 * detach it unhooks it. OnEvent then runs the bound Command with CommandParameter, but only if the
 * command can execute.
 */
using System;
using System.Reflection;
using System.Windows.Input;
using Xamarin.Forms;

namespace ErstesVerschriften.Helpers.Behaviours
{
    /// <summary>
    /// Runs Command with CommandParameter whenever the event EventName of its view fires.
    /// </summary>
    public class EventToCommandBehavior : BindableBehavior<View>
    {
        public static readonly BindableProperty CommandProperty =
            BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(EventToCommandBehavior));

        public static readonly BindableProperty CommandParameterProperty =
            BindableProperty.Create(nameof(CommandParameter), typeof(object), typeof(EventToCommandBehavior));

        EventInfo eventInfo;
        Delegate handler;

        public string EventName { get; set; }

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
            // An event that is not found throws, naming the view's type.
            eventInfo = bindable.GetType().GetRuntimeEvent(EventName)
                ?? throw new ArgumentException($"{bindable.GetType().Name} has no event {EventName}");
            // CreateDelegate binds OnEvent to this instance in the event's handler type, so events
            // with derived argument types such as TextChangedEventArgs also bind.
            handler = Delegate.CreateDelegate(eventInfo.EventHandlerType, this, typeof(EventToCommandBehavior).GetTypeInfo().GetDeclaredMethod(nameof(OnEvent)));
            eventInfo.AddEventHandler(bindable, handler);
        }

        protected override void OnDetachingFrom(View bindable)
        {
            // Removes the same delegate instance that OnAttachedTo added.
            eventInfo.RemoveEventHandler(bindable, handler);
            base.OnDetachingFrom(bindable);
        }

        void OnEvent(object sender, EventArgs e)
        {
            if (Command != null && Command.CanExecute(CommandParameter))
            {
                Command.Execute(CommandParameter);
            }
        }
    }
}
