/*
 * Describes a page request for the automation list and validates it: page number at least 0, page
 * size at least 1, and search text at most 50 characters.
 */
using System;
using FluentValidation;
using MediatR;
using Microsoft.Extensions.Localization;
using Welvevex.Matchreporting.Application.Features.Administration.Automations.Models;
using Welvevex.Matchreporting.Application.Interfaces;
using Welvevex.Matchreporting.Application.Wrapper;

namespace Welvevex.Matchreporting.Application.Features.Administration.Automations.Queries;

public class GetPagedAutomationQuery : IRequest<PaginatedResult<AutomationResponseItem>>, IQuery
{
    public int PageNumber { get; set; }
    public int PageSize { get; set; } = 10;
    public string[] OrderBy { get; set; }
    public string SearchString { get; set; }

    /// <summary>
    /// orderBy arrives as one comma-separated string and is split without trimming, so "name,
    /// description" yields a second entry with a leading space. Blank input leaves OrderBy null.
    /// </summary>
    public GetPagedAutomationQuery(int pageNumber, int pageSize, string orderBy,
                               string searchString)
    {
        PageNumber = pageNumber;
        PageSize = pageSize;
        SearchString = searchString;
        if (!string.IsNullOrWhiteSpace(orderBy))
        {
            OrderBy = orderBy.Split(',');
        }
    }

    /// <summary>
    /// Leaves PageSize at its default of 10 and the other fields unset.
    /// </summary>
    public GetPagedAutomationQuery()
    {
    }
}

public class GetPagedAutomationQueryValidator : AbstractValidator<GetPagedAutomationQuery>
{

    private readonly IStringLocalizer _localizer;

    public GetPagedAutomationQueryValidator(IStringLocalizer<GetPagedAutomationQueryValidator> localizer)
    {
        _localizer = localizer;
        RuleFor(x => x.PageNumber)
            .GreaterThanOrEqualTo(0);

        RuleFor(x => x.PageSize)
           .GreaterThanOrEqualTo(1);

        RuleFor(x => x.SearchString)
           .MaximumLength(50);
    }
}
