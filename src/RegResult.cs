/*
 * Holds one registration reply. Json.NET fills it from the server's JSON, and RegHelp builds one
 * directly with Respcode "fail" when no body arrives.
 */
namespace Ralvator.Reg
{
    /// <summary>
    /// 注册结果
    /// </summary>
    public class RegResult
    {

        public RegResult()
        { 
        
        }

        /// <summary>
        /// 0成功其他失败
        /// </summary>
        private string respcode;
        /// <summary>
        /// Callers treat only "0" as success. RegHelp itself sets "fail" for transport failures.
        /// </summary>
        public string Respcode
        {
            get { return respcode; }
            set { respcode = value; }
        }

        /// <summary>
        /// 返回结果
        /// </summary>
        private string result;
        /// <summary>
        /// On success, holds the value the forms store; on a local failure, RegHelp sets it to "3".
        /// </summary>
        public string Result
        {
            get { return result; }
            set { result = value; }
        }


        private string respdesc;

        public string Respdesc
        {
            get { return respdesc; }
            set { respdesc = value; }
        }


        private string crmNo;

        public string CrmNo
        {
            get { return crmNo; }
            set { crmNo = value; }
        }


        private string customCode;

        public string CustomCode
        {
            get { return customCode; }
            set { customCode = value; }
        }
    }
}
