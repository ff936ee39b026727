/*
 * Collects a registration code and posts it with a machine identifier through RegHelp.Reg. On
 * success it keeps the encrypted result, the code, the CRM number and, in client mode, the
 * generated key in public properties that the caller reads after DialogResult.OK. Two radio
 * buttons choose the identifier: the processor id in server mode (the default) or a fresh GUID in
 * client mode. A failed registration leaves the dialog open and shows the server's description.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Ralvator.Reg
{
    public class RegForm : Form
    {

        /// <summary>
        /// 加密结果
        /// </summary>
        private string _EncryptStr = "";

        public string EncryptStr
        {
            get { return _EncryptStr; }
            set { _EncryptStr = value; }
        }

        /// <summary>
        /// 注册码
        /// </summary>
        private string _RegCode = "";

        public string RegCode
        {
            get { return _RegCode; }
            set { _RegCode = value; }
        }

        private string _CRM_No = "";

        public string CRM_No
        {
            get { return _CRM_No; }
            set { _CRM_No = value; }
        }

        /// <summary>
        /// Holds the GUID sent as cpuid in client mode. A server-mode registration leaves any
        /// earlier value in place.
        /// </summary>
        private string _Custom_Key = "";

        public string Custom_Key
        {
            get { return _Custom_Key; }
            set { _Custom_Key = value; }
        }

        public RegForm()
        {
            this.InitializeComponent();
        }

        private void _CancelButton_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void _OKButton_Click(object sender, EventArgs e)
        {
            if (this._RegCodeTextBox.Text.Trim() == "")
            {
                MessageBox.Show("请输入注册码", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }
            Cursor.Current = Cursors.WaitCursor;
            string errMsg = this.AppQtyRegister(this._RegCodeTextBox.Text.Trim());
            Cursor.Current = Cursors.Default;
            if ((errMsg == ""))
            {
                MessageBox.Show("注册成功", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                this.DialogResult = DialogResult.OK;
                this.Close();
            }
            else
            {
                MessageBox.Show(errMsg, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }


        /// <summary>
        /// Returns an empty string for success; otherwise it returns the server's Respdesc, or the
        /// exception text that RegHelp put there.
        /// </summary>
        public string AppQtyRegister(string regCode)
        {
            string errMsg = "";
            string cpuId = "";
            if (_ServerRadioButton.Checked)
            {
               cpuId = RegHelp.GetCpuID();
            }
            else
            { 
                // A new GUID is made on each attempt, so a retried client registration sends a
                // different identifier every time.
                cpuId = Guid.NewGuid().ToString();
            }

            string did = RegHelp.GetDiskID();
            string postUrl = "http://license-server.example/softwareregister.aspx";

            RegResult result = RegHelp.Reg(regCode, cpuId, did, postUrl);
            if (result.Respcode == "0")
            {
                
                this._EncryptStr = result.Result;
                // Re-reads the textbox rather than using regCode. When called from the OK handler,
                // both hold the same trimmed text.
                this._RegCode = this._RegCodeTextBox.Text.Trim();
                this._CRM_No = result.CrmNo;
                // Only client mode stores the identifier, because a GUID cannot be recomputed
                // later the way GetCpuID recomputes the processor id.
                if (_ClientRadioButton.Checked)
                {
                    this._Custom_Key = cpuId;
                }
            }
            else
            { 
                errMsg = result.Respdesc;
            }


            return errMsg;
        }


        // Fields
        IContainer components = null;



        /// <summary>
        /// Both radio handlers only return focus to the code box. The mode is read from the Checked
        /// state when OK is pressed.
        /// </summary>
        private void _ClientRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            this._RegCodeTextBox.Focus();
        }

        private void _ServerRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            this._RegCodeTextBox.Focus();
        }

    private TextBox _RegCodeTextBox;
        private Button _CancelButton;
        private Button _OKButton;
        private Label label1;
        private RadioButton _ServerRadioButton;
        private RadioButton _ClientRadioButton;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this._RegCodeTextBox = new TextBox();
            this._CancelButton = new Button();
            this._OKButton = new Button();
            this.label1 = new Label();
            this._ServerRadioButton = new RadioButton();
            this._ClientRadioButton = new RadioButton();

            this.SuspendLayout();

            this._RegCodeTextBox.Location = new global::System.Drawing.Point(71, 73);
            this._RegCodeTextBox.Name = "_RegCodeTextBox";
            this._RegCodeTextBox.Size = new global::System.Drawing.Size(209, 21);
            this._RegCodeTextBox.TabIndex = 6;


            this._CancelButton.Location = new global::System.Drawing.Point(206, 153);
            this._CancelButton.Name = "_CancelButton";
            this._CancelButton.Size = new global::System.Drawing.Size(74, 34);
            this._CancelButton.TabIndex = 8;
            this._CancelButton.Text = "取消";
            this._CancelButton.UseVisualStyleBackColor = true;
            this._CancelButton.Click += new global::System.EventHandler(this._CancelButton_Click);
            this._OKButton.Location = new global::System.Drawing.Point(71, 153);
            this._OKButton.Name = "_OKButton";
            this._OKButton.Size = new global::System.Drawing.Size(74, 34);
            this._OKButton.TabIndex = 7;
            this._OKButton.Text = "确定";
            this._OKButton.UseVisualStyleBackColor = true;
            this._OKButton.Click += new global::System.EventHandler(this._OKButton_Click);
            //label1
            this.label1.AutoSize = true;
            this.label1.Location = new global::System.Drawing.Point(9, 77);
            this.label1.Name = "label1";
            this.label1.Size = new global::System.Drawing.Size(53, 12);
            this.label1.TabIndex = 9;
            this.label1.Text = "注册码：";
            this._ServerRadioButton.AutoSize = true;
            this._ServerRadioButton.Checked = true;
            this._ServerRadioButton.Location = new global::System.Drawing.Point(71, 113);
            this._ServerRadioButton.Name = "_ServerRadioButton";
            this._ServerRadioButton.Size = new global::System.Drawing.Size(83, 16);
            this._ServerRadioButton.TabIndex = 10;
            this._ServerRadioButton.TabStop = true;
            this._ServerRadioButton.Text = "服务端注册";
            this._ServerRadioButton.UseVisualStyleBackColor = true;
            this._ServerRadioButton.CheckedChanged += new global::System.EventHandler(this._ServerRadioButton_CheckedChanged);
            this._ClientRadioButton.AutoSize = true;
            this._ClientRadioButton.Location = new global::System.Drawing.Point(197, 113);
            this._ClientRadioButton.Name = "_ClientRadioButton";
            this._ClientRadioButton.Size = new global::System.Drawing.Size(83, 16);
            this._ClientRadioButton.TabIndex = 11;
            this._ClientRadioButton.Text = "客户端注册";
            this._ClientRadioButton.UseVisualStyleBackColor = true;
            this._ClientRadioButton.CheckedChanged += new global::System.EventHandler(this._ClientRadioButton_CheckedChanged);

            
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(326, 277);

            this.Controls.Add(this._ClientRadioButton);
            this.Controls.Add(this._ServerRadioButton);
            this.Controls.Add(this._RegCodeTextBox);
            this.Controls.Add(this._CancelButton);
            this.Controls.Add(this._OKButton);
            this.Controls.Add(this.label1);

            this.Name = "RegForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "软件注册";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
