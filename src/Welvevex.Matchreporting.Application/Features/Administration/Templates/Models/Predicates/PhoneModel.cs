/*
 * Holds a predicate that ties one form field, by Guid, to a regular expression for phone numbers,
 * with a validator requiring both. A new instance starts with the built-in pattern. The copy
 * constructor, DeepCopy and Apply copy FieldId and Pattern, and equality and hashing compare just
 * those two.
 */
using System.Linq.Expressions;
using FluentValidation;

namespace Welvevex.Matchreporting.Application.Features.Administration.Templates.Models.Predicates;

public class PhoneModel : PredicateModel, IEquatable<PhoneModel>
{
    /// <summary>
    /// Allows an optional + and optional parentheses around a first group of 2 to 3 digits, then
    /// groups of 3 to 4 and 3 to 10 digits, each optionally preceded by a dash, space or dot:
    /// "+(12) 345 6789" and "12345678" match.
    /// </summary>
    public const string PATTERN_PHONE =  @"^[\+]?[(]?[0-9]{2,3}[)]?[-\s\.]?[0-9]{3,4}[-\s\.]?[0-9]{3,10}$";

    public PhoneModel()
    {
        Pattern = PATTERN_PHONE;
    }

    public PhoneModel(PhoneModel other) : base(other)
    {
        Pattern = other.Pattern;
        FieldId = other.FieldId;
    }

    public Guid FieldId { get; set; }
    public string Pattern { get; set; }

    public override void Apply(PredicateModel applyFrom)
    {
        
        // A null argument, or a predicate of another type, throws instead of overwriting FieldId
        // and Pattern.
        if (applyFrom is not PhoneModel typed)
        {
            throw new ArgumentException("Types do not match.", nameof(applyFrom));
        }
        Pattern = typed.Pattern;
        FieldId = typed.FieldId;
    }

    public override bool ReferencesFieldId(Guid fieldId)
    {
        return FieldId == fieldId;
    }

    public override PredicateModel DeepCopy()
    {
        return new PhoneModel(this);
    }

    public override bool Equals(object obj)
    {
        return Equals(obj as PhoneModel);
    }

    public override bool Equals(PredicateModel other)
    {
        return Equals(other as PhoneModel);
    }

    public bool Equals(PhoneModel other)
    {
        return other != null
               && FieldId.Equals(other.FieldId)
               && Pattern == other.Pattern;
    }

    public override int GetHashCode()
    {
        return HashCode.Combine(
            base.GetHashCode(),
            FieldId, Pattern);
    }

    public static bool operator ==(PhoneModel? left, PhoneModel? right)
    {
        return EqualityComparer<PhoneModel>.Default.Equals(left, right);
    }

    public static bool operator !=(PhoneModel? left, PhoneModel? right)
    {
        return !(left == right);
    }
}

public class PhoneModelValidator : AbstractValidator<PhoneModel>
{
    public PhoneModelValidator()
    {
        RuleFor(x => x.FieldId).NotEmpty();
        RuleFor(x => x.Pattern).NotEmpty();
    }
}
