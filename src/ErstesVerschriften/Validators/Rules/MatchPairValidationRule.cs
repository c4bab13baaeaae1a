/*
 * Passes when both items' values are equal by object.Equals, so two nulls also match.
 */
namespace ErstesVerschriften.Validators.Rules
{
    public class MatchPairValidationRule<T> : IValidationRule<ValidatablePair<T>>
    {
        public string ValidationMessage { get; set; }

        public bool Check(ValidatablePair<T> value)
        {
            return Equals(value.Item1.Value, value.Item2.Value);
        }
    }
}
