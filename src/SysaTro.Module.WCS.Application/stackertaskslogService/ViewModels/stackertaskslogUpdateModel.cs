using System;
using System.ComponentModel.DataAnnotations;

namespace SysaTro.Module.WCS.Application.stackertaskslogService.ViewModels
{
    /// <summary>
    /// 修改 堆垛机任务历史
    /// </summary>
    public class stackertaskslogUpdateModel : stackertaskslogAddModel
    {
        /// <summary>
        /// 自增长主键
        /// </summary>		
        [Required(ErrorMessage = "请选择要修改的堆垛机任务历史表")]
        public Int64? Id { get; set; }
        
    }
}
