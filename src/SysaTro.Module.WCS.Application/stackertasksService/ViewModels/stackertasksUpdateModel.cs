using System;
using System.ComponentModel.DataAnnotations;

namespace SysaTro.Module.WCS.Application.stackertasksService.ViewModels
{
    /// <summary>
    /// 修改 堆垛机任务表
    /// </summary>
    public class stackertasksUpdateModel : stackertasksAddModel
    {
        /// <summary>
        /// 自增长主键
        /// </summary>		
        [Required(ErrorMessage = "请选择要修改的堆垛机任务表")]
        public Int64? Id { get; set; }
        
    }
}
