/*
 * Holds a value together with its rules. Validate sets IsValid to whether every rule passes, which
 * is true when there are no rules. IsValid raises PropertyChanged only on a real change.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace ErstesVerschriften.Validators
{
    public class ValidatableObject<T> : INotifyPropertyChanged
    {
        private bool isValid = true;

        public event PropertyChangedEventHandler PropertyChanged;

        public T Value { get; set; }

        public List<IValidationRule<T>> Validations { get; } = new List<IValidationRule<T>>();

        public bool IsValid
        {
            get => isValid;
            set
            {
                if (isValid == value)
                    return;
                isValid = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(IsValid)));
            }
        }

        public bool Validate()
        {
            // All stops at the first failing rule, so the rules after it are not checked.
            IsValid = Validations.All(rule => rule.Check(Value));
            return IsValid;
        }
    }
}
