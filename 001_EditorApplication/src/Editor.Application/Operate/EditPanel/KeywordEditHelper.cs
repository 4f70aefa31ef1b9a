/*
 * Binds a keyword edit panel to one or more selected keyword records and turns user edits into
 * EditCommand.Keyword_Edit calls keyed by field name. ToLoadData queues a task on an
 * LIFOTaskTimer, and DoLoadTask then either clears and disables the panel or runs LoadData.
 * LoadData reads the selected ids through GetSelectedUuid and either fills the controls from one
 * record or blanks them for a multi-selection. The edit handlers pass EditCheck first, then
 * compare the new value with the loaded record, or for multi-selection text fields with the
 * scratch record _data, so unchanged values send nothing. Enter, and clicks on the panel
 * background, move focus away so text boxes commit through their LostFocus handlers.
 */
using Editor.Application.Command;
using Editor.Application.Selector;
using Editor.BLL.EditorDB;
using Editor.Domain.CommEnum;
using Editor.Domain.Common;
using Editor.Domain.EditorDB;
using Editor.Domain.SQL.Model;
using Editor.Domain.Common.TaskQueue;
using Pro.Common;
using Pro.GardeLio;
using System;
using System.Linq;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;

namespace Editor.Application.Operate.EditPanel
{
	public class KeywordEditHelper
	{
		/// <summary>
		/// The panel whose controls this helper wires up and writes to; every UI change goes
		/// through it.
		/// </summary>
		private KeywordEdit _control;

		/// <summary>
		/// Record loaded for a single selection; it stays null for a multi-selection, and the
		/// handlers use that null to tell the two modes apart.
		/// </summary>
		private MKeyword _model;

		/// <summary>
		/// Signature of the current multi-selection as built by GetSelectionSignature; empty when
		/// nothing or a single row is selected.
		/// </summary>
		private string _dataIntValid = "";

		/// <summary>
		/// Blank scratch record for a multi-selection that remembers the text values already sent,
		/// so losing focus again with the same text does not resend the edit.
		/// </summary>
		private MKeyword _data;

		/// <summary>
		/// Set only after InitControl wires every handler; if wiring throws partway, it stays false
		/// and EditCheck blocks all edits.
		/// </summary>
		private bool _isValidOperate = false;

		/// <summary>
		/// True once a load has finished for the current key; ToLoadData resets it so edits are
		/// refused while a new load is pending.
		/// </summary>
		private bool _isVaild = false;

		private DBKey _dbKey;

		/// <summary>
		/// Supplies the ids of the selected keyword rows; when it is unset, LoadData sees an empty
		/// selection and clears the panel.
		/// </summary>
		public Func<List<long>> GetSelectedUuid;

		private LIFOTaskTimer _taskTimer;

		private List<long> _selectedUuid = new List<long>();

		/// <summary>
		/// Guards LoadData and ToClear in DoLoadTask so two load tasks cannot fill the panel state
		/// at once.
		/// </summary>
		private readonly object _locker;

		public KeywordEditHelper(KeywordEdit aControl)
		{
			this._locker = MyTools.NewGuid();
			this._control = aControl;
			this.InitControl();
		}

		private void InitControl()
		{
			try
			{
				// Every load request goes through this timer, which calls DoLoadTask with the
				// queued state.
				this._taskTimer = new LIFOTaskTimer(new Action<LIFOTaskState>(this.DoLoadTask));
				this._control.MouseLeftButtonDown += new MouseButtonEventHandler(this.Control_MouseLeftButtonDown);
				// Initial values are set before each handler is attached, so this setup does not
				// fire the edit handlers.
				this._control.TextBox_Word.Text = "";
				this._control.TextBox_Word.LostFocus += new System.Windows.RoutedEventHandler(this.TextBox_Word_LostFocus);
				this._control.TextBox_Word.KeyDown += new KeyEventHandler(this.TextBox_Word_KeyDown);
				this._control.TextBox_VisitUrl.Text = "";
				this._control.TextBox_VisitUrl.LostFocus += new System.Windows.RoutedEventHandler(this.TextBox_VisitUrl_LostFocus);
				this._control.TextBox_VisitUrl.KeyDown += new KeyEventHandler(this.TextBox_VisitUrl_KeyDown);
				this._control.TextBox_MobileVisitUrl.Text = "";
				this._control.TextBox_MobileVisitUrl.LostFocus += new System.Windows.RoutedEventHandler(this.TextBox_MobileVisitUrl_LostFocus);
				this._control.TextBox_MobileVisitUrl.KeyDown += new KeyEventHandler(this.TextBox_MobileVisitUrl_KeyDown);
				this._control.TextBox_Price.Text = "";
				this._control.TextBox_Price.LostFocus += new System.Windows.RoutedEventHandler(this.TextBox_Price_LostFocus);
				this._control.TextBox_Price.KeyDown += new KeyEventHandler(this.TextBox_Price_KeyDown);
				this._control.CheckBox_IsGroupPrice.IsChecked = new bool?(false);
				this._control.CheckBox_IsGroupPrice.Checked += new System.Windows.RoutedEventHandler(this.CheckBox_IsGroupPrice_Checked);
				this._control.CheckBox_IsGroupPrice.Unchecked += new System.Windows.RoutedEventHandler(this.CheckBox_IsGroupPrice_Unchecked);
				this._control.Label_PCLowestPrice.Content = "";
				this._control.Label_MobileLowestPrice.Content = "";
				// Both combo boxes select on CommonControlItem.Value and show Text; ShowModel
				// matches items by casting Value to int.
				this._control.ComboBox_MatchType.SelectedValuePath = "Value";
				this._control.ComboBox_MatchType.DisplayMemberPath = "Text";
				this._control.ComboBox_MatchType.ItemsSource = Editor.Domain.Common.CommonDataSource.MatchTypeSource;
				this._control.ComboBox_MatchType.SelectedItem = null;
				this._control.ComboBox_MatchType.SelectionChanged += new SelectionChangedEventHandler(this.ComboBox_MatchType_SelectionChanged);
				this._control.ComboBox_Pause.SelectedValuePath = "Value";
				this._control.ComboBox_Pause.DisplayMemberPath = "Text";
				this._control.ComboBox_Pause.ItemsSource = Editor.Domain.Common.CommonDataSource.PauseSource;
				this._control.ComboBox_Pause.SelectedItem = null;
				this._control.ComboBox_Pause.SelectionChanged += new SelectionChangedEventHandler(this.ComboBox_Pause_SelectionChanged);
				this._control.Button_VisitUrl_Selector.Click += new System.Windows.RoutedEventHandler(this.Button_VisitUrl_Selector_Click);
				this._control.Button_MobileVisitUrl_Selector.Click += new System.Windows.RoutedEventHandler(this.Button_MobileVisitUrl_Selector_Click);
				this._control.Button_VisitUrl_Open.Click += new System.Windows.RoutedEventHandler(this.Button_VisitUrl_Open_Click);
				this._control.Button_MobileVisitUrl_Open.Click += new System.Windows.RoutedEventHandler(this.Button_MobileVisitUrl_Open_Click);
				this._control.Label_Status.Content = "";
				this._control.Label_MobileStatus.Content = "";
				// Reached only when every step above succeeded.
				this._isValidOperate = true;
			}
			catch (Exception ex)
			{
				AppLogger.GetInstance().Print.Error(ex);
			}
		}

		/// <summary>
		/// Opens the mobile URL text as typed, only trimmed and without the http prefix that
		/// HttpCheck would add.
		/// </summary>
		private void Button_MobileVisitUrl_Open_Click(object sender, RoutedEventArgs e)
		{
			try
			{
				ProcessHelper.ProcessExplorer(this._control.TextBox_MobileVisitUrl.Text.Trim());
			}
			catch (Exception ex)
			{
				AppLogger.GetInstance().Print.Error(ex);
			}
		}

		private void Button_VisitUrl_Open_Click(object sender, RoutedEventArgs e)
		{
			try
			{
				ProcessHelper.ProcessExplorer(this._control.TextBox_VisitUrl.Text.Trim());
			}
			catch (Exception ex)
			{
				AppLogger.GetInstance().Print.Error(ex);
			}
		}

		/// <summary>
		/// Lets the user pick a domain for the mobile URL. Setting Text in code does not raise
		/// LostFocus, so the handler is called directly to commit the edit.
		/// </summary>
		private void Button_MobileVisitUrl_Selector_Click(object sender, RoutedEventArgs e)
		{
			try
			{
				PCDomainSelector pCDomainSelector = new PCDomainSelector(this._dbKey, null);
				pCDomainSelector.ShowDialog();
				if (pCDomainSelector.ReturnResult)
				{
					string text = pCDomainSelector.ReturnData;
					this.HttpCheck(ref text);
					this._control.TextBox_MobileVisitUrl.Text = text;
					this.TextBox_MobileVisitUrl_LostFocus(sender, e);
				}
			}
			catch (Exception ex)
			{
				AppLogger.GetInstance().Print.Error(ex);
			}
		}

		/// <summary>
		/// Same flow as the mobile selector, but for the PC visit URL box.
		/// </summary>
		private void Button_VisitUrl_Selector_Click(object sender, RoutedEventArgs e)
		{
			try
			{
				PCDomainSelector pCDomainSelector = new PCDomainSelector(this._dbKey, null);
				pCDomainSelector.ShowDialog();
				if (pCDomainSelector.ReturnResult)
				{
					string text = pCDomainSelector.ReturnData;
					this.HttpCheck(ref text);
					this._control.TextBox_VisitUrl.Text = text;
					this.TextBox_VisitUrl_LostFocus(sender, e);
				}
			}
			catch (Exception ex)
			{
				AppLogger.GetInstance().Print.Error(ex);
			}
		}

		/// <summary>
		/// A click on the panel background moves focus off any text box, so a pending text edit
		/// commits through that box's LostFocus.
		/// </summary>
		private void Control_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			try
			{
				this.MoveFocusToParent(this._control);
			}
			catch (Exception ex)
			{
				AppLogger.GetInstance().Print.Error(ex);
			}
		}

		/// <summary>
		/// Sends a Pause edit for the chosen item. For a single record it is skipped when the value
		/// matches, which also keeps ShowModel's own selection from producing an edit. For a
		/// multi-selection it is always sent.
		/// </summary>
		private void ComboBox_Pause_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			try
			{
				if (!this.EditCheck())
				{
					return;
				}
				// A null selection, as set by the clear and multi reset paths, sends nothing.
				bool flag = this._control.ComboBox_Pause.SelectedItem != null;
				if (flag)
				{
					EPause value = (EPause)((CommonControlItem)this._control.ComboBox_Pause.SelectedItem).Value;
					bool flag2 = this._model != null;
					if (flag2)
					{
						bool flag3 = this._model.Pause != value;
						if (flag3)
						{
							EditCommand.Keyword_Edit(this._dbKey, this._selectedUuid, "Pause", value);
						}
					}
					else
					{
						EditCommand.Keyword_Edit(this._dbKey, this._selectedUuid, "Pause", value);
					}
				}
			}
			catch (Exception ex)
			{
				AppLogger.GetInstance().Print.Error(ex);
			}
		}

		/// <summary>
		/// Same pattern as the Pause combo, applied to MatchType.
		/// </summary>
		private void ComboBox_MatchType_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			try
			{
				if (!this.EditCheck())
				{
					return;
				}
				bool flag = this._control.ComboBox_MatchType.SelectedItem != null;
				if (flag)
				{
					EMatchType value = (EMatchType)((CommonControlItem)this._control.ComboBox_MatchType.SelectedItem).Value;
					bool flag2 = this._model != null;
					if (flag2)
					{
						bool flag3 = this._model.MatchType != value;
						if (flag3)
						{
							EditCommand.Keyword_Edit(this._dbKey, this._selectedUuid, "MatchType", value);
						}
					}
					else
					{
						EditCommand.Keyword_Edit(this._dbKey, this._selectedUuid, "MatchType", value);
					}
				}
			}
			catch (Exception ex)
			{
				AppLogger.GetInstance().Print.Error(ex);
			}
		}

		/// <summary>
		/// Unticking only re-enables and clears the price box and focuses it; no edit is sent here,
		/// because the new price is committed later by TextBox_Price_LostFocus.
		/// </summary>
		private void CheckBox_IsGroupPrice_Unchecked(object sender, RoutedEventArgs e)
		{
			try
			{
				bool flag = !this.EditCheck();
				if (!flag)
				{
					this._control.TextBox_Price.IsEnabled = true;
					this._control.TextBox_Price.Text = "";
					this._control.TextBox_Price.Focus();
				}
			}
			catch (Exception ex)
			{
				AppLogger.GetInstance().Print.Error(ex);
			}
		}

		/// <summary>
		/// Ticking stores a price of 0, which ShowModel and TextBox_Price_LostFocus treat as the
		/// group price. The edit is skipped when the single record already has price 0.
		/// </summary>
		private void CheckBox_IsGroupPrice_Checked(object sender, RoutedEventArgs e)
		{
			try
			{
				bool flag = !this.EditCheck();
				if (!flag)
				{
					this._control.TextBox_Price.IsEnabled = false;
					this._control.TextBox_Price.Text = "";
					double num = 0.0;
					bool flag2 = this._model != null;
					if (flag2)
					{
						bool flag3 = this._model.Price != num;
						if (flag3)
						{
							EditCommand.Keyword_Edit(this._dbKey, this._selectedUuid, "Price", num);
						}
					}
					else
					{
						EditCommand.Keyword_Edit(this._dbKey, this._selectedUuid, "Price", num);
					}
				}
			}
			catch (Exception ex)
			{
				AppLogger.GetInstance().Print.Error(ex);
			}
		}

		/// <summary>
		/// Keyboard.IsKeyDown reads the live key state rather than e.Key. Moving focus to a parent
		/// makes the box lose focus and commit.
		/// </summary>
		private void TextBox_Price_KeyDown(object sender, KeyEventArgs e)
		{
			try
			{
				bool flag = !this.EditCheck();
				if (!flag)
				{
					bool flag2 = Keyboard.IsKeyDown(Key.Return);
					if (flag2)
					{
						this.MoveFocusToParent(this._control.TextBox_Price);
					}
				}
			}
			catch (Exception ex)
			{
				AppLogger.GetInstance().Print.Error(ex);
			}
		}

		/// <summary>
		/// Commits the price. When the mouse is over the group-price checkbox, this step is skipped
		/// so the checkbox's own handler decides.
		/// </summary>
		private void TextBox_Price_LostFocus(object sender, RoutedEventArgs e)
		{
			try
			{
				bool flag = !this.EditCheck();
				if (!flag)
				{
					CheckBox elementUnderMouse = GetElementHelper.GetElementUnderMouse<CheckBox>();
					bool flag2 = elementUnderMouse != null && elementUnderMouse.Name == "CheckBox_IsGroupPrice";
					if (!flag2)
					{
						string mStr = this._control.TextBox_Price.Text.Trim();
						double num = 0.0;
						bool flag3 = string.IsNullOrEmpty(mStr);
						if (flag3)
						{
							num = 0.0;
						}
						else
						{
							// Rounds to two decimals by formatting with f2 and parsing again, so
							// "3.999" becomes "4.00" and then 4.
							num = MyConvert.ToDouble(MyConvert.ToDouble(mStr).ToString("f2"));
						}
						// A price of 0 is not sent here. Ticking the checkbox sends it instead,
						// and WPF raises Checked only when the box actually changes state.
						bool flag4 = num == 0.0;
						if (flag4)
						{
							// For a multi-selection, an empty box leaves the checkbox alone, while
							// typed text that parses to 0 ticks it. For a single record, any zero
							// result ticks it.
							bool flag5 = this._model == null && !string.IsNullOrEmpty(mStr);
							if (flag5)
							{
								this._control.CheckBox_IsGroupPrice.IsChecked = new bool?(true);
							}
							else
							{
								bool flag6 = this._model != null;
								if (flag6)
								{
									this._control.CheckBox_IsGroupPrice.IsChecked = new bool?(true);
								}
							}
						}
						else
						{
							bool flag7 = this._model != null;
							if (flag7)
							{
								bool flag8 = this._model.Price != num;
								if (flag8)
								{
									EditCommand.Keyword_Edit(this._dbKey, this._selectedUuid, "Price", num);
								}
							}
							else
							{
								// Multi-selection: _data holds the last price sent for this
								// selection, so the same value is not sent twice.
								bool flag9 = this._data.Price != num;
								if (flag9)
								{
									this._data.Price = num;
									EditCommand.Keyword_Edit(this._dbKey, this._selectedUuid, "Price", num);
								}
							}
						}
					}
				}
			}
			catch (Exception ex)
			{
				AppLogger.GetInstance().Print.Error(ex);
			}
		}

		private void TextBox_MobileVisitUrl_KeyDown(object sender, KeyEventArgs e)
		{
			try
			{
				bool flag = !this.EditCheck();
				if (!flag)
				{
					bool flag2 = Keyboard.IsKeyDown(Key.Return);
					if (flag2)
					{
						this.MoveFocusToParent(this._control.TextBox_MobileVisitUrl);
					}
				}
			}
			catch (Exception ex)
			{
				AppLogger.GetInstance().Print.Error(ex);
			}
		}

		/// <summary>
		/// Normalises the mobile URL, writes it back into the box, then sends it only if it differs
		/// from the record or from the value already sent for this multi-selection.
		/// </summary>
		private void TextBox_MobileVisitUrl_LostFocus(object sender, RoutedEventArgs e)
		{
			try
			{
				bool flag = !this.EditCheck();
				if (!flag)
				{
					string text = this._control.TextBox_MobileVisitUrl.Text.Trim();
					this.HttpCheck(ref text);
					this._control.TextBox_MobileVisitUrl.Text = text;
					bool flag2 = this._model != null;
					if (flag2)
					{
						bool flag3 = this._model.MobileVisitUrl != text;
						if (flag3)
						{
							EditCommand.Keyword_Edit(this._dbKey, this._selectedUuid, "MobileVisitUrl", text);
						}
					}
					else
					{
						bool flag4 = this._data.MobileVisitUrl != text;
						if (flag4)
						{
							this._data.MobileVisitUrl = text;
							EditCommand.Keyword_Edit(this._dbKey, this._selectedUuid, "MobileVisitUrl", text);
						}
					}
				}
			}
			catch (Exception ex)
			{
				AppLogger.GetInstance().Print.Error(ex);
			}
		}

		/// <summary>
		/// Enter commits the PC URL by moving focus away, which triggers the LostFocus handler
		/// below.
		/// </summary>
		private void TextBox_VisitUrl_KeyDown(object sender, KeyEventArgs e)
		{
			try
			{
				bool flag = !this.EditCheck();
				if (!flag)
				{
					bool flag2 = Keyboard.IsKeyDown(Key.Return);
					if (flag2)
					{
						this.MoveFocusToParent(this._control.TextBox_VisitUrl);
					}
				}
			}
			catch (Exception ex)
			{
				AppLogger.GetInstance().Print.Error(ex);
			}
		}

		/// <summary>
		/// Same commit flow as the mobile URL: HttpCheck, write back, compare, send.
		/// </summary>
		private void TextBox_VisitUrl_LostFocus(object sender, RoutedEventArgs e)
		{
			try
			{
				bool flag = !this.EditCheck();
				if (!flag)
				{
					string text = this._control.TextBox_VisitUrl.Text.Trim();
					this.HttpCheck(ref text);
					this._control.TextBox_VisitUrl.Text = text;
					bool flag2 = this._model != null;
					if (flag2)
					{
						bool flag3 = this._model.VisitUrl != text;
						if (flag3)
						{
							EditCommand.Keyword_Edit(this._dbKey, this._selectedUuid, "VisitUrl", text);
						}
					}
					else
					{
						bool flag4 = this._data.VisitUrl != text;
						if (flag4)
						{
							this._data.VisitUrl = text;
							EditCommand.Keyword_Edit(this._dbKey, this._selectedUuid, "VisitUrl", text);
						}
					}
				}
			}
			catch (Exception ex)
			{
				AppLogger.GetInstance().Print.Error(ex);
			}
		}

		/// <summary>
		/// Enter commits the word through TextBox_Word_LostFocus.
		/// </summary>
		private void TextBox_Word_KeyDown(object sender, KeyEventArgs e)
		{
			try
			{
				bool flag = !this.EditCheck();
				if (!flag)
				{
					bool flag2 = Keyboard.IsKeyDown(Key.Return);
					if (flag2)
					{
						this.MoveFocusToParent(this._control.TextBox_Word);
					}
				}
			}
			catch (Exception ex)
			{
				AppLogger.GetInstance().Print.Error(ex);
			}
		}

		/// <summary>
		/// The word is sent trimmed but, unlike the URLs, not otherwise changed; ShowModel makes
		/// the box read-only for non-group single records.
		/// </summary>
		private void TextBox_Word_LostFocus(object sender, RoutedEventArgs e)
		{
			try
			{
				bool flag = !this.EditCheck();
				if (!flag)
				{
					string text = this._control.TextBox_Word.Text.Trim();
					bool flag2 = this._model != null;
					if (flag2)
					{
						bool flag3 = this._model.Word != text;
						if (flag3)
						{
							EditCommand.Keyword_Edit(this._dbKey, this._selectedUuid, "Word", text);
						}
					}
					else
					{
						bool flag4 = this._data.Word != text;
						if (flag4)
						{
							this._data.Word = text;
							EditCommand.Keyword_Edit(this._dbKey, this._selectedUuid, "Word", text);
						}
					}
				}
			}
			catch (Exception ex)
			{
				AppLogger.GetInstance().Print.Error(ex);
			}
		}

		/// <summary>
		/// Public entry for loading a key. A null key queues a task with no parameter, which
		/// DoLoadTask reads as "clear and disable".
		/// </summary>
		public void ToLoadData(DBKey aKey)
		{
			try
			{
				// Blocks edits from the handlers until the queued load finishes and sets _isVaild
				// again.
				this._isVaild = false;
				this._dbKey = aKey;
				bool flag = aKey == null;
				if (flag)
				{
					LIFOTaskState value = new LIFOTaskState(null);
					this._taskTimer.AddTask(value);
				}
				else
				{
					LIFOTaskState value2 = new LIFOTaskState(new object[]
					{
						this._dbKey
					});
					this._taskTimer.AddTask(value2);
				}
			}
			catch (Exception ex)
			{
				AppLogger.GetInstance().Print.Error(ex);
			}
		}

		/// <summary>
		/// Runs a queued load. A task flagged as cancelled returns before any state is touched, and
		/// the flag is read again after the key is unpacked.
		/// </summary>
		private void DoLoadTask(LIFOTaskState aState)
		{
			try
			{
				bool flag = aState != null && aState.TaskParam != null;
				if (flag)
				{
					bool taskCancel = aState.TaskCancel;
					if (taskCancel)
					{
						return;
					}
					// The parameter is the one-element object array built by ToLoadData, holding
					// the key.
					DBKey dbkey = ((object[])aState.TaskParam)[0] as DBKey;
					bool taskCancel2 = aState.TaskCancel;
					if (taskCancel2)
					{
						return;
					}
					lock (this._locker)
					{
						this.LoadData(dbkey);
					}
				}
				else
				{
					// No parameter means ToLoadData got a null key, so the panel is emptied and
					// disabled under the same lock.
					bool taskCancel3 = aState.TaskCancel;
					if (taskCancel3)
					{
						return;
					}
					lock (this._locker)
					{
						this.ToClear();
						this.EnableControl(false);
					}
				}
			}
			catch (Exception ex)
			{
				AppLogger.GetInstance().Print.Error(ex);
			}
		}

		/// <summary>
		/// Fills every control from one record on the control's dispatcher. Price 0 is shown as a
		/// ticked group-price box with an empty, disabled price field. A lowest price of 0 is shown
		/// as blank.
		/// </summary>
		private void ShowModel(MKeyword aModel)
		{
			try
			{
				InvokeHelper.Invoke(this._control, delegate()
				{
					this._control.TextBox_Word.Text = aModel.Word;
					// Only group-tagged records allow the word to be edited here.
					bool flag = aModel.Tag == ETagType.Group;
					if (flag)
					{
						this._control.TextBox_Word.IsReadOnly = false;
					}
					else
					{
						this._control.TextBox_Word.IsReadOnly = true;
					}
					this._control.TextBox_VisitUrl.Text = aModel.VisitUrl;
					this._control.TextBox_MobileVisitUrl.Text = aModel.MobileVisitUrl;
					bool flag2 = aModel.Price == 0.0;
					if (flag2)
					{
						this._control.TextBox_Price.IsEnabled = false;
						this._control.CheckBox_IsGroupPrice.IsChecked = new bool?(true);
						this._control.TextBox_Price.Text = "";
					}
					else
					{
						this._control.TextBox_Price.IsEnabled = true;
						this._control.CheckBox_IsGroupPrice.IsChecked = new bool?(false);
						this._control.TextBox_Price.Text = aModel.Price.ToString("f2");
					}
					bool flag3 = aModel.PCLowestPrice == 0.0;
					if (flag3)
					{
						this._control.Label_PCLowestPrice.Content = "";
					}
					else
					{
						this._control.Label_PCLowestPrice.Content = aModel.PCLowestPrice.ToString("f2");
					}
					bool flag4 = aModel.MobileLowestPrice == 0.0;
					if (flag4)
					{
						this._control.Label_MobileLowestPrice.Content = "";
					}
					else
					{
						this._control.Label_MobileLowestPrice.Content = aModel.MobileLowestPrice.ToString("f2");
					}
					// Finds the combo item whose int value equals the record's enum. If none
					// matches, the previous selection is left as it was.
					foreach (object obj in this._control.ComboBox_MatchType.ItemsSource)
					{
						CommonControlItem tempItem = (CommonControlItem)obj;
						bool flag5 = (int)tempItem.Value == (int)aModel.MatchType;
						if (flag5)
						{
							this._control.ComboBox_MatchType.SelectedItem = tempItem;
							break;
						}
					}
					foreach (object obj2 in this._control.ComboBox_Pause.ItemsSource)
					{
						CommonControlItem tempItem = (CommonControlItem)obj2;
						bool flag6 = (int)tempItem.Value == (int)aModel.Pause;
						if (flag6)
						{
							this._control.ComboBox_Pause.SelectedItem = tempItem;
							break;
						}
					}
					// The status labels show whatever GetAttachBinderData returns for each status
					// value.
					this._control.Label_Status.Content = aModel.OnlineStatus.GetAttachBinderData();
					this._control.Label_MobileStatus.Content = aModel.MobileOnlineStatus.GetAttachBinderData();
				}, DispatcherPriority.Normal);
			}
			catch (Exception ex)
			{
				AppLogger.GetInstance().Print.Error(ex);
			}
		}

		/// <summary>
		/// Enables or disables the whole panel through the control's dispatcher, so it can be
		/// called from the load path.
		/// </summary>
		public void EnableControl(bool value)
		{
			try
			{
				InvokeHelper.Invoke(this._control, delegate()
				{
					this._control.IsEnabled = value;
				}, DispatcherPriority.Normal);
			}
			catch (Exception ex)
			{
				AppLogger.GetInstance().Print.Error(ex);
			}
		}

		/// <summary>
		/// Runs under the lock from DoLoadTask. The result depends only on how many ids are
		/// selected: none clears and disables, more than one blanks the panel for bulk edits, and
		/// exactly one loads and shows that record.
		/// </summary>
		private void LoadData(DBKey aDBKey)
		{
			try
			{
				this._selectedUuid = new List<long>();
				bool flag = this.GetSelectedUuid != null;
				if (flag)
				{
					// The delegate may return null; the next check treats null the same as an
					// empty list.
					this._selectedUuid = this.GetSelectedUuid();
				}
				bool flag2 = this._selectedUuid == null || this._selectedUuid.Count == 0;
				if (flag2)
				{
					this.ToClear();
					this.EnableControl(false);
				}
				else
				{
					bool flag3 = this._selectedUuid.Count > 1;
					if (flag3)
					{
						this.EnableControl(true);
						string text = this.GetSelectionSignature(this._selectedUuid);
						// For a multi-selection, the controls and the _data scratch record are
						// reset only when the selection signature changes, so reloading the same
						// selection keeps what the user sees.
						bool flag4 = text != this._dataIntValid;
						if (flag4)
						{
							this._dataIntValid = text;
							this._data = new MKeyword();
							// _isVaild is still false at this point, so control resets made by
							// SetControlMulti are refused by EditCheck.
							this.SetControlMulti();
						}
						this.ShowErrors(null);
						// A null _model switches every handler into multi-selection mode.
						this._model = null;
						this._isVaild = true;
					}
					else
					{
						bool flag5 = this._selectedUuid.Count == 1;
						if (flag5)
						{
							this.EnableControl(true);
							// Loads the single record by its id with an empty column list. If it
							// is not found, _model stays null and the controls are not refreshed.
							this._model = BKeyword.GetByIndex(aDBKey, this._selectedUuid[0], new SqlColumn[0]);
							bool flag6 = this._model != null;
							if (flag6)
							{
								this.ShowErrors(this._model);
								this.ShowModel(this._model);
							}
							this._dataIntValid = "";
							this._data = null;
							this._isVaild = true;
						}
					}
				}
			}
			catch (Exception ex)
			{
				AppLogger.GetInstance().Print.Error(ex);
			}
		}

		/// <summary>
		/// Builds a short key from the count and a few ids. For 5 ids it takes indexes 0, 2 (5 /
		/// 2.0 = 2.5, cast down to 2) and 4, so any change in count or in those positions counts as
		/// a new selection.
		/// </summary>
		private string GetSelectionSignature(List<long> aSelectedUuid)
		{
			string text = "";
			try
			{
				int count = aSelectedUuid.Count;
				int num = count;
				if (num != 1)
				{
					if (num != 2)
					{
						int num2 = (int)((double)count / 2.0);
						text = string.Concat(new object[]
						{
							count,
							"个：",
							aSelectedUuid[0],
							"，…，",
							aSelectedUuid[num2],
							"，…，",
							aSelectedUuid[count - 1]
						});
					}
					else
					{
						text = string.Concat(new object[]
						{
							count,
							"个：",
							aSelectedUuid[0],
							"，",
							aSelectedUuid[1]
						});
					}
				}
				else
				{
					text = count + "个：" + aSelectedUuid[0];
				}
			}
			catch (Exception ex)
			{
				AppLogger.GetInstance().Print.Error(ex);
			}
			return text;
		}

		public void HttpCheck(ref string aUrl)
		{
			try
			{
				bool flag = !string.IsNullOrEmpty(aUrl) && !aUrl.StartsWith("http://") && !aUrl.StartsWith("https://");
				if (flag)
				{
					aUrl = "http://" + aUrl;
				}
			}
			catch (Exception ex)
			{
				AppLogger.GetInstance().Print.Error(ex);
			}
		}

		/// <summary>
		/// Edits are allowed only after successful wiring and a finished load, with a non-empty
		/// selection and a key; ToClear drops the key and the selection, so edits stay blocked
		/// afterwards.
		/// </summary>
		public bool EditCheck()
		{
			try
			{
				bool flag = this._isVaild && this._isValidOperate && this._selectedUuid != null && this._selectedUuid.Count > 0 && this._dbKey != null;
				if (flag)
				{
					return true;
				}
			}
			catch (Exception ex)
			{
				AppLogger.GetInstance().Print.Error(ex);
			}
			return false;
		}

		/// <summary>
		/// State is reset before the controls are cleared. That way, handlers fired by the reset,
		/// such as the checkbox going to unchecked, fail EditCheck and send nothing.
		/// </summary>
		public void ToClear()
		{
			this._dbKey = null;
			this._selectedUuid.Clear();
			this._model = null;
			this._dataIntValid = "";
			this._data = null;
			this.ShowErrors(null);
			this.ClearControlData();
		}

		public void ClearControlData()
		{
			try
			{
				InvokeHelper.Invoke(this._control, new Action(this.ClearControlDataCore), DispatcherPriority.Normal);
			}
			catch (Exception ex)
			{
				AppLogger.GetInstance().Print.Error(ex);
			}
		}

		/// <summary>
		/// A null record clears the error list. Otherwise one message is gathered for a non-zero
		/// ConflictsStatus, one for a non-zero RepeatStatus, and one for each entry in the
		/// LocalStatus JSON, in that order.
		/// </summary>
		private void ShowErrors(MKeyword aModel)
		{
			try
			{
				bool flag = aModel == null;
				if (flag)
				{
					InvokeHelper.Invoke(this._control, new Action(this.ClearErrors), DispatcherPriority.Normal);
				}
				else
				{
					List<string> errors = new List<string>();
					bool flag2 = aModel.ConflictsStatus != 0;
					if (flag2)
					{
						errors.Add(ErrorManager.GetValidationResult((long)aModel.ConflictsStatus).Message);
					}
					bool flag3 = aModel.RepeatStatus != 0;
					if (flag3)
					{
						errors.Add(ErrorManager.GetValidationResult((long)aModel.RepeatStatus).Message);
					}
					// LocalStatus is JSON text holding a list of entries with error codes; a null
					// or empty result adds nothing.
					List<LocalStatusModel> list = JsonHelper.Deserialize<List<LocalStatusModel>>(aModel.LocalStatus);
					bool flag4 = list != null && list.Count > 0;
					if (flag4)
					{
						foreach (LocalStatusModel localStatusModel in list)
						{
							errors.Add(ErrorManager.GetValidationResult((long)localStatusModel.ErrorCode).Message);
						}
					}
					InvokeHelper.Invoke(this._control, delegate()
					{
						this._control.Record_Error.ErrorSource = errors;
					}, DispatcherPriority.Normal);
				}
			}
			catch (Exception ex)
			{
				AppLogger.GetInstance().Print.Error(ex);
			}
		}

		/// <summary>
		/// Blanks the controls for a multi-selection through the control's dispatcher.
		/// </summary>
		public void SetControlMulti()
		{
			try
			{
				InvokeHelper.Invoke(this._control, new Action(this.SetControlMultiCore), DispatcherPriority.Normal);
			}
			catch (Exception ex)
			{
				AppLogger.GetInstance().Print.Error(ex);
			}
		}

		/// <summary>
		/// Walks up the logical Parent chain to the first focusable ancestor and makes it the
		/// focused element of the scope. Focus leaves the text box, which raises its LostFocus
		/// handler.
		/// </summary>
		private void MoveFocusToParent(FrameworkElement aElement)
		{
			if (this._control != null)
			{
				InvokeHelper.Invoke(this._control, delegate()
				{
					FrameworkElement frameworkElement = (FrameworkElement)aElement.Parent;
					while (frameworkElement != null && frameworkElement != null && !frameworkElement.Focusable)
					{
						frameworkElement = (FrameworkElement)frameworkElement.Parent;
					}
					FocusManager.SetFocusedElement(FocusManager.GetFocusScope(aElement), frameworkElement);
				}, DispatcherPriority.Normal);
			}
		}

		private void ClearErrors()
		{
			this._control.Record_Error.ErrorSource = new List<string>();
		}

		/// <summary>
		/// Reset used by ToClear; it leaves the word box's read-only state as it was.
		/// </summary>
		private void ClearControlDataCore()
		{
			this._control.TextBox_Word.Text = "";
			this._control.TextBox_VisitUrl.Text = "";
			this._control.TextBox_MobileVisitUrl.Text = "";
			this._control.TextBox_Price.Text = "";
			this._control.TextBox_Price.IsEnabled = true;
			this._control.CheckBox_IsGroupPrice.IsChecked = new bool?(false);
			this._control.Label_PCLowestPrice.Content = "";
			this._control.Label_MobileLowestPrice.Content = "";
			this._control.ComboBox_MatchType.SelectedItem = null;
			this._control.ComboBox_Pause.SelectedItem = null;
			this._control.Label_Status.Content = "";
			this._control.Label_MobileStatus.Content = "";
		}

		/// <summary>
		/// Same reset as ClearControlDataCore, but it also makes the word box editable so a new
		/// word can be applied to every selected row.
		/// </summary>
		private void SetControlMultiCore()
		{
			this._control.TextBox_Word.IsReadOnly = false;
			this._control.TextBox_Word.Text = "";
			this._control.TextBox_VisitUrl.Text = "";
			this._control.TextBox_MobileVisitUrl.Text = "";
			this._control.TextBox_Price.Text = "";
			this._control.TextBox_Price.IsEnabled = true;
			this._control.CheckBox_IsGroupPrice.IsChecked = new bool?(false);
			this._control.Label_PCLowestPrice.Content = "";
			this._control.Label_MobileLowestPrice.Content = "";
			this._control.ComboBox_MatchType.SelectedItem = null;
			this._control.ComboBox_Pause.SelectedItem = null;
			this._control.Label_Status.Content = "";
			this._control.Label_MobileStatus.Content = "";
		}
	}
}
