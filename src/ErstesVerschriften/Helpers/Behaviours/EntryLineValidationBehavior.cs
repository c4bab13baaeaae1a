/*
 * Colours the attached entry red when the bound IsValid turns false, and restores its earlier
 * background when it turns true.
 */
using Xamarin.Forms;

namespace ErstesVerschriften.Helpers.Behaviours
{
    /// <summary>
    /// Marks its entry red while IsValid is false and gives it its colour back once it is true.
    /// </summary>
    public class EntryLineValidationBehavior : BindableBehavior<Entry>
    {
        /// <summary>
        /// Mark runs only when the value actually changes, so the default true alone never calls
        /// it.
        /// </summary>
        public static readonly BindableProperty IsValidProperty =
            BindableProperty.Create(nameof(IsValid), typeof(bool), typeof(EntryLineValidationBehavior), true,
                propertyChanged: (bindable, oldValue, newValue) => ((EntryLineValidationBehavior)bindable).Mark());

        Color color;

        public bool IsValid
        {
            get => (bool)GetValue(IsValidProperty);
            set => SetValue(IsValidProperty, value);
        }

        void Mark()
        {
            if (AssociatedObject == null)
                return;

            if (!IsValid)
            {
                // Saved just before painting red, so the true branch puts back the colour the
                // entry had before.
                color = AssociatedObject.BackgroundColor;
                AssociatedObject.BackgroundColor = Color.Red;
            }
            else
            {
                AssociatedObject.BackgroundColor = color;
            }
        }
    }
}
