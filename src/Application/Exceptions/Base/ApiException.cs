/*
 * Base exception for the application's error cases; it carries only a message.
 */
namespace Welvevex.Matchreporting.Application.Exceptions.Base;

public class ApiException : Exception
{
    public ApiException(string message) : base(message)
    {
    }
}
