using AutoMapper;
using MediatR;
using Microsoft.Extensions.Localization;
using Welvevex.Matchreporting.Application.Features.Administration.Automations.Models;
using Welvevex.Matchreporting.Application.Interfaces.Repositories;
using Welvevex.Matchreporting.Application.Wrapper;

namespace Welvevex.Matchreporting.Application.Features.Administration.Automations.Queries;

public class AutomationResponseItem
{
    public Guid AutomationId { get; set; }
    public string Name { get; set; }
    public string Description { get; set; }
}
