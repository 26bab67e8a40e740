/*
 * Wraps one page of items together with its paging figures. QueryableExtensions builds such a page
 * from a query by optional dynamic ordering, a total count, and Skip and Take.
 */
namespace Welvevex.Matchreporting.Application.Wrapper;

public class PaginatedResult<T> : Result
{
    public PaginatedResult()
    {
    }

    public PaginatedResult(List<T> data, int count, int page, int pageSize)
    {
        Data = data;
        // Any page number below 1 is treated as page 1.
        CurrentPage = Math.Max(page, 1);
        PageSize = pageSize;
        TotalCount = count;
        // Example: 45 items at a pageSize of 20 gives Math.Ceiling(2.25) = 3 pages, and 0 items
        // gives 0 pages.
        TotalPages = (int)Math.Ceiling(count / (double)pageSize);
        Succeeded = true;
    }

    public List<T> Data { get; set; }
    public int CurrentPage { get; set; }
    public int TotalPages { get; set; }
    public int TotalCount { get; set; }
    public int PageSize { get; set; }

    public static PaginatedResult<T> Success(List<T> data, int count, int page, int pageSize) => new(data, count, page, pageSize);
}

public static class QueryableExtensions
{
    /// <summary>
    /// Orders by OrderBy (System.Linq.Dynamic.Core) when given, then takes the page; page 0 counts as page 1.
    /// </summary>
    public static PaginatedResult<T> ToPaginatedResult<T>(this IQueryable<T> source, int pageNumber, int pageSize, string[] orderBy)
    {
        source = source.OrderByDynamic(orderBy);
        var page = Math.Max(pageNumber, 1);
        // The count covers the whole ordered query, taken before Skip and Take.
        var count = source.Count();
        // Example: page 3 with a pageSize of 20 skips 40 rows and takes up to 20.
        return PaginatedResult<T>.Success(source.Skip((page - 1) * pageSize).Take(pageSize).ToList(), count, page, pageSize);
    }

    /// <summary>
    /// Orders by OrderBy with System.Linq.Dynamic.Core when given.
    /// </summary>
    public static IQueryable<T> OrderByDynamic<T>(this IQueryable<T> source, string[] orderBy) =>
        orderBy?.Any() == true ? System.Linq.Dynamic.Core.DynamicQueryableExtensions.OrderBy(source, string.Join(",", orderBy)) : source;
}
