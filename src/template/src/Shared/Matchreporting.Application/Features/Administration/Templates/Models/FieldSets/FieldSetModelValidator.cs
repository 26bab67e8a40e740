/*
 * Validates a FieldSetModel by its runtime type: TableFieldSetModel instances go to
 * TableFieldSetModelValidator, and other subclasses get no rules here.
 */
using FluentValidation;

namespace Welvevex.Matchreporting.Application.Features.Administration.Templates.Models.FieldSets;

public class FieldSetModelValidator : AbstractValidator<FieldSetModel>
{
    public FieldSetModelValidator()
    {
        RuleFor(x => x)
            .SetInheritanceValidator(cfg =>
            {
                cfg.Add(new TableFieldSetModelValidator());
            });
    }
}
