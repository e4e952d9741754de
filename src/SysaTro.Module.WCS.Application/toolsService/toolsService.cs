/*
 * Sends JSON POST requests from automation equipment to the WMS and interprets the reply. Each
 * public method serializes the request body with Json.NET and posts it through HttpPost. A call
 * counts as successful only when the HTTP exchange succeeded and the deserialized WmsApiResult
 * carries code "1". The logging variants write an apimessage record, marked Success or Fail, for
 * each of the three outcomes: HTTP failure, a non-"1" code, and code "1". The NoLog variants apply
 * the same rules without touching the repository, and the Data variants also return the result's
 * data field as a string.
 */
using SysaTro.Module.WCS.Application;
using SysaTro.Module.WCS.Domain;
using SysaTro.Module.WCS.Domain.apimessage;
using SysaTro.Module.WCS.Domain.Wcs.Models;
using SysaTro.Module.WCS.Infrastructure;
using Newtonsoft.Json;
using System;
using System.IO;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
namespace SysaTro.Module.WCS.Application.toolsService
{
    /// <summary>
    /// 工具
    /// </summary>
    public class toolsService : ItoolsService
    {
        /// <summary>
        /// Used only by RequestApi and RequestApiData to store call logs; the NoLog methods never
        /// touch it.
        /// </summary>
        IapimessageRepository _apimessageRepository;
        public toolsService(IapimessageRepository apimessageRepository)
        {
            _apimessageRepository = apimessageRepository;
        }

        #region 请求接口并记录接口请求日志
        /// <summary>
        /// 自动化设备调用WMS接口 并记录接口请求日志
        /// </summary>
        /// <returns></returns>
        public async Task<IResultModel> RequestApi<T>(T RequestBody, InterfaceConfiguration interfaceConfiguration, int areaid, string SourceType, string TaskNo)
        {
            // The whole exchange, log writes included, runs inside this try. A reply that is not
            // valid JSON or a failing log insert therefore comes back as the exception failure
            // below instead of being thrown to the caller, and in the first case no log is
            // written.
            try
            {
                // The serialized text is kept because it is both the POST body and the request
                // text stored in the log.
                string Json = JsonConvert.SerializeObject(RequestBody);
                // On success Response.Data holds the raw reply body; on failure Response.Msg holds
                // the error text produced in HttpPost.
                var Response = await HttpPost(interfaceConfiguration.Url, Json);

                if (Response.Successful)
                {
                    //保存请求日志
                    //自动化设备调用WMS时，以返回结果做为接口日志结果
                    var apiResult = JsonConvert.DeserializeObject<WmsApiResult>(Response.Data);
                    // A successful HTTP exchange is not enough: the WMS must also answer with code
                    // "1". Any other code, for example "0", is logged as Fail and returned as a
                    // failure carrying the WMS msg.
                    if (apiResult.code == "1")
                    {
                        // Stores the area, source type, URL, interface name and task number with
                        // the exact request and reply; every record written in this method has
                        // inputType Yes.
                        apimessageEntity apimessageEntity = new apimessageEntity()
                        {
                            areaId = areaid,
                            sourceType = SourceType,
                            apiUrl = interfaceConfiguration.Url,
                            messageName = interfaceConfiguration.InterfaceName,
                            messageNo = TaskNo,
                            messageRequset = Json,
                            messageResponse = Response.Data,
                            resultCode = EnumCommon.Result.Success,
                            inputType = EnumCommon.YesOrNo.Yes,

                        };
                        // The insert result is not inspected; success is reported once the log
                        // write returns.
                        var Res = await _apimessageRepository.AddAsync(apimessageEntity);

                        return ResultModel.Success();
                    }
                    else
                    {
                        apimessageEntity apimessageEntity = new apimessageEntity()
                        {
                            areaId = areaid,
                            sourceType = SourceType,
                            apiUrl = interfaceConfiguration.Url,
                            messageName = interfaceConfiguration.InterfaceName,
                            messageNo = TaskNo,
                            messageRequset = Json,
                            messageResponse = Response.Data,
                            resultCode = EnumCommon.Result.Fail,
                            inputType = EnumCommon.YesOrNo.Yes,

                        };
                        // After the failure log is written, control falls through to the shared
                        // failure return below.
                        var Res = await _apimessageRepository.AddAsync(apimessageEntity);
                    }
                    return ResultModel.Failed("接口调用失败：" + apiResult.msg);

                }
                else
                {
                    // HTTP itself failed, so there is no WMS reply; the error message from
                    // HttpPost is logged as the response text instead.
                    apimessageEntity apimessageEntity = new apimessageEntity()
                    {
                        areaId = areaid,
                        sourceType = SourceType,
                        apiUrl = interfaceConfiguration.Url,
                        messageName = interfaceConfiguration.InterfaceName,
                        messageNo = TaskNo,
                        messageRequset = Json,
                        messageResponse = Response.Msg,
                        resultCode = EnumCommon.Result.Fail,
                        inputType = EnumCommon.YesOrNo.Yes,

                    };
                    var Res = await _apimessageRepository.AddAsync(apimessageEntity);
                    return ResultModel.Failed("接口调用失败：" + Response.Msg);


                }

            }
            catch (Exception ex)
            {
                // ex?.ToString() includes the exception type and stack trace, so this message can
                // be long.
                return ResultModel.Failed("接口调用异常：" + ex?.ToString());
            }

        }
        /// <summary>
        /// 自动化设备调用WMS接口 并记录接口请求日志,返回供应商数据
        /// </summary>
        /// <returns></returns>
        public async Task<IResultModel<string>> RequestApiData<T>(T RequestBody, InterfaceConfiguration interfaceConfiguration, int areaid, string SourceType, string TaskNo)
        {
            // Every return path goes through this instance's Success or Failed, which keeps the
            // typed string result.
            ResultModel<string> resultModel = new ResultModel<string>();
            try
            {
                string Json = JsonConvert.SerializeObject(RequestBody);
                var Response = await HttpPost(interfaceConfiguration.Url, Json);

                if (Response.Successful)
                {
                    //保存请求日志
                    //自动化设备调用WMS时，以返回结果做为接口日志结果
                    var apiResult = JsonConvert.DeserializeObject<WmsApiResult>(Response.Data);
                    // Same code "1" rule as RequestApi; on success the log is written before data
                    // is converted.
                    if (apiResult.code == "1")
                    {
                        apimessageEntity apimessageEntity = new apimessageEntity()
                        {
                            areaId = areaid,
                            sourceType = SourceType,
                            apiUrl = interfaceConfiguration.Url,
                            messageName = interfaceConfiguration.InterfaceName,
                            messageNo = TaskNo,
                            messageRequset = Json,
                            messageResponse = Response.Data,
                            resultCode = EnumCommon.Result.Success,
                            inputType = EnumCommon.YesOrNo.Yes,

                        };
                        var Res = await _apimessageRepository.AddAsync(apimessageEntity);
                        // data is turned into text with ToString, so the string depends on the
                        // runtime type Json.NET gave data. If data is null, the resulting
                        // exception reaches the catch below after the Success log has already been
                        // written.
                        return resultModel.Success(apiResult.data.ToString(), "success");
                    }
                    else
                    {
                        apimessageEntity apimessageEntity = new apimessageEntity()
                        {
                            areaId = areaid,
                            sourceType = SourceType,
                            apiUrl = interfaceConfiguration.Url,
                            messageName = interfaceConfiguration.InterfaceName,
                            messageNo = TaskNo,
                            messageRequset = Json,
                            messageResponse = Response.Data,
                            resultCode = EnumCommon.Result.Fail,
                            inputType = EnumCommon.YesOrNo.Yes,

                        };
                        var Res = await _apimessageRepository.AddAsync(apimessageEntity);
                    }
                    // Reached only after the non-"1" branch has logged its Fail record.
                    return resultModel.Failed("接口调用失败：" + apiResult.msg);

                }
                else
                {
                    // With no WMS reply, the HttpPost error message is stored as the response.
                    apimessageEntity apimessageEntity = new apimessageEntity()
                    {
                        areaId = areaid,
                        sourceType = SourceType,
                        apiUrl = interfaceConfiguration.Url,
                        messageName = interfaceConfiguration.InterfaceName,
                        messageNo = TaskNo,
                        messageRequset = Json,
                        messageResponse = Response.Msg,
                        resultCode = EnumCommon.Result.Fail,
                        inputType = EnumCommon.YesOrNo.Yes,

                    };
                    var Res = await _apimessageRepository.AddAsync(apimessageEntity);
                    return resultModel.Failed("接口调用失败：" + Response.Msg);

                }

            }
            catch (Exception ex)
            {
                // Same exception reporting as RequestApi, including the full exception text.
                return resultModel.Failed("接口调用异常：" + ex?.ToString());
            }
        }
        #endregion

        #region 请求接口不记录日志
        /// <summary>
        /// 自动化设备调用WMS接口无日志
        /// </summary>
        /// <returns></returns>
        public async Task<IResultModel> RequestApiNoLog<T>(T RequestBody, InterfaceConfiguration interfaceConfiguration)
        {
            // Same decision rules as RequestApi, HTTP success plus code "1", but no path writes a
            // log record.
            try
            {
                string Json = JsonConvert.SerializeObject(RequestBody);
                var Response = await HttpPost(interfaceConfiguration.Url, Json);

                if (Response.Successful)
                {
                    var apiResult = JsonConvert.DeserializeObject<WmsApiResult>(Response.Data);
                    // Any code other than "1" becomes a failure carrying the WMS msg.
                    if (apiResult.code == "1")
                    {
                       
                        return ResultModel.Success();
                    }
                    return ResultModel.Failed("接口调用失败：" + apiResult.msg);

                }
                else
                {
                    // Transport and HTTP-status errors come back with the message from HttpPost.
                    return ResultModel.Failed("接口调用失败：" + Response.Msg);


                }

            }
            catch (Exception ex)
            {
                return ResultModel.Failed("接口调用异常：" + ex?.ToString());
            }

        }
        /// <summary>
        /// 自动化设备调用WMS接口 接口无日志记录,接口返回供应商数据
        /// </summary>
        /// <returns></returns>
        public async Task<IResultModel<string>> RequestApiDataNoLog<T>(T RequestBody, InterfaceConfiguration interfaceConfiguration)
        {
            // Counterpart of RequestApiData without logging; on code "1" the data field is
            // returned through ToString, and a null data ends in the catch.
            ResultModel<string> resultModel = new ResultModel<string>();
            try
            {
                string Json = JsonConvert.SerializeObject(RequestBody);
                var Response = await HttpPost(interfaceConfiguration.Url, Json);

                if (Response.Successful)
                {
                    var apiResult = JsonConvert.DeserializeObject<WmsApiResult>(Response.Data);
                    if (apiResult.code == "1")
                    {
                        return resultModel.Success(apiResult.data.ToString(), "success");
                    }
                    return resultModel.Failed("接口调用失败：" + apiResult.msg);

                }
                else
                {
                    return resultModel.Failed("接口调用失败：" + Response.Msg);
                }

            }
            catch (Exception ex)
            {
                return resultModel.Failed("接口调用异常：" + ex?.ToString());
            }
        }
        #endregion

        #region http调用
        /// <summary>
        /// HttpPostAsync
        /// </summary>
        /// <param name="url"></param>
        /// <param name="body"></param>
        /// <returns></returns>
        private async Task<IResultModel<string>> HttpPost(string url, string body)
        {
            // Errors are reported through the returned model rather than thrown, which lets every
            // caller branch on Successful.
            ResultModel<string> resultModel = new ResultModel<string>();
            try
            {
                // Task.Run moves the blocking HttpWebRequest calls onto a thread-pool thread, so
                // the awaiting caller is not held while the request itself stays synchronous.
                return await Task.Run(() =>
                {
                    Encoding encoding = Encoding.UTF8;
                    HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
                    request.Method = "POST";
                    request.Accept = "text/html, application/xhtml+xml, */*";
                    request.ContentType = "application/json";
                    // Timeout is in milliseconds: 300000 ms is five minutes, applied to
                    // GetRequestStream and GetResponse.
                    request.Timeout = 300000;
                    // ContentLength must be the UTF-8 byte count, not the string length. For
                    // example, ten ASCII characters plus one Chinese character is 11 characters
                    // but 13 bytes.
                    byte[] buffer = encoding.GetBytes(body);
                    request.ContentLength = buffer.Length;
                    // The request stream is closed before GetResponse is called, which completes
                    // sending the body.
                    using (Stream requestStream = request.GetRequestStream()) requestStream.Write(buffer, 0, buffer.Length);
                    // GetResponse throws WebException for non-success HTTP statuses as well as
                    // network errors, so those cases reach the catch and their body is never read.
                    using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
                    using (StreamReader reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
                    {
                        // The reply is read as UTF-8 whatever charset the server declares.
                        return resultModel.Success(reader.ReadToEnd(), "success");
                    }
                });

            }
            catch (Exception ex)
            {
                (ex as WebException)?.Response?.Dispose();
                // Any response attached to a WebException has just been disposed to release it;
                // only ex.Message is passed on, without the status code or error body.
                return resultModel.Failed("调用接口异常:" + ex.Message);
            }

        }
        #endregion

    }
}
