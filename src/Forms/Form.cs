using System.Text.Json;
using Welvevex.Matchreporting.Core.Enums;
using Welvevex.Matchreporting.Forms.FieldSets;
using Welvevex.Matchreporting.Forms.Fields;
using Welvevex.Matchreporting.Forms.Rules;

namespace Welvevex.Matchreporting.Forms;

public interface IValueRetriever
{
    object Retrieve(Guid fieldId);
}

public class Form
{
    public IEnumerable<Section> Sections { get; set; } = new List<Section>();
}

public class Section
{
    public Guid SectionId { get; set; }
    public string Title { get; set; }
    public string Description { get; set; }
    public IEnumerable<Question> Questions { get; set; } = new List<Question>();
}

public class Question
{
    public Guid QuestionId { get; set; }
    public string Text { get; set; }
    public string Description { get; set; }
    public bool EnableTeamRatingReview { get; set; }
    public int ShowNPreviousAnswers { get; set; }
    public TargetMatch PreviousAnswersTarget { get; set; }
    public FieldSet FieldSet { get; set; }
    public IEnumerable<Field> Fields { get; set; } = new List<Field>();
    public IEnumerable<InvisibilityRule> InvisibilityRules { get; set; } = new List<InvisibilityRule>();
    public IEnumerable<ValidationRule> ValidationRules { get; set; } = new List<ValidationRule>();

    /// <summary>
    /// A simple field set allows at most one row and, with none, is checked against no values; a table field set needs
    /// MinRows to MaxRows rows with distinct values in its unique columns. Each validation rule must hold on each row,
    /// unless all its fields are hidden there by an invisibility rule.
    /// </summary>
    public bool IsValid(IReadOnlyCollection<IValueRetriever> rows)
    {
        if (FieldSet is SimpleFieldSet)
        {
            if (rows.Count > 1)
                return false;
            if (rows.Count == 0)
                rows = new IValueRetriever[] { new NoValues() };
        }
        if (FieldSet is TableFieldSet table)
        {
            if (rows.Count < (table.MinRows ?? 0) || rows.Count > (table.MaxRows ?? int.MaxValue))
                return false;
            if (table.UniqueColumns.Select(Guid.Parse).Any(column => rows.Select(p => JsonSerializer.Serialize(p.Retrieve(column))).Distinct().Count() < rows.Count))
                return false;
        }
        return rows.All(row => ValidationRules.All(rule => rule.ValidWhen.Evaluate(row) || rule.InvalidFields.All(field => IsHidden(field, row))));
    }

    private bool IsHidden(Guid fieldId, IValueRetriever row) =>
        InvisibilityRules.Any(p => p.InvisibleFields.Contains(fieldId) && p.InvisibleWhen.Evaluate(row));

    private class NoValues : IValueRetriever
    {
        public object Retrieve(Guid fieldId) => null;
    }
}
