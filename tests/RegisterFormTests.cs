/*
 * xUnit tests that drive RegisterForm through its private controls and check the tables it writes.
 * A 20 ms timer records the text of each message box the form opens and answers it from a queue.
 * This lets Regist click 登録 and return what was shown.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using CommonProcessLib.DirectDbAccess.process;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ProcessDirective.Tests
{
	public class RegisterFormTests : IDisposable
	{
		private readonly DbAccesser db = new DbAccesser();
		private readonly List<string> messages = new List<string>();
		private readonly Queue<DialogResult> answers = new Queue<DialogResult>();
		private readonly Timer timer = new Timer { Interval = 20 };
		private RegisterForm form;

		public RegisterFormTests()
		{
			// xUnit builds a fresh instance per test, so each test starts with no directives or
			// parts.
			db.ExecuteData("DELETE FROM 部品表; DELETE FROM 業務マスター");
			//開いているメッセージボックスの文言を記録し、用意した答えで閉じる
			timer.Tick += (s, e) =>
			{
				// MessageBox.Show runs a modal loop that still fires this timer, so boxes are
				// answered while the test is blocked in PerformClick or Close. ToList copies the
				// list because answering a box closes it.
				foreach (Form box in Application.OpenForms.Cast<Form>().ToList().Where(f => f.Modal && f.DialogResult == DialogResult.None))
				{
					messages.Add((string)box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(box));
					// Boxes beyond the queued answers get OK.
					box.DialogResult = answers.Count > 0 ? answers.Dequeue() : DialogResult.OK;
				}
			};
			timer.Start();
		}

		public void Dispose()
		{
			if (form != null && !form.IsDisposed)
			{
				// Closing asks for confirmation and only Yes closes the form, as the closing test
				// shows.
				answers.Enqueue(DialogResult.Yes);
				form.Close();
			}
			timer.Dispose();
		}

		private T Get<T>(string name)
		{
			// GetField returns null for an unknown name, so a misspelled control name throws
			// NullReferenceException.
			return (T)typeof(RegisterForm).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
		}

		private Control C(string name)
		{
			return Get<Control>(name);
		}

		private void Open()
		{
			form = new RegisterForm();
			form.Show();
		}

		//正しく入力された状態にする
		private void Fill(string no)
		{
			C("txtDrctvNo").Text = no;
			C("txtJobName").Text = "試作部品加工";
			C("txtEstimation").Text = "E-001";
			C("cmbClient").Text = "山田製作所";
			C("cmbctctPerson").Text = "鈴木";
			C("cmbMaker").Text = "東洋機械";
			C("cmbPrcInfo").Text = "切削";
			C("cmbPrcInfo2").Text = "研磨";
			C("cmbOperate").Text = "田中一郎";
			C("mskTxtDelTime").Text = "1230";
			C("txtDataFolder").Text = "";
			// Order day today and delivery three days later pass the date-order check; one mistake
			// case moves the order day past the delivery day.
			Get<DateTimePicker>("dtpOrderDay").Value = DateTime.Today;
			Get<DateTimePicker>("dtpDeliveryDay").Value = DateTime.Today.AddDays(3);
			DataGridView grid = Get<DataGridView>("dgvPartsInfo");
			grid.Rows.Clear();
			// The second row leaves データ名 and 備考 null, which the save test expects back as DBNull.
			grid.Rows.Add("ブラケット", "bracket.dxf", 2, "2個");
			grid.Rows.Add("カバー", null, 1, null);
		}

		private string Regist(params DialogResult[] replies)
		{
			foreach (DialogResult reply in replies)
			{
				answers.Enqueue(reply);
			}
			messages.Clear();
			Get<Button>("btnRegist").PerformClick();
			// An empty result means no box was shown; otherwise Split('|').Length counts the
			// boxes.
			return string.Join("|", messages);
		}

		[Fact]
		public void Load_FillsCombosFromActiveMasters()
		{
			// B-0000002 is inserted first, so expecting A-0000001 means the latest number is the
			// row inserted last, not the larger string.
			db.ExecuteData("INSERT INTO 業務マスター (指示書no) VALUES ('B-0000002'), ('A-0000001')");
			Open();

			Assert.Equal("指示書登録 [Rev 1.0.0.0]", form.Text);
			Assert.Equal("A-0000001", C("txtNewDirectiveNo").Text);
			Assert.Equal(new[] { "青木精機", "山田製作所" }, Get<ComboBox>("cmbClient").Items.Cast<object>().Select(item => item.ToString()));
			Assert.Equal(new[] { "田中一郎", "高橋花子" }, Get<ComboBox>("cmbOperate").Items.Cast<object>().Select(item => item.ToString()));
			Assert.All(form.Controls.OfType<ComboBox>(), cmb => Assert.NotEmpty(cmb.Items));
			Assert.Equal(DateTime.Today, Get<DateTimePicker>("dtpDeliveryDay").Value.Date);
			Assert.Equal(2, ((System.Data.DataTable)Get<DataGridViewComboBoxColumn>("dataGridLogistics").DataSource).Rows.Count);
			Assert.Empty(messages);
		}

		[Fact]
		public void Regist_SavesDirectiveAndParts()
		{
			Open();
			Fill("A-1234567");

			Assert.Equal("データ登録が完了しました", Regist());
			List<List<object>> rows = db.SelectData("SELECT 業務id, jobname, 得意先id, 担当者id, 担当者, 受注日, 納入日, 納入時間, 工程概要2, 営業担当者 FROM 業務マスター");
			Assert.Single(rows);
			// Skip(1) leaves out the generated 業務id; the mask text 1230 is expected back as 12:30.
			Assert.Equal(new object[] { "試作部品加工", 1, 2, "鈴木", DateTime.Today, DateTime.Today.AddDays(3), "12:30", "研磨", "田中一郎" }, rows[0].Skip(1));
			List<List<object>> parts = db.SelectData("SELECT 業務id, 行no, 部品名称, データ名, 手配先id, 備考 FROM 部品表 ORDER BY 行no");
			// Parts carry the directive's 業務id and are numbered by 行no from 1 in grid order.
			Assert.Equal(new object[] { rows[0][0], 1, "ブラケット", "bracket.dxf", 2, "2個" }, parts[0]);
			Assert.Equal(new object[] { rows[0][0], 2, "カバー", DBNull.Value, 1, DBNull.Value }, parts[1]);
			Assert.Equal(2, parts.Count);
		}

		[Fact]
		public void Regist_SameNumber_OverwritesOnlyAfterTwoYes()
		{
			Open();
			Fill("A-1234567");
			C("mskTxtDelTime").Text = "";
			Assert.Equal("データ登録が完了しました", Regist());
			Assert.Equal("  :", C("mskTxtDelTime").Text);
			List<object> first = db.SelectData("SELECT 業務id, jobname, 納入時間 FROM 業務マスター")[0];
			// A time box left empty is stored as 00:00.
			Assert.Equal("00:00", first[2]);

			C("txtJobName").Text = "改訂";
			Get<DataGridView>("dgvPartsInfo").Rows.RemoveAt(0);
			// A reused number asks twice. No to the first question stops at once, and Yes then No
			// shows both boxes yet leaves the row and both parts unchanged.
			Assert.StartsWith("その指示書番号は既に使用されていますが", Regist(DialogResult.No));
			Assert.Equal(2, Regist(DialogResult.Yes, DialogResult.No).Split('|').Length);
			Assert.Equal(first, db.SelectData("SELECT 業務id, jobname, 納入時間 FROM 業務マスター")[0]);
			Assert.Equal(2, db.SelectData("SELECT * FROM 部品表").Count);

			// Two Yes answers update the same 業務id and replace the parts, so only カバー remains.
			Assert.EndsWith("データ登録が完了しました", Regist(DialogResult.Yes, DialogResult.Yes));
			Assert.Equal(new object[] { first[0], "改訂" }, db.SelectData("SELECT 業務id, jobname FROM 業務マスター")[0]);
			Assert.Single(db.SelectData("SELECT 業務id FROM 業務マスター"));
			Assert.Equal(new object[] { "カバー" }, db.SelectData("SELECT 部品名称 FROM 部品表")[0]);
			Assert.Single(db.SelectData("SELECT 部品名称 FROM 部品表"));
		}

		[Fact]
		public void Regist_RefusesEachMistakeAndStoresNothing()
		{
			Open();
			// Each case starts from a valid Fill and breaks one thing, so its message must be the
			// first box shown.
			var cases = new (Action mistake, string message)[]
			{
				(() => C("mskTxtDelTime").Text = "9999", "時間に正常な値を設定してください。"),
				(() => Get<DateTimePicker>("dtpOrderDay").Value = DateTime.Today.AddDays(4), "受注日が納入日を過ぎています"),
				(() => C("txtDrctvNo").Text = "", "指示書NOが入力されていません"),
				(() => C("txtDrctvNo").Text = "A-1234", "指示書NOには最低7桁の入力が必要です"),
				(() => C("txtDrctvNo").Text = "A-12345(2)", "指示書Noに ( ) は使用できません。"),
				(() => C("txtDrctvNo").Text = "A-12345/2", "指示書Noに以下の文字は使用できません。"),
				(() => C("txtJobName").Text = "加工&塗装", "JobName に以下の文字は使用できません。"),
				(() => C("txtEstimation").Text = "E-😀", "見積書Noに使用できない文字「😀」が含まれています"),
				(() => C("cmbMaker").Text = "한국기계", "Info-1に使用できない文字「한」が含まれています"),
				(() => Get<DataGridView>("dgvPartsInfo").Rows[1].Cells[0].Value = "커버", "部品名称に使用できない文字「커」が含まれています"),
				(() => C("cmbClient").Text = "", "得意先が入力されていません"),
				(() => C("cmbOperate").Text = "退職太郎", "入力された営業担当者は存在しません。"),
			};
			foreach (var c in cases)
			{
				Fill("A-1234567");
				c.mistake();
				Assert.StartsWith(c.message, Regist());
			}
			// The refused staff name leaves the 営業担当者 combo empty, and no case stored a directive.
			Assert.Equal("", C("cmbOperate").Text);
			Assert.Empty(db.SelectData("SELECT * FROM 業務マスター"));
		}

		[Fact]
		public void Clear_EmptiesFormAndRefreshesNewestNumber()
		{
			Open();
			Fill("A-1234567");
			Regist();
			Fill("A-7654321");
			C("txtDataFolder").Text = "😀";
			Assert.Equal("データフォルダに使用できない文字「😀」が含まれています", Regist());
			// A rejected data folder turns the 参照 button red until クリア resets it.
			Assert.Equal(Color.Red, C("btnGetDataName").ForeColor);

			Get<Button>("btnClear").PerformClick();
			Assert.Equal("A-1234567", C("txtNewDirectiveNo").Text);
			Assert.All(form.Controls.OfType<TextBox>().Where(txt => !txt.ReadOnly), txt => Assert.Equal("", txt.Text));
			Assert.All(form.Controls.OfType<ComboBox>(), cmb => Assert.Equal(-1, cmb.SelectedIndex));
			Assert.All(form.Controls.OfType<ComboBox>(), cmb => Assert.Equal("", cmb.Text));
			Assert.Equal("  :", C("mskTxtDelTime").Text);
			Assert.Equal(DateTime.Today, Get<DateTimePicker>("dtpOrderDay").Value.Date);
			// The one remaining row is the grid's empty new-row line.
			Assert.Equal(1, Get<DataGridView>("dgvPartsInfo").Rows.Count);
			Assert.Equal(Color.Black, C("btnGetDataName").ForeColor);

			Fill("A-7654321");
			Assert.Equal("データ登録が完了しました", Regist());
		}

		[Fact]
		public void ClientCheck_KeepsFocusOnUnknownClient()
		{
			Open();
			Control client = C("cmbClient");
			// Leaving the combo runs its Validating. A known name and empty text pass silently;
			// only the unknown name shows a box and keeps the focus.
			foreach (string name in new[] { "山田製作所", "", "存在しない商事" })
			{
				client.Focus();
				client.Text = name;
				C("txtJobName").Focus();
			}
			Assert.Equal(new[] { "選択された得意先名は存在しません" }, messages);
			Assert.Same(client, form.ActiveControl);
		}

		[Fact]
		public void Closing_AsksThenDeletesImgFolderBesideExecutable()
		{
			Open();
			string img = Path.Combine(Application.StartupPath, "Img");
			Directory.CreateDirectory(img);
			//ファイルダイアログなどで作業フォルダーが変わった場合
			string current = Directory.GetCurrentDirectory();
			// Making a second Img folder part of the current directory lets the test tell that
			// only the folder beside the executable is deleted.
			string other = Path.Combine(Path.GetTempPath(), "ProcessDirectiveTests");
			Directory.CreateDirectory(Path.Combine(other, "Img"));
			Directory.SetCurrentDirectory(other);
			try
			{
				answers.Enqueue(DialogResult.No);
				form.Close();
				Assert.True(Directory.Exists(img));
				Assert.False(form.IsDisposed);
				Assert.Equal(new[] { "指示書登録を終了しますか？" }, messages);

				answers.Enqueue(DialogResult.Yes);
				form.Close();
				Assert.True(form.IsDisposed);
				Assert.False(Directory.Exists(img));
				Assert.True(Directory.Exists(Path.Combine(other, "Img")));
			}
			finally
			{
				// Restores the working directory for later tests.
				Directory.SetCurrentDirectory(current);
			}
		}
	}
}
