using System;
using System.Collections.Generic;
using System.Linq;

namespace ErstesVerschriften.Validators
{
    /// <summary>
    /// Item1 holds the solution, Item2 what the child has typed so far.
    /// </summary>
    public class ValidatablePair<T>
    {
        public ValidatableObject<T> Item1 { get; } = new ValidatableObject<T>();
        public ValidatableObject<T> Item2 { get; } = new ValidatableObject<T>();

        public List<IValidationRule<ValidatablePair<T>>> Validations { get; } = new List<IValidationRule<ValidatablePair<T>>>();

        /// <summary>
        /// Runs the rules of both items, then those of the pair; the result goes to Item2.IsValid.
        /// </summary>
        public bool Validate()
        {
            bool itemsValid = Item1.Validate() & Item2.Validate();
            Item2.IsValid = itemsValid && Validations.All(rule => rule.Check(this));
            return Item2.IsValid;
        }

        /// <summary>
        /// Whether the input is so far the beginning of the solution; empty input always is.
        /// </summary>
        public bool Compare()
        {
            return $"{Item1.Value}".StartsWith($"{Item2.Value}", StringComparison.Ordinal);
        }
    }
}
