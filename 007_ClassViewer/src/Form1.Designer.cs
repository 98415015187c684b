namespace ClassViewer
{
    partial class Form1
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
            this._textBox1 = new System.Windows.Forms.TextBox();
            this._listBox1 = new System.Windows.Forms.ListBox();
            this.SuspendLayout();
            // 
            // _textBox1
            // 
            this._textBox1.Location = new System.Drawing.Point(2, 4);
            this._textBox1.Name = "_textBox1";
            this._textBox1.Size = new System.Drawing.Size(527, 20);
            this._textBox1.TabIndex = 0;
            // 
            // _listBox1
            // 
            this._listBox1.FormattingEnabled = true;
            this._listBox1.Location = new System.Drawing.Point(4, 29);
            this._listBox1.Name = "_listBox1";
            this._listBox1.Size = new System.Drawing.Size(524, 264);
            this._listBox1.TabIndex = 1;
            // 
            // Form1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(540, 311);
            this.Controls.Add(this._listBox1);
            this.Controls.Add(this._textBox1);
            this.Name = "Form1";
            this.Text = "ClassViewer";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.TextBox _textBox1;
        private System.Windows.Forms.ListBox _listBox1;
    }
}
