/*
 * Replaces the form of a draft report with one supplied by the client and returns the report id.
 * The handler throws NotFoundException for an unknown report and ApiException when the report is
 * no longer in Draft status. Otherwise it maps the FormModel to the stored Form type and saves.
 */
using MediatR;
using Welvevex.Matchreporting.Application.Features.Administration.Templates.Models;
using Welvevex.Matchreporting.Application.Interfaces;
using Welvevex.Matchreporting.Application.Wrapper;
using AutoMapper;
using Welvevex.Matchreporting.Application.Exceptions;
using Welvevex.Matchreporting.Application.Exceptions.Base;
using Welvevex.Matchreporting.Application.Interfaces.Repositories;
using Welvevex.Matchreporting.Core.Enums;
using Welvevex.Matchreporting.Forms;

namespace Welvevex.Matchreporting.Application.Features.Administration.Reports.Commands;

public class SetFormCommand : IRequest<IResult<Guid>>, ICommand
{
    public Guid      ReportId { get; set; }
    public FormModel Form     { get; set; }
}

internal class SetFormCommandHandler : IRequestHandler<SetFormCommand, IResult<Guid>>
{
    private readonly IMatchreportingContext _context;
    private readonly IMapper _mapper;

    public SetFormCommandHandler(IMatchreportingContext context, IMapper mapper)
    {
        _context = context;
        _mapper = mapper;
    }

    public async Task<IResult<Guid>> Handle(SetFormCommand request, CancellationToken cancellationToken)
    {
        var report = await _context.Reports.FindAsync(new object[] { request.ReportId }, cancellationToken) ?? throw new NotFoundException("Report not found.");
        // Reports created by ExecuteAutomationCommand start as Draft. Any other status blocks the
        // change before the form is touched.
        if (report.Status != ReportStatus.Draft)
            throw new ApiException("Only the form of a draft report can be set.");
        // The mapped copy replaces the whole form; nothing from the previous form is merged in.
        report.Form = _mapper.Map<Form>(request.Form);
        await _context.SaveChangesAsync(cancellationToken);
        return await Result<Guid>.SuccessAsync(report.Id);
    }
}
