using System.ComponentModel.DataAnnotations;
using SysaTro.Module.WCS.Domain.EnumCommon;

namespace SysaTro.Module.WCS.Application.equipmentService.ViewModels
{
    /// <summary>
    /// Input for adding a device, mapped straight onto equipmentEntity by this folder's
    /// MapperConfig. The enum fields are nullable so a request may leave them out, and port is held
    /// as text rather than a number.
    /// </summary>
    public class equipmentAddModel
    {
        /// <summary>
        /// 区域Id
        /// </summary>
        public int? areaId { get; set; }

        /// <summary>
        /// 设备编号
        /// </summary>
        public string equipmentNo { get; set; }

        /// <summary>
        /// 设备类型
        /// </summary>
        public EquipmentType? equipmentType { get; set; }

        /// <summary>
        /// 设备厂家型号
        /// </summary>
        public string equipmentModel { get; set; }

        /// <summary>
        /// 设备描述
        /// </summary>
        public string equipmentDesc { get; set; }

        /// <summary>
        /// 设备状态
        /// </summary>
        public Status? equipmentStatus { get; set; }

        /// <summary>
        /// 设备连接状态
        /// </summary>
        public equipmentConnectType? connectStatus { get; set; }

        /// <summary>
        /// 设备连接信息描述
        /// </summary>
        public string connectMsg { get; set; }

        /// <summary>
        /// 设备Ip
        /// </summary>
        public string ip { get; set; }

        /// <summary>
        /// 设备端口
        /// </summary>
        public string port { get; set; }

        /// <summary>
        /// 通讯协议类型
        /// </summary>
        public AgreementType? agreementType { get; set; }
    }
}
