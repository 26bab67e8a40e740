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
}
