/*
 * Exceptions for an item that cannot be found and for a refused action. ForbiddenException falls
 * back to a message about report permission.
 */
using Welvevex.Matchreporting.Application.Exceptions.Base;

namespace Welvevex.Matchreporting.Application.Exceptions;

public class NotFoundException : ApiException
{
    public NotFoundException(string message) : base(message)
    {
    }
}

public class ForbiddenException : ApiException
{
    public ForbiddenException(string message = "You have no permission for this report.") : base(message)
    {
    }
}
