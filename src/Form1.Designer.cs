namespace WindowsFormsApplication1
{
    partial class Form1
    {
        /// <summary>
        /// Variable del diseñador necesaria.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Limpiar los recursos que se estén usando; cierra también el puerto serie.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                    components.Dispose();
                if (_port != null)
                    _port.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Código generado por el Diseñador de Windows Forms

        private void InitializeComponent()
        {
            this.lblPuerto = new System.Windows.Forms.Label();
            this.cmbPuerto = new System.Windows.Forms.ComboBox();
            this.btnAbrir = new System.Windows.Forms.Button();
            this.lblEsclavo = new System.Windows.Forms.Label();
            this.numEsclavo = new System.Windows.Forms.NumericUpDown();
            this.btnLeer = new System.Windows.Forms.Button();
            this.btnLeer256 = new System.Windows.Forms.Button();
            this.btnAnalogicos = new System.Windows.Forms.Button();
            this.lblRegistro = new System.Windows.Forms.Label();
            this.numRegistro = new System.Windows.Forms.NumericUpDown();
            this.lblValores = new System.Windows.Forms.Label();
            this.txtValores = new System.Windows.Forms.TextBox();
            this.btnRelays = new System.Windows.Forms.Button();
            this.btnConfig = new System.Windows.Forms.Button();
            this.btnMulti = new System.Windows.Forms.Button();
            this.btnTipo = new System.Windows.Forms.Button();
            this.txtResultado = new System.Windows.Forms.TextBox();
            ((System.ComponentModel.ISupportInitialize)(this.numEsclavo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numRegistro)).BeginInit();
            this.SuspendLayout();
            // 
            // lblPuerto
            // 
            this.lblPuerto.AutoSize = true;
            this.lblPuerto.Location = new System.Drawing.Point(12, 15);
            this.lblPuerto.Name = "lblPuerto";
            this.lblPuerto.Text = "Puerto";
            // 
            // cmbPuerto
            // 
            this.cmbPuerto.Location = new System.Drawing.Point(70, 12);
            this.cmbPuerto.Name = "cmbPuerto";
            this.cmbPuerto.Size = new System.Drawing.Size(200, 21);
            this.cmbPuerto.TabIndex = 0;
            // 
            // btnAbrir
            // 
            this.btnAbrir.Location = new System.Drawing.Point(280, 11);
            this.btnAbrir.Name = "btnAbrir";
            this.btnAbrir.Size = new System.Drawing.Size(80, 23);
            this.btnAbrir.TabIndex = 1;
            this.btnAbrir.Text = "Abrir";
            this.btnAbrir.Click += new System.EventHandler(this.btnAbrir_Click);
            // 
            // lblEsclavo
            // 
            this.lblEsclavo.AutoSize = true;
            this.lblEsclavo.Location = new System.Drawing.Point(375, 15);
            this.lblEsclavo.Name = "lblEsclavo";
            this.lblEsclavo.Text = "Esclavo";
            // 
            // numEsclavo
            // 
            this.numEsclavo.Location = new System.Drawing.Point(440, 12);
            this.numEsclavo.Maximum = new decimal(new int[] { 247, 0, 0, 0 });
            this.numEsclavo.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.numEsclavo.Name = "numEsclavo";
            this.numEsclavo.Size = new System.Drawing.Size(60, 20);
            this.numEsclavo.TabIndex = 2;
            this.numEsclavo.Value = new decimal(new int[] { 1, 0, 0, 0 });
            // 
            // btnLeer
            // 
            this.btnLeer.Location = new System.Drawing.Point(12, 45);
            this.btnLeer.Name = "btnLeer";
            this.btnLeer.Size = new System.Drawing.Size(100, 23);
            this.btnLeer.TabIndex = 3;
            this.btnLeer.Text = "Leer";
            this.btnLeer.Click += new System.EventHandler(this.btnLeer_Click);
            // 
            // btnLeer256
            // 
            this.btnLeer256.Location = new System.Drawing.Point(118, 45);
            this.btnLeer256.Name = "btnLeer256";
            this.btnLeer256.Size = new System.Drawing.Size(100, 23);
            this.btnLeer256.TabIndex = 4;
            this.btnLeer256.Text = "Leer 256";
            this.btnLeer256.Click += new System.EventHandler(this.btnLeer256_Click);
            // 
            // btnAnalogicos
            // 
            this.btnAnalogicos.Location = new System.Drawing.Point(224, 45);
            this.btnAnalogicos.Name = "btnAnalogicos";
            this.btnAnalogicos.Size = new System.Drawing.Size(100, 23);
            this.btnAnalogicos.TabIndex = 5;
            this.btnAnalogicos.Text = "Analógicos";
            this.btnAnalogicos.Click += new System.EventHandler(this.btnAnalogicos_Click);
            // 
            // lblRegistro
            // 
            this.lblRegistro.AutoSize = true;
            this.lblRegistro.Location = new System.Drawing.Point(12, 83);
            this.lblRegistro.Name = "lblRegistro";
            this.lblRegistro.Text = "Registro";
            // 
            // numRegistro
            // 
            this.numRegistro.Location = new System.Drawing.Point(70, 80);
            this.numRegistro.Maximum = new decimal(new int[] { 65535, 0, 0, 0 });
            this.numRegistro.Name = "numRegistro";
            this.numRegistro.Size = new System.Drawing.Size(80, 20);
            this.numRegistro.TabIndex = 6;
            // 
            // lblValores
            // 
            this.lblValores.AutoSize = true;
            this.lblValores.Location = new System.Drawing.Point(160, 83);
            this.lblValores.Name = "lblValores";
            this.lblValores.Text = "Valores";
            // 
            // txtValores
            // 
            this.txtValores.Location = new System.Drawing.Point(215, 80);
            this.txtValores.Name = "txtValores";
            this.txtValores.Size = new System.Drawing.Size(285, 20);
            this.txtValores.TabIndex = 7;
            // 
            // btnRelays
            // 
            this.btnRelays.Location = new System.Drawing.Point(12, 110);
            this.btnRelays.Name = "btnRelays";
            this.btnRelays.Size = new System.Drawing.Size(80, 23);
            this.btnRelays.TabIndex = 8;
            this.btnRelays.Text = "Relays";
            this.btnRelays.Click += new System.EventHandler(this.btnRelays_Click);
            // 
            // btnConfig
            // 
            this.btnConfig.Location = new System.Drawing.Point(98, 110);
            this.btnConfig.Name = "btnConfig";
            this.btnConfig.Size = new System.Drawing.Size(80, 23);
            this.btnConfig.TabIndex = 9;
            this.btnConfig.Text = "Config";
            this.btnConfig.Click += new System.EventHandler(this.btnConfig_Click);
            // 
            // btnMulti
            // 
            this.btnMulti.Location = new System.Drawing.Point(184, 110);
            this.btnMulti.Name = "btnMulti";
            this.btnMulti.Size = new System.Drawing.Size(80, 23);
            this.btnMulti.TabIndex = 10;
            this.btnMulti.Text = "Multi";
            this.btnMulti.Click += new System.EventHandler(this.btnMulti_Click);
            // 
            // btnTipo
            // 
            this.btnTipo.Location = new System.Drawing.Point(270, 110);
            this.btnTipo.Name = "btnTipo";
            this.btnTipo.Size = new System.Drawing.Size(80, 23);
            this.btnTipo.TabIndex = 11;
            this.btnTipo.Text = "Tipo";
            this.btnTipo.Click += new System.EventHandler(this.btnTipo_Click);
            // 
            // txtResultado
            // 
            this.txtResultado.Location = new System.Drawing.Point(12, 145);
            this.txtResultado.Multiline = true;
            this.txtResultado.Name = "txtResultado";
            this.txtResultado.ReadOnly = true;
            this.txtResultado.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtResultado.Size = new System.Drawing.Size(488, 440);
            this.txtResultado.TabIndex = 12;
            // 
            // Form1
            // 
            this.ClientSize = new System.Drawing.Size(512, 597);
            this.Controls.Add(this.lblPuerto);
            this.Controls.Add(this.cmbPuerto);
            this.Controls.Add(this.btnAbrir);
            this.Controls.Add(this.lblEsclavo);
            this.Controls.Add(this.numEsclavo);
            this.Controls.Add(this.btnLeer);
            this.Controls.Add(this.btnLeer256);
            this.Controls.Add(this.btnAnalogicos);
            this.Controls.Add(this.lblRegistro);
            this.Controls.Add(this.numRegistro);
            this.Controls.Add(this.lblValores);
            this.Controls.Add(this.txtValores);
            this.Controls.Add(this.btnRelays);
            this.Controls.Add(this.btnConfig);
            this.Controls.Add(this.btnMulti);
            this.Controls.Add(this.btnTipo);
            this.Controls.Add(this.txtResultado);
            this.Name = "Form1";
            this.Text = "VRM pH - Modbus RTU";
            ((System.ComponentModel.ISupportInitialize)(this.numEsclavo)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numRegistro)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Label lblPuerto;
        private System.Windows.Forms.ComboBox cmbPuerto;
        private System.Windows.Forms.Button btnAbrir;
        private System.Windows.Forms.Label lblEsclavo;
        private System.Windows.Forms.NumericUpDown numEsclavo;
        private System.Windows.Forms.Button btnLeer;
        private System.Windows.Forms.Button btnLeer256;
        private System.Windows.Forms.Button btnAnalogicos;
        private System.Windows.Forms.Label lblRegistro;
        private System.Windows.Forms.NumericUpDown numRegistro;
        private System.Windows.Forms.Label lblValores;
        private System.Windows.Forms.TextBox txtValores;
        private System.Windows.Forms.Button btnRelays;
        private System.Windows.Forms.Button btnConfig;
        private System.Windows.Forms.Button btnMulti;
        private System.Windows.Forms.Button btnTipo;
        private System.Windows.Forms.TextBox txtResultado;
    }
}
