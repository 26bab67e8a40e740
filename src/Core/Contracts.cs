/*
 * Contracts for making a deep copy and for copying values in from another instance.
 */
namespace Welvevex.Matchreporting.Core.Contracts;

public interface IDeepCopy<T>
{
    T DeepCopy();
}

public interface IApply<T>
{
    void Apply(T applyFrom);
}
