/*
 * Collects a registration code, sends it through RegHelp.Reg together with a machine key and disk
 * ID, and exposes the returned data through public properties. _OKButton_Click validates the
 * input, calls Register, and closes the dialog with DialogResult.OK only when Register returns an
 * empty error string. Callers should read EncryptStr, RegCode, CRM_No and Custom_Key after an OK
 * result.
 */
using System;
using System.Windows.Forms;

namespace Ralvator.Reg
{
    public partial class UserRegForm : Form
    {
        public string EncryptStr
        {
            get { return _EncryptStr; }
            set { _EncryptStr = value; }
        }
        /// <summary>
        /// All four backing fields start empty and are filled only by a successful Register call.
        /// </summary>
        string _EncryptStr = "";

        public string RegCode
        {
            get { return _RegCode; }
            set { _RegCode = value; }
        }
        string _RegCode = "";

        public string CRM_No
        {
            get { return _CRM_No; }
            set { _CRM_No = value; }
        }
        string _CRM_No = "";

        public string Custom_Key
        {
            get { return _Custom_Key; }
            set { _Custom_Key = value; }
        }
        string _Custom_Key = "";

        public UserRegForm()
        {
            InitializeComponent();
        }

        private void _CancelButton_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void _OKButton_Click(object sender, EventArgs e)
        {
            // Input that is blank or only whitespace is rejected before any registration call is
            // made.
            if (_RegCodeTextBox.Text.Trim() == "")
            {
                MessageBox.Show("请输入注册码", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            // The wait cursor spans the blocking Register call.
            Cursor.Current = Cursors.WaitCursor;
            string errMsg = Register(_RegCodeTextBox.Text.Trim());
            Cursor.Current = Cursors.Default;
            if (errMsg == "")
            {
                MessageBox.Show("注册成功", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
                // Setting DialogResult tells the caller that the properties now hold the
                // registration data.
                DialogResult = DialogResult.OK;
                this.Close();
            }
            else
            {
                MessageBox.Show(errMsg, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }
        public string Register(string regCode)
        {
            string errMsg = "";
            string strCustomKey = "";
            // Server mode keys on the CPU ID. Client mode makes a new GUID on each call, so two
            // attempts send different keys.
            if (_ServerRadioButton.Checked)
            {
                strCustomKey = RegHelp.GetCpuID();
            }
            else
            {
                strCustomKey = Guid.NewGuid().ToString();
            }

            string strDisKID = RegHelp.GetDiskID();
            string regURL = "http://register.vendor.example/userregister.aspx";
            RegResult res = RegHelp.Reg(regCode, strCustomKey, strDisKID, regURL);
            // A response code of "0" is success. Any other code returns Respdesc as the error
            // text.
            if (res.Respcode == "0")
            {
                _EncryptStr = res.Result;
                _RegCode = _RegCodeTextBox.Text.Trim();
                _CRM_No = res.CrmNo;
                // Custom_Key is set only in client mode. In server mode it keeps its prior value,
                // which is empty by default.
                if (_ClientRadioButton.Checked)
                {
                    _Custom_Key = strCustomKey;
                }

            }
            else
            {
                errMsg = res.Respdesc;
            }

            return errMsg;
        }

        /// <summary>
        /// Both radio handlers return focus to the code box after the mode changes.
        /// </summary>
        private void _ClientRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            _RegCodeTextBox.Focus();
        }

        private void _ServerRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            _RegCodeTextBox.Focus();
        }
    }
}
