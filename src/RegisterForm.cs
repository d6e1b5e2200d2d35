/*
 * Lets a user enter a work-instruction record with its client, maker, contacts, process and
 * material choices, dates, a parts grid and ten part-image slots, and save it to PostgreSQL. Load
 * fills every master combo box, binds the supplier column of the parts grid and creates the image
 * buttons, which the later handlers rely on. The Register click checks the fields one by one in a
 * fixed order and stops at the first failure. If the directive number is already stored, it asks
 * twice before going on. It then calls entryAllData, which upserts the 業務マスター row and rewrites
 * that row's parts list. Clear resets the form, and closing asks for confirmation and then removes
 * the Img work folder.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using System.IO;

using System.Reflection;

using System.Diagnostics;


using ProcessDirective.Check;
using ProcessDirective.Register;
using ProcessDirective.UserControlInner;

using CommonClassLib;
using CommonClassLib.Types.Db;
using CommonClassLib.Types.Db.Tables;

using CommonProcessLib;
using CommonProcessLib.Process;

using PdfToImage;

using Npgsql;
using CommonProcessLib.DirectDbAccess.process;

namespace ProcessDirective
{
	public partial class RegisterForm : Form
	{
    /// <summary>
    /// Each array has ten slots. Only picButtons and invisiblEntryLabels are filled, by
    /// initImageControl, and btnRegist_Click and clearForm walk all ten of those, so
    /// initImageControl must run before either of them.
    /// </summary>
    private TextBox[] partsTexts = new System.Windows.Forms.TextBox[10];
    private PictureBox[] picBoxs = new System.Windows.Forms.PictureBox[10];

    private Button[] picButtons = new System.Windows.Forms.Button[10];
    private Button[] delButtons = new System.Windows.Forms.Button[10];
    private Label[] invisiblLabels = new System.Windows.Forms.Label[10];
    private Label[] invisiblEntryLabels = new System.Windows.Forms.Label[10];

    //PDF操作用クラスのインスタンス化
    private PDFConvert converter = new PDFConvert();


    //得意先名前に対する登録データ
    private List<業務マスターTableDataSetType> registData = new List<業務マスターTableDataSetType>();

    //担当者ID
    private int chargeId = 1;


    //指示書発行で作製するデータ識別ID
    List<string> NEW_DATA_ID = new List<string>();
    //指示書発行で作製するデータ名称
    List<string> NEW_DATA_NAME = new List<string>();

    //指示書発行で作製するデータ識別ID
    List<string> NEW_WRK_INFO_ID = new List<string>();
    //指示書発行で作製するデータ名称
    List<string> NEW_WRK_INFO_NAME = new List<string>();

    List<Dictionary<string, string>> cloneListMaterial = new List<Dictionary<string, string>>();
    List<Dictionary<string, string>> cloneListColor = new List<Dictionary<string, string>>();
    List<Dictionary<string, string>> cloneListFinishing = new List<Dictionary<string, string>>();
    List<Dictionary<string, string>> cloneListPaint = new List<Dictionary<string, string>>();
    List<Dictionary<string, string>> cloneListDeli = new List<Dictionary<string, string>>();

		private string TargetPath = string.Empty;

		public RegisterForm()
		{
			InitializeComponent();


		}

		/// <summary>
		/// Every setup step shares one try block, so a failing master-data query or a failed
		/// reflection lookup shows the error and closes the form before it can be used.
		/// </summary>
		private void RegisterForm_Load(object sender, EventArgs e)
		{
			try
			{
				//部品表グリッドのダブルバッファを有効にする
				System.Type dgvtype = typeof(DataGridView);
				// DoubleBuffered is a protected property of DataGridView, so it can only be
				// reached by reflection with the NonPublic and Instance flags; if GetProperty
				// found nothing, SetValue would throw and the catch below would close the form.
				PropertyInfo dgvPropertyInfo =
					 dgvtype.GetProperty("DoubleBuffered",
					 BindingFlags.Instance | BindingFlags.NonPublic);
				dgvPropertyInfo.SetValue(this.dgvPartsInfo, true, null);

				//バージョン表示
				this.Text = string.Format(@"{0} [Rev {1}]", this.Text, CommonClassLib.Globals.InitParam.VERSION);

				//入力モードをONに（その上でクリアボタンを押すと探索リストがクリアされる）
				EntryMode.setMode(true);

				//ラベルの初期化
				initImageControl();

				//フォームの自動スクロールを有効にし、位置を調整
				this.AutoScroll = true;
				// The scroll position is reset to the top-left corner after AutoScroll is turned
				// on, so the form opens showing its first fields.
				this.AutoScrollPosition = new Point(0, 0);

				//指示書NO設定
				txtNewDirectiveNo.Text = getNewestDirectionNo();


                //得意先コンボボックス
                cmbClient.Create(CommonProcessLib.Process.Client.GetDatasFor取引有りフリガナ昇順().ToArray(), true);
                // Each master combo is filled with Create and then given ItemSelect(null), the
                // same call clearForm uses to reset every MasterComboBox, so load and clear start
                // from the same state.
                cmbClient.ItemSelect(null);

				//メーカーコンボボックス
                cmbMaker.Create(CommonProcessLib.Process.Manufacturer.GetDatas().ToArray(), true);
				cmbMaker.ItemSelect(null);

				//メーカー部署コンボボックス
                cmbMakerUnit.Create(CommonProcessLib.Process.Manufacturer.GetBushoData().ToArray(), true);
				cmbMakerUnit.ItemSelect(null);

				//納入方法コンボボックス
                cmbHowToDelivery.Create(CommonProcessLib.Process.HowToDelivery.GetDatas().ToArray(), true);
				cmbHowToDelivery.ItemSelect(null);

				//工程概要コンボボックス
                cmbPrcInfo.Create(CommonProcessLib.Process.ProcessOutline.GetDatas().ToArray(), true);
				cmbPrcInfo.ItemSelect(null);
                // Each of the five process combos and each of the four obtained-material combos
                // gets its own GetDatas call and its own array rather than sharing one list.
                cmbPrcInfo2.Create(CommonProcessLib.Process.ProcessOutline.GetDatas().ToArray(), true); 
				cmbPrcInfo2.ItemSelect(null);
                cmbPrcInfo3.Create(CommonProcessLib.Process.ProcessOutline.GetDatas().ToArray(), true); 
				cmbPrcInfo3.ItemSelect(null);
                cmbPrcInfo4.Create(CommonProcessLib.Process.ProcessOutline.GetDatas().ToArray(), true); 
				cmbPrcInfo4.ItemSelect(null);
                cmbPrcInfo5.Create(CommonProcessLib.Process.ProcessOutline.GetDatas().ToArray(), true); 
				cmbPrcInfo5.ItemSelect(null);

				//入手資料コンボボックス
                cmbGotData1.Create(CommonProcessLib.Process.ObtainingMaterial.GetDatas().ToArray(), true); 
				cmbGotData1.ItemSelect(null);
                cmbGotData2.Create(CommonProcessLib.Process.ObtainingMaterial.GetDatas().ToArray(), true); 
				cmbGotData2.ItemSelect(null);
                cmbGotData3.Create(CommonProcessLib.Process.ObtainingMaterial.GetDatas().ToArray(), true); 
				cmbGotData3.ItemSelect(null);
                cmbGotData4.Create(CommonProcessLib.Process.ObtainingMaterial.GetDatas().ToArray(), true); 
				cmbGotData4.ItemSelect(null);

                //社員マスターよりコンボボックスのデータを作成
                List<社員マスターTableDataSetType> lst = new List<社員マスターTableDataSetType> ();
                // The staff returned by GetWithoutGoOffWorkDay are turned into 社員 rows for the
                // sales-person combo; btnRegist_Click rebuilds the same list to check the typed
                // name.
                foreach (CommonProcessLib.Types.StaffData data in CommonProcessLib.Process.StaffInfo.GetWithoutGoOffWorkDay ())
                {
                    lst.Add (data.Get社員());
                }
                //営業担当者コンボボックス
                cmbOperate.Create(lst.ToArray(), true);
				cmbOperate.ItemSelect(null);

                //クライアント側連絡先コンボボックス
                cmbctctPerson.Create(CommonProcessLib.Process.ClientPersonInCharge.GetDatas ().ToArray(), true); 
                cmbctctPerson.ItemSelect (null);

				//日付初期化
				dtpOrderDay.Value = DateTime.Now;
				// Both pickers start at the current time, and the delivery picker is set second,
				// so the order-before-delivery check in btnRegist_Click passes on an untouched
				// form.
				dtpDeliveryDay.Value = DateTime.Now;
				// With zero rows the grid starts empty, but the supplier column still gets its id
				// and name table; initFlag becomes true only when every step above has succeeded.
				setInitGrid(0);
				initFlag = true;
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message, Application.ProductName, MessageBoxButtons.OK, 
					MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
				this.Close();
			}

		}

		//フォームを閉じる時
		private void RegisterForm_FormClosing(object sender, FormClosingEventArgs e)
		{

			try
			{
				// The question is built from the title label, so renaming that label changes the
				// exit prompt.
				string dialogTitle = LblTitle.Text.Trim() + "を終了しますか？";

				DialogResult dr = MessageBox.Show(dialogTitle, Application.ProductName,
					 MessageBoxButtons.YesNo, MessageBoxIcon.Information, MessageBoxDefaultButton.Button2);
				if (dr == DialogResult.No)
				{
					// Cancelling keeps the form open; Button2 (No) is the default, so pressing
					// Enter does not close the form.
					e.Cancel = true;
				}
				else
				{
					e.Cancel = false;

					//写真から作成した作業用フォルダーの削除
					try
					{
						// The Img work folder beside the executable is deleted once the user has
						// chosen to exit. Errors while deleting are ignored so that closing can
						// still go ahead.
						string BaseDir = Application.StartupPath;
						string FolderName = string.Format ("{0}\\{1}", BaseDir, "Img");
						if (Directory.Exists(FolderName))
						{
							Directory.Delete(FolderName, true);
						}
					}
					catch (System.Exception)
					{
					}
				}
				// Settings are saved on every closing attempt, including when the user answered No
				// and the form stays open.
				ProcessDirective.Properties.Settings.Default.Save();
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message, Application.ProductName, MessageBoxButtons.OK, 
							MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
			}
		}

		//登録ボタンを押したとき
		private void btnRegist_Click(object sender, EventArgs e)
		{
			try
			{
				// Both ids are reset before validation; entryAllData resolves them again from the
				// combo boxes just before saving.
				CUST_ID = 0;
				CIP_ID = 0;
				//加工開始時間

				if (mskTxtDelTime.Text != "  :")
				{
					// ValidateText returns null when the masked text cannot be converted to the
					// control's ValidatingType, so a partly typed or invalid time stops
					// registration; the untouched mask "  :" skips this check.
					if (mskTxtDelTime.ValidateText() == null)
					{
						string errMsg = string.Format(@"時間に正常な値を設定してください。");
						MessageBox.Show(errMsg, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
						mskTxtDelTime.Focus();
						return;
					}
				}

				//受注日が納入日を過ぎていないかチェックする
				if (DateTime.Compare(dtpOrderDay.Value.Value, dtpDeliveryDay.Value.Value) > 0)
				{
					// Only a strictly later order date is rejected, so equal values pass; both
					// pickers hold nullable values, so .Value.Value unwraps them and an unset
					// picker would throw into the catch below.
					string errMsg = string.Format(@"受注日が納入日を過ぎています");
					MessageBox.Show(errMsg, Application.ProductName, MessageBoxButtons.OK,
							MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
					return;
				}
				//各テキストボックス指示書NOチェック
				if (txtDrctvNo.Text == "")
				{
					string errMsg = string.Format(@"指示書NOが入力されていません");
					MessageBox.Show(errMsg, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
					return;
				}
				// A length check only, for example "123456" is rejected and "1234567" passes,
				// whatever the characters are.
				if (txtDrctvNo.Text.Length < 7)
				{
					string errMsg = string.Format(@"指示書NOには最低7桁の入力が必要です");
					MessageBox.Show(errMsg, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
					return;
				}
				//( )は、使用不可
				if (txtDrctvNo.Text.IndexOf("(") != -1 || txtDrctvNo.Text.IndexOf(")") != -1)
				{
					// Parentheses are refused in the directive number before the wider
					// forbidden-character check.
					string errMsg = string.Format(@"指示書Noに ( ) は使用できません。");
					MessageBox.Show(errMsg, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
					return;

				}
				//プログラム使用不可禁止文字チェック
				if (IsProgramCheck() == false)
				{
					// IsProgramCheck shows its own message and moves focus, so this only has to
					// stop.
					return;
				}
				//禁止文字が含まれているかチェック
				bool flag = false;
				//JobName
				string Codestr = txtJobName.Text;
				// Each CheckCode call gets the field text and a label for that field; the first
				// field that returns false gets focus with its whole text selected and
				// registration stops, so the user sees one problem at a time in this order.
				flag = CommonProcessLib.CommonConstantClass.CheckCode (Codestr, "JobName");
				if (flag == false)
				{
					txtJobName.Focus();
					txtJobName.Select(0, Codestr.Length);
					return;
				}
				//指示書No
				Codestr = txtDrctvNo.Text;
				flag = CommonProcessLib.CommonConstantClass.CheckCode (Codestr, "指示書No");
				if (flag == false)
				{
					txtDrctvNo.Focus();
					txtDrctvNo.Select(0, Codestr.Length);
					return;
				}
				//見積書No
				Codestr = txtEstimation.Text;
				flag = CommonProcessLib.CommonConstantClass.CheckCode (Codestr, "見積書No");
				if (flag == false)
				{
					txtEstimation.Focus();
					txtEstimation.Select(0, Codestr.Length);
					return;
				}
				//メーカー名
				Codestr = cmbMaker.Text;
				flag = CommonProcessLib.CommonConstantClass.CheckCode (Codestr, "Info-1");
				if (flag == false)
				{
					cmbMaker.Focus();
					cmbMaker.Select(0, Codestr.Length);
					return;
				}
				//事業部名
				Codestr = cmbMakerUnit.Text;
				flag = CommonProcessLib.CommonConstantClass.CheckCode (Codestr, "Info-2");
				if (flag == false)
				{
					cmbMakerUnit.Focus();
					cmbMakerUnit.Select(0, Codestr.Length);
					return;
				}
				//担当者
				Codestr = cmbctctPerson.Text;
				flag = CommonProcessLib.CommonConstantClass.CheckCode (Codestr, "担当者");
				if (flag == false)
				{
					cmbctctPerson.Focus();
					cmbctctPerson.Select(0, Codestr.Length);
					return;
				}
				//連絡先
				Codestr = txtTelNo.Text;
				flag = CommonProcessLib.CommonConstantClass.CheckCode (Codestr, "連絡先");
				if (flag == false)
				{
					txtTelNo.Focus();
					txtTelNo.Select(0, Codestr.Length);
					return;
				}
				//E-mail
				Codestr = txtEmail.Text;
				flag = CommonProcessLib.CommonConstantClass.CheckCode (Codestr, "E-mail");
				if (flag == false)
				{
					txtEmail.Focus();
					txtEmail.Select(0, Codestr.Length);
					return;
				}
				//工程概要
				Codestr = cmbPrcInfo.Text;
				flag = CommonProcessLib.CommonConstantClass.CheckCode (Codestr, "工程概要");
				if (flag == false)
				{
					cmbPrcInfo.Focus();
					cmbPrcInfo.Select(0, Codestr.Length);
					return;
				}
				// All five process combos are checked under the same label, so a failure is told
				// apart only by which combo receives focus.
				Codestr = cmbPrcInfo2.Text;
				flag = CommonProcessLib.CommonConstantClass.CheckCode (Codestr, "工程概要");
				if (flag == false)
				{
					cmbPrcInfo2.Focus();
					cmbPrcInfo2.Select(0, Codestr.Length);
					return;
				}
				Codestr = cmbPrcInfo3.Text;
				flag = CommonProcessLib.CommonConstantClass.CheckCode (Codestr, "工程概要");
				if (flag == false)
				{
					cmbPrcInfo3.Focus();
					cmbPrcInfo3.Select(0, Codestr.Length);
					return;
				}
				Codestr = cmbPrcInfo4.Text;
				flag = CommonProcessLib.CommonConstantClass.CheckCode (Codestr, "工程概要");
				if (flag == false)
				{
					cmbPrcInfo4.Focus();
					cmbPrcInfo4.Select(0, Codestr.Length);
					return;
				}
				Codestr = cmbPrcInfo5.Text;
				flag = CommonProcessLib.CommonConstantClass.CheckCode (Codestr, "工程概要");
				if (flag == false)
				{
					cmbPrcInfo5.Focus();
					cmbPrcInfo5.Select(0, Codestr.Length);
					return;
				}
				//入手資料
				Codestr = cmbGotData1.Text;
				flag = CommonProcessLib.CommonConstantClass.CheckCode(Codestr, "入手資料");
				if (flag == false)
				{
					cmbGotData1.Focus();
					cmbGotData1.Select(0, Codestr.Length);
					return;
				}
				Codestr = cmbGotData2.Text;
				flag = CommonProcessLib.CommonConstantClass.CheckCode (Codestr, "入手資料");
				if (flag == false)
				{
					cmbGotData2.Focus();
					cmbGotData2.Select(0, Codestr.Length);
					return;
				}
				Codestr = cmbGotData3.Text;
				flag = CommonProcessLib.CommonConstantClass.CheckCode (Codestr, "入手資料");
				if (flag == false)
				{
					cmbGotData3.Focus();
					cmbGotData3.Select(0, Codestr.Length);
					return;
				}
				Codestr = cmbGotData4.Text;
				flag = CommonProcessLib.CommonConstantClass.CheckCode (Codestr, "入手資料");
				if (flag == false)
				{
					cmbGotData4.Focus();
					cmbGotData4.Select(0, Codestr.Length);
					return;
				}
				//備考
				Codestr = txtOtherInfo.Text;
				flag = CommonProcessLib.CommonConstantClass.CheckCode (Codestr, "備考");
				if (flag == false)
				{
					txtOtherInfo.Focus();
					txtOtherInfo.Select(0, Codestr.Length);
					return;
				}
				//データフォルダ
				Codestr = txtDataFolder.Text;
				flag = CommonProcessLib.CommonConstantClass.CheckCode (Codestr, "データフォルダ");
				if (flag == false)
				{
					// The data folder has no text box to focus, so the button next to it is
					// focused and turned red; it goes back to black once the check passes.
					btnGetDataName.Focus();
					btnGetDataName.ForeColor = Color.Red;
					return;
				}
				btnGetDataName.ForeColor = Color.Black;
				//部品画像表示部
				int j;
				// All ten hidden labels are checked under 部品画像, and the image button with the same
				// index is focused and turned red on failure, then reset to black when it passes.
				for (j = 0; j < invisiblEntryLabels.Length; j++)
				{
					Codestr = invisiblEntryLabels[j].Text;
					Button img_change_btn = picButtons[j];
					flag = CommonProcessLib.CommonConstantClass.CheckCode (Codestr, "部品画像");
					if (flag == false)
					{
						img_change_btn.Focus();
						img_change_btn.ForeColor = Color.Red;
						return;
					}
					img_change_btn.ForeColor = Color.Black;
				}
				//部品表情報
				int rowCount = dgvPartsInfo.RowCount;
				// Cells with a null value are skipped, so empty rows and empty cells pass these
				// checks.
				for (int idx = 0; idx < rowCount; idx++)
				{
					DataGridViewRow Row = dgvPartsInfo.Rows[idx];
					//部品名称
					if (Row.Cells[this.dataGridPartsName.Name].Value != null)
					{
						Codestr = Row.Cells[this.dataGridPartsName.Name].Value.ToString();
						flag = CommonProcessLib.CommonConstantClass.CheckCode (Codestr, "部品名称");
						if (flag == false)
						{
							dgvPartsInfo.Focus();

							Row.Cells[this.dataGridPartsName.Name].Selected = true;

							return;
						}
					}
					//データ名
					if (Row.Cells[this.dataGridDataName.Name].Value != null)
					{
						Codestr = Row.Cells[this.dataGridDataName.Name].Value.ToString();
						flag = CommonProcessLib.CommonConstantClass.CheckCode (Codestr, "データ名");
						if (flag == false)
						{
							dgvPartsInfo.Focus();

							Row.Cells[this.dataGridDataName.Name].Selected = true;

							return;
						}
					}
					//手配先
					if (Row.Cells[this.dataGridLogistics.Name].Value != null)
					{
						Codestr = Row.Cells[this.dataGridLogistics.Name].Value.ToString();
						// The supplier cell holds an id, so the id is mapped to its display name
						// by matching column 0 of each item and taking column 1, the same id and
						// 名称 layout setInitGrid builds; with no match, the raw id text is what
						// gets checked.
						DataGridViewComboBoxCell cmb = (DataGridViewComboBoxCell)Row.Cells[this.dataGridLogistics.Name];
						string selectedVal = String.Empty;
						foreach (DataRowView item in cmb.Items)
						{
							selectedVal = item.Row.ItemArray[0].ToString();
							if (selectedVal.Equals(Codestr) == true)
							{
								Codestr = item.Row.ItemArray[1].ToString();
								break;
							}
						}
						flag = CommonProcessLib.CommonConstantClass.CheckCode (Codestr, "手配先");
						if (flag == false)
						{
							dgvPartsInfo.Focus();

							Row.Cells[this.dataGridLogistics.Name].Selected = true;

							return;
						}
					}
					//備考
					if (Row.Cells[this.dataGridRemarks.Name].Value != null)
					{
						Codestr = Row.Cells[this.dataGridRemarks.Name].Value.ToString();
						flag = CommonProcessLib.CommonConstantClass.CheckCode (Codestr, "備考");
						if (flag == false)
						{
							dgvPartsInfo.Focus();

							Row.Cells[this.dataGridRemarks.Name].Selected = true;

							return;
						}
					}
				}

				//得意先チェック
				if (cmbClient.Text == "")
				{
					string errMsg = string.Format(@"得意先が入力されていません");
					MessageBox.Show(errMsg, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
					return;
				}

                // The staff list is read again at click time, so the name is checked against
                // current data rather than the list loaded with the form.
                List<社員マスターTableDataSetType> lst = new List<社員マスターTableDataSetType> ();
                foreach (CommonProcessLib.Types.StaffData data in CommonProcessLib.Process.StaffInfo.GetWithoutGoOffWorkDay ())
                {
                    lst.Add (data.Get社員());
                }
				
                bool bFlag = false;
				//営業担当者
				for (int i = 0; i < lst.Count; i++)
                    if (cmbOperate.Text == lst[i].氏名)
					{
						// The match is an exact, case-sensitive string comparison with 氏名, so text
						// that differs in spacing or case is rejected.
						bFlag = true;
						break;
					}
                if (bFlag == false)
				{
					string msg = "入力された営業担当者は存在しません。";
					MessageBox.Show(msg, Application.ProductName, MessageBoxButtons.OK, 
						MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);

					// The rejected name is cleared and focus returns to the combo so it can be
					// entered again.
					cmbOperate.Text = string.Empty;
					cmbOperate.Focus();
					return;
				}

				CommonProcessLib.DirectDbAccess.process.DbAccesser dba = new CommonProcessLib.DirectDbAccess.process.DbAccesser();
				// Single quotes in the number are doubled inside the literal, for example AB'1
				// becomes 'AB''1'; any row returned means the number is already in use.
				String sql = "SELECT 業務id FROM 業務マスター WHERE 指示書no = '" + txtDrctvNo.Text.Replace("'", "''") + "'";
				List<List<Object>> result = dba.SelectData(sql);

				// An existing number needs two confirmations, each defaulting to No, before the
				// upsert in entryAllData overwrites that row.
				if (result.Count != 0)
				{
					string dialogTitle = @"保守アプリケーション";
					DialogResult dr = MessageBox.Show(@"その指示書番号は既に使用されていますが、"
																		+ "上書きして更新してもよろしいですか？",
							dialogTitle, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Warning,
							MessageBoxDefaultButton.Button2);
					if (dr == DialogResult.Yes)
					{

						DialogResult dr2 = MessageBox.Show(@"本当に上書きを行ってもよろしいですか？",
								dialogTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Warning,
								MessageBoxDefaultButton.Button2);

						switch (dr2)
						{
							case DialogResult.Yes:
								// Entry mode is turned off on a confirmed overwrite, before the
								// data is saved.
								EntryMode.setMode(false);
								break;

							case DialogResult.No:
								return;

							default:
								// A YesNo box returns only Yes or No; any other result is thrown
								// and ends up as an error message in the catch below.
								throw new Exception("再確認 Dialog にて意図しないメッセージを処理しました");
						}
					}
					else if (dr == DialogResult.No)
					{
						// Both No and Cancel leave without saving.
						return;
					}
					else if (dr == DialogResult.Cancel)
					{
						return;
					}
				}

				// If entryAllData throws, the success message is skipped and only the error is
				// shown.
				entryAllData();

				// entryAllData stores an empty time as DEFAULT_Time, so afterwards the field is
				// shown empty again; a time the user typed as 00:00 is cleared in the same way.
				if (mskTxtDelTime.Text.Equals (DEFAULT_Time)) mskTxtDelTime.Text = string.Empty;

				string errMsge = string.Format(@"データ登録が完了しました");
				MessageBox.Show(errMsge, Application.ProductName, MessageBoxButtons.OK,
						MessageBoxIcon.Information, MessageBoxDefaultButton.Button1);

				//入力可モードを解除
				EntryMode.setMode(false);
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message, Application.ProductName, MessageBoxButtons.OK, 
					MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
			}
		}
		//プログラム使用不可文字チェック
		private bool IsProgramCheck()
		{
			bool result;
			// A true result from DataCheck.IsProgramCheck means a forbidden character was found;
			// the directive number is checked before JobName and the first hit returns false.
			result = DataCheck.IsProgramCheck(txtDrctvNo.Text);
			if (result == true)
			{
				// The message lists the refused characters one per line.
				string errMsg = string.Format(@"指示書Noに以下の文字は使用できません。"
					+ Environment.NewLine
					+ "・ &" + Environment.NewLine + "・ ~" + Environment.NewLine + "・ \""
					+ Environment.NewLine + "・ '" + Environment.NewLine + "・ >" + Environment.NewLine
					+ "・ <" + Environment.NewLine + "・ /" + Environment.NewLine + "・ :"
					+ Environment.NewLine + "・ *" + Environment.NewLine + "・ ?" + Environment.NewLine
					+ "・ \\" + Environment.NewLine + "・ |" + Environment.NewLine);
				MessageBox.Show(errMsg, Application.ProductName, MessageBoxButtons.OK,
										MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
				txtDrctvNo.Focus();
				return false;
			}
			result = DataCheck.IsProgramCheck(txtJobName.Text);
			if (result == true)
			{
				string errMsg = string.Format(@"JobName に以下の文字は使用できません。"
					+ Environment.NewLine
					+ "・ &" + Environment.NewLine + "・ ~" + Environment.NewLine + "・ \""
					+ Environment.NewLine + "・ '" + Environment.NewLine + "・ >" + Environment.NewLine
					+ "・ <" + Environment.NewLine + "・ /" + Environment.NewLine + "・ :"
					+ Environment.NewLine + "・ *" + Environment.NewLine + "・ ?" + Environment.NewLine
					+ "・ \\" + Environment.NewLine + "・ |" + Environment.NewLine);
				MessageBox.Show(errMsg, Application.ProductName, MessageBoxButtons.OK,
										MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
				txtJobName.Focus();
				return false;
			}
			return true;
		}

		//クリアボタンを押したとき
		private void btnClear_Click(object sender, EventArgs e)
		{
			try
			{

				//フォームクリア
                clearForm(ClearMode.ClearButton);

				//入力モードを継続（その上でクリアボタンを押すと、探索リストがクリアされる）
				EntryMode.setMode(true);
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message, Application.ProductName, MessageBoxButtons.OK,
					MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
			}
		}

		//得意先コンボボックス
		private void cmbClient_SelectedIndexChanged(object sender, EventArgs e)
		{
			try
			{
				// The result is not used here; rejecting an unknown name is left to
				// cmbClient_Validating.
				CheckDataForcmbClient();
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message, Application.ProductName, MessageBoxButtons.OK,
					MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
			}
		}

		private void cmbClient_Validated(object sender, EventArgs e)
		{
		}


		//コンボボックス入力チェック
		private void cmbClient_Validating(object sender, CancelEventArgs e)
		{
			try
			{
				// Cancelling the Validating event keeps focus in the combo until its text is empty
				// or matches an item.
				bool flag = CheckDataForcmbClient();

				if (!flag)
				{
					e.Cancel = true;
					string CmboxErrorMsg = "選択された得意先名は存在しません";
					MessageBox.Show(CmboxErrorMsg, Application.ProductName, MessageBoxButtons.OK, 
						MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message, Application.ProductName, MessageBoxButtons.OK, 
					MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
			}
		}

		private bool initFlag;
		/// <summary>
		/// Database ids resolved from the client and contact-person combos; they are 0 when no
		/// item's 名称 matches the text.
		/// </summary>
		private int CUST_ID, CIP_ID;
		/// <summary>
		/// Time stored when the delivery-time mask is left empty.
		/// </summary>
		private const string DEFAULT_Time = "00:00";

		/// <summary>
		/// There is only one mode, and clearForm does not branch on it.
		/// </summary>
		private enum ClearMode { ClearButton }

		//部品画像の選択ボタンと、登録する画像名を保持する非表示ラベルを作成
		private void initImageControl()
		{
			for (int i = 0; i < picButtons.Length; i++)
			{
				// Buttons sit in one row at y 490 with x = 20 + i * 86 and a width of 80, leaving
				// 6 pixels between them; the tenth (i = 9) starts at 794 and ends at 874. Each
				// hidden label holds the text that registration checks under 部品画像.
				picButtons[i] = new Button { Text = "画像" + (i + 1), Location = new Point(20 + i * 86, 490), Width = 80 };
				invisiblEntryLabels[i] = new Label { Visible = false };
				this.Controls.Add(picButtons[i]);
				this.Controls.Add(invisiblEntryLabels[i]);
			}
		}

		//最新の指示書NO（未登録なら空）
		private string getNewestDirectionNo()
		{
			// The newest number is the one on the row with the highest 業務id; an empty table gives
			// an empty string.
			List<List<Object>> result = new DbAccesser().SelectData("SELECT 指示書no FROM 業務マスター ORDER BY 業務id DESC LIMIT 1");
			return result.Count == 0 ? string.Empty : result[0][0].ToString();
		}

		//部品表グリッドを手配先マスターで初期化し、空行を rowCount 行追加
		private void setInitGrid(int rowCount)
		{
			// Columns are added in the same order as the SELECT, because row.ToArray() fills them
			// by position, so id must convert to int.
			DataTable table = new DataTable();
			table.Columns.Add("id", typeof(int));
			table.Columns.Add("名称", typeof(string));
			foreach (List<Object> row in new DbAccesser().SelectData("SELECT id, 名称 FROM 手配先マスター ORDER BY id"))
			{
				table.Rows.Add(row.ToArray());
			}
			// The table is bound to the supplier column, so supplier cells store an id and display
			// its 名称; existing rows are then removed and rowCount blank rows are added, none when
			// it is 0.
			dataGridLogistics.DataSource = table;
			dgvPartsInfo.Rows.Clear();
			if (rowCount > 0)
			{
				dgvPartsInfo.Rows.Add(rowCount);
			}
		}

		//得意先が空か一覧にある名前なら true
		private bool CheckDataForcmbClient()
		{
			// Empty text counts as valid; otherwise the text must equal some item's ToString()
			// exactly.
			return cmbClient.Text == "" || cmbClient.Items.Cast<object>().Any(item => item.ToString() == cmbClient.Text);
		}

		private void clearForm(ClearMode mode)
		{
			// OfType on this.Controls enumerates only the form's direct children, so text boxes
			// and combos inside panels or group boxes are not reset by these loops.
			foreach (TextBox txt in this.Controls.OfType<TextBox>())
			{
				txt.Text = string.Empty;
			}
			mskTxtDelTime.Text = string.Empty;
			foreach (Label lbl in invisiblEntryLabels)
			{
				lbl.Text = string.Empty;
			}
			foreach (MasterComboBox cmb in this.Controls.OfType<MasterComboBox>())
			{
				cmb.ItemSelect(null);
			}
			dtpOrderDay.Value = DateTime.Now;
			dtpDeliveryDay.Value = DateTime.Now;
			setInitGrid(0);
			btnGetDataName.ForeColor = Color.Black;
			foreach (Button btn in picButtons)
			{
				btn.ForeColor = Color.Black;
			}
			// The newest number is read again, so it includes rows saved since the form opened.
			txtNewDirectiveNo.Text = getNewestDirectionNo();
		}

		//業務マスター（同じ指示書NOがあれば上書き）と部品表を登録
		private void entryAllData()
		{
			// The empty mask "  :" is stored as "00:00" and btnRegist_Click blanks it again
			// afterwards.
			if (mskTxtDelTime.Text == "  :")
			{
				mskTxtDelTime.Text = DEFAULT_Time;
			}
			// Items that are not マスターTableDataSetType are ignored, and when no 名称 matches,
			// FirstOrDefault leaves the id at 0.
			CUST_ID = cmbClient.Items.OfType<マスターTableDataSetType>().Where(item => item.名称 == cmbClient.Text).Select(item => item.id).FirstOrDefault();
			CIP_ID = cmbctctPerson.Items.OfType<マスターTableDataSetType>().Where(item => item.名称 == cmbctctPerson.Text).Select(item => item.id).FirstOrDefault();

			// Columns and values are paired by position: entry i of each array becomes parameter
			// @p i, so a new field must be added at the same index in both; each array now has 27
			// entries.
			string[] columns = { "指示書no", "jobname", "見積書no", "得意先id", "メーカー", "事業部", "担当者id", "担当者", "連絡先", "email",
				"工程概要1", "工程概要2", "工程概要3", "工程概要4", "工程概要5", "入手資料1", "入手資料2", "入手資料3", "入手資料4",
				"備考", "データフォルダ", "受注日", "納入日", "納入時間", "納入方法", "営業担当者", "登録者id" };
			// Dates are stored with .Date, which drops the time of day. chargeId keeps its initial
			// value 1, because nothing in this form changes it.
			object[] values = { txtDrctvNo.Text, txtJobName.Text, txtEstimation.Text, CUST_ID, cmbMaker.Text, cmbMakerUnit.Text, CIP_ID, cmbctctPerson.Text, txtTelNo.Text, txtEmail.Text,
				cmbPrcInfo.Text, cmbPrcInfo2.Text, cmbPrcInfo3.Text, cmbPrcInfo4.Text, cmbPrcInfo5.Text, cmbGotData1.Text, cmbGotData2.Text, cmbGotData3.Text, cmbGotData4.Text,
				txtOtherInfo.Text, txtDataFolder.Text, dtpOrderDay.Value.Value.Date, dtpDeliveryDay.Value.Value.Date, mskTxtDelTime.Text, cmbHowToDelivery.Text, cmbOperate.Text, chargeId };
			string names = string.Join(", ", columns);
			// This builds a PostgreSQL upsert. For example, column index 2 gives the parameter @p2
			// and the update value EXCLUDED.見積書no. A clash on 指示書no updates the existing row in
			// place and keeps its 業務id. RETURNING hands that id back.
			string sql = "INSERT INTO 業務マスター (" + names + ") VALUES (" + string.Join(", ", columns.Select((c, i) => "@p" + i))
				+ ") ON CONFLICT (指示書no) DO UPDATE SET (" + names + ") = (" + string.Join(", ", columns.Select(c => "EXCLUDED." + c)) + ") RETURNING 業務id";
			DbAccesser dba = new DbAccesser();
			// Parameter names p0 to p26 match the @p placeholders, and the value ExecuteData
			// returns is used as the 業務id for the parts rows.
			object id = dba.ExecuteData(sql, values.Select((v, i) => new NpgsqlParameter("p" + i, v)).ToArray());

			// Every stored parts row for this id is deleted first, so an overwrite replaces the
			// whole parts list instead of merging with it.
			dba.ExecuteData("DELETE FROM 部品表 WHERE 業務id = @id", new NpgsqlParameter("id", id));
			// Line numbers count only rows actually inserted and start at 1, for example rows A,
			// blank, B are stored as 1 and 2.
			int lineNo = 0;
			foreach (DataGridViewRow row in dgvPartsInfo.Rows)
			{
				object[] cells = { row.Cells[dataGridPartsName.Name].Value, row.Cells[dataGridDataName.Name].Value,
					row.Cells[dataGridLogistics.Name].Value, row.Cells[dataGridRemarks.Name].Value };
				// The grid's new-row placeholder and rows whose four cells are all null or empty
				// text are skipped.
				if (row.IsNewRow || cells.All(v => v == null || v.ToString() == ""))
				{
					continue;
				}
				// Null cells are sent as DBNull, and the supplier cell's id value goes into 手配先id;
				// p0 to p3 follow the order of the cells array.
				dba.ExecuteData("INSERT INTO 部品表 (業務id, 行no, 部品名称, データ名, 手配先id, 備考) VALUES (@id, @no, @p0, @p1, @p2, @p3)",
					cells.Select((v, i) => new NpgsqlParameter("p" + i, v ?? DBNull.Value))
						.Concat(new[] { new NpgsqlParameter("id", id), new NpgsqlParameter("no", ++lineNo) }).ToArray());
			}
		}
	}
}
