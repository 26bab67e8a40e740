/*
 * Wraps the outcome of an operation as a success flag plus messages and, in the generic form, a
 * data payload, which handlers return. Every factory builds a new instance, and each Async variant
 * only wraps that instance in an already completed task, doing no asynchronous work. Result<T>
 * hides the base factories with new, so calls made through Result<T> return IResult<T>.
 */
using System.Text.Json.Serialization;

namespace Welvevex.Matchreporting.Application.Wrapper;

public class Result : IResult
{
    /// <summary>
    /// Marked for System.Text.Json, so deserialization uses this constructor and then fills the
    /// public setters.
    /// </summary>
    [JsonConstructor]
    public Result()
    {
    }

    /// <summary>
    /// Starts as an empty list, so a result built without messages serializes Messages as an empty
    /// array rather than null.
    /// </summary>
    public IEnumerable<string> Messages { get; set; } = new List<string>();
    /// <summary>
    /// Defaults to false, so an instance made by deserialization or by a bare constructor counts as
    /// a failure until it is set.
    /// </summary>
    public bool Succeeded { get; set; }

    public static IResult Fail()
    {
        return new Result { Succeeded = false };
    }

    public static IResult Fail(string message)
    {
        return new Result { Succeeded = false, Messages = new List<string> { message } };
    }

    /// <summary>
    /// Stores the given sequence itself, so Messages is the caller's object rather than a copy of
    /// it.
    /// </summary>
    public static IResult Fail(IEnumerable<string> messages)
    {
        return new Result { Succeeded = false, Messages = messages };
    }

    public static Task<IResult> FailAsync()
    {
        return Task.FromResult(Fail());
    }

    public static Task<IResult> FailAsync(string message)
    {
        return Task.FromResult(Fail(message));
    }

    public static Task<IResult> FailAsync(IEnumerable<string> messages)
    {
        return Task.FromResult(Fail(messages));
    }

    public static IResult Success()
    {
        return new Result { Succeeded = true };
    }

    public static IResult Success(string message)
    {
        return new Result { Succeeded = true, Messages = new List<string> { message } };
    }

    public static Task<IResult> SuccessAsync()
    {
        return Task.FromResult(Success());
    }

    public static Task<IResult> SuccessAsync(string message)
    {
        return Task.FromResult(Success(message));
    }
}

public class Result<T> : Result, IResult<T>
{
    public Result()
    {
    }

    /// <summary>
    /// default! leaves Data null for reference types and zero for numeric types when a factory sets
    /// no data; for example, Success() on Result&lt;int&gt; gives Data 0.
    /// </summary>
    public T Data { get; set; } = default!;

    /// <summary>
    /// Hides the base factory, so Result&lt;T&gt;.Fail() returns IResult&lt;T&gt;, while
    /// Result.Fail() still gives a plain Result with no Data.
    /// </summary>
    public new static IResult<T> Fail()
    {
        return new Result<T> { Succeeded = false };
    }

    public new static IResult<T> Fail(string message)
    {
        return new Result<T> { Succeeded = false, Messages = new List<string> { message } };
    }

    public new static IResult<T> Fail(IEnumerable<string> messages)
    {
        return new Result<T> { Succeeded = false, Messages = messages };
    }

    public new static Task<IResult<T>> FailAsync()
    {
        return Task.FromResult(Fail());
    }

    public new static Task<IResult<T>> FailAsync(string message)
    {
        return Task.FromResult(Fail(message));
    }

    public new static Task<IResult<T>> FailAsync(IEnumerable<string> messages)
    {
        return Task.FromResult(Fail(messages));
    }

    public new static IResult<T> Success()
    {
        return new Result<T> { Succeeded = true };
    }

    public new static IResult<T> Success(string message)
    {
        return new Result<T> { Succeeded = true, Messages = new List<string> { message } };
    }

    /// <summary>
    /// For Result&lt;string&gt;, Success("x") binds to Success(string message), because C# prefers
    /// a non-generic parameter type over T, so the text becomes a message and Data stays null; the
    /// same applies to SuccessAsync.
    /// </summary>
    public static IResult<T> Success(T data)
    {
        return new Result<T> { Succeeded = true, Data = data };
    }

    public static IResult<T> Success(T data, string message)
    {
        return new Result<T> { Succeeded = true, Data = data, Messages = new List<string> { message } };
    }

    public static IResult<T> Success(T data, IEnumerable<string> messages)
    {
        return new Result<T> { Succeeded = true, Data = data, Messages = messages };
    }

    public new static Task<IResult<T>> SuccessAsync()
    {
        return Task.FromResult(Success());
    }

    public new static Task<IResult<T>> SuccessAsync(string message)
    {
        return Task.FromResult(Success(message));
    }

    /// <summary>
    /// The query handlers return their responses through this overload, and it completes
    /// synchronously.
    /// </summary>
    public static Task<IResult<T>> SuccessAsync(T data)
    {
        return Task.FromResult(Success(data));
    }

    public static Task<IResult<T>> SuccessAsync(T data, string message)
    {
        return Task.FromResult(Success(data, message));
    }
}
