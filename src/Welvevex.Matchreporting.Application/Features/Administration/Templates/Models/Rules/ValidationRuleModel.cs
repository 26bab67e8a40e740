/*
 * Describes a validation rule as a set of field ids, an optional predicate tree and an error
 * message. The copy constructor produces an independent rule: the id list is rebuilt and the
 * predicate tree is deep-copied. Equality and hashing use all three parts, and the validator
 * requires fields and a message and delegates the predicate to PredicateModelValidator.
 */
using FluentValidation;
using Welvevex.Matchreporting.Application.Features.Administration.Templates.Models.Predicates;
using Welvevex.Matchreporting.Core.Contracts;

namespace Welvevex.Matchreporting.Application.Features.Administration.Templates.Models.Rules;

public class ValidationRuleModel : IDeepCopy<ValidationRuleModel>, IEquatable<ValidationRuleModel>
{
    public ValidationRuleModel()
    {
        InvalidFields = new List<Guid>();
    }

    public ValidationRuleModel(ValidationRuleModel other)
    {
        // ToList builds a new list, and because Guid is a value type, changes to the copy's ids
        // never reach the source rule.
        InvalidFields = other.InvalidFields.ToList();
        ErrorMessage = other.ErrorMessage;
        // A rule without ValidWhen copies as null.
        ValidWhen = other.ValidWhen?.DeepCopy();
    }
    public IList<Guid> InvalidFields { get; set; }
    public PredicateModel ValidWhen { get; set; }
    public string ErrorMessage { get; set; }
    public ValidationRuleModel DeepCopy()
    {
        return new ValidationRuleModel(this);
    }

    public override bool Equals(object obj)
    {
        return Equals(obj as ValidationRuleModel);
    }

    public bool Equals(ValidationRuleModel other)
    {
        // The field ids must match in the same order, so the lists {A, B} and {B, A} make two
        // rules unequal.
        return other != null
            && InvalidFields.SequenceEqual(other.InvalidFields)
            && EqualityComparer<PredicateModel>.Default.Equals(ValidWhen, other.ValidWhen)
            && ErrorMessage == other.ErrorMessage;
    }

    public override int GetHashCode()
    {
        // The ids are folded into one order-sensitive hash, starting from 0, before being combined
        // with the predicate and the message.
        return HashCode.Combine(InvalidFields.Aggregate(0, HashCode.Combine), ValidWhen, ErrorMessage);
    }

    public static bool operator ==(ValidationRuleModel left, ValidationRuleModel right)
    {
        return EqualityComparer<ValidationRuleModel>.Default.Equals(left, right);
    }

    public static bool operator !=(ValidationRuleModel left, ValidationRuleModel right)
    {
        return !(left == right);
    }
}

public class ValidationRuleModelValidator : AbstractValidator<ValidationRuleModel>
{
    public ValidationRuleModelValidator()
    {
        RuleFor(x => x.InvalidFields).NotEmpty();
        // FluentValidation's NotEmpty also rejects a message that is only whitespace.
        RuleFor(x => x.ErrorMessage).NotEmpty();
        // A null ValidWhen skips the child validator, so it is optional.
        RuleFor(x => x.ValidWhen).SetValidator(new PredicateModelValidator());
    }
}
