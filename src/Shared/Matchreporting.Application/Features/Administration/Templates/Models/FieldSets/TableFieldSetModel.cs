/*
 * Holds the row limits and the list of columns whose values must be unique for a table field set,
 * adding copying and value equality to the FieldSetModel base. DeepCopy goes through the copy
 * constructor, every Equals overload leads into the typed Equals, and the hash follows the same
 * ordered view of the columns.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Welvevex.Matchreporting.Application.Features.Administration.Templates.Models.FieldSets;

public class TableFieldSetModel : FieldSetModel, IEquatable<TableFieldSetModel>
{
    public TableFieldSetModel()
    {
        UniqueColumns = new List<string>();
    }

    public TableFieldSetModel(TableFieldSetModel other)
    {
        MinRows = other.MinRows;
        MaxRows = other.MaxRows;
        // ToList gives the copy its own list, so adding or removing columns on one instance leaves
        // the other unchanged.
        UniqueColumns = other.UniqueColumns.ToList();
    }

    public int? MinRows { get; set; }
    public int? MaxRows { get; set; }
    public IList<string> UniqueColumns { get; set; }
    
    public override FieldSetModel DeepCopy()
    {
        return new TableFieldSetModel(this);
    }

    public override bool Equals(object? obj)
    {
        return Equals(obj as TableFieldSetModel);
    }
    
    public override bool Equals(FieldSetModel? obj)
    {
        return Equals(obj as TableFieldSetModel);
    }

    public bool Equals(TableFieldSetModel? other)
    {
        // Columns compare in order, so ["Id","Date"] and ["Date","Id"] are not equal; two null row
        // limits count as a match.
        return other != null && base.Equals(other) && MinRows == other.MinRows && MaxRows == other.MaxRows && UniqueColumns.SequenceEqual(other.UniqueColumns);
    }

    public override int GetHashCode()
    {
        // Folds each column into a running hash from seed 0 in list order, matching the ordered
        // comparison in Equals; an empty list contributes 0.
        return HashCode.Combine(MinRows, MaxRows, UniqueColumns.Aggregate(0, HashCode.Combine));
    }

    public static bool operator ==(TableFieldSetModel? left, TableFieldSetModel? right)
    {
        // The default comparer returns true for two nulls, false when only one side is null, and
        // otherwise calls the typed Equals, which keeps this operator from calling == on itself.
        return EqualityComparer<TableFieldSetModel>.Default.Equals(left, right);
    }

    public static bool operator !=(TableFieldSetModel? left, TableFieldSetModel? right)
    {
        return !(left == right);
    }
}
