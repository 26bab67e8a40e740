/*
 * Holds one row of answers as a sequence of AnswerModel fields and lets callers read or write a
 * field's value by its Guid. Copies are deep, since each field is copied through its own DeepCopy
 * into a new array. Equality compares the fields in order, and the hash folds every field's hash
 * in that same order, so rows with equal fields hash alike.
 */
using System.Text.Json.Serialization;

using Welvevex.Matchreporting.Application.Features.Reporting.Models.Answers;

using Welvevex.Matchreporting.Core.Contracts;

using Welvevex.Matchreporting.Forms;

namespace Welvevex.Matchreporting.Application.Features.Reporting.Models;

public class AnswerRowModel : IDeepCopy<AnswerRowModel>, IEquatable<AnswerRowModel>, IValueRetriever
{     
    [JsonConstructor]
    public AnswerRowModel(IEnumerable<AnswerModel> fields) =>
        Fields = fields ?? throw new ArgumentNullException(nameof(fields));

    public IEnumerable<AnswerModel> Fields { get; }
   
    public AnswerRowModel DeepCopy() => new AnswerRowModel(this);

    private AnswerRowModel(AnswerRowModel other) :
        this(other.Fields.Select(p => p.DeepCopy()).ToArray())
    {
    }

    public override bool Equals(object? obj) => Equals(obj as AnswerRowModel);

    public bool Equals(AnswerRowModel? other) =>
        other is not null && Fields.SequenceEqual(other.Fields);

    public override int GetHashCode() => Fields.Aggregate(0, HashCode.Combine);

    public object Retrieve(Guid fieldId)
    {
        // First throws InvalidOperationException when no field has this id, and when several share
        // it only the first is used; Apply below behaves the same way.
        return Fields.First(p => p.FieldId == fieldId).GetValue();
    }

    public void Apply(Guid fieldId, object? value)
    {
        Fields.First(p => p.FieldId == fieldId).SetValue(value);
    }

    public static bool operator ==(AnswerRowModel? left, AnswerRowModel? right) =>
        EqualityComparer<AnswerRowModel>.Default.Equals(left, right);

    public static bool operator !=(AnswerRowModel? left, AnswerRowModel? right) => !(left == right);
}
