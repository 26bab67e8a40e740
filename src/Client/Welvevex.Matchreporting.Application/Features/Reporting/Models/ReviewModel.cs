/*
 * A review's comment and rating; the default constructor starts with a new rating, and copying
 * deep-copies the rating while sharing the immutable comment string.
 */
using Welvevex.Matchreporting.Core.Contracts;

namespace Welvevex.Matchreporting.Application.Features.Reporting.Models
{
    public class ReviewModel: IDeepCopy<ReviewModel>
    {
        public ReviewModel()
        {
            Rating = new();
        }

        public ReviewModel(ReviewModel other)
        {
            Comment = other.Comment;
            Rating = other.Rating.DeepCopy();
        }

        public string Comment { get; set; }
        public RatingModel Rating { get; set; }

        public ReviewModel DeepCopy() => new(this);
    }
}
