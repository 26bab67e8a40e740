/*
 * Holds an optional score for each side of a match and copies it through a constructor that reads
 * both properties from another instance.
 */
using Welvevex.Matchreporting.Core.Contracts;
using Welvevex.Matchreporting.Core.Enums;

namespace Welvevex.Matchreporting.Application.Features.Reporting.Models;

public class RatingModel : IDeepCopy<RatingModel>
{
    public RatingModel()
    {
    }

    public RatingModel(RatingModel other)
    {
        HomeTeam = other.HomeTeam;
        AwayTeam = other.AwayTeam;
    }

    public RatingScore? HomeTeam { get; set; }
	public RatingScore? AwayTeam { get; set; }
    
    /// <summary>
    /// The copy goes through the copying constructor, so a property added later must also be
    /// assigned there or the copy leaves it unset.
    /// </summary>
    public RatingModel DeepCopy() => new RatingModel(this);
}
