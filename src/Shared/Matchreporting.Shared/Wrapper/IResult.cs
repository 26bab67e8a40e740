/*
 * Result contract with messages and a success flag; the covariant typed variant adds read-only
 * data.
 */
using System.Collections.Generic;

namespace Welvevex.Matchreporting.Application.Wrapper
{
    public interface IResult
    {
        IEnumerable<string> Messages { get; set; }

        bool Succeeded { get; set; }
    }

    public interface IResult<out T> : IResult
    {
        T Data { get; }
    }
}
