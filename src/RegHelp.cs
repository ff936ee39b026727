/*
 * Handles the client side of software registration: HTTP form posts to a registration server, JSON
 * parsing of the reply into RegResult, and an AES scheme that wraps a value three times under
 * different keys. Reg and AoYunQueReg share one request/response pattern and fall back to a
 * RegResult with Respcode "fail" when no body comes back. GenerateCode encrypts with the code, a
 * machine or custom key, and a disk id in that order. The Decrypt overloads must undo these layers
 * in reverse order with the same keys. GenerateRegCode produces a 32-character uppercase hex code.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Security.Cryptography;

using System.Management;
using Newtonsoft.Json;
using System.Net;

namespace Ralvator.Reg
{
    /// <summary>
    /// 注册帮助类
    /// </summary>
    public class RegHelp
    {
        /// <summary>
        /// 默认密钥向量
        /// </summary>
        private static string IV
        {
            get
            {
                // A fixed 16-byte ASCII IV, matching Rijndael's default 128-bit block size. Every
                // encrypt and decrypt call uses it.
                return "1234567890123456";
            }
        }

        /// <summary>
        /// AES加密
        /// </summary>
        /// <param name="encryptStr">要加密的字符串</param>
        /// <param name="key">加密密钥,不足32位补0,超过32位截取</param>
        /// <returns>加密成功返回经过base64编码的加密字符串，失败返回null</returns>
        private static string AESEncrypt(string encryptStr, string key)
        {
            // Normalises the key to exactly 32 characters: "abc" becomes "abc" plus 29 '0'
            // characters, and a 40-character key keeps its first 32. With ASCII keys this yields
            // 32 bytes, a 256-bit AES key.
            if (key.Length <= 32)
            {
                key = key.ToString().PadRight(32, '0');
            }
            else
            {
                key = key.Remove(32);
            }
            // Non-ASCII characters make the UTF-8 key longer than 32 bytes. CreateEncryptor then
            // throws inside the try, and the method returns null.
            byte[] KEY = System.Text.Encoding.UTF8.GetBytes(key);

            byte[] ivBytes = System.Text.Encoding.UTF8.GetBytes(IV);

            byte[] toEncryptArray = System.Text.Encoding.UTF8.GetBytes(encryptStr);
            string encrypted = null;
            // Rijndael.Create keeps its defaults here (128-bit blocks, CBC mode, PKCS7 padding),
            // so decryption must use the same settings.
            Rijndael rDel = Rijndael.Create();
            try
            {
                using (MemoryStream msEncrypt = new MemoryStream())
                {
                    using (CryptoStream csEncrypt = new CryptoStream(msEncrypt, rDel.CreateEncryptor(KEY, ivBytes), CryptoStreamMode.Write))
                    {
                        csEncrypt.Write(toEncryptArray, 0, toEncryptArray.Length);
                        // FlushFinalBlock writes the padded last block; reading the memory stream
                        // before it would lose that block.
                        csEncrypt.FlushFinalBlock();
                        encrypted = Convert.ToBase64String(msEncrypt.ToArray());
                    }
                }
            }
            catch { }
            // Reached both on success and after an exception inside the try, so the cipher object
            // is cleared either way. The return value is null after a failure.
            rDel.Clear();
            return encrypted;
        }

        /// <summary>
        /// AES解密
        /// </summary>
        /// <param name="encryptStr">经过base64编码的加密字符串</param>
        /// <param name="key">加密密钥,不足32位补0,超过32位截取</param>
        /// <returns>解密成功返回解密后的字符串，失败返回null</returns>
        private static string AESDecrypt(string encryptStr, string key)
        {
            // Same key normalisation as AESEncrypt. If the two differ, decryption hits a padding
            // error and returns null.
            if (key.Length <= 32)
            {
                key = key.ToString().PadRight(32, '0');
            }
            else
            {
                key = key.Remove(32);
            }

            byte[] KEY = System.Text.Encoding.UTF8.GetBytes(key);
            byte[] ivBytes = System.Text.Encoding.UTF8.GetBytes(IV);

            // Base64 decoding runs before the try, so malformed or null input throws to the caller
            // instead of returning null.
            byte[] toEncryptArray = Convert.FromBase64String(encryptStr);
            string encrypted = null;
            Rijndael rDel = Rijndael.Create();
            try
            {
                using (MemoryStream msEncrypt = new MemoryStream())
                {
                    using (CryptoStream csEncrypt = new CryptoStream(msEncrypt, rDel.CreateDecryptor(KEY, ivBytes), CryptoStreamMode.Write))
                    {
                        csEncrypt.Write(toEncryptArray, 0, toEncryptArray.Length);
                        csEncrypt.FlushFinalBlock();
                        // Decrypted bytes are read back as UTF-8, the inverse of the encoding used
                        // in AESEncrypt.
                        encrypted = System.Text.Encoding.UTF8.GetString(msEncrypt.ToArray());
                    }
                }
            }
            catch { }
            rDel.Clear();
            return encrypted;
        }

        /// <summary>
        /// 获取CPU序列号
        /// </summary>
        /// <returns>CPU序列号</returns>
        public static string GetCpuID()
        {
            // Enumerates the Win32_Processor instances through WMI and keeps the ProcessorId of
            // the last one visited, so on multi-processor machines the result follows enumeration
            // order. Any exception, including one from a null ProcessorId, returns "unknow".
            try
            {
                string cpuID = "";
                ManagementClass mc = new ManagementClass("Win32_Processor");
                ManagementObjectCollection moc = mc.GetInstances();
                foreach (ManagementObject mo in moc)
                {
                    cpuID = mo.Properties["ProcessorId"].Value.ToString();
                }
                moc = null;
                mc = null;
                return cpuID;
            }
            catch
            {
                return "unknow";
            }
            finally
            {

            }

        }

        /// <summary>
        /// 获取硬盘ID
        /// </summary>
        /// <returns>固定返回"unknown"</returns>
        public static string GetDiskID()
        {
            // Returns a constant, so the outermost AES layer in GenerateCode and Decrypt uses that
            // same string as its key.
            return "unknown";
        }

        /// <summary>
        /// 获取硬盘卷标号 
        /// </summary>
        /// <returns></returns>
        private static string GetDiskVolumeSerialNumber()
        {
            // Reads the VolumeSerialNumber of drive C: through WMI. Get() loads the object's
            // properties before the value is read, and a missing drive throws to the caller.
            ManagementClass mClass = new ManagementClass("Win32_NetworkAdapterConfiguration");
            ManagementObject disk = new ManagementObject("win32_logicaldisk.deviceid=\"c:\"");
            disk.Get();
            return disk.GetPropertyValue("VolumeSerialNumber").ToString();
        }

        /// <summary>
        /// 加密
        /// </summary>
        /// <param name="value">数量</param>
        /// <param name="regCode">注册码</param>
        /// <param name="cpuId">CpuID</param>
        /// <param name="diskId">硬盘ID</param>
        /// <returns>结果</returns>
        private static string Encrypt(string value, string regCode, string cpuId, string diskId)
        {
            string str = "";
            // Layer order matters: regCode is innermost and diskId outermost, and each inner
            // Base64 output becomes the next plaintext.
            str = AESEncrypt(AESEncrypt(AESEncrypt(value, regCode), cpuId), diskId);

            return str;
        }

        public static string GenerateCode(string value, string regCode, string cpuId, string diskId)
        {
            string str = "";

            // Example: value "5" is encrypted under regCode, that Base64 text under cpuId, then
            // that under diskId, so decryption must remove diskId first. A null from an inner
            // layer makes the next call throw on GetBytes(null).
            str = AESEncrypt(AESEncrypt(AESEncrypt(value, regCode), cpuId), diskId);

            return str;
        }

        /// <summary>
        /// 服务器端注册
        /// </summary>
        /// <param name="code">注册码</param>
        /// <param name="cpuId">cpu ID</param> 
        /// <param name="did">硬盘ID</param>
        /// <param name="postUrl">服务器URL</param>
        /// <returns>注册结果</returns>
        public static RegResult Reg(string code, string cpuId, string did, string postUrl)
        {
            string strResponse = "";
            string exceptionStr = "";
            RegResult result = new RegResult();
            try
            {
                // Builds the form body by plain concatenation, for example
                // code=ABC&cpuid=XYZ&did=unknown, with the values sent as given.
                string postString = @"code=" + code + @"&";
                postString = postString + @"cpuid=" + cpuId + @"&";
                postString = postString + @"did=" + did;
             
                byte[] postData = Encoding.UTF8.GetBytes(postString);
                HttpWebRequest request = WebRequest.Create(postUrl) as HttpWebRequest;

                request.Method = "POST";

                request.KeepAlive = false;
                request.AllowAutoRedirect = true;
                request.ContentType = "application/x-www-form-urlencoded";

                request.UserAgent = "Mozilla/4.0 (compatible; MSIE 6.0; Windows NT 5.1; SV1; .NET CLR 2.0.50727; .NET CLR  3.0.04506.648; .NET CLR 3.5.21022; .NET CLR 3.0.4506.2152; .NET CLR 3.5.30729)";

                // ContentLength is the UTF-8 byte count, not the string length, so non-ASCII
                // values are measured in bytes.
                request.ContentLength = postData.Length;

                System.IO.Stream newStream = request.GetRequestStream();

                newStream.Write(postData, 0, postData.Length);
                newStream.Close();

                HttpWebResponse response;
                try
                {
                    // A non-success HTTP status raises WebException, and its Response is used so
                    // the server's error body is still read. With no response at all, such as a
                    // connection failure, response is null and the next line throws into the outer
                    // catch.
                    response = request.GetResponse() as HttpWebResponse;
                }
                catch (WebException ex)
                {

                    response = ex.Response as HttpWebResponse;

                }

                System.IO.Stream responseStream = response.GetResponseStream();
                StreamReader streamReader = new StreamReader(responseStream, Encoding.GetEncoding("UTF-8"));
                strResponse = streamReader.ReadToEnd();
                streamReader.Close();


            }
            catch (Exception ex)
            {
                exceptionStr = ex.ToString();
                strResponse = "";
            }

            // An empty body and a caught exception both take the else branch. Respdesc then holds
            // the exception text, which is empty when the server returned an empty body.
            if (strResponse != "")
            {
                // Parsing runs outside the try, so a non-JSON body throws from Json.NET to the
                // caller instead of producing a "fail" result.
                result = GetResult(strResponse);
            }
            else
            {
                result.Result = "3";
                result.Respcode = "fail";
                result.Respdesc = exceptionStr;
            }


            return result;
        }



        /// <summary>
        /// 服务器端注册
        /// </summary>
        /// <param name="code">注册码</param>
        /// <param name="type">注册类型</param> 
        /// <param name="postUrl">服务器URL</param>
        /// <returns>注册结果</returns>
        public static RegResult AoYunQueReg(string code, string type,  string postUrl)
        {
            string strResponse = "";
            string exceptionStr = "";
            RegResult result = new RegResult();
            try
            {
                // Same request pattern as Reg, with the body code=...&type=.... AoYunQueRegForm
                // and AoYunQuePCReg pass "PC"; AoYunQueAppReg passes "App".
                string postString = @"code=" + code + @"&";
                postString = postString + @"type=" + type;

                byte[] postData = Encoding.UTF8.GetBytes(postString);
                HttpWebRequest request = WebRequest.Create(postUrl) as HttpWebRequest;

                request.Method = "POST";

                request.KeepAlive = false;
                request.AllowAutoRedirect = true;
                request.ContentType = "application/x-www-form-urlencoded";

                request.UserAgent = "Mozilla/4.0 (compatible; MSIE 6.0; Windows NT 5.1; SV1; .NET CLR 2.0.50727; .NET CLR  3.0.04506.648; .NET CLR 3.5.21022; .NET CLR 3.0.4506.2152; .NET CLR 3.5.30729)";

                request.ContentLength = postData.Length;

                System.IO.Stream newStream = request.GetRequestStream();

                newStream.Write(postData, 0, postData.Length);
                newStream.Close();

                HttpWebResponse response;
                try
                {
                    response = request.GetResponse() as HttpWebResponse;
                }
                catch (WebException ex)
                {

                    response = ex.Response as HttpWebResponse;

                }

                System.IO.Stream responseStream = response.GetResponseStream();
                StreamReader streamReader = new StreamReader(responseStream, Encoding.GetEncoding("UTF-8"));
                strResponse = streamReader.ReadToEnd();
                streamReader.Close();


            }
            catch (Exception ex)
            {
                exceptionStr = ex.ToString();
                strResponse = "";
            }

            if (strResponse != "")
            {
                result = GetResult(strResponse);
            }
            else
            {
                result.Result = "3";
                result.Respcode = "fail";
                result.Respdesc = exceptionStr;
            }


            return result;
        }

        /// <summary>
        /// 奥云钲应用注册
        /// </summary>
        /// <param name="regCode">注册码</param>
        /// <returns></returns>
        public static string AoYunQueAppReg(string regCode)
        {
            // Returns the server's Result on Respcode "0" and an empty string for any other
            // outcome, including transport failures.
            string errMsg = "";
            string postUrl = "http://license-server.example/aoyunqueregister.aspx";
            RegResult result = RegHelp.AoYunQueReg(regCode, "App", postUrl);
            if (result.Respcode == "0")
            {
                errMsg = result.Result;
            }
            else
            {
                errMsg = "";
            }
            return errMsg;
        }


        /// <summary>
        /// 奥云钲PC注册
        /// </summary>
        /// <param name="regCode"></param>
        /// <returns></returns>
        public static string AoYunQuePCReg(string regCode)
        {
            // Same as AoYunQueAppReg but with type "PC". AoYunQueRegForm.Register makes the same
            // call but shows Respdesc instead of returning "".
            string errMsg = "";
            string postUrl = "http://license-server.example/aoyunqueregister.aspx";
            RegResult result = RegHelp.AoYunQueReg(regCode, "PC", postUrl);
            if (result.Respcode == "0")
            {
                errMsg = result.Result;
            }
            else
            {
                errMsg = "";
            }
            return errMsg;
        }


        /// <summary>
        /// 注册返回结果
        /// </summary>
        /// <param name="str">返回的结果</param>
        /// <returns>注册结果</returns>
        private static RegResult GetResult(string str)
        {

            // Json.NET maps the reply's JSON fields onto RegResult's public setters, matching
            // names case-insensitively. Fields absent from the reply stay null.
            return JsonConvert.DeserializeObject<RegResult>(str);


        }


        /// <summary>
        /// 获取注册数量
        /// </summary>
        /// <param name="value">加密结果</param>
        /// <param name="regCode">注册码</param>
        /// <returns>解密后的结果</returns>
        public static string GetQty(string value, string regCode)
        {
            // Reverses GenerateCode, using this machine's processor id as the middle key.
            return Decrypt(value, regCode);
        }

        /// <summary>
        /// 解密
        /// </summary>
        /// <param name="value">加密结果</param>
        /// <param name="regCode">注册码</param>
        /// <returns>解密</returns>
        public static string Decrypt(string value, string regCode)
        {
            // cpuId is recomputed here, so a value encrypted under a different processor id fails
            // at the middle layer.
            string cpuId = RegHelp.GetCpuID();
            string diskId = RegHelp.GetDiskID();

            string str = "";

            // Removes the layers outermost first: diskId, then cpuId, then regCode. A failed layer
            // returns null, and the next AESDecrypt then throws in Convert.FromBase64String.
            str = AESDecrypt(AESDecrypt(AESDecrypt(value, diskId), cpuId), regCode);
            return str;
        }



        /// <summary>
        /// 获取注册数量
        /// </summary>
        /// <param name="value">加密结果</param>
        /// <param name="regCode">注册码</param>
        /// <returns>解密后的结果</returns>
        public static string GetQty(string value, string regCode, string key)
        {
            // Overload for values whose middle key is not the local processor id, such as the GUID
            // that RegForm keeps in Custom_Key in client mode.
            return Decrypt(value, regCode, key);
        }

        /// <summary>
        /// 解密
        /// </summary>
        /// <param name="value">加密结果</param>
        /// <param name="regCode">注册码</param>
        /// <returns>解密</returns>
        public static string Decrypt(string value, string regCode, string key)
        {
            string diskId = RegHelp.GetDiskID();

            string str = "";

            // Same order as the two-argument Decrypt, with key taking the place of cpuId.
            str = AESDecrypt(AESDecrypt(AESDecrypt(value, diskId), key), regCode);
            return str;
        }

        /// <summary>
        /// 生成注册码
        /// </summary>
        /// <returns>注册码</returns>
        public static string GenerateRegCode()
        {
            //S1:Get a number from a new GUID
            long guidNumber = 1;
            Guid newGuidID = Guid.NewGuid();
            byte[] bytes = newGuidID.ToByteArray();

            // Multiplies (byte + 1) over all 16 GUID bytes, so each factor is 1 to 256. In an
            // unchecked context the long product wraps: eight 255 bytes give 256^8 = 2^64, which
            // wraps to 0 and makes the whole product 0.
            for (int i = 0; i < bytes.Length; i++)
            {
                byte b = bytes[i];
                guidNumber *= ((int)b + 1);
            }
            // Subtracting the current tick count usually makes the value negative, and "{0:x}"
            // then prints its two's-complement form, so -1 becomes ffffffffffffffff.
            guidNumber = guidNumber - System.DateTime.Now.Ticks;
            String hexStr = string.Format("{0:x}", guidNumber);

            //S2:Generate MD5 Hex String
            byte[] guidBytes = System.Text.Encoding.UTF8.GetBytes(hexStr);

            //This is one implementation of the abstract class MD5.
            System.Security.Cryptography.MD5 md5 = System.Security.Cryptography.MD5.Create();
            // MD5 of the hex text gives 16 bytes. These are printed as 32 lowercase hex digits and
            // upper-cased, so every code is 32 characters from 0-9 and A-F.
            byte[] hashBytes = md5.ComputeHash(guidBytes);

            System.Text.StringBuilder sb = new System.Text.StringBuilder(40);
            for (int i = 0; i < hashBytes.Length; i++)
                sb.Append(hashBytes[i].ToString("x2"));


            return sb.ToString().ToUpper();
        }


    }
}
