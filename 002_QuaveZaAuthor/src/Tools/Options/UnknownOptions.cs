/*
 * A WinForms options panel for editing a tag's name, inner parameters, outer parameters and a
 * font/colour flag, all held on the tag's AgentTag. SetProperties copies those values into the
 * controls while IgnoreControlEvents is set, so the change handlers do not write them straight
 * back. After that, each handler writes its edited value to AgentTag and calls Restart on the tag.
 * The Enter and Leave handlers show a blue caption only while its field has focus. m_tag and the
 * inherited IgnoreControlEvents flag are the state shared by all handlers.
 */
using System;
using System.Windows.Forms;

using QuaveZa.Author.Documents.Tags;

namespace QuaveZa.Author.Tools.Options
{
    public class UnknownOptions : BaseOptions
    {
        /// <summary>
        /// The tag we are currently tracking
        /// </summary>
        private UnknownTag m_tag;

        #region Designer Items

        private System.ComponentModel.IContainer components;

        private ToolTip ttMain;

        private CheckBox chkUseFonts;

        private Panel pnlTag;

        private Panel panel3;

        private TextBox txtExternal;

        private Label lblExternal;

        private Panel panel2;

        private Label lblInternal;

        private Label lblTagEnd;

        private System.Windows.Forms.TextBox txtInternal;

        private Panel panel1;

        private ComboBox cmbTagName;

        private Label lblTagName;

        private Label lblTagStart;

        private Label lblRawTag;

        private Panel pnlFull2;

        private Label lblWarning;

        private PictureBox picWarning;

        #endregion Designer Items

        public UnknownOptions()
        {
            InitializeComponent();

            // The flag is saved and restored rather than reset to false, so a caller that had
            // already suppressed events keeps them suppressed.
            bool iStore = IgnoreControlEvents;
            IgnoreControlEvents = true;

            txtExternal.Text = "";

            IgnoreControlEvents = iStore;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        internal void SetProperties(UnknownTag tag)
        {
            m_tag = tag;

            bool iStore = IgnoreControlEvents;
            IgnoreControlEvents = true;

            cmbTagName.Text = m_tag.AgentTag.TagName;
            txtInternal.Text = m_tag.AgentTag.InternalParams;
            txtExternal.Text = m_tag.AgentTag.ExternalParams;
            // The box is checked if either flag is set, but the handler sets both from it. For
            // example, UsesFont true with UsesColor false loads as checked, and the next toggle
            // makes both flags equal.
            chkUseFonts.Checked = (m_tag.AgentTag.UsesFont || m_tag.AgentTag.UsesColor);

            IgnoreControlEvents = iStore;
        }

        private void txtExternal_TextChanged(object sender, EventArgs e)
        {
            if (IgnoreControlEvents)
                return;

            // Edits made before SetProperties has supplied a tag with an AgentTag are ignored.
            if (m_tag == null || m_tag.AgentTag == null)
                return;

            m_tag.AgentTag.ExternalParams = txtExternal.Text;

            m_tag.Restart();
        }

        private void chkUseFonts_CheckedChanged(object sender, EventArgs e)
        {
            if (IgnoreControlEvents)
                return;

            if (m_tag == null || m_tag.AgentTag == null)
                return;

            m_tag.AgentTag.UsesFont = chkUseFonts.Checked;
            // Font and colour are driven together by the one checkbox.
            m_tag.AgentTag.UsesColor = chkUseFonts.Checked;

            m_tag.Restart();
        }

        private void txtInternal_TextChanged(object sender, EventArgs e)
        {
            if (IgnoreControlEvents)
                return;

            if (m_tag == null || m_tag.AgentTag == null)
                return;

            m_tag.AgentTag.InternalParams = txtInternal.Text;

            m_tag.Restart();
        }

        private void cmbTagName_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Picking from the list goes through the same path as typing, so both update TagName
            // and restart the tag.
            cmbTagName_TextUpdate(sender, e);
        }

        private void cmbTagName_TextUpdate(object sender, EventArgs e)
        {
            if (IgnoreControlEvents)
                return;

            if (m_tag == null || m_tag.AgentTag == null)
                return;

            m_tag.AgentTag.TagName = cmbTagName.Text;

            m_tag.Restart();
        }

        private void cmbTagName_Enter(object sender, EventArgs e)
        {
            // The caption under the combo is hidden by default and shows only while the combo has
            // focus.
            lblTagName.Visible = true;
        }

        private void cmbTagName_Leave(object sender, EventArgs e)
        {
            lblTagName.Visible = false;
        }

        private void txtExternal_Leave(object sender, EventArgs e)
        {
            lblExternal.Visible = false;
        }

        private void txtExternal_Enter(object sender, EventArgs e)
        {
            lblExternal.Visible = true;
        }

        private void txtInternal_Enter(object sender, EventArgs e)
        {
            lblInternal.Visible = true;
        }

        private void txtInternal_Leave(object sender, EventArgs e)
        {
            lblInternal.Visible = false;
        }

        /// <summary>
        /// pnlTag docks "&lt;", the name combo, inner parameters, "&gt;" and outer parameters side
        /// by side so they read as one raw tag.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UnknownOptions));
            this.chkUseFonts = new System.Windows.Forms.CheckBox();
            this.pnlTag = new System.Windows.Forms.Panel();
            this.panel3 = new System.Windows.Forms.Panel();
            this.txtExternal = new System.Windows.Forms.TextBox();
            this.lblExternal = new System.Windows.Forms.Label();
            this.panel2 = new System.Windows.Forms.Panel();
            this.lblInternal = new System.Windows.Forms.Label();
            this.lblTagEnd = new System.Windows.Forms.Label();
            this.txtInternal = new System.Windows.Forms.TextBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.cmbTagName = new System.Windows.Forms.ComboBox();
            this.lblTagName = new System.Windows.Forms.Label();
            this.lblTagStart = new System.Windows.Forms.Label();
            this.lblRawTag = new System.Windows.Forms.Label();
            this.pnlFull2 = new System.Windows.Forms.Panel();
            this.lblWarning = new System.Windows.Forms.Label();
            this.picWarning = new System.Windows.Forms.PictureBox();
            this.ttMain = new System.Windows.Forms.ToolTip(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.mHeaderImage)).BeginInit();
            this.mBodyPanel.SuspendLayout();
            this.pnlTag.SuspendLayout();
            this.panel3.SuspendLayout();
            this.panel2.SuspendLayout();
            this.panel1.SuspendLayout();
            this.pnlFull2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picWarning)).BeginInit();
            this.SuspendLayout();
            // 
            // mHeaderImage
            // 
            this.mHeaderImage.Image = global::QuaveZa.Author.Properties.Resources.Toolbar_Unknown;
            this.mHeaderImage.Size = new System.Drawing.Size(585, 22);
            // 
            // mBodyPanel
            // 
            this.mBodyPanel.Controls.Add(this.chkUseFonts);
            this.mBodyPanel.Controls.Add(this.pnlTag);
            this.mBodyPanel.Controls.Add(this.pnlFull2);
            this.mBodyPanel.Controls.Add(this.lblRawTag);
            this.mBodyPanel.Size = new System.Drawing.Size(591, 135);
            // 
            // chkUseFonts
            // 
            this.chkUseFonts.AutoSize = true;
            this.chkUseFonts.Location = new System.Drawing.Point(77, 100);
            this.chkUseFonts.Name = "chkUseFonts";
            this.chkUseFonts.Size = new System.Drawing.Size(109, 17);
            this.chkUseFonts.TabIndex = 19;
            this.chkUseFonts.Text = "Use fonts settings";
            this.chkUseFonts.UseVisualStyleBackColor = true;
            this.chkUseFonts.CheckedChanged += new System.EventHandler(this.chkUseFonts_CheckedChanged);
            // 
            // pnlTag
            // 
            this.pnlTag.BackColor = System.Drawing.Color.Transparent;
            this.pnlTag.Controls.Add(this.panel3);
            this.pnlTag.Controls.Add(this.panel2);
            this.pnlTag.Controls.Add(this.panel1);
            this.pnlTag.Location = new System.Drawing.Point(60, 74);
            this.pnlTag.Name = "pnlTag";
            this.pnlTag.Size = new System.Drawing.Size(478, 22);
            this.pnlTag.TabIndex = 18;
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.txtExternal);
            this.panel3.Controls.Add(this.lblExternal);
            this.panel3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel3.Location = new System.Drawing.Point(191, 0);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(287, 22);
            this.panel3.TabIndex = 24;
            // 
            // txtExternal
            // 
            this.txtExternal.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtExternal.Font = new System.Drawing.Font("Arial Unicode MS", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtExternal.Location = new System.Drawing.Point(0, 0);
            this.txtExternal.Name = "txtExternal";
            this.txtExternal.Size = new System.Drawing.Size(287, 22);
            this.txtExternal.TabIndex = 3;
            this.txtExternal.TextChanged += new System.EventHandler(this.txtExternal_TextChanged);
            this.txtExternal.Enter += new System.EventHandler(this.txtExternal_Enter);
            this.txtExternal.Leave += new System.EventHandler(this.txtExternal_Leave);
            // 
            // lblExternal
            // 
            this.lblExternal.ForeColor = System.Drawing.Color.Blue;
            this.lblExternal.Location = new System.Drawing.Point(0, 22);
            this.lblExternal.Name = "lblExternal";
            this.lblExternal.Size = new System.Drawing.Size(205, 20);
            this.lblExternal.TabIndex = 21;
            this.lblExternal.Text = "External Parameters";
            this.lblExternal.Visible = false;
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.lblInternal);
            this.panel2.Controls.Add(this.lblTagEnd);
            this.panel2.Controls.Add(this.txtInternal);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Left;
            this.panel2.Location = new System.Drawing.Point(102, 0);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(89, 22);
            this.panel2.TabIndex = 23;
            // 
            // lblInternal
            // 
            this.lblInternal.ForeColor = System.Drawing.Color.Blue;
            this.lblInternal.Location = new System.Drawing.Point(-2, 22);
            this.lblInternal.Name = "lblInternal";
            this.lblInternal.Size = new System.Drawing.Size(96, 20);
            this.lblInternal.TabIndex = 20;
            this.lblInternal.Text = "Inner Parameters";
            this.lblInternal.Visible = false;
            // 
            // lblTagEnd
            // 
            this.lblTagEnd.Dock = System.Windows.Forms.DockStyle.Left;
            this.lblTagEnd.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTagEnd.Location = new System.Drawing.Point(65, 0);
            this.lblTagEnd.Name = "lblTagEnd";
            this.lblTagEnd.Size = new System.Drawing.Size(29, 22);
            this.lblTagEnd.TabIndex = 19;
            this.lblTagEnd.Text = ">";
            // 
            // txtInternal
            // 
            this.txtInternal.Dock = System.Windows.Forms.DockStyle.Left;
            this.txtInternal.Location = new System.Drawing.Point(0, 0);
            this.txtInternal.Name = "txtInternal";
            this.txtInternal.Size = new System.Drawing.Size(65, 19);
            this.txtInternal.TabIndex = 2;
            this.txtInternal.TextChanged += new System.EventHandler(this.txtInternal_TextChanged);
            this.txtInternal.Enter += new System.EventHandler(this.txtInternal_Enter);
            this.txtInternal.Leave += new System.EventHandler(this.txtInternal_Leave);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.cmbTagName);
            this.panel1.Controls.Add(this.lblTagName);
            this.panel1.Controls.Add(this.lblTagStart);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Left;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(102, 22);
            this.panel1.TabIndex = 22;
            // 
            // cmbTagName
            // 
            this.cmbTagName.Dock = System.Windows.Forms.DockStyle.Left;
            this.cmbTagName.FormattingEnabled = true;
            this.cmbTagName.IntegralHeight = false;
            this.cmbTagName.ItemHeight = 13;
            this.cmbTagName.Items.AddRange(new object[] {
            "AD",
            "AUDIO",
            "BT",
            "BUTTON",
            "CLIP",
            "CLOCK",
            "CRAWL",
            "EF",
            "GPIO",
            "LAYERS",
            "RS232",
            "VCLIP",
            "VIDEO"});
            this.cmbTagName.Location = new System.Drawing.Point(17, 0);
            this.cmbTagName.Name = "cmbTagName";
            this.cmbTagName.Size = new System.Drawing.Size(79, 21);
            this.cmbTagName.TabIndex = 19;
            this.cmbTagName.SelectedIndexChanged += new System.EventHandler(this.cmbTagName_SelectedIndexChanged);
            this.cmbTagName.TextUpdate += new System.EventHandler(this.cmbTagName_TextUpdate);
            this.cmbTagName.Enter += new System.EventHandler(this.cmbTagName_Enter);
            this.cmbTagName.Leave += new System.EventHandler(this.cmbTagName_Leave);
            // 
            // lblTagName
            // 
            this.lblTagName.ForeColor = System.Drawing.Color.Blue;
            this.lblTagName.Location = new System.Drawing.Point(17, 22);
            this.lblTagName.Name = "lblTagName";
            this.lblTagName.Size = new System.Drawing.Size(79, 20);
            this.lblTagName.TabIndex = 19;
            this.lblTagName.Text = "Tag Name";
            this.lblTagName.Visible = false;
            // 
            // lblTagStart
            // 
            this.lblTagStart.AutoSize = true;
            this.lblTagStart.Dock = System.Windows.Forms.DockStyle.Left;
            this.lblTagStart.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTagStart.Location = new System.Drawing.Point(0, 0);
            this.lblTagStart.Name = "lblTagStart";
            this.lblTagStart.Size = new System.Drawing.Size(17, 18);
            this.lblTagStart.TabIndex = 18;
            this.lblTagStart.Text = "<";
            // 
            // lblRawTag
            // 
            this.lblRawTag.AutoSize = true;
            this.lblRawTag.Location = new System.Drawing.Point(6, 76);
            this.lblRawTag.Name = "lblRawTag";
            this.lblRawTag.Size = new System.Drawing.Size(51, 13);
            this.lblRawTag.TabIndex = 16;
            this.lblRawTag.Text = "Raw Tag:";
            // 
            // pnlFull2
            // 
            this.pnlFull2.BackColor = System.Drawing.Color.Transparent;
            this.pnlFull2.Controls.Add(this.lblWarning);
            this.pnlFull2.Controls.Add(this.picWarning);
            this.pnlFull2.Location = new System.Drawing.Point(3, 4);
            this.pnlFull2.Name = "pnlFull2";
            this.pnlFull2.Padding = new System.Windows.Forms.Padding(3);
            this.pnlFull2.Size = new System.Drawing.Size(535, 69);
            this.pnlFull2.TabIndex = 10;
            // 
            // lblWarning
            // 
            this.lblWarning.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblWarning.Location = new System.Drawing.Point(23, 3);
            this.lblWarning.Name = "lblWarning";
            this.lblWarning.Padding = new System.Windows.Forms.Padding(0, 2, 0, 0);
            this.lblWarning.Size = new System.Drawing.Size(509, 63);
            this.lblWarning.TabIndex = 22;
            this.lblWarning.Text = resources.GetString("lblWarning.Text");
            // 
            // picWarning
            // 
            this.picWarning.Dock = System.Windows.Forms.DockStyle.Left;
            this.picWarning.Image = global::QuaveZa.Author.Properties.Resources.Icon_Warning;
            this.picWarning.Location = new System.Drawing.Point(3, 3);
            this.picWarning.Name = "picWarning";
            this.picWarning.Padding = new System.Windows.Forms.Padding(0, 0, 4, 0);
            this.picWarning.Size = new System.Drawing.Size(20, 63);
            this.picWarning.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.picWarning.TabIndex = 20;
            this.picWarning.TabStop = false;
            // 
            // ttMain
            // 
            this.ttMain.AutoPopDelay = 5000;
            this.ttMain.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(192)))), ((int)(((byte)(255)))));
            this.ttMain.InitialDelay = 2000;
            this.ttMain.IsBalloon = true;
            this.ttMain.ReshowDelay = 100;
            this.ttMain.ToolTipIcon = System.Windows.Forms.ToolTipIcon.Info;
            this.ttMain.ToolTipTitle = "Context Sensitve Help";
            this.ttMain.UseAnimation = false;
            this.ttMain.UseFading = false;
            // 
            // UnknownOptions
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "UnknownOptions";
            this.RawDataVisible = false;
            this.Size = new System.Drawing.Size(591, 157);
            ((System.ComponentModel.ISupportInitialize)(this.mHeaderImage)).EndInit();
            this.mBodyPanel.ResumeLayout(false);
            this.mBodyPanel.PerformLayout();
            this.pnlTag.ResumeLayout(false);
            this.panel3.ResumeLayout(false);
            this.panel3.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.pnlFull2.ResumeLayout(false);
            this.pnlFull2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picWarning)).EndInit();
            this.ResumeLayout(false);

        }
    }
}
