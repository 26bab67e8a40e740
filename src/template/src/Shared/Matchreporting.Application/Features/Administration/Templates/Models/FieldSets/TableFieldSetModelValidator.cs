/*
 * Checks optional table row bounds: each bound that is set must be positive, and when both are set
 * MinRows may not exceed MaxRows.
 */
using FluentValidation;

namespace Welvevex.Matchreporting.Application.Features.Administration.Templates.Models.FieldSets;

public class TableFieldSetModelValidator : AbstractValidator<TableFieldSetModel>
{
    public TableFieldSetModelValidator()
    {
        // ApplyConditionTo.CurrentValidator limits the MaxRows condition to the comparison. With
        // MinRows 3 and MaxRows 2, both this rule and the next one fail.
        RuleFor(x => x.MinRows).GreaterThan(0).When(cond => cond.MinRows != null).LessThanOrEqualTo(x => x.MaxRows).When(cond => cond.MaxRows != null, ApplyConditionTo.CurrentValidator);
        RuleFor(x => x.MaxRows).GreaterThan(0).When(cond => cond.MaxRows != null).GreaterThanOrEqualTo(x => x.MinRows).When(cond => cond.MinRows != null, ApplyConditionTo.CurrentValidator);
    }
}
