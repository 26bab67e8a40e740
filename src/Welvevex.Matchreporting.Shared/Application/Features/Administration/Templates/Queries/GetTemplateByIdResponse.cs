/*
 * Holds the data that GetTemplateByIdQueryHandler returns for one template: its id, title,
 * description and prefix, and its form as a mapped FormModel.
 */
using System;
using AutoMapper;
using Welvevex.Matchreporting.Application.Features.Administration.Templates.Models;
using Welvevex.Matchreporting.Core.Entities;

namespace Welvevex.Matchreporting.Application.Features.Administration.Templates.Queries
{
    public class GetTemplateByIdResponse
    {
        public Guid TemplateId { get; set; }

        public string Title { get; set; }

        public string Description { get; set; }

        public string Prefix { get; set; }

        public FormModel Form { get; set; }
    }
}
