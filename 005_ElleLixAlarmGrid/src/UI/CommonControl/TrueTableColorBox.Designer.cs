namespace ElleLix.AlarmGrid.UI.CommonControl
{
   partial class TrueTableColorBox
   {
      /// <summary> 
      /// Required designer variable.
      /// </summary>
      private System.ComponentModel.IContainer components = null;

      /// <summary> 
      /// Clean up any resources being used.
      /// </summary>
      /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
      protected override void Dispose( bool disposing )
      {
         if( disposing && ( components != null ) )
         {
            components.Dispose();
         }
         base.Dispose( disposing );
      }

      #region Component Designer generated code

      /// <summary> 
      /// Required method for Designer support - do not modify 
      /// the contents of this method with the code editor.
      /// </summary>
      private void InitializeComponent()
      {
         this.pnlOuterBox = new System.Windows.Forms.Panel();
         this.pnlInnerBox = new System.Windows.Forms.Panel();
         this.pnlOuterBox.SuspendLayout();
         this.SuspendLayout();
         // 
         // pnlOuterBox
         // 
         this.pnlOuterBox.BackColor = System.Drawing.Color.White;
         this.pnlOuterBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
         this.pnlOuterBox.Controls.Add(this.pnlInnerBox);
         this.pnlOuterBox.Location = new System.Drawing.Point(0, 0);
         this.pnlOuterBox.Name = "pnlOuterBox";
         this.pnlOuterBox.Size = new System.Drawing.Size(36, 22);
         this.pnlOuterBox.TabIndex = 3;
         this.pnlOuterBox.MouseLeave += new System.EventHandler(this.pnlInnerBox_MouseLeave);
         this.pnlOuterBox.Click += new System.EventHandler(this.pnlInnerBox_Click);
         this.pnlOuterBox.MouseEnter += new System.EventHandler(this.pnlInnerBox_MouseEnter);
         // 
         // pnlInnerBox
         // 
         this.pnlInnerBox.BackColor = System.Drawing.Color.Black;
         this.pnlInnerBox.Location = new System.Drawing.Point(1, 1);
         this.pnlInnerBox.Name = "pnlInnerBox";
         this.pnlInnerBox.Size = new System.Drawing.Size(32, 18);
         this.pnlInnerBox.TabIndex = 2;
         this.pnlInnerBox.MouseLeave += new System.EventHandler(this.pnlInnerBox_MouseLeave);
         this.pnlInnerBox.Click += new System.EventHandler(this.pnlInnerBox_Click);
         this.pnlInnerBox.MouseEnter += new System.EventHandler(this.pnlInnerBox_MouseEnter);
         // 
         // TrueTableColorBox
         // 
         this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
         this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
         this.Controls.Add(this.pnlOuterBox);
         this.Name = "TrueTableColorBox";
         this.Size = new System.Drawing.Size(36, 22);
         this.pnlOuterBox.ResumeLayout(false);
         this.ResumeLayout(false);

      }

      #endregion

      private System.Windows.Forms.Panel pnlOuterBox;
      private System.Windows.Forms.Panel pnlInnerBox;
   }
}
