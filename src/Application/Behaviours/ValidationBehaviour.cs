/*
 * Runs every registered validator for the request before the next pipeline step. If any validator
 * reports a failure, the request stops with a ValidationException that lists all failures;
 * otherwise the next step's response is returned.
 */
namespace Welvevex.Matchreporting.Application.Behaviours;

public class ValidationBehaviour<TRequest, TResponse> : IPipelineBehavior<TRequest, TResponse> where TRequest : notnull
{
    private readonly IEnumerable<IValidator<TRequest>> _validators;

    public ValidationBehaviour(IEnumerable<IValidator<TRequest>> validators)
    {
        _validators = validators;
    }

    public async Task<TResponse> Handle(TRequest request, RequestHandlerDelegate<TResponse> next, CancellationToken cancellationToken)
    {
        var context = new ValidationContext<TRequest>(request);
        // The validators run at the same time over one shared context. With no validators
        // registered, the list is empty and nothing fails.
        var results = await Task.WhenAll(_validators.Select(v => v.ValidateAsync(context, cancellationToken)));
        var failures = results.SelectMany(r => r.Errors).Where(f => f != null).ToList();
        if (failures.Count != 0)
            throw new ValidationException(failures);

        return await next();
    }
}
