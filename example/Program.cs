/*
 * Picks one of three registration dialogs from the first command-line argument and shows it
 * modally. Only when the dialog closes with OK does it print what the caller reads back. For
 * "aoyunque" that is the host URL. Otherwise it is the quantity RegHelp.GetQty decodes from the
 * dialog's encrypted string, registration code and Custom_Key.
 */
using System;
using System.Windows.Forms;
using Ralvator.Reg;

namespace Example
{
    /// <summary>
    /// 示例：按参数打开一个注册对话框(默认 RegForm，user 为 UserRegForm，aoyunque 为 AoYunQueRegForm)，
    /// 注册成功后打印调用方读到的结果
    /// </summary>
    internal class Program
    {
        /// <summary>
        /// Windows Forms dialogs need a single-threaded apartment thread, so Main carries this
        /// attribute.
        /// </summary>
        [STAThread]
        private static void Main(string[] args)
        {
            // With no arguments kind is empty. That value, like any unrecognised one, falls
            // through to the default RegForm branch.
            string kind = args.Length > 0 ? args[0] : "";
            if (kind == "aoyunque")
            {
                AoYunQueRegForm form = new AoYunQueRegForm();
                if (form.ShowDialog() == DialogResult.OK)
                {
                    Console.WriteLine(form.HostUrl);
                }
            }
            else if (kind == "user")
            {
                UserRegForm form = new UserRegForm();
                if (form.ShowDialog() == DialogResult.OK)
                {
                    PrintQty(form.EncryptStr, form.RegCode, form.Custom_Key);
                }
            }
            else
            {
                RegForm form = new RegForm();
                if (form.ShowDialog() == DialogResult.OK)
                {
                    PrintQty(form.EncryptStr, form.RegCode, form.Custom_Key);
                }
            }
        }

        /// <summary>
        /// 打印注册数量，客户端注册时用对话框保存的 Custom_Key
        /// </summary>
        private static void PrintQty(string encryptStr, string regCode, string customKey)
        {
            // An empty Custom_Key selects the two-argument GetQty overload. Any other value, null
            // included, goes to the three-argument overload with the key.
            if (customKey == "")
            {
                Console.WriteLine(RegHelp.GetQty(encryptStr, regCode));
            }
            else
            {
                Console.WriteLine(RegHelp.GetQty(encryptStr, regCode, customKey));
            }
        }
    }
}
