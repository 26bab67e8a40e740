using AutoMapper;
using Welvevex.Matchreporting.Application.Features.Clubcenter.Models;
using Welvevex.Matchreporting.Core.Entities;

namespace Welvevex.Matchreporting.Application.Features.Clubcenter.Mappings;

public class DownloadItemProfile : Profile
{
    public DownloadItemProfile()
    {
        CreateMap<DownloadItem, DownloadItemResponse>().ForMember(dest => dest.DownloadItemId, opt => opt.MapFrom(src => src.Id));
    }
}
