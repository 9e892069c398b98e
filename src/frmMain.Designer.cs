namespace LorviRa
{
    partial class frmMain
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

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.lvwAvailable = new System.Windows.Forms.ListView();
            this.colName = new System.Windows.Forms.ColumnHeader();
            this.colGroup = new System.Windows.Forms.ColumnHeader();
            this.colDescription = new System.Windows.Forms.ColumnHeader();
            this.btnLoad = new System.Windows.Forms.Button();
            this.lvwLoaded = new System.Windows.Forms.ListView();
            this.colLoadedKey = new System.Windows.Forms.ColumnHeader();
            this.colLoadedName = new System.Windows.Forms.ColumnHeader();
            this.SuspendLayout();
            // 
            // lvwAvailable
            // 
            this.lvwAvailable.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colName,
            this.colGroup,
            this.colDescription});
            this.lvwAvailable.FullRowSelect = true;
            this.lvwAvailable.HideSelection = false;
            this.lvwAvailable.Location = new System.Drawing.Point(12, 12);
            this.lvwAvailable.MultiSelect = false;
            this.lvwAvailable.Name = "lvwAvailable";
            this.lvwAvailable.Size = new System.Drawing.Size(460, 150);
            this.lvwAvailable.TabIndex = 0;
            this.lvwAvailable.View = System.Windows.Forms.View.Details;
            // 
            // colName
            // 
            this.colName.Text = "Name";
            this.colName.Width = 120;
            // 
            // colGroup
            // 
            this.colGroup.Text = "Group";
            this.colGroup.Width = 100;
            // 
            // colDescription
            // 
            this.colDescription.Text = "Description";
            this.colDescription.Width = 230;
            // 
            // btnLoad
            // 
            this.btnLoad.Location = new System.Drawing.Point(12, 168);
            this.btnLoad.Name = "btnLoad";
            this.btnLoad.Size = new System.Drawing.Size(75, 23);
            this.btnLoad.TabIndex = 1;
            this.btnLoad.Text = "Load";
            this.btnLoad.UseVisualStyleBackColor = true;
            this.btnLoad.Click += new System.EventHandler(this.btnLoad_Click);
            // 
            // lvwLoaded
            // 
            this.lvwLoaded.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colLoadedKey,
            this.colLoadedName});
            this.lvwLoaded.FullRowSelect = true;
            this.lvwLoaded.Location = new System.Drawing.Point(12, 197);
            this.lvwLoaded.Name = "lvwLoaded";
            this.lvwLoaded.Size = new System.Drawing.Size(460, 100);
            this.lvwLoaded.TabIndex = 2;
            this.lvwLoaded.View = System.Windows.Forms.View.Details;
            // 
            // colLoadedKey
            // 
            this.colLoadedKey.Text = "Loaded";
            this.colLoadedKey.Width = 120;
            // 
            // colLoadedName
            // 
            this.colLoadedName.Text = "Name";
            this.colLoadedName.Width = 330;
            // 
            // frmMain
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(484, 309);
            this.Controls.Add(this.lvwLoaded);
            this.Controls.Add(this.btnLoad);
            this.Controls.Add(this.lvwAvailable);
            this.Name = "frmMain";
            this.Text = "LorviRa";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmMain_FormClosing);
            this.Load += new System.EventHandler(this.frmMain_Load);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.ListView lvwAvailable;
        private System.Windows.Forms.ColumnHeader colName;
        private System.Windows.Forms.ColumnHeader colGroup;
        private System.Windows.Forms.ColumnHeader colDescription;
        private System.Windows.Forms.Button btnLoad;
        private System.Windows.Forms.ListView lvwLoaded;
        private System.Windows.Forms.ColumnHeader colLoadedKey;
        private System.Windows.Forms.ColumnHeader colLoadedName;
    }
}
