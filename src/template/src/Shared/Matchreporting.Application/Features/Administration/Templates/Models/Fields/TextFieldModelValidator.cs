/*
 * Requires a text field to have at least one row, which matches the model's default of 1.
 */
using FluentValidation;

namespace Welvevex.Matchreporting.Application.Features.Administration.Templates.Models.Fields;

public class TextFieldModelValidator : AbstractValidator<TextFieldModel>
{
    public TextFieldModelValidator()
    {
        RuleFor(x => x.Rows).GreaterThanOrEqualTo(1);
    }
}
