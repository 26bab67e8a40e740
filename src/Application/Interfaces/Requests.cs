/*
 * Marker interfaces that tag requests as commands or queries, with or without a response type.
 */
namespace Welvevex.Matchreporting.Application.Interfaces;

public interface ICommand
{
}

public interface IQuery
{
}

public interface ICommand<out TResponse> : IRequest<TResponse>, ICommand
{
}

public interface IQuery<out TResponse> : IRequest<TResponse>, IQuery
{
}
