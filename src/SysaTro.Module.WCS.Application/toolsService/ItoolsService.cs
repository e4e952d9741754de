using System.Threading.Tasks;

namespace SysaTro.Module.WCS.Application.toolsService
{
    /// <summary>
    /// 包含一些公用接口
    /// </summary>
    public interface ItoolsService
    {
        /// <summary>
        /// 请求接口
        /// <para>Result.Code=0.代表上层需要判断是否有数据从而解析</para>
        /// </summary>
        Task<IResultModel> RequestApi<T>(T RequestBody, SysaTro.Module.WCS.Infrastructure.InterfaceConfiguration interfaceConfiguration,int areaid,string SourceType, string TaskNo);

        /// <summary>
        /// 请求接口
        /// <para>data=null则失败,data=""则成功不需要解析,data!=null会自动解析</para>
        /// </summary>
        Task<IResultModel<string>> RequestApiData<T>(T RequestBody, SysaTro.Module.WCS.Infrastructure.InterfaceConfiguration interfaceConfiguration, int areaid, string SourceType, string TaskNo);

		/// <summary>
		/// 请求接口
		/// <para>Result.Code=0.代表上层需要判断是否有数据从而解析</para>
		/// <para>不调用日志记录</para>
		/// </summary>
		Task<IResultModel> RequestApiNoLog<T>(T RequestBody, SysaTro.Module.WCS.Infrastructure.InterfaceConfiguration interfaceConfiguration);

		/// <summary>
		/// 请求接口
		/// <para>data=null则失败,data=""则成功不需要解析,data!=null会自动解析</para>
		/// <para>不调用日志记录</para>
		/// </summary>
		Task<IResultModel<string>> RequestApiDataNoLog<T>(T RequestBody, SysaTro.Module.WCS.Infrastructure.InterfaceConfiguration interfaceConfiguration);
	}
}
