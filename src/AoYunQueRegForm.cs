/*
 * Shows a registration dialog that takes a code, posts it with type "PC" through
 * RegHelp.AoYunQueReg, and on a success code keeps the server's returned value in HostUrl. The OK
 * handler checks the input and calls Register on the UI thread under a wait cursor. It closes with
 * DialogResult.OK when Register returns an empty message; otherwise it shows the error text and
 * the dialog stays open.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Ralvator.Reg
{
    public class AoYunQueRegForm : Form
    {
        // Methods
        public AoYunQueRegForm()
        {
            this.InitializeComponent();
        }

        private void _CancelButton_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Whitespace-only input is rejected before any network call, and the trimmed text is what
        /// gets sent.
        /// </summary>
        private void _OKButton_Click(object sender, EventArgs e)
        {
            if (this._RegCodeTextBox.Text.Trim() == "")
            {
                MessageBox.Show("请输入注册码", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }
            Cursor.Current = Cursors.WaitCursor;
            string errMsg = this.Register(this._RegCodeTextBox.Text.Trim());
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
        /// Returns an empty string on success and the server's Respdesc otherwise, so callers test
        /// for "" rather than a flag. On a transport failure, RegHelp supplies the exception text
        /// as Respdesc.
        /// </summary>
        public string Register(string regCode)
        {
            string errMsg = "";

            string postUrl = "http://license-server.example/aoyunqueregister.aspx";

            RegResult result = RegHelp.AoYunQueReg(regCode, "PC", postUrl);
            if (result.Respcode == "0")
            {

                this._HostUrl = result.Result;
            }
            else
            {
                errMsg = result.Respdesc;
            }


            return errMsg;
        }


        // Properties
        public string HostUrl
        {
            get
            {
                return this._HostUrl;
            }
            set
            {
                this._HostUrl = value;
            }
        }

        public string RegCode
        {
            get
            {
                return this._RegCode;
            }
            set
            {
                this._RegCode = value;
            }
        }
        /// <summary>
        /// Filled by Register on a success response. The RegCode field below is set through its
        /// property setter and is not touched by Register.
        /// </summary>
        string _HostUrl = "";
        string _RegCode = "";

        private TextBox _RegCodeTextBox;
        private Button _CancelButton;
        private Button _OKButton;
        private Label label1;
        IContainer components = null;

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

            
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(326, 277);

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
