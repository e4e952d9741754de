/*
 * Registers AutoMapper maps for station read data. Add models become new entities, and entities
 * convert to and from update models, so one record can be loaded for editing and then saved back.
 */
using AutoMapper;
using SysaTro.Lib.Mapper.AutoMapper;
using SysaTro.Module.WCS.Application.plcdataService.ViewModels;
using SysaTro.Module.WCS.Domain.plcdata;

namespace SysaTro.Module.WCS.Application.plcdataService
{
    /// <summary>
    /// 映射配置
    /// </summary>
    public class MapperConfig : IMapperConfig
    {
        /// <summary>
        /// 绑定映射关系
        /// </summary>
        /// <param name="cfg"></param>
        public void Bind(IMapperConfigurationExpression cfg)
        {
            cfg.CreateMap<plcdataAddModel, plcdataEntity>();
            cfg.CreateMap<plcdataEntity, plcdataUpdateModel>();
            cfg.CreateMap<plcdataUpdateModel, plcdataEntity>();
        }
    }
}
