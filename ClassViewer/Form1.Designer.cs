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
            this._patternTextBox = new System.Windows.Forms.TextBox();
            this._resultListBox = new System.Windows.Forms.ListBox();
            this.SuspendLayout();
            // 
            // _patternTextBox
            // 
            this._patternTextBox.Location = new System.Drawing.Point(2, 4);
            this._patternTextBox.Name = "_patternTextBox";
            this._patternTextBox.Size = new System.Drawing.Size(527, 20);
            this._patternTextBox.TabIndex = 0;
            // 
            // _resultListBox
            // 
            this._resultListBox.FormattingEnabled = true;
            this._resultListBox.Location = new System.Drawing.Point(4, 29);
            this._resultListBox.Name = "_resultListBox";
            this._resultListBox.Size = new System.Drawing.Size(524, 264);
            this._resultListBox.TabIndex = 1;
            // 
            // Form1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(540, 311);
            this.Controls.Add(this._resultListBox);
            this.Controls.Add(this._patternTextBox);
            this.Name = "Form1";
            this.Text = "ClassViewer";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.TextBox _patternTextBox;
        private System.Windows.Forms.ListBox _resultListBox;
    }
}
