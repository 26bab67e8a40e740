/*
 * Unit tests for the form rule model, run without the server. They evaluate predicates against one
 * answer row and call a question's IsValid, which combines its field set, validation rules and
 * invisibility rules. Row builds a row with a text answer, an int answer and a multi-choice answer
 * under three fixed field ids, so every predicate can address one of them. Json wraps a literal in
 * a JsonElement, so the value predicates are exercised with both plain CLR values and parsed JSON.
 */
using System.Text.Json;
using Welvevex.Matchreporting.Application.Features.Reporting.Models;
using Welvevex.Matchreporting.Application.Features.Reporting.Models.Answers;
using Welvevex.Matchreporting.Forms;
using Welvevex.Matchreporting.Forms.FieldSets;
using Welvevex.Matchreporting.Forms.Predicates;
using Welvevex.Matchreporting.Forms.Rules;

namespace Welvevex.Matchreporting.Tests;

public class FormRuleTests
{
    /// <summary>
    /// Field ids shared by Row and every predicate in the class; they are random, but fixed for the
    /// whole run.
    /// </summary>
    private static readonly Guid Text = Guid.NewGuid(), Number = Guid.NewGuid(), Choice = Guid.NewGuid();

    /// <summary>
    /// number defaults to null and choices to none, which the empty-value test relies on.
    /// </summary>
    private static AnswerRowModel Row(string text, int? number = null, params string[] choices) =>
        new(new AnswerModel[] { new TextAnswerModel(Text, text), new IntAnswerModel(Number, number), new SelectAnswerModel(Choice, choices) });

    /// <summary>
    /// Clone detaches the element from its JsonDocument so it can be stored as a predicate value.
    /// </summary>
    private static object Json(string json) => JsonDocument.Parse(json).RootElement.Clone();

    [Fact]
    public void Predicates_pass_and_fail_on_a_row()
    {
        // Text holds an email-shaped string, the number is 5 and the choices are yellow and red;
        // every case below is evaluated against this one row.
        var row = Row("ref@league.example", 5, "yellow", "red");
        // Each pair is a predicate and its expected result on the row. EqualsValue on the choice
        // field passes when any selected value matches (red) and fails for green. GreaterThanValue
        // 5 fails on 5 unless Inclusive is set, and LesserThanValue works the same way. Phone
        // fails because its pattern allows only digits, spaces and a leading plus.
        var cases = new (Predicate Predicate, bool Expected)[]
        {
            (new True(), true), (new False(), false),
            (new All { Predicates = new Predicate[] { new True(), new True() } }, true), (new All { Predicates = new Predicate[] { new True(), new False() } }, false),
            (new Any { Predicates = new Predicate[] { new False(), new True() } }, true), (new Any { Predicates = new Predicate[] { new False() } }, false),
            (new Not { Predicate = new False() }, true), (new Not { Predicate = new True() }, false),
            (new Email { FieldId = Text, Pattern = @"^[^@\s]+@[^@\s]+\.[^@\s]+$" }, true), (new Phone { FieldId = Text, Pattern = @"^\+?[0-9 ]+$" }, false),
            (new RegularExpression { FieldId = Text, Pattern = "^ref@" }, true), (new RegularExpression { FieldId = Text, Pattern = "^obs@" }, false),
            (new EqualsValue { FieldId = Text, Value = "ref@league.example" }, true), (new EqualsValue { FieldId = Text, Value = Json("\"other\"") }, false),
            (new EqualsValue { FieldId = Number, Value = Json("5") }, true), (new EqualsValue { FieldId = Number, Value = 6 }, false),
            (new EqualsValue { FieldId = Choice, Value = Json("\"red\"") }, true), (new EqualsValue { FieldId = Choice, Value = "green" }, false),
            (new NonEmpty { FieldId = Text }, true), (new NonEmpty { FieldId = Choice }, true),
            (new GreaterThanValue { FieldId = Number, Value = Json("4") }, true), (new GreaterThanValue { FieldId = Number, Value = 5 }, false),
            (new GreaterThanValue { FieldId = Number, Value = 5, Inclusive = true }, true),
            (new LesserThanValue { FieldId = Number, Value = Json("6") }, true), (new LesserThanValue { FieldId = Number, Value = Json("5") }, false),
            (new LesserThanValue { FieldId = Number, Value = Json("5"), Inclusive = true }, true)
        };
        // The failure message is the predicate type name, which points at the case that failed.
        Assert.All(cases, p => Assert.True(p.Predicate.Evaluate(row) == p.Expected, p.Predicate.GetType().Name));
    }

    [Fact]
    public void Empty_and_null_values_fail_the_value_predicates()
    {
        // Whitespace-only text, a null number and no choices; NonEmpty fails on all three, so
        // whitespace counts as empty.
        var row = Row("  ", null);
        Assert.False(new NonEmpty { FieldId = Text }.Evaluate(row));
        Assert.False(new NonEmpty { FieldId = Choice }.Evaluate(row));
        Assert.False(new NonEmpty { FieldId = Number }.Evaluate(row));
        // With a null number, every comparison fails, even an inclusive one against 0.
        Assert.False(new EqualsValue { FieldId = Number, Value = Json("5") }.Evaluate(row));
        Assert.False(new GreaterThanValue { FieldId = Number, Value = 0, Inclusive = true }.Evaluate(row));
        Assert.False(new LesserThanValue { FieldId = Number, Value = 0, Inclusive = true }.Evaluate(row));
    }

    /// <summary>
    /// One validation rule: a row is valid only when the text field is non-empty, and Text is named
    /// as the invalid field.
    /// </summary>
    private static Question Question(FieldSet fieldSet) => new()
    {
        FieldSet = fieldSet,
        ValidationRules = new[] { new ValidationRule { InvalidFields = new[] { Text }, ValidWhen = new NonEmpty { FieldId = Text } } }
    };

    [Fact]
    public void Simple_question_holds_at_most_one_row_and_checks_no_row_against_no_values()
    {
        var question = Question(new SimpleFieldSet());
        // With this rule, no rows at all fails, because the rule is checked against no values and
        // NonEmpty fails there; the rule-less question in the last line accepts no rows.
        Assert.False(question.IsValid(Array.Empty<IValueRetriever>()));
        Assert.True(question.IsValid(new[] { Row("text") }));
        Assert.False(question.IsValid(new[] { Row("") }));
        // The simple field set refuses two rows, even though each row passes on its own.
        Assert.False(question.IsValid(new[] { Row("text"), Row("text") }));
        Assert.True(new Question { FieldSet = new SimpleFieldSet() }.IsValid(Array.Empty<IValueRetriever>()));
    }

    [Fact]
    public void Table_question_needs_its_row_count_and_unique_columns()
    {
        // UniqueColumns takes field ids as strings; here the choice column must differ across
        // rows.
        var question = Question(new TableFieldSet { MinRows = 2, MaxRows = 3, UniqueColumns = new[] { Choice.ToString() } });
        // One row is below MinRows 2.
        Assert.False(question.IsValid(new[] { Row("a", 1, "x") }));
        Assert.True(question.IsValid(new[] { Row("a", 1, "x"), Row("b", 1, "y") }));
        // Both rows choose x, which breaks uniqueness; the number column may repeat, as the
        // passing 1,1 case above shows.
        Assert.False(question.IsValid(new[] { Row("a", 1, "x"), Row("b", 2, "x") }));
        // Four rows exceed MaxRows 3.
        Assert.False(question.IsValid(new[] { Row("a", 1, "x"), Row("b", 2, "y"), Row("c", 3, "z"), Row("d", 4, "w") }));
        // The row count is fine, but the second row fails the validation rule.
        Assert.False(question.IsValid(new[] { Row("a", 1, "x"), Row("", 2, "y") }));
    }

    [Fact]
    public void Validation_rule_is_skipped_where_an_invisibility_rule_hides_its_fields()
    {
        var question = Question(new TableFieldSet());
        // Text is hidden when the number equals 0, so the empty-text rule is skipped for that row;
        // with 1 the text is visible and the empty text fails.
        question.InvisibilityRules = new[] { new InvisibilityRule { InvisibleFields = new[] { Text }, InvisibleWhen = new EqualsValue { FieldId = Number, Value = Json("0") } } };
        Assert.True(question.IsValid(new[] { Row("", 0) }));
        Assert.False(question.IsValid(new[] { Row("", 1) }));
    }
}
