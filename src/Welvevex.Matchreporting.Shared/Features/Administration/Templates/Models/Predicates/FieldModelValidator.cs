/*
 * Checks a field's common properties, then uses its runtime type to also run the matching subtype
 * validator; a FieldModel subtype not registered below gets only the common rules.
 */
using FluentValidation;

namespace Welvevex.Matchreporting.Application.Features.Administration.Templates.Models.Fields
{
    public class FieldModelValidator : AbstractValidator<FieldModel>
    {
        public FieldModelValidator()
        {
            // NotEmpty on a Guid rejects Guid.Empty.
            RuleFor(x => x.FieldId)
                .NotEmpty();

            RuleFor(x => x.Label)
                .MaximumLength(150);

            RuleFor(x => x.Placeholder)
                .MaximumLength(75);

            RuleFor(x => x)
                .SetInheritanceValidator(cfg =>
                {
                    cfg.Add<TextFieldModel>(new TextFieldModelValidator());
                    cfg.Add<SelectFieldModel>(new SelectFieldModelValidator());
                    cfg.Add<RadioFieldModel>(new RadioFieldModelValidator());
                    cfg.Add<FileFieldModel>(new FileFieldModelValidator());
                });
        }
    }
}
