using System;
using MediatR;
using Microsoft.Extensions.Localization;
using Welvevex.Matchreporting.Application.Interfaces;
using Welvevex.Matchreporting.Application.Wrapper;
using Welvevex.Matchreporting.Core.Constants;

namespace Welvevex.Matchreporting.Application.Features.Administration.Reports.Queries;

public class GetPagedMatchesQuery : IRequest<PaginatedResult<GetPagedMatchesResponse>>, IQuery
{
    public int PageNumber { get; set; }
    public int PageSize { get; set; }
    public string[]? OrderBy { get; set; }
    public DateTime? FromDate { get; set; }
    public DateTime? ToDate { get; set; }
    public string? SearchString { get; set; }

    public GetPagedMatchesQuery(int pageNumber, int pageSize, string? orderBy, DateTime? fromDate, DateTime? toDate, string? searchString)
    {
        PageNumber = pageNumber;
        PageSize = pageSize;
        if (!string.IsNullOrWhiteSpace(orderBy))
        {
            OrderBy = orderBy.Split(',');
        }
        FromDate = fromDate;
        ToDate = toDate;
        SearchString = searchString;
    }

    public GetPagedMatchesQuery()
    {
    }
}
