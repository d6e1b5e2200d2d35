using System;
using System.Drawing;
using System.Windows.Forms;
using ProcessDirective.UserControlInner;

namespace ProcessDirective
{
	partial class RegisterForm
	{
		private Label LblTitle;
		private TextBox txtNewDirectiveNo, txtDrctvNo, txtJobName, txtEstimation, txtTelNo, txtEmail, txtOtherInfo, txtDataFolder;
		private Button btnGetDataName, btnRegist, btnClear;
		private ValidatingMaskedTextBox mskTxtDelTime;
		private NullableDateTimePicker dtpOrderDay, dtpDeliveryDay;
		private MasterComboBox cmbClient, cmbMaker, cmbMakerUnit, cmbctctPerson, cmbHowToDelivery, cmbOperate;
		private MasterComboBox cmbPrcInfo, cmbPrcInfo2, cmbPrcInfo3, cmbPrcInfo4, cmbPrcInfo5, cmbGotData1, cmbGotData2, cmbGotData3, cmbGotData4;
		private DataGridView dgvPartsInfo;
		private DataGridViewTextBoxColumn dataGridPartsName, dataGridDataName, dataGridRemarks;
		private SourceComboBoxColumn dataGridLogistics;

		//見出しラベルを付けてコントロールを配置する
		private T Place<T>(T control, string caption, int x, int y, int width) where T : Control
		{
			Controls.Add(new Label { Text = caption, Location = new Point(x, y + 3), AutoSize = true });
			control.Location = new Point(x + 100, y);
			control.Width = width;
			Controls.Add(control);
			return control;
		}

		private void InitializeComponent()
		{
			this.SuspendLayout();
			this.Text = "指示書登録";
			this.ClientSize = new Size(900, 760);
			this.LblTitle = new Label { Text = "指示書登録", Location = new Point(20, 15), AutoSize = true, Font = new Font(Font.FontFamily, 16F, FontStyle.Bold) };
			this.Controls.Add(this.LblTitle);

			this.txtNewDirectiveNo = Place(new TextBox { ReadOnly = true }, "最新指示書No", 20, 60, 220);
			this.txtDrctvNo = Place(new TextBox(), "指示書No", 20, 90, 220);
			this.txtJobName = Place(new TextBox(), "JobName", 20, 120, 300);
			this.txtEstimation = Place(new TextBox(), "見積書No", 20, 150, 220);
			this.cmbClient = Place(new MasterComboBox(), "得意先", 20, 180, 300);
			this.cmbctctPerson = Place(new MasterComboBox(), "担当者", 20, 210, 220);
			this.txtTelNo = Place(new TextBox(), "連絡先", 20, 240, 220);
			this.txtEmail = Place(new TextBox(), "E-mail", 20, 270, 300);
			this.cmbMaker = Place(new MasterComboBox(), "メーカー", 20, 300, 220);
			this.cmbMakerUnit = Place(new MasterComboBox(), "事業部", 20, 330, 220);
			this.cmbOperate = Place(new MasterComboBox(), "営業担当者", 20, 360, 220);
			this.txtOtherInfo = Place(new TextBox(), "備考", 20, 390, 300);
			this.txtDataFolder = Place(new TextBox(), "データフォルダ", 20, 420, 220);
			this.btnGetDataName = new Button { Text = "参照", Location = new Point(345, 419), Width = 75 };
			this.Controls.Add(this.btnGetDataName);

			this.dtpOrderDay = Place(new NullableDateTimePicker { Format = DateTimePickerFormat.Short }, "受注日", 460, 90, 160);
			this.dtpDeliveryDay = Place(new NullableDateTimePicker { Format = DateTimePickerFormat.Short }, "納入日", 460, 120, 160);
			this.mskTxtDelTime = Place(new ValidatingMaskedTextBox { Mask = "90:00", ValidatingType = typeof(DateTime) }, "納入時間", 460, 150, 60);
			this.cmbHowToDelivery = Place(new MasterComboBox(), "納入方法", 460, 180, 220);
			this.cmbPrcInfo = Place(new MasterComboBox(), "工程概要1", 460, 210, 220);
			this.cmbPrcInfo2 = Place(new MasterComboBox(), "工程概要2", 460, 240, 220);
			this.cmbPrcInfo3 = Place(new MasterComboBox(), "工程概要3", 460, 270, 220);
			this.cmbPrcInfo4 = Place(new MasterComboBox(), "工程概要4", 460, 300, 220);
			this.cmbPrcInfo5 = Place(new MasterComboBox(), "工程概要5", 460, 330, 220);
			this.cmbGotData1 = Place(new MasterComboBox(), "入手資料1", 460, 360, 220);
			this.cmbGotData2 = Place(new MasterComboBox(), "入手資料2", 460, 390, 220);
			this.cmbGotData3 = Place(new MasterComboBox(), "入手資料3", 460, 420, 220);
			this.cmbGotData4 = Place(new MasterComboBox(), "入手資料4", 460, 450, 220);

			this.dataGridPartsName = new DataGridViewTextBoxColumn { Name = "dataGridPartsName", HeaderText = "部品名称", Width = 240 };
			this.dataGridDataName = new DataGridViewTextBoxColumn { Name = "dataGridDataName", HeaderText = "データ名", Width = 200 };
			this.dataGridLogistics = new SourceComboBoxColumn { Name = "dataGridLogistics", HeaderText = "手配先", Width = 160, ValueMember = "id", DisplayMember = "名称" };
			this.dataGridRemarks = new DataGridViewTextBoxColumn { Name = "dataGridRemarks", HeaderText = "備考", Width = 200 };
			this.dgvPartsInfo = new DataGridView { Location = new Point(20, 530), Size = new Size(860, 170) };
			this.dgvPartsInfo.Columns.AddRange(this.dataGridPartsName, this.dataGridDataName, this.dataGridLogistics, this.dataGridRemarks);
			this.Controls.Add(this.dgvPartsInfo);

			this.btnRegist = new Button { Text = "登録", Location = new Point(680, 715), Size = new Size(95, 30) };
			this.btnClear = new Button { Text = "クリア", Location = new Point(785, 715), Size = new Size(95, 30) };
			this.Controls.Add(this.btnRegist);
			this.Controls.Add(this.btnClear);

			this.Load += new EventHandler(this.RegisterForm_Load);
			this.FormClosing += new FormClosingEventHandler(this.RegisterForm_FormClosing);
			this.btnRegist.Click += new EventHandler(this.btnRegist_Click);
			this.btnClear.Click += new EventHandler(this.btnClear_Click);
			this.cmbClient.SelectedIndexChanged += new EventHandler(this.cmbClient_SelectedIndexChanged);
			this.cmbClient.Validating += new System.ComponentModel.CancelEventHandler(this.cmbClient_Validating);
			this.cmbClient.Validated += new EventHandler(this.cmbClient_Validated);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
