/*
 * Holds a predicate that ties one form field, by its Guid, to a regular expression for email text,
 * plus a FluentValidation validator requiring both. A new instance starts with the built-in
 * pattern. The copy constructor, DeepCopy and Apply carry FieldId and Pattern over from another
 * instance, and equality and hashing use just those two values.
 */
using FluentValidation;

namespace Welvevex.Matchreporting.Application.Features.Administration.Templates.Models.Predicates;

public class EmailModel : PredicateModel, IEquatable<EmailModel>
{
    public const string PATTERN_EMAIL = @"^[^@\s\t\r\n]+@[^@\s\t\r\n]+\.[^@\s\t\r\n]+$";

    public EmailModel()
    {
        Pattern = PATTERN_EMAIL;
    }

    public EmailModel(EmailModel other) : base(other)
    {
        Pattern = other.Pattern;
        FieldId = other.FieldId;
    }

    public Guid FieldId { get; set; }
    public string Pattern { get; set; }

    public override void Apply(PredicateModel applyFrom)
    {
        
        // A null argument fails this type test too, so it throws rather than copying, as does any
        // other predicate type.
        if (applyFrom is not EmailModel typed)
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
        return new EmailModel(this);
    }

    public override bool Equals(PredicateModel other)
    {
        return Equals(other as EmailModel);
    }

    public override bool Equals(object obj)
    {
        return Equals(obj as EmailModel);
    }

    public bool Equals(EmailModel other)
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

    public static bool operator ==(EmailModel? left, EmailModel? right)
    {
        return EqualityComparer<EmailModel>.Default.Equals(left, right);
    }

    public static bool operator !=(EmailModel? left, EmailModel? right)
    {
        return !(left == right);
    }
}

public class EmailModelValidator : AbstractValidator<EmailModel>
{
    public EmailModelValidator()
    {
        RuleFor(x => x.FieldId).NotEmpty();
        RuleFor(x => x.Pattern).NotEmpty();
    }
}
