namespace ZalvoVia
{
    partial class Form1 {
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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form1));
            this.btnPrint = new System.Windows.Forms.Button();
            this.pnlRicetta = new System.Windows.Forms.Panel();
            this.txtTesto = new System.Windows.Forms.TextBox();
            this.txtData = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.margSX = new System.Windows.Forms.NumericUpDown();
            this.margTOP = new System.Windows.Forms.NumericUpDown();
            this.chkStampaBordo = new System.Windows.Forms.CheckBox();
            this.btnExit = new System.Windows.Forms.Button();
            this.linkLabel1 = new System.Windows.Forms.LinkLabel();
            this.chkGrassetto = new System.Windows.Forms.CheckBox();
            this.rdbRotNormale = new System.Windows.Forms.RadioButton();
            this.rdbRotInvertito = new System.Windows.Forms.RadioButton();
            this.rdbRotDx = new System.Windows.Forms.RadioButton();
            this.rdbRotSx = new System.Windows.Forms.RadioButton();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            ((System.ComponentModel.ISupportInitialize)(this.margSX)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.margTOP)).BeginInit();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnPrint
            // 
            this.btnPrint.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnPrint.Location = new System.Drawing.Point(591, 479);
            this.btnPrint.Name = "btnPrint";
            this.btnPrint.Size = new System.Drawing.Size(75, 23);
            this.btnPrint.TabIndex = 0;
            this.btnPrint.Text = "Stampa";
            this.btnPrint.UseVisualStyleBackColor = true;
            this.btnPrint.Click += new System.EventHandler(this.btnPrint_Click);
            // 
            // pnlRicetta
            // 
            this.pnlRicetta.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlRicetta.Location = new System.Drawing.Point(0, 0);
            this.pnlRicetta.Name = "pnlRicetta";
            this.pnlRicetta.Size = new System.Drawing.Size(679, 402);
            this.pnlRicetta.TabIndex = 1;
            this.pnlRicetta.Paint += new System.Windows.Forms.PaintEventHandler(this.pnlRicetta_Paint);
            this.pnlRicetta.Resize += new System.EventHandler(this.pnlRicetta_Resize);
            // 
            // txtTesto
            // 
            this.txtTesto.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtTesto.Location = new System.Drawing.Point(12, 423);
            this.txtTesto.Multiline = true;
            this.txtTesto.Name = "txtTesto";
            this.txtTesto.Size = new System.Drawing.Size(208, 52);
            this.txtTesto.TabIndex = 2;
            this.txtTesto.Text = "Parafarmacia Esempio snc\r\nDott.ssa Anna Bianchi\r\nASL XX Codice 000" +
                "";
            this.txtTesto.TextChanged += new System.EventHandler(this.txtTesto_TextChanged);
            // 
            // txtData
            // 
            this.txtData.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.txtData.Location = new System.Drawing.Point(246, 423);
            this.txtData.Name = "txtData";
            this.txtData.Size = new System.Drawing.Size(158, 20);
            this.txtData.TabIndex = 3;
            this.txtData.Text = "101010";
            this.txtData.TextChanged += new System.EventHandler(this.txtData_TextChanged);
            // 
            // label1
            // 
            this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 407);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(37, 13);
            this.label1.TabIndex = 4;
            this.label1.Text = "Testo:";
            // 
            // label2
            // 
            this.label2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(243, 407);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(33, 13);
            this.label2.TabIndex = 5;
            this.label2.Text = "Data:";
            // 
            // label3
            // 
            this.label3.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(444, 407);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(96, 13);
            this.label3.TabIndex = 7;
            this.label3.Text = "Margini in millimetri:";
            // 
            // label4
            // 
            this.label4.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(447, 426);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(44, 13);
            this.label4.TabIndex = 8;
            this.label4.Text = "Sinistro:";
            // 
            // label5
            // 
            this.label5.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(576, 426);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(28, 13);
            this.label5.TabIndex = 10;
            this.label5.Text = "Alto:";
            // 
            // margSX
            // 
            this.margSX.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.margSX.DecimalPlaces = 2;
            this.margSX.Location = new System.Drawing.Point(497, 423);
            this.margSX.Minimum = new decimal(new int[] {
            1000,
            0,
            0,
            -2147483648});
            this.margSX.Name = "margSX";
            this.margSX.Size = new System.Drawing.Size(60, 20);
            this.margSX.TabIndex = 11;
            this.margSX.Value = new decimal(new int[] {
            36,
            0,
            0,
            65536});
            this.margSX.ValueChanged += new System.EventHandler(this.margSX_ValueChanged);
            // 
            // margTOP
            // 
            this.margTOP.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.margTOP.DecimalPlaces = 2;
            this.margTOP.Location = new System.Drawing.Point(610, 424);
            this.margTOP.Minimum = new decimal(new int[] {
            1000,
            0,
            0,
            -2147483648});
            this.margTOP.Name = "margTOP";
            this.margTOP.Size = new System.Drawing.Size(60, 20);
            this.margTOP.TabIndex = 13;
            this.margTOP.Value = new decimal(new int[] {
            3,
            0,
            0,
            0});
            this.margTOP.ValueChanged += new System.EventHandler(this.margTOP_ValueChanged);
            // 
            // chkStampaBordo
            // 
            this.chkStampaBordo.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.chkStampaBordo.AutoSize = true;
            this.chkStampaBordo.Location = new System.Drawing.Point(447, 449);
            this.chkStampaBordo.Name = "chkStampaBordo";
            this.chkStampaBordo.Size = new System.Drawing.Size(96, 17);
            this.chkStampaBordo.TabIndex = 14;
            this.chkStampaBordo.Text = "Stampa Misure";
            this.chkStampaBordo.UseVisualStyleBackColor = true;
            this.chkStampaBordo.CheckedChanged += new System.EventHandler(this.chkStampaBordo_CheckedChanged);
            // 
            // btnExit
            // 
            this.btnExit.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnExit.Location = new System.Drawing.Point(510, 479);
            this.btnExit.Name = "btnExit";
            this.btnExit.Size = new System.Drawing.Size(75, 23);
            this.btnExit.TabIndex = 15;
            this.btnExit.Text = "Esci";
            this.btnExit.UseVisualStyleBackColor = true;
            this.btnExit.Click += new System.EventHandler(this.btnExit_Click);
            // 
            // linkLabel1
            // 
            this.linkLabel1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.linkLabel1.AutoSize = true;
            this.linkLabel1.Location = new System.Drawing.Point(12, 489);
            this.linkLabel1.Name = "linkLabel1";
            this.linkLabel1.Size = new System.Drawing.Size(98, 13);
            this.linkLabel1.TabIndex = 16;
            this.linkLabel1.TabStop = true;
            this.linkLabel1.Text = "http://www.pharmacy-union.example";
            this.linkLabel1.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabel1_LinkClicked);
            // 
            // chkGrassetto
            // 
            this.chkGrassetto.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.chkGrassetto.AutoSize = true;
            this.chkGrassetto.Location = new System.Drawing.Point(549, 449);
            this.chkGrassetto.Name = "chkGrassetto";
            this.chkGrassetto.Size = new System.Drawing.Size(71, 17);
            this.chkGrassetto.TabIndex = 17;
            this.chkGrassetto.Text = "Grassetto";
            this.chkGrassetto.UseVisualStyleBackColor = true;
            this.chkGrassetto.CheckedChanged += new System.EventHandler(this.chkGrassetto_CheckedChanged);
            // 
            // rdbRotNormale
            // 
            this.rdbRotNormale.AutoSize = true;
            this.rdbRotNormale.Location = new System.Drawing.Point(16, 19);
            this.rdbRotNormale.Name = "rdbRotNormale";
            this.rdbRotNormale.Size = new System.Drawing.Size(64, 17);
            this.rdbRotNormale.TabIndex = 19;
            this.rdbRotNormale.TabStop = true;
            this.rdbRotNormale.Text = "Normale";
            this.rdbRotNormale.UseVisualStyleBackColor = true;
            this.rdbRotNormale.CheckedChanged += new System.EventHandler(this.rdbRotNormale_CheckedChanged);
            // 
            // rdbRotInvertito
            // 
            this.rdbRotInvertito.AutoSize = true;
            this.rdbRotInvertito.Location = new System.Drawing.Point(86, 19);
            this.rdbRotInvertito.Name = "rdbRotInvertito";
            this.rdbRotInvertito.Size = new System.Drawing.Size(63, 17);
            this.rdbRotInvertito.TabIndex = 20;
            this.rdbRotInvertito.TabStop = true;
            this.rdbRotInvertito.Text = "Invertito";
            this.rdbRotInvertito.UseVisualStyleBackColor = true;
            this.rdbRotInvertito.CheckedChanged += new System.EventHandler(this.rdbRotInvertito_CheckedChanged);
            // 
            // rdbRotDx
            // 
            this.rdbRotDx.AutoSize = true;
            this.rdbRotDx.Location = new System.Drawing.Point(86, 36);
            this.rdbRotDx.Name = "rdbRotDx";
            this.rdbRotDx.Size = new System.Drawing.Size(56, 17);
            this.rdbRotDx.TabIndex = 21;
            this.rdbRotDx.TabStop = true;
            this.rdbRotDx.Text = "Destra";
            this.rdbRotDx.UseVisualStyleBackColor = true;
            this.rdbRotDx.CheckedChanged += new System.EventHandler(this.rdbRotDx_CheckedChanged);
            // 
            // rdbRotSx
            // 
            this.rdbRotSx.AutoSize = true;
            this.rdbRotSx.Location = new System.Drawing.Point(16, 36);
            this.rdbRotSx.Name = "rdbRotSx";
            this.rdbRotSx.Size = new System.Drawing.Size(59, 17);
            this.rdbRotSx.TabIndex = 22;
            this.rdbRotSx.TabStop = true;
            this.rdbRotSx.Text = "Sinistra";
            this.rdbRotSx.UseVisualStyleBackColor = true;
            this.rdbRotSx.CheckedChanged += new System.EventHandler(this.rdbRotSx_CheckedChanged);
            // 
            // groupBox1
            // 
            this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox1.Controls.Add(this.rdbRotSx);
            this.groupBox1.Controls.Add(this.rdbRotInvertito);
            this.groupBox1.Controls.Add(this.rdbRotDx);
            this.groupBox1.Controls.Add(this.rdbRotNormale);
            this.groupBox1.Location = new System.Drawing.Point(246, 449);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(158, 60);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Rotazione";
            // 
            // Form1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(678, 513);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.chkGrassetto);
            this.Controls.Add(this.linkLabel1);
            this.Controls.Add(this.btnExit);
            this.Controls.Add(this.chkStampaBordo);
            this.Controls.Add(this.margTOP);
            this.Controls.Add(this.margSX);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.txtData);
            this.Controls.Add(this.txtTesto);
            this.Controls.Add(this.pnlRicetta);
            this.Controls.Add(this.btnPrint);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MinimumSize = new System.Drawing.Size(686, 547);
            this.Name = "Form1";
            this.Text = "ZENTEFEN Timbra Ricette";
            ((System.ComponentModel.ISupportInitialize)(this.margSX)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.margTOP)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Button btnPrint;
        private System.Windows.Forms.Panel pnlRicetta;
        private System.Windows.Forms.TextBox txtTesto;
        private System.Windows.Forms.TextBox txtData;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.NumericUpDown margSX;
        private System.Windows.Forms.NumericUpDown margTOP;
        private System.Windows.Forms.CheckBox chkStampaBordo;
        private System.Windows.Forms.Button btnExit;
        private System.Windows.Forms.LinkLabel linkLabel1;
        private System.Windows.Forms.CheckBox chkGrassetto;
        private System.Windows.Forms.RadioButton rdbRotNormale;
        private System.Windows.Forms.RadioButton rdbRotInvertito;
        private System.Windows.Forms.RadioButton rdbRotDx;
        private System.Windows.Forms.RadioButton rdbRotSx;
        private System.Windows.Forms.GroupBox groupBox1;
    }
}
