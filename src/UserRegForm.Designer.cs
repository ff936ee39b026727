namespace Ralvator.Reg
{
    partial class UserRegForm
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this._RegCodeTextBox = new System.Windows.Forms.TextBox();
            this._CancelButton = new System.Windows.Forms.Button();
            this._OKButton = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this._ServerRadioButton = new System.Windows.Forms.RadioButton();
            this._ClientRadioButton = new System.Windows.Forms.RadioButton();
            this.SuspendLayout();
            // 
            // _RegCodeTextBox
            // 
            this._RegCodeTextBox.Location = new System.Drawing.Point(71, 73);
            this._RegCodeTextBox.Name = "_RegCodeTextBox";
            this._RegCodeTextBox.Size = new System.Drawing.Size(209, 21);
            this._RegCodeTextBox.TabIndex = 6;
            // 
            // _CancelButton
            // 
            this._CancelButton.Location = new System.Drawing.Point(206, 153);
            this._CancelButton.Name = "_CancelButton";
            this._CancelButton.Size = new System.Drawing.Size(74, 34);
            this._CancelButton.TabIndex = 8;
            this._CancelButton.Text = "取消";
            this._CancelButton.UseVisualStyleBackColor = true;
            this._CancelButton.Click += new System.EventHandler(this._CancelButton_Click);
            // 
            // _OKButton
            // 
            this._OKButton.Location = new System.Drawing.Point(71, 153);
            this._OKButton.Name = "_OKButton";
            this._OKButton.Size = new System.Drawing.Size(74, 34);
            this._OKButton.TabIndex = 7;
            this._OKButton.Text = "确定";
            this._OKButton.UseVisualStyleBackColor = true;
            this._OKButton.Click += new System.EventHandler(this._OKButton_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(9, 77);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(53, 12);
            this.label1.TabIndex = 9;
            this.label1.Text = "注册码：";
            // 
            // _ServerRadioButton
            // 
            this._ServerRadioButton.AutoSize = true;
            this._ServerRadioButton.Checked = true;
            this._ServerRadioButton.Location = new System.Drawing.Point(71, 113);
            this._ServerRadioButton.Name = "_ServerRadioButton";
            this._ServerRadioButton.Size = new System.Drawing.Size(83, 16);
            this._ServerRadioButton.TabIndex = 10;
            this._ServerRadioButton.TabStop = true;
            this._ServerRadioButton.Text = "服务端注册";
            this._ServerRadioButton.UseVisualStyleBackColor = true;
            this._ServerRadioButton.CheckedChanged += new System.EventHandler(this._ServerRadioButton_CheckedChanged);
            // 
            // _ClientRadioButton
            // 
            this._ClientRadioButton.AutoSize = true;
            this._ClientRadioButton.Location = new System.Drawing.Point(197, 113);
            this._ClientRadioButton.Name = "_ClientRadioButton";
            this._ClientRadioButton.Size = new System.Drawing.Size(83, 16);
            this._ClientRadioButton.TabIndex = 11;
            this._ClientRadioButton.Text = "客户端注册";
            this._ClientRadioButton.UseVisualStyleBackColor = true;
            this._ClientRadioButton.CheckedChanged += new System.EventHandler(this._ClientRadioButton_CheckedChanged);
            // 
            // UserRegForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(326, 277);
            this.Controls.Add(this._ClientRadioButton);
            this.Controls.Add(this._ServerRadioButton);
            this.Controls.Add(this._RegCodeTextBox);
            this.Controls.Add(this._CancelButton);
            this.Controls.Add(this._OKButton);
            this.Controls.Add(this.label1);
            this.Name = "UserRegForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "用户数量注册";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.TextBox _RegCodeTextBox;
        private System.Windows.Forms.Button _CancelButton;
        private System.Windows.Forms.Button _OKButton;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.RadioButton _ServerRadioButton;
        private System.Windows.Forms.RadioButton _ClientRadioButton;
    }
}
