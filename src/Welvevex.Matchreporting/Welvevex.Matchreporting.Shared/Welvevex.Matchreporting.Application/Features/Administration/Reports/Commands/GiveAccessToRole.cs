using FluentValidation;
using Welvevex.Matchreporting.Application.Features.Administration.Reports.Models;
using Welvevex.Matchreporting.Application.Interfaces;
using Welvevex.Matchreporting.Application.Wrapper;
using Welvevex.Matchreporting.Core.Enums;
using System;

namespace Welvevex.Matchreporting.Application.Features.Administration.Reports.Commands {

    public class GiveAccessToRoleCommand : ICommand<IResult<AccessResponseItem>> {

        public Guid ReportId { get; set; }

        public AccessPolicy Access { get; set; }

        public MatchRole Role { get; set; }

        public string Description { get; set; }
    }

    public class GiveAccessToRoleCommandValidator : AbstractValidator<GiveAccessToRoleCommand> {
        public GiveAccessToRoleCommandValidator() {
            RuleFor(x => x.ReportId)
                .NotEmpty();

            RuleFor(x => x.Access)
                .IsInEnum();

            RuleFor(x => x.Role)
                .IsInEnum();
        }
    }

}
