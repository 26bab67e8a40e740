using System;
using MediatR;
using Welvevex.Matchreporting.Application.Interfaces;
using Welvevex.Matchreporting.Application.Wrapper;

namespace Welvevex.Matchreporting.Application.Features.Administration.Templates.Commands;

public class DeleteInformationExchangeCommand : IRequest<IResult>, ICommand
{
    public Guid InformationExchangeId { get; set; }
}
