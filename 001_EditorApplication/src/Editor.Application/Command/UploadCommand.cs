/*
 * Opens a modal upload dialog for one kind of data once the account behind a DBKey passes a login
 * check. Each of the eight static methods converts aKey.Key to a long and asks AccountManager for
 * the client login status. It returns without doing anything unless the result is LoginSucceed or
 * LoginRequestSucceed. Otherwise it gives InvokeHelper.InvokeOnCheck, with the current WPF
 * Application, a callback that builds an UploadWindow and shows it as a dialog centred on the main
 * window. The methods differ only in the EDataType and UUID list placed in the UploadSelectInfo,
 * and they keep no shared state.
 */
using System;
using System.Collections.Generic;
using Editor.Domain.Common;
using Pro.Common;
using Editor.Domain.CommEnum;
using Editor.BLL.EditorDB;
using Editor.Application.Online.Upload;
using System.Windows;
using Editor.Domain.Common.Upload;
using Editor.Application.Manager;
namespace Editor.Application.Command
{
    /// <summary>
    /// Stateless holder of the upload entry points. Any change to the login rule or the window
    /// set-up has to be repeated in all eight methods, because each method carries its own copy.
    /// </summary>
    public class UploadCommand
    {
        
        /// <summary>
        /// 离线发布方案
        /// </summary>
        /// <param name="aKey"></param>
        internal static void UploadScheme(DBKey aKey)
        {
            // Exceptions thrown inside this block are logged and swallowed, so the caller gets no
            // return value or exception telling it whether the dialog opened.
            try
            {

                //验证账号
                //该方法用于权限检查,true:表示在权限与登陆不正常时自动停止程序
                var checkinfo = Editor.BLL.Factory.AccountManager.CheckClientLoginStatus(MyConvert.ToLong(aKey.Key), true);
                // Only these two login results let the upload go ahead. Every other
                // LoginResultType falls through to the silent return below.
                if (checkinfo.ResultType != Pro.PlatformQH360.LoginResultType.LoginSucceed
                    && checkinfo.ResultType != Pro.PlatformQH360.LoginResultType.LoginRequestSucceed)
                {
                    // A failed check returns quietly here and the user gets no message from this
                    // method. With true passed to the check, stopping the program is left to
                    // CheckClientLoginStatus.
                    return;
                }
                //执行命令
                InvokeHelper.InvokeOnCheck(System.Windows.Application.Current,

                    () =>
                    {
                        // The scheme upload passes DataType Account and leaves UUID unset, so the
                        // window gets no item list. This differs from the other seven methods,
                        // which all forward aUUIDs.
                        UploadWindow win = new UploadWindow(aKey,
                            new UploadSelectInfo() { DataType = EDataType.Account});
                        // Owner has to be assigned before ShowDialog so that CenterOwner below has
                        // a window to centre on, and so the dialog stays above the main window.
                        win.Owner = System.Windows.Application.Current.MainWindow;
                        win.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                        // ShowDialog blocks this callback until the upload window closes. Only
                        // then does the method return to its caller.
                        win.ShowDialog();
                    });
            }
            catch (Exception ex)
            {
                // Logging is the only handling. The exception is not rethrown and no state is
                // rolled back.
                LogHelper.Instance().Print.Error(ex);
            }
        }

        /// <summary>
        /// 推创意
        /// </summary>
        /// <param name="aKey"></param>
        /// <param name="aUUIDs"></param>
        internal static void UploadIdea(DBKey aKey, List<Int64> aUUIDs)
        {
            //验证账号
            try
            {
                // Same account check as the scheme upload. aKey.Key is converted with
                // MyConvert.ToLong, and that long identifies the account to AccountManager.
                var checkinfo = Editor.BLL.Factory.AccountManager.CheckClientLoginStatus(MyConvert.ToLong(aKey.Key), true);
                if (checkinfo.ResultType != Pro.PlatformQH360.LoginResultType.LoginSucceed
               && checkinfo.ResultType != Pro.PlatformQH360.LoginResultType.LoginRequestSucceed)
                {
                    return;
                }
                //执行命令
                InvokeHelper.InvokeOnCheck(System.Windows.Application.Current,
                        () =>
                        {
                            // aUUIDs is assigned by reference, so the window sees the caller's own
                            // list. For example, with aUUIDs {101, 102} the window receives
                            // DataType Idea and that same two-element list.
                            UploadWindow win = new UploadWindow(aKey,
                                     new UploadSelectInfo() { DataType = EDataType.Idea, UUID = aUUIDs });
                            win.Owner = System.Windows.Application.Current.MainWindow;
                            win.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                            win.ShowDialog();
                        });
            }
            catch (Exception ex)
            {
                // Failures in the check or window set-up end here, and the caller is told nothing.
                LogHelper.Instance().Print.Error(ex);
            }
        }

        /// <summary>
        /// 推单元
        /// </summary>
        /// <param name="aKey"></param>
        /// <param name="aUUIDs"></param>
        internal static void UploadUnit(DBKey aKey, List<Int64> aUUIDs)
        {
            //验证账号
            try
            {
                // The login rule matches the other methods: it carries on only for LoginSucceed or
                // LoginRequestSucceed.
                var checkinfo = Editor.BLL.Factory.AccountManager.CheckClientLoginStatus(MyConvert.ToLong(aKey.Key), true);
                if (checkinfo.ResultType != Pro.PlatformQH360.LoginResultType.LoginSucceed
               && checkinfo.ResultType != Pro.PlatformQH360.LoginResultType.LoginRequestSucceed)
                {
                    return;
                }
                //执行命令


                InvokeHelper.InvokeOnCheck(System.Windows.Application.Current,
                    () =>
                    {
                        // This method passes EDataType.Group as the data type, together with the
                        // caller's aUUIDs.
                        UploadWindow win = new UploadWindow(aKey,
                                 new UploadSelectInfo() { DataType = EDataType.Group, UUID = aUUIDs  });
                        win.Owner = System.Windows.Application.Current.MainWindow;
                        win.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                        // Blocks until the dialog is closed, in the same way as the other upload
                        // methods.
                        win.ShowDialog();
                    });
            }
            catch (Exception ex)
            {
                LogHelper.Instance().Print.Error(ex);
            }
        }


        /// <summary>
        /// 推关键词
        /// </summary>
        /// <param name="aKey"></param>
        /// <param name="aUUIDs"></param>
        internal static void UploadKeyword(DBKey aKey, List<Int64> aUUIDs)
        {
            //验证账号
            try
            {
                // Checks the login again on every call. No result is cached between calls.
                var checkinfo = Editor.BLL.Factory.AccountManager.CheckClientLoginStatus(MyConvert.ToLong(aKey.Key), true);
                if (checkinfo.ResultType != Pro.PlatformQH360.LoginResultType.LoginSucceed
               && checkinfo.ResultType != Pro.PlatformQH360.LoginResultType.LoginRequestSucceed)
                {
                    return;
                }
                //执行命令

                InvokeHelper.InvokeOnCheck(System.Windows.Application.Current,

                    () =>
                    {
                        // Tags the selection as EDataType.Keyword. The ids in aUUIDs go to the
                        // window unchanged.
                        UploadWindow win = new UploadWindow(aKey,
                                 new UploadSelectInfo() { DataType = EDataType.Keyword, UUID = aUUIDs });
                        win.Owner = System.Windows.Application.Current.MainWindow;
                        win.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                        win.ShowDialog();
                    });
            }
            catch (Exception ex)
            {
                // Exceptions are logged and swallowed, as in the methods above.
                LogHelper.Instance().Print.Error(ex);
            }
        }

        /// <summary>
        /// 推子链
        /// </summary>
        /// <param name="aKey"></param>
        /// <param name="aUUIDs"></param>
        internal static void UploadSublink(DBKey aKey, List<Int64> aUUIDs)
        {
            //验证账号
            try
            {
                // The second argument, true, is the same flag the other methods pass for their own
                // checks.
                var checkinfo = Editor.BLL.Factory.AccountManager.CheckClientLoginStatus(MyConvert.ToLong(aKey.Key), true);
                if (checkinfo.ResultType != Pro.PlatformQH360.LoginResultType.LoginSucceed
               && checkinfo.ResultType != Pro.PlatformQH360.LoginResultType.LoginRequestSucceed)
                {
                    return;
                }
                //执行命令

                InvokeHelper.InvokeOnCheck(System.Windows.Application.Current,
                    () =>
                    {
                        // Tags the selection as EDataType.Sublink and passes the caller's aUUIDs.
                        UploadWindow win = new UploadWindow(aKey,
                                 new UploadSelectInfo() { DataType = EDataType.Sublink, UUID = aUUIDs });
                        win.Owner = System.Windows.Application.Current.MainWindow;
                        win.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                        win.ShowDialog();
                    });
            }
            catch (Exception ex)
            {
                LogHelper.Instance().Print.Error(ex);
            }
        }

        /// <summary>
        /// 推凤舞创意
        /// </summary>
        /// <param name="aKey"></param>
        /// <param name="aUUIDs"></param>
        internal static void UploadFWIdea(DBKey aKey, List<Int64> aUUIDs)
        {
            //验证账号
            try
            {
                // Same login check as the other methods. Only the two accepted results continue to
                // the window.
                var checkinfo = Editor.BLL.Factory.AccountManager.CheckClientLoginStatus(MyConvert.ToLong(aKey.Key), true);
                if (checkinfo.ResultType != Pro.PlatformQH360.LoginResultType.LoginSucceed
               && checkinfo.ResultType != Pro.PlatformQH360.LoginResultType.LoginRequestSucceed)
                {
                    return;
                }
                //执行命令

                InvokeHelper.InvokeOnCheck(System.Windows.Application.Current,

                    () =>
                    {
                        // Tags the selection as EDataType.FengWu and passes the caller's aUUIDs.
                        UploadWindow win = new UploadWindow(aKey,
                                 new UploadSelectInfo() { DataType = EDataType.FengWu, UUID = aUUIDs  });
                        win.Owner = System.Windows.Application.Current.MainWindow;
                        win.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                        win.ShowDialog();
                    });
            }
            catch (Exception ex)
            {
                LogHelper.Instance().Print.Error(ex);
            }
        }

        /// <summary>
        /// 推凤舞子链
        /// </summary>
        /// <param name="aKey"></param>
        /// <param name="aUUIDs"></param>
        internal static void UploadFWSublink(DBKey aKey, List<Int64> aUUIDs)
        {
            //验证账号
            try
            {
                // The login gate is unchanged. It only decides whether the dialog appears.
                var checkinfo = Editor.BLL.Factory.AccountManager.CheckClientLoginStatus(MyConvert.ToLong(aKey.Key), true);
                if (checkinfo.ResultType != Pro.PlatformQH360.LoginResultType.LoginSucceed
               && checkinfo.ResultType != Pro.PlatformQH360.LoginResultType.LoginRequestSucceed)
                {
                    return;
                }
                //执行命令
                InvokeHelper.InvokeOnCheck(System.Windows.Application.Current,

                    () =>
                    {
                        // This method passes EDataType.Phone as the data type, together with
                        // aUUIDs.
                        UploadWindow win = new UploadWindow(aKey,
                                 new UploadSelectInfo() { DataType = EDataType.Phone, UUID = aUUIDs});
                        win.Owner = System.Windows.Application.Current.MainWindow;
                        win.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                        win.ShowDialog();
                    });
            }
            catch (Exception ex)
            {
                LogHelper.Instance().Print.Error(ex);
            }
        }
        /// <summary>
        /// 推项目
        /// </summary>
        /// <param name="aKey"></param>
        /// <param name="aUUIDs"></param>
        internal static void UploadSubject(DBKey aKey, List<Int64> aUUIDs)
        {
            // Unlike the others, this method has no account-check comment. It still performs the
            // same check and catches exceptions the same way.
            try
            {
                // Converts aKey.Key to a long and checks the login status, exactly as in the other
                // methods.
                var checkinfo = Editor.BLL.Factory.AccountManager.CheckClientLoginStatus(MyConvert.ToLong(aKey.Key), true);
                if (checkinfo.ResultType != Pro.PlatformQH360.LoginResultType.LoginSucceed
               && checkinfo.ResultType != Pro.PlatformQH360.LoginResultType.LoginRequestSucceed)
                {
                    return;
                }
                // The window is created only inside the callback handed to InvokeOnCheck, never
                // directly in this method.
                InvokeHelper.InvokeOnCheck(System.Windows.Application.Current,

                    () =>
                    {

                      // This method passes EDataType.Plan as the data type, together with aUUIDs.
                      UploadWindow win = new UploadWindow(aKey, new UploadSelectInfo() { DataType = EDataType.Plan, UUID = aUUIDs});
                            win.Owner = System.Windows.Application.Current.MainWindow;
                            win.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                            win.ShowDialog();
                    });
            }
            catch (Exception ex)
            {
                // Logged and swallowed, like every other failure in this class.
                LogHelper.Instance().Print.Error(ex);
            }
        }
    }
}
