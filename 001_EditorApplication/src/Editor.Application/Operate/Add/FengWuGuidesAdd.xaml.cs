/*
 * Popup window that creates a FengWu record of the Guides kind inside one or more selected
 * folders. On Loaded, the tree helper loads Plan, Group and FengWu nodes for the key and the
 * parents given to the constructor. The search box restarts a timer on each keystroke, so the tree
 * is filtered once typing pauses; the radio buttons filter it at once. Save reads the selected
 * groups and validates the guide list from FengWuControl. It then builds a local MFengWu and
 * passes it to AddCommand.FengWuAdd, whose callback closes the window.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using Editor.Application.MainWindow;
using Editor.Application.Operate.FengWu;
using Editor.BLL.EditorDB;
using Editor.BLL.Validate;
using Editor.Domain.Common;
using Pro.Common;
using Editor.Domain.CommEnum;
using Editor.Domain.Config;
using Editor.Domain.EditorDB;
using Pro.ExControls.Windows;
using FengWuRequest = Pro.QH360API.Model.Request.FengWuRequest;

namespace Editor.Application.Operate.Add
{
	public partial class FengWuGuidesAdd : PopupWindow
	{
		/// <summary>
		/// Database key shared by the tree helper, FengWuControl, validation, record defaults and
		/// the add command.
		/// </summary>
		private DBKey mKey;
		/// <summary>
		/// Parent ids from the caller, used to load the tree; Save replaces them with the tree's
		/// current group selection.
		/// </summary>
		private List<long> mParents;
		private EditorSelectTreeHelper MySelectHelper;
		/// <summary>
		/// Search timer, started by text changes and stopped after a single tick.
		/// </summary>
		private DispatcherTimer mTimer;

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public FengWuGuidesAdd(DBKey aKey, List<long> aParents)
		{
			// Must run before Init, which reads the named controls created here.
			InitializeComponent();

			mKey = aKey;
			mParents = aParents;

			Init();
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void Init()
		{
        try
        {
            System.Collections.Generic.List<Domain.CommEnum.EDataType> types = new List<EDataType>() { EDataType.Plan, EDataType.Group, EDataType.FengWu };
            MySelectHelper = new EditorSelectTreeHelper(MySelectTree, types.ToArray());

            // Set before the Checked handlers are attached, so this does not start a search before
            // the tree has loaded.
            radioButton_All.IsChecked = true;
            radioButton_All.Checked += _OnCheckedAll;
            radioButton_Empty.Checked += _OnCheckedEmpty;
            radioButton_Effective.Checked += _OnCheckedEffective;
            radioButton_Pause.Checked += _OnCheckedPause;
            Button_Save.Click += _OnSave;
            Button_Cancel.Click += _OnCancel;
            Loaded += (_OnLoaded);

            // FengWuControl receives its owner and key here, before Save asks it for data.
            FengWuControl.mOwner = this;
            FengWuControl.mKey = mKey;
            // The interval is EditorConfig.TextSearchDelay milliseconds.
            this.mTimer = new System.Windows.Threading.DispatcherTimer();

            //设置时间间隔
            this.mTimer.Interval = new System.TimeSpan(0, 0, 0, 0, EditorConfig.TextSearchDelay);

            //设置定时器触发事件 
            this.mTimer.Tick += new System.EventHandler(this.mTimer_Tick);
            textBox_Search.TextChanged += this._OnSearchChanged;
        }
        catch (System.Exception ex)
        {
            Editor.BLL.Log.LogHelper.Instance.Print.Error(ex);
        }
	}

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	private void mTimer_Tick(object aSender, System.EventArgs e)
	{
		try
		{
			_OnSearch();
		}
		catch (Exception ex)
		{
			Editor.BLL.Log.LogHelper.Instance.Print.Error(ex);
		}
		finally
		{
			// Stopping in finally makes the timer fire once per pause, even when the search
			// throws.
			this.mTimer.Stop();
		}
	}

	///OnSearchChanged事件 
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	private void _OnSearchChanged(object sender, TextChangedEventArgs e)
	{
		try
		{
			string _search = textBox_Search.Text;

			// Restarting moves the deadline. With a 500 ms delay and keys typed at 0, 200 and 400
			// ms, only one search runs, at about 900 ms.
			if (this.mTimer.IsEnabled)
			{
				this.mTimer.Stop();
			}

			this.mTimer.Start();
		}
		catch (Exception ex)
		{
			Editor.BLL.Log.LogHelper.Instance.Print.Error(ex);
			return;
		}
	}

	//查找
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	private void _OnSearch()
	{
        try
        {
            TreeViewSearchTask task = new TreeViewSearchTask();
            task.Key = mKey;

            // The trimmed text is always set as the name filter, even when it is empty.
            string _search = textBox_Search.Text.Trim();
            task.Search[TreeViewSearchType.Name] = _search;

            // All adds no filter beyond the name; otherwise only the first checked button adds its
            // own filter.
            if (radioButton_All.IsChecked == true)
            {
            }
            else if (radioButton_Empty.IsChecked == true)
            {
                // Asks for nodes with ExistStatus 0 for FengWu data tagged Guides.
                task.Search[TreeViewSearchType.Exist] = new TreeViewSearchExist()
                {
                    ExistStatus = 0,
                    Tag = EFWType.Guides,
                    Type = EDataType.FengWu
                };
            }
            else if (radioButton_Effective.IsChecked == true)
            {
                task.Search[TreeViewSearchType.Online] = EOnlineStatus.Effective;
            }
            else if (radioButton_Pause.IsChecked == true)
            {
                task.Search[TreeViewSearchType.Pause] = EPause.Pause;
            }

            MySelectHelper.ToSearch(task);
        }
        catch (System.Exception ex)
        {
            Editor.BLL.Log.LogHelper.Instance.Print.Error(ex);
        }
	}

	/// <summary>
	/// The radio handlers search at once and do not go through the timer.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	private void _OnCheckedAll(object aSender, RoutedEventArgs e)
	{
		_OnSearch();
	}

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	private void _OnCheckedEffective(object aSender, RoutedEventArgs e)
	{
		_OnSearch();
	}

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	private void _OnCheckedEmpty(object aSender, RoutedEventArgs e)
	{
		_OnSearch();
	}

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	private void _OnCheckedPause(object aSender, RoutedEventArgs e)
	{
		_OnSearch();
	}

	//取消
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	private void _OnCancel(object sender, RoutedEventArgs e)
	{
		try
		{
			Close();
		}
		catch(Exception ex)
		{
			Editor.BLL.Log.LogHelper.Instance.Print.Error(ex);
		}
	}

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	private void _OnSave(object aSender, RoutedEventArgs aE)
	{
        try
        {
            // The current tree selection wins over the constructor's parents, and it is stored in
            // mParents.
            mParents = MySelectHelper.GetSelectGroupIndex();

            //没有选中分组 return
            if (mParents == null || mParents.Count == 0)
            {
                MessageDialog.Show("请先选择文件夹，再创建落地页", "提示", MessageBoxButton.OK);
                return;
            }

            List<FengWuRequest.GuidesType> list = FengWuControl.GetDataModel();
            // A null result is treated as passing; only IsError blocks the save.
            var result = FengWuGuidesValidate.Validate(mKey, list);

            //验证失败 提示
            if (result != null && result.IsError)
            {
                // If the error has no message, an empty dialog is still shown before returning.
                string _show = "";
                if (!string.IsNullOrEmpty(result.Message))
                    _show = result.Message;

                MessageDialog.Show(_show);
                return;
            }

            //先创建本地
            var _addOmo = _CreateOmo(mKey, list);

            // The command receives the built record and the selected groups; _OnSuccess is its
            // completion callback.
            Command.AddCommand.FengWuAdd(mKey, mParents, _addOmo,_OnSuccess);
        }
        catch (System.Exception ex)
        {
            Editor.BLL.Log.LogHelper.Instance.Print.Error(ex);
        }
	}

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	private void _OnSuccess(List<long> idxlist)
	{
		try
		{
			// Close goes through InvokeHelper.InvokeOnCheck instead of being called directly, and
			// the returned id list is ignored.
			InvokeHelper.InvokeOnCheck(this, x_OnCheckClose);
		}
		catch(Exception ex)
		{
			Editor.BLL.Log.LogHelper.Instance.Print.Error(ex);
		}
	}

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	private void x_OnCheckClose()
	{
		Close();
	}

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	private void _OnLoaded(object aSender, RoutedEventArgs e)
	{
        try
        {
            // Loading waits for Loaded, so it runs after Init has created the helper.
            MySelectHelper.ToLoad(mKey, mParents);
        }
        catch (System.Exception ex)
        {
            Editor.BLL.Log.LogHelper.Instance.Print.Error(ex);
        }
	}

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	private MFengWu _CreateOmo(DBKey aKey, List<FengWuRequest.GuidesType> aFengWu)
	{
		// Created outside the try, so if a BFengWu step throws, a partly filled record is still
		// returned to Save and sent on.
		var _info = new MFengWu();

		try
		{
			// Defaults are applied first. Content and FWType are then set, so UpdateRepeat and
			// UpdateBak receive the completed record.
			BFengWu.SetAddDefault(aKey, _info);

			// The guide list is stored as JSON text in Content.
			_info.Content = JsonHelper.SerializeObject(aFengWu);
			_info.FWType = EFWType.Guides;

			BFengWu.UpdateRepeat(_info);
			BFengWu.UpdateBak(_info);
		}
		catch (Exception e)
		{
			Editor.BLL.Log.LogHelper.Instance.Print.Error(e);
		}

		return _info;
	}
	}
}
