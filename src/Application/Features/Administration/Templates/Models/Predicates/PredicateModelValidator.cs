/*
 * Validates a predicate by its runtime type, sending each of the ten listed subtypes to its own
 * validator.
 */
using FluentValidation;

namespace Welvevex.Matchreporting.Application.Features.Administration.Templates.Models.Predicates
{
    public class PredicateModelValidator : AbstractValidator<PredicateModel>
    {
        public PredicateModelValidator()
        {
            // RuleFor(x => x) targets the whole object, so the inheritance validator can pick a
            // child validator from the actual type. A subtype missing from this list gets none of
            // these checks, so a new predicate kind needs its own entry here.
            RuleFor(x => x)
                .SetInheritanceValidator(cfg =>
                {
                    cfg.Add<AnyModel>(new AnyModelValidator());
                    cfg.Add<AllModel>(new AllModelValidator());
                    cfg.Add<NotModel>(new NotModelValidator());
                    cfg.Add<EmailModel>(new EmailModelValidator());
                    cfg.Add<PhoneModel>(new PhoneModelValidator());
                    cfg.Add<RegularExpressionModel>(new RegularExpressionModelValidator());
                    cfg.Add<EqualsValueModel>(new EqualsValueModelValidator());
                    cfg.Add<GreaterThanValueModel>(new GreaterThanValueModelValidator());
                    cfg.Add<LesserThanValueModel>(new LesserThanValueModelValidator());
                    cfg.Add<NonEmptyModel>(new NonEmptyModelValidator());
                });
        }
    }
}
