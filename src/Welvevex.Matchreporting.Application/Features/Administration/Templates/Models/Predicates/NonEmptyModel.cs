/*
 * Holds a predicate that carries only one field Guid, with a validator requiring that Guid to be
 * set. The copy constructor, DeepCopy and Apply copy FieldId, and equality and hashing depend on
 * FieldId alone, so two instances naming the same field are equal.
 */
using FluentValidation;

namespace Welvevex.Matchreporting.Application.Features.Administration.Templates.Models.Predicates;

public class NonEmptyModel : PredicateModel, IEquatable<NonEmptyModel>
{
    public NonEmptyModel()
    {
    }

    public NonEmptyModel(NonEmptyModel other) : base(other)
    {
        FieldId = other.FieldId;
    }

    public Guid FieldId { get; set; }

    public override void Apply(PredicateModel applyFrom)
    {
        
        // A null argument or any other predicate type throws here.
        if (applyFrom is not NonEmptyModel typed)
        {
            throw new ArgumentException("Types do not match.", nameof(applyFrom));
        }
        FieldId = typed.FieldId;
    }

    public override PredicateModel DeepCopy()
    {
        return new NonEmptyModel(this);
    }

    public override bool Equals(object obj)
    {
        return Equals(obj as NonEmptyModel);
    }

    public override bool Equals(PredicateModel other)
    {
        return Equals(other as NonEmptyModel);
    }

    public bool Equals(NonEmptyModel other)
    {
        return other != null
               && FieldId.Equals(other.FieldId);
    }

    public override int GetHashCode()
    {
        // The base hash is a constant, so instances with the same FieldId hash alike, in line with
        // Equals.
        return HashCode.Combine(
            base.GetHashCode(),
            FieldId);
    }

    public override bool ReferencesFieldId(Guid fieldId)
    {
        return FieldId == fieldId;
    }

    public static bool operator ==(NonEmptyModel? left, NonEmptyModel? right)
    {
        return EqualityComparer<NonEmptyModel>.Default.Equals(left, right);
    }

    public static bool operator !=(NonEmptyModel? left, NonEmptyModel? right)
    {
        return !(left == right);
    }
}

public class NonEmptyModelValidator : AbstractValidator<NonEmptyModel>
{
    public NonEmptyModelValidator()
    {
        // NotEmpty on a Guid rejects Guid.Empty, which is the value a new instance starts with.
        RuleFor(x => x.FieldId).NotEmpty();
    }
}
