using System.ComponentModel.DataAnnotations;

namespace SysaTro.Module.WCS.Application.plcdataService.ViewModels
{
    /// <summary>
    /// 站点读取数据修改实体
    /// </summary>	
    public class plcdataUpdateModel : plcdataAddModel
    {
        /// <summary>
        /// 标识id
        /// </summary>		
        [Required(ErrorMessage = "请选择要修改的交互信息")]
        public long? Id { get; set; }


    }
}
