using System.Windows.Forms;
namespace ElleLix.AlarmGrid.UI.PopupWindow
{
   partial class HiddenAlarmsForm
   {
      /// <summary>
      /// Required designer variable.
      /// </summary>
      private System.ComponentModel.IContainer components = null;

      /// <summary>
      /// Clean up any resources being used.
      /// </summary>
      /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
      protected override void Dispose(bool disposing)
      {
         if (disposing && (components != null))
         {
            components.Dispose();
         }
         base.Dispose(disposing);
      }

      /// <summary>
      /// Required method for Designer support - do not modify
      /// the contents of this method with the code editor.
      /// </summary>
      private void InitializeComponent()
      {
         this.components = new System.ComponentModel.Container();
         System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(HiddenAlarmsForm));
         this.colClass = new System.Windows.Forms.ColumnHeader();
         this.colName = new System.Windows.Forms.ColumnHeader();
         this.colType = new System.Windows.Forms.ColumnHeader();
         this.btnClose = new System.Windows.Forms.Button();
         this.btnUnhide = new System.Windows.Forms.Button();
         this.colToPri = new System.Windows.Forms.ColumnHeader();
         this.colItem = new System.Windows.Forms.ColumnHeader();
         this.lvHiden = new System.Windows.Forms.ListView();
         this.colNode = new System.Windows.Forms.ColumnHeader();
         this.colProvider = new System.Windows.Forms.ColumnHeader();
         this.colGroup = new System.Windows.Forms.ColumnHeader();
         this.colFromPri = new System.Windows.Forms.ColumnHeader();
         this.colAlarmID = new System.Windows.Forms.ColumnHeader();
         this.imageList1 = new System.Windows.Forms.ImageList(this.components);
         this.lblGroup = new Label();
         this.lblTag = new Label();
         this.lblPriority = new Label();
         this.lblRecord = new Label();
         this.SuspendLayout();
         // 
         // colClass
         // 
         resources.ApplyResources(this.colClass, "colClass");
         // 
         // colName
         // 
         resources.ApplyResources(this.colName, "colName");
         // 
         // colType
         // 
         resources.ApplyResources(this.colType, "colType");
         // 
         // btnClose
         // 
         resources.ApplyResources(this.btnClose, "btnClose");
         this.btnClose.Name = "btnClose";
         this.btnClose.UseVisualStyleBackColor = true;
         this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
         // 
         // btnUnhide
         // 
         resources.ApplyResources(this.btnUnhide, "btnUnhide");
         this.btnUnhide.Name = "btnUnhide";
         this.btnUnhide.UseVisualStyleBackColor = true;
         this.btnUnhide.Click += new System.EventHandler(this.btnUnhide_Click);
         // 
         // colToPri
         // 
         resources.ApplyResources(this.colToPri, "colToPri");
         // 
         // colItem
         // 
         resources.ApplyResources(this.colItem, "colItem");
         // 
         // lvHiden
         // 
         this.lvHiden.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colItem,
            this.colNode,
            this.colProvider,
            this.colGroup,
            this.colFromPri,
            this.colToPri,
            this.colName,
            this.colClass,
            this.colType,
            this.colAlarmID});
         this.lvHiden.FullRowSelect = true;
         resources.ApplyResources(this.lvHiden, "lvHiden");
         this.lvHiden.Name = "lvHiden";
         this.lvHiden.SmallImageList = this.imageList1;
         this.lvHiden.UseCompatibleStateImageBehavior = false;
         this.lvHiden.View = System.Windows.Forms.View.Details;
         this.lvHiden.ItemSelectionChanged += new ListViewItemSelectionChangedEventHandler(this.lvHiden_ItemSelectionChanged);
         // 
         // colNode
         // 
         resources.ApplyResources(this.colNode, "colNode");
         // 
         // colProvider
         // 
         resources.ApplyResources(this.colProvider, "colProvider");
         // 
         // colGroup
         // 
         resources.ApplyResources(this.colGroup, "colGroup");
         // 
         // colFromPri
         // 
         resources.ApplyResources(this.colFromPri, "colFromPri");
         // 
         // colAlarmID
         // 
         resources.ApplyResources(this.colAlarmID, "colAlarmID");
         // 
         // imageList1
         // 
         this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
         this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
         this.imageList1.Images.SetKeyName(0, "ctrl.ico");
         // 
         // lblGroup
         // 
         resources.ApplyResources(this.lblGroup, "lblGroup");
         this.lblGroup.Name = "lblGroup";
         // 
         // lblTag
         // 
         resources.ApplyResources(this.lblTag, "lblTag");
         this.lblTag.Name = "lblTag";
         // 
         // lblPriority
         // 
         resources.ApplyResources(this.lblPriority, "lblPriority");
         this.lblPriority.Name = "lblPriority";
         // 
         // lblRecord
         // 
         resources.ApplyResources(this.lblRecord, "lblRecord");
         this.lblRecord.Name = "lblRecord";
         // 
         // HiddenAlarmsForm
         // 
         resources.ApplyResources(this, "$this");
         this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
         this.Controls.Add(this.lblRecord);
         this.Controls.Add(this.lblPriority);
         this.Controls.Add(this.lblTag);
         this.Controls.Add(this.lblGroup);
         this.Controls.Add(this.btnClose);
         this.Controls.Add(this.btnUnhide);
         this.Controls.Add(this.lvHiden);
         this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
         this.MaximizeBox = false;
         this.MinimizeBox = false;
         this.Name = "HiddenAlarmsForm";
         this.Load += new System.EventHandler(this.HiddenAlarmsForm_Load);
         this.ResumeLayout(false);
         this.PerformLayout();

      }

      private System.Windows.Forms.ColumnHeader colClass;
      private System.Windows.Forms.ColumnHeader colName;
      private System.Windows.Forms.ColumnHeader colType;
      private System.Windows.Forms.Button btnClose;
      private System.Windows.Forms.Button btnUnhide;
      private System.Windows.Forms.ColumnHeader colToPri;
      private System.Windows.Forms.ColumnHeader colItem;
      private System.Windows.Forms.ListView lvHiden;
      private System.Windows.Forms.ColumnHeader colProvider;
      private System.Windows.Forms.ColumnHeader colGroup;
      private System.Windows.Forms.ColumnHeader colFromPri;
      private System.Windows.Forms.ColumnHeader colAlarmID;
      private System.Windows.Forms.ImageList imageList1;
      private System.Windows.Forms.ColumnHeader colNode;
      private Label lblGroup;
      private Label lblTag;
      private Label lblPriority;
      private Label lblRecord;
   }
}
