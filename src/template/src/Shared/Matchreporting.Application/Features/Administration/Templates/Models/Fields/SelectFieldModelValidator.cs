/*
 * Validates each option of a select field and requires every default value to equal the Value of
 * some option.
 */
using System.Linq;
using FluentValidation;

namespace Welvevex.Matchreporting.Application.Features.Administration.Templates.Models.Fields;

public class SelectFieldModelValidator : AbstractValidator<SelectFieldModel>
{
    public SelectFieldModelValidator()
    {
        RuleForEach(x => x.Options).NotEmpty().SetValidator(new FieldOptionModelValidator());
        // With option values a and b, defaults [a, c] fail because of c, while an empty default
        // list passes.
        RuleFor(x => x.DefaultValues)
            .Must((field, option) => field.DefaultValues.All(defValue => field.Options.Select(p => p.Value).Contains(defValue)));
    }
}
