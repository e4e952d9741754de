namespace SysaTro.Module.WCS.Application.stationplctypeService.ViewModels
{
    /// <summary>
    /// 站点PLC数据类型添加
    /// </summary>
    public class stationplctypeAddModel
    {

        /// <summary>
        /// 类型
        /// </summary>
        public string flagName { get; set; }


        /// <summary>
        /// 站点描述
        /// </summary>
        public string stationDesc { get; set; }


    }

    /// <summary>
    /// 站点PLC数据类型修改
    /// </summary>
    public class stationplctypeUpdateModel : stationplctypeAddModel
    {
        /// <summary>
        /// ID
        /// </summary>
        [System.ComponentModel.DataAnnotations.Required(ErrorMessage = "请选择要修改的站点PLC数据类型")]
        public long? Id { get; set; }
    }
}
