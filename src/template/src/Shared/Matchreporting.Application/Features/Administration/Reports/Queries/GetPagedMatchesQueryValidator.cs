/*
 * Checks paging input: page number must be zero or more, page size at least one, and search text
 * at most 50 characters.
 */
using FluentValidation;
using Microsoft.Extensions.Localization;
using Welvevex.Matchreporting.Core.Constants;

namespace Welvevex.Matchreporting.Application.Features.Administration.Reports.Queries;

public class GetPagedMatchesQueryValidator : AbstractValidator<GetPagedMatchesQuery>
{
    private readonly IStringLocalizer<GetPagedMatchesQueryValidator> _localizer;

    public GetPagedMatchesQueryValidator(IStringLocalizer<GetPagedMatchesQueryValidator> localizer)
    {
        _localizer = localizer;
        
        RuleFor(x => x.PageNumber).GreaterThanOrEqualTo(0);
        RuleFor(x => x.PageSize).GreaterThanOrEqualTo(1);
        RuleFor(x => x.SearchString).MaximumLength(50);
    }
}
