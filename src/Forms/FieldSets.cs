/*
 * Decides how many answer rows a question allows: at most one for a simple set, and a row range
 * plus unique columns for a table.
 */
namespace Welvevex.Matchreporting.Forms.FieldSets;

public abstract class FieldSet
{
}

public class SimpleFieldSet : FieldSet
{
}

public class TableFieldSet : FieldSet
{
    public int? MinRows { get; set; }
    public int? MaxRows { get; set; }
    public IEnumerable<string> UniqueColumns { get; set; } = new List<string>();
}
