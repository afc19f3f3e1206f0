using ElleLix.AlarmGrid.UI.CommonControl;

namespace ElleLix.AlarmGrid.UI
{
   partial class RunTimeSortControl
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
         System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RunTimeSortControl));
         this.filterNodeValueControl1 = new FilterNodeValueControl();
         this.SuspendLayout();
         // 
         // cmbThirdOrder
         // 
         resources.ApplyResources(this.cmbThirdOrder, "cmbThirdOrder");
         // 
         // cmbSecondOrder
         // 
         resources.ApplyResources(this.cmbSecondOrder, "cmbSecondOrder");
         // 
         // cmbFirstOrder
         // 
         resources.ApplyResources(this.cmbFirstOrder, "cmbFirstOrder");
         // 
         // cmbFirstColumn
         // 
         resources.ApplyResources(this.cmbFirstColumn, "cmbFirstColumn");
         // 
         // cmbThirdColumn
         // 
         resources.ApplyResources(this.cmbThirdColumn, "cmbThirdColumn");
         // 
         // lblFirstColumn
         // 
         resources.ApplyResources(this.lblFirstColumn, "lblFirstColumn");
         // 
         // cmbSecondColumn
         // 
         resources.ApplyResources(this.cmbSecondColumn, "cmbSecondColumn");
         // 
         // lblSecondColumn
         // 
         resources.ApplyResources(this.lblSecondColumn, "lblSecondColumn");
         // 
         // lblThirdColumn
         // 
         resources.ApplyResources(this.lblThirdColumn, "lblThirdColumn");
         // 
         // cmbFourthColumn
         // 
         resources.ApplyResources(this.cmbFourthColumn, "cmbFourthColumn");
         // 
         // lblFourthColumn
         // 
         resources.ApplyResources(this.lblFourthColumn, "lblFourthColumn");
         // 
         // cmbFourthOrder
         // 
         resources.ApplyResources(this.cmbFourthOrder, "cmbFourthOrder");
         // 
         // filterNodeValueControl1
         // 
         this.filterNodeValueControl1.CurrentNode = null;
         resources.ApplyResources(this.filterNodeValueControl1, "filterNodeValueControl1");
         this.filterNodeValueControl1.Name = "filterNodeValueControl1";
         // 
         // RunTimeSortControl
         // 
         resources.ApplyResources(this, "$this");
         this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
         this.BackColor = System.Drawing.SystemColors.Control;
         this.Controls.Add(this.filterNodeValueControl1);
         this.Name = "RunTimeSortControl";
         this.Controls.SetChildIndex(this.cmbFourthOrder, 0);
         this.Controls.SetChildIndex(this.filterNodeValueControl1, 0);
         this.Controls.SetChildIndex(this.lblThirdColumn, 0);
         this.Controls.SetChildIndex(this.lblSecondColumn, 0);
         this.Controls.SetChildIndex(this.cmbSecondColumn, 0);
         this.Controls.SetChildIndex(this.lblFirstColumn, 0);
         this.Controls.SetChildIndex(this.cmbThirdColumn, 0);
         this.Controls.SetChildIndex(this.cmbFirstColumn, 0);
         this.Controls.SetChildIndex(this.cmbFirstOrder, 0);
         this.Controls.SetChildIndex(this.cmbSecondOrder, 0);
         this.Controls.SetChildIndex(this.cmbThirdOrder, 0);
         this.Controls.SetChildIndex(this.label4, 0);
         this.Controls.SetChildIndex(this.lblFourthColumn, 0);
         this.Controls.SetChildIndex(this.cmbFourthColumn, 0);
         this.ResumeLayout(false);
         this.PerformLayout();
      }

      #endregion

      private FilterNodeValueControl filterNodeValueControl1;

   }
}
