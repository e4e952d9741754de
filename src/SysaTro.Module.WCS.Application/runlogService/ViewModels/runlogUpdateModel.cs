using System;
using System.ComponentModel.DataAnnotations;

namespace SysaTro.Module.WCS.Application.runlogService.ViewModels
{
    /// <summary>
    /// 修改 运行记录
    /// </summary>
    public class runlogUpdateModel : runlogAddModel
    {
        /// <summary>
        /// 主键
        /// </summary>		
        [Required(ErrorMessage = "请选择要修改的运行记录表")]
        public Guid? Id { get; set; }
        
    }
}
