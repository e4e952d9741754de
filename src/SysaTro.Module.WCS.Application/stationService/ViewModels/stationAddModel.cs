using SysaTro.Module.WCS.Domain.EnumCommon;

namespace SysaTro.Module.WCS.Application.stationService.ViewModels
{
    /// <summary>
    /// 站点表添加
    /// </summary>
    public class stationAddModel
    {

        /// <summary>
        /// 所属区域
        /// </summary>
        public int? areaId { get; set; }


        /// <summary>
        /// 站点编码
        /// </summary>
        public string stationNo { get; set; }


        /// <summary>
        /// 站点名称
        /// </summary>
        public string stationName { get; set; }


        /// <summary>
        /// 站点类型
        /// </summary>
        public FacilityType? stationType { get; set; }


        /// <summary>
        /// 站点设备
        /// </summary>
        public string stationEquipment { get; set; }


        /// <summary>
        /// 是否单入单出
        /// </summary>
        public YesOrNo? stationKey { get; set; }


        /// <summary>
        /// 是否和WMS交互
        /// </summary>
        public YesOrNo? stationInteractive { get; set; }


        /// <summary>
        /// 库位编码
        /// </summary>
        public string locationCode { get; set; }


        /// <summary>
        /// 库位区域（原料库、成品库、装配线）
        /// </summary>
        public LocationType locationType { get; set; }


        /// <summary>
        /// 关联站点
        /// </summary>
        public string associationStation { get; set; }


        /// <summary>
        /// 出入库通道
        /// </summary>
        public string whsChannel { get; set; }


        /// <summary>
        /// 站点状态（取消用不返回状态）
        /// </summary>
        public Status? stationStatus { get; set; }


        /// <summary>
        /// 容器类型（Standard=标准容器 Temporary=临时容器）
        /// </summary>
        public ContainerType? containerType { get; set; }


        /// <summary>
        /// 站点组编码
        /// </summary>
        public string groupNo { get; set; }


    }

    /// <summary>
    /// 站点表修改
    /// </summary>
    public class stationUpdateModel : stationAddModel
    {
        /// <summary>
        /// ID
        /// </summary>
        [System.ComponentModel.DataAnnotations.Required(ErrorMessage = "请选择要修改的站点表")]
        public long? Id { get; set; }
    }
}
