/*
 * Wraps the remote product, contract-setting and account services in static helpers that all turn
 * service outcomes into one ServicesResult shape. Each helper calls one service method and passes
 * its result through unchanged when the status is 成功 and Data is present. A 无记录 status or other
 * failure statuses are rewritten as 失败, with a message that is also logged; BindAccount instead
 * passes non-no-record failures through unchanged. Exceptions are caught, logged and returned as
 * 失败 carrying the exception message, so the synchronous helpers return a failure result rather
 * than throw. The two async variants run the matching synchronous helper on a thread-pool thread
 * and hand its result to a callback.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Logging;
using Pro.ServicesAPI;
using Pro.ServicesAPI.Model.Common;
using Pro.ServicesAPI.Model.Data;
using Pro.ServicesAPI.Model.Request;
using Pro.ServicesAPI.ServicesDeploy;

namespace Pro.EditorQH360Enterprise.Manager
{
    /// <summary>
    /// Has no instance state; every member is static, so helpers can be called from any thread
    /// without setup, and nothing is cached between calls.
    /// </summary>
    public class ServiceManager
    {
        #region ******* 获取产品信息 GetFirstProductByType *******

        /// <summary>
        /// Asks the login service for products of productType and keeps only the first. The return
        /// value carries the status and aProduct carries the product, which is set only when the
        /// status is 成功.
        /// </summary>
        internal static ServicesResult GetFirstProductByType(int productType, out ProductViewModel aProduct)
        {
            // Cleared before any work so that every failure path, including the exception path,
            // leaves the caller with null instead of an unassigned or stale value.
            aProduct = null;

            try
            {
                List<ProductViewModel> aProducts = null;

                ServicesResult aGetResult = LoginInterface.GetProductByType(productType);
                // Both checks must pass. A 成功 result whose Data is null does not match here or at
                // the 无记录 check, so it drops to the generic message below and comes back as 失败.
                if (aGetResult.Status == ResultStatus.成功 && aGetResult.Data != null)
                {
                    // The payload is converted only after Data has been checked for null. A null
                    // or empty list is then rejected just below.
                    aProducts = aGetResult.GetData<List<ProductViewModel>>();
                    // An empty list is treated the same as a failed call, so a caller that sees 成功
                    // can rely on aProduct being non-null.
                    if (aProducts == null || aProducts.Count == 0)
                    {
                        LogContext.GetLogParent().Print.Error("获取需要登录的产品失败，请联系客服！");
                        return new ServicesResult
                        {
                            Status = ResultStatus.失败,
                            Failures = new List<Failure>()
                            {
                                new Failure{ErrorMessage = "获取需要登录的企业版产品信息失败，请联系客服！"}
                            }
                        };
                    }

                    // Any further products in the list are ignored. Their order is whatever the
                    // service returned, so which product wins depends entirely on that order.
                    aProduct = aProducts[0];
                    // The original service result is returned, not a fresh one, so the caller
                    // still has its Data and any other fields the service set.
                    return aGetResult;
                }
                
                // A no-record answer is mapped to 失败 so callers only ever have to test for 成功
                // versus failure; 无记录 itself never reaches them.
                if (aGetResult.Status == ResultStatus.无记录)
                {
                    LogContext.GetLogParent().Print.Error("获取需要登录的产品为空，按正常情况不会出现产品信息为空的情况");
                    return new ServicesResult
                    {
                        Status = ResultStatus.失败,
                        Failures = new List<Failure>()
                        {
                            new Failure{ErrorMessage = "获取需要登录的企业版产品信息为空，按正常情况不会出现，请联系客服！"}
                        }
                    };
                }


                // This default is used when the service gave no Failure entries, for example a 成功
                // status with null Data and an empty Failures list.
                string aErrorMessage = "获取需要登录的企业版产品信息出现异常。";
                if (aGetResult.Failures != null && aGetResult.Failures.Count > 0)
                {
                    // Only the first Failure is reported. For example, ErrorCode 1001 with message
                    // x gives the text with 【1001】 followed by x, and later entries are dropped.
                    aErrorMessage = "获取需要登录的企业版产品信息失败,错误码【" + aGetResult.Failures[0].ErrorCode + "】，错误消息：" + aGetResult.Failures[0].ErrorMessage;
                }
                
                LogContext.GetLogParent().Print.Error(aErrorMessage);
                return new ServicesResult
                {
                    Status = ResultStatus.失败,
                    Failures = new List<Failure>()
                    {
                        new Failure{ErrorMessage = aErrorMessage}
                    }
                };
            }
            catch (Exception aException)
            {
                // The whole exception is logged, but the caller receives only its Message text
                // inside a single Failure.
                LogContext.GetLogParent().Print.Error(aException);
                return new ServicesResult
                {
                    Status = ResultStatus.失败,
                    Failures = new List<Failure>()
                    {
                        new Failure{ErrorMessage = aException.Message}
                    }
                };
            }
        }

        #endregion

        #region ******* 获取产品信息 GetAllProducts *******
        
        /// <summary>
        /// Fetches the full product list from the login service. Unlike GetFirstProductByType, it
        /// hands back the whole list through aProducts.
        /// </summary>
        internal static ServicesResult GetAllProducts(out List<ProductViewModel> aProducts)
        {
            // Cleared first for the same reason as in GetFirstProductByType: any non-success path
            // leaves aProducts null.
            aProducts = null;

            try
            {
                List<ProductViewModel> aResult = null;

                ServicesResult aGetResult = LoginInterface.GetProducts();
                if (aGetResult.Status == ResultStatus.成功 && aGetResult.Data != null)
                {
                    aResult = aGetResult.GetData<List<ProductViewModel>>();
                    // Only a null conversion result is rejected here. An empty list passes and is
                    // returned with status 成功, so callers must handle zero products themselves.
                    if (aResult == null)
                    {
                        LogContext.GetLogParent().Print.Error("获取企业版产品列表为空，请联系客服检查！");

                        return new ServicesResult
                        {
                            Status = ResultStatus.失败,
                            Failures = new List<Failure>()
                            {
                                new Failure{ErrorMessage = "获取企业版产品列表为空，请联系客服检查！"}
                            }
                        };
                    }

                    aProducts = aResult;
                    // The service's own result object is returned, with the converted list also
                    // exposed through the out parameter.
                    return aGetResult;
                }

                if (aGetResult.Status == ResultStatus.无记录)
                {
                    LogContext.GetLogParent().Print.Error("获取企业版产品列表时为空，请联系客服检查");
                    return new ServicesResult
                    {
                        Status = ResultStatus.失败,
                        Failures = new List<Failure>()
                        {
                            new Failure{ErrorMessage = "获取企业版产品列表为空，请联系客服检查！"}
                        }
                    };
                }

                string aErrorMessage = "获取企业版产品列表出现异常。";
                if (aGetResult.Failures != null && aGetResult.Failures.Count > 0)
                {
                    aErrorMessage = "获取企业版产品列表失败,错误码【" + aGetResult.Failures[0].ErrorCode + "】，错误消息：" + aGetResult.Failures[0].ErrorMessage;
                }

                LogContext.GetLogParent().Print.Error(aErrorMessage);

                return new ServicesResult
                {
                    Status = ResultStatus.失败,
                    Failures = new List<Failure>()
                    {
                        new Failure{ErrorMessage = aErrorMessage}
                    }
                };
            }
            catch (Exception aException)
            {
                LogContext.GetLogParent().Print.Error(aException);

                return new ServicesResult
                {
                    Status = ResultStatus.失败,
                    Failures = new List<Failure>()
                    {
                        new Failure{ErrorMessage = aException.Message}
                    }
                };
            }
        }

        #endregion
        
        #region ******* 获取竞价产品信息 *******
        
        /// <summary>
        /// Returns the bid-product settings for aProductKeyID without converting Data. Callers must
        /// read the payload themselves from the returned result.
        /// </summary>
        internal static ServicesResult GetBidProductSetting(int aProductKeyID)
        {
            try
            {
                // GetManagerProductSetting, GetReportProductSetting and GetShellProductSetting
                // follow the same steps as this method; only the contract-service call and the
                // message texts differ.
                ServicesResult aGetResult = ContractInterface.GetBidProductSetting(aProductKeyID);
                if (aGetResult.Status == ResultStatus.成功 && aGetResult.Data != null)
                {
                    return aGetResult;
                }
                
                if (aGetResult.Status == ResultStatus.无记录)
                {
                    LogContext.GetLogParent().Print.Error("获取竞价产品信息为空，请联系客服检查！");
                    return new ServicesResult
                    {
                        Status = ResultStatus.失败,
                        Failures = new List<Failure>()
                        {
                            new Failure{ErrorMessage = "获取竞价产品信息为空，请联系客服检查！"}
                        }
                    };
                }

                string aErrorMessage = "获取竞价产品信息出现异常。";
                // Same first-Failure rule as in the product methods. Without any Failure entries,
                // the generic text above is what the caller sees.
                if (aGetResult.Failures != null && aGetResult.Failures.Count > 0)
                {
                    aErrorMessage = "获取竞价产品接口信息失败,错误码【" + aGetResult.Failures[0].ErrorCode + "】，错误消息：" + aGetResult.Failures[0].ErrorMessage;
                }

                LogContext.GetLogParent().Print.Error(aErrorMessage);

                return new ServicesResult
                {
                    Status = ResultStatus.失败,
                    Failures = new List<Failure>()
                    {
                        new Failure{ErrorMessage = aErrorMessage}
                    }
                };
            }
            catch (Exception aException)
            {
                LogContext.GetLogParent().Print.Error(aException);
                return new ServicesResult
                {
                    Status = ResultStatus.失败,
                    Failures = new List<Failure>()
                    {
                        new Failure{ErrorMessage = aException.Message}
                    }
                };
            }
        }

        #endregion

        #region ******* 获取管理产品信息 *******
        
        /// <summary>
        /// Returns the manager-product settings for aProductKeyID, passing the contract service's
        /// result through unchanged on 成功 with Data. Other outcomes are normalised to 失败.
        /// </summary>
        internal static ServicesResult GetManagerProductSetting(int aProductKeyID)
        {
            try
            {
                ServicesResult aGetResult = ContractInterface.GetManagerProductSetting(aProductKeyID);

                if (aGetResult.Status == ResultStatus.成功 && aGetResult.Data != null)
                {
                    return aGetResult;
                }
                
                if (aGetResult.Status == ResultStatus.无记录)
                {
                    LogContext.GetLogParent().Print.Error("获取管理产品信息为空，请联系客服检查！");
                    return new ServicesResult
                    {
                        Status = ResultStatus.失败,
                        Failures = new List<Failure>()
                        {
                            new Failure{ErrorMessage = "获取管理产品信息为空，请联系客服检查！"}
                        }
                    };
                }


                string aErrorMessage = "获取管理产品信息出现异常。";
                if (aGetResult.Failures != null && aGetResult.Failures.Count > 0)
                {
                    aErrorMessage = "获取管理产品接口信息失败,错误码【" + aGetResult.Failures[0].ErrorCode + "】，错误消息：" + aGetResult.Failures[0].ErrorMessage;
                }
                LogContext.GetLogParent().Print.Error(aErrorMessage);

                return new ServicesResult
                {
                    Status = ResultStatus.失败,
                    Failures = new List<Failure>()
                    {
                        new Failure{ErrorMessage = aErrorMessage}
                    }
                };
            }
            catch (Exception aException)
            {
                LogContext.GetLogParent().Print.Error(aException);

                return new ServicesResult
                {
                    Status = ResultStatus.失败,
                    Failures = new List<Failure>()
                    {
                        new Failure{ErrorMessage = aException.Message}
                    }
                };
            }
        }

        #endregion
        
        #region ******* 获取报表产品信息 *******
        
        /// <summary>
        /// Returns the report-product settings for aProductKeyID. The status handling and message
        /// building match GetBidProductSetting.
        /// </summary>
        internal static ServicesResult GetReportProductSetting(int aProductKeyID)
        {
            try
            {
                ServicesResult aGetResult = ContractInterface.GetReportProductSetting(aProductKeyID);
                if (aGetResult.Status == ResultStatus.成功 && aGetResult.Data != null)
                {
                    return aGetResult;
                }

                if (aGetResult.Status == ResultStatus.无记录)
                {
                    LogContext.GetLogParent().Print.Error("获取报表产品信息为空，请联系客服检查！");
                    return new ServicesResult
                    {
                        Status = ResultStatus.失败,
                        Failures = new List<Failure>()
                        {
                            new Failure{ErrorMessage = "获取报表产品信息为空，请联系客服检查！"}
                        }
                    };
                }

                string aErrorMessage = "获取报表产品信息出现异常。";
                if (aGetResult.Failures != null && aGetResult.Failures.Count > 0)
                {
                    aErrorMessage = "获取报表产品接口信息失败,错误码【" + aGetResult.Failures[0].ErrorCode + "】，错误消息：" + aGetResult.Failures[0].ErrorMessage;
                }

                LogContext.GetLogParent().Print.Error(aErrorMessage);

                return new ServicesResult
                {
                    Status = ResultStatus.失败,
                    Failures = new List<Failure>()
                    {
                        new Failure{ErrorMessage = aErrorMessage}
                    }
                };
            }
            catch (Exception aException)
            {
                LogContext.GetLogParent().Print.Error(aException);

                return new ServicesResult
                {
                    Status = ResultStatus.失败,
                    Failures = new List<Failure>()
                    {
                        new Failure{ErrorMessage = aException.Message}
                    }
                };
            }
        }
        #endregion

       

        #region ******* 获取集客产品信息 ******* 

        /// <summary>
        /// Returns the shell-product settings for aProductKeyID. A 成功 result with null Data ends as
        /// 失败 with either the generic or the first-Failure message.
        /// </summary>
        internal static ServicesResult GetShellProductSetting(int aProductKeyID)
        {
            try
            {
                ServicesResult aGetResult = ContractInterface.GetShellProductSetting(aProductKeyID);
                if (aGetResult.Status == ResultStatus.成功 && aGetResult.Data != null)
                {
                    return aGetResult;
                }

                if (aGetResult.Status == ResultStatus.无记录)
                {
                    LogContext.GetLogParent().Print.Error("获取集客产品信息为空，请联系客服检查！");
                    return new ServicesResult
                    {
                        Status = ResultStatus.失败,
                        Failures = new List<Failure>()
                        {
                            new Failure{ErrorMessage = "获取集客产品信息为空，请联系客服检查！"}
                        }
                    };
                }

                string aErrorMessage = "获取集客产品信息出现异常。";
                if (aGetResult.Failures != null && aGetResult.Failures.Count > 0)
                {
                    aErrorMessage = "获取集客产品接口信息失败,错误码【" + aGetResult.Failures[0].ErrorCode + "】，错误消息：" + aGetResult.Failures[0].ErrorMessage;
                }

                LogContext.GetLogParent().Print.Error(aErrorMessage);

                return new ServicesResult
                {
                    Status = ResultStatus.失败,
                    Failures = new List<Failure>()
                    {
                        new Failure{ErrorMessage = aErrorMessage}
                    }
                };
            }
            catch (Exception aException)
            {
                LogContext.GetLogParent().Print.Error(aException);

                return new ServicesResult
                {
                    Status = ResultStatus.失败,
                    Failures = new List<Failure>()
                    {
                        new Failure{ErrorMessage = aException.Message}
                    }
                };
            }
        }

        #endregion

        #region ******* 获取合同下的账户 GetAccountsByContract *******

        /// <summary>
        /// Lists the accounts bound to aContractId and tries to fill each account's AccessToken
        /// from a second token request. Token lookup problems leave AccessToken unset but do not
        /// fail the call.
        /// </summary>
        internal static ServicesResult GetAccountsByContract(int aContractId,out List<AccountViewModel> aAccounts)
        {
            // Cleared up front so that every failure and exception path yields null accounts.
            aAccounts = null;
            try
            {
                // The account service takes the contract id as text, so the int is converted with
                // ToString here.
                ServicesResult aGetResult = AccountInterface.AccountListByContract(aContractId.ToString());
                if (aGetResult.Status == ResultStatus.成功 && aGetResult.Data != null)
                {
                    List<AccountViewModel> aTemp = aGetResult.GetData<List<AccountViewModel>>();
                    // When the converted list is null or empty, the token request is skipped. The
                    // method still returns 成功, with aAccounts null or empty.
                    if (aTemp != null && aTemp.Count > 0)
                    {
                        // The dictionary holds the same objects as aTemp, so setting AccessToken
                        // through it updates the list being returned. If two accounts share a
                        // PlatformAccountID, the later one replaces the earlier in the dictionary,
                        // and only it can receive a token. Both ids are still sent in the request.
                        Dictionary<long, AccountViewModel> accountDict = new Dictionary<long, AccountViewModel>();
                        ReqTokens aReqTokens = new ReqTokens { accids = new List<long>() };
                        foreach(var aAccount in aTemp)
                        {
                            aReqTokens.accids.Add(aAccount.PlatformAccountID);
                            accountDict[aAccount.PlatformAccountID] = aAccount;
                        }
                        // A single batch request covers all collected ids. Its outcome is checked
                        // field by field below instead of being reported to the caller.
                        ResutData aResult = new Apis().GetTokens(aReqTokens);
                        // Tokens are applied only when the response exists, has a Body and reports
                        // Success in its header. Otherwise the accounts are returned with
                        // AccessToken left as the service sent it.
                        if(aResult != null && aResult.Body != null && aResult.Header.Status == ResutHeader.ResutStatus.Success)
                        {
                            // The as cast yields null when Body is some other type, which silently
                            // skips token assignment rather than throwing.
                            List<ResToken> aTokes = aResult.Body as List<ResToken>;
                            if (aTokes != null && aTokes.Count > 0)
                            {
                                foreach(var aToken in aTokes)
                                {
                                    // Each token's aid value is looked up in the dictionary and
                                    // its at value copied into AccessToken. Tokens with no
                                    // matching account are ignored, and accounts without a token
                                    // keep their existing AccessToken.
                                    if (accountDict.ContainsKey(aToken.aid))
                                    {
                                        accountDict[aToken.aid].AccessToken = aToken.at;
                                    }
                                }
                            }
                        }
                    }
                    // Reached on every 成功-with-Data path, whether or not tokens were applied, so
                    // aAccounts may be partly or fully without tokens.
                    aAccounts = aTemp;
                    return aGetResult;
                }
                
                if (aGetResult.Status == ResultStatus.无记录)
                {
                    LogContext.GetLogParent().Print.Error("获取账号信息为空，请联系客服检查");
                    return new ServicesResult
                    {
                        Status = ResultStatus.失败,
                        Failures = new List<Failure>()
                        {
                            new Failure{ErrorMessage = "获取账号信息为空，请联系客服检查！"}
                        }
                    };
                }

                string aErrorMessage = "获取账号信息出现异常。";
                if (aGetResult.Failures != null && aGetResult.Failures.Count > 0)
                {
                    aErrorMessage = "获取账号信息失败,错误码【" + aGetResult.Failures[0].ErrorCode + "】，错误消息：" + aGetResult.Failures[0].ErrorMessage;
                }

                LogContext.GetLogParent().Print.Error(aErrorMessage);
                return new ServicesResult
                {
                    Status = ResultStatus.失败,
                    Failures = new List<Failure>()
                    {
                        new Failure{ErrorMessage = aErrorMessage}
                    }
                };
            }
            catch (Exception aException)
            {
                LogContext.GetLogParent().Print.Error(aException);
                return new ServicesResult
                {
                    Status = ResultStatus.失败,
                    Failures = new List<Failure>()
                    {
                        new Failure{ErrorMessage = aException.Message}
                    }
                };
            }
        }
        #endregion

        #region ******* 绑定账户 ******* 

        /// <summary>
        /// Sends one binding request for aAccount under aContractId. It logs and rewrites only 无记录
        /// and exceptions; other outcomes come back as the service produced them.
        /// </summary>
        internal static ServicesResult BindAccount(int aContractId, MBindAccountReq aAccount)
        {
            try
            {
                ServicesResult aGetResult = AccountInterface.Binding(aAccount,aContractId);

                if (aGetResult.Status == ResultStatus.成功 && aGetResult.Data != null)
                {
                    return aGetResult;
                }
                
                if (aGetResult.Status == ResultStatus.无记录)
                {
                    LogContext.GetLogParent().Print.Error("绑定账户返回空，请联系客服检查！");
                    return new ServicesResult
                    {
                        Status = ResultStatus.失败,
                        Failures = new List<Failure>()
                        {
                            new Failure{ErrorMessage = "绑定账户对象为空，请联系客服检查！"}
                        }
                    };
                }
                
                // Any other outcome, including 失败 or 成功 with null Data, is returned exactly as the
                // service gave it, without logging. Callers must inspect its Status and Failures
                // themselves.
                return aGetResult;
            }
            catch (Exception aException)
            {
                LogContext.GetLogParent().Print.Error(aException);
                return new ServicesResult
                {
                    Status = ResultStatus.失败,
                    Failures = new List<Failure>()
                    {
                        new Failure{ErrorMessage = aException.Message}
                    }
                };
            }
        }

        /// <summary>
        /// Fire-and-forget wrapper around BindAccount that returns at once. The result arrives
        /// later through aCallback, or is discarded when aCallback is null.
        /// </summary>
        internal static void BindAccountAsync(int aContractId,MBindAccountReq aAccount, Action<ServicesResult> aCallback)
        {
            try
            {
                // The lambda captures aContractId, aAccount and aCallback. Changes the caller
                // makes to aAccount before the work item runs are seen by BindAccount.
                System.Threading.ThreadPool.QueueUserWorkItem((o) =>
                {
                    try
                    {
                        ServicesResult aResult = BindAccount(aContractId,aAccount);
                        // The callback runs on the thread-pool thread, not the caller's thread.
                        // Work that must run on a particular thread has to be dispatched from
                        // inside the callback.
                        if (aCallback != null) aCallback(aResult);
                    }
                    catch (Exception aException)
                    {
                        // Catches exceptions thrown by the callback itself. They are only logged,
                        // so the caller never learns that its callback failed.
                        LogContext.GetLogParent().Print.Error(aException);
                    }
                });
            }
            catch (Exception aException)
            {
                // Catches failures to queue the work item. In that case the callback is never
                // invoked.
                LogContext.GetLogParent().Print.Error(aException);
            }
        }
        #endregion

        #region ******* 解绑定账号 ******* 

        /// <summary>
        /// Sends one request to unbind all of aAccountIDs from aContractId and normalises the
        /// outcome to 成功 or 失败, like the product methods.
        /// </summary>
        internal static ServicesResult UnbindAccounts(int aContractId, List<int> aAccountIDs)
        {
            try
            {
                // A null aAccountIDs makes ToArray throw NullReferenceException, which the catch
                // below turns into a 失败 result with that exception's message.
                ServicesResult aGetResult = AccountInterface.Disbinding(aAccountIDs.ToArray(),aContractId);

                if (aGetResult.Status == ResultStatus.成功 && aGetResult.Data != null)
                {
                    return aGetResult;
                }
               
                if (aGetResult.Status == ResultStatus.无记录)
                {
                    LogContext.GetLogParent().Print.Error("解绑账户返回空，请联系客服检查！");
                    return new ServicesResult
                    {
                        Status = ResultStatus.失败,
                        Failures = new List<Failure>()
                        {
                            new Failure{ErrorMessage = "解绑账户对象为空，请联系客服检查！"}
                        }
                    };
                }
                
                // Used when the failure carries no Failure entries, such as a 成功 status with null
                // Data.
                string aErrorMessage = "解绑账户出现异常。";
                if (aGetResult.Failures != null && aGetResult.Failures.Count > 0)
                {
                    aErrorMessage = "解绑账户失败,错误码【" + aGetResult.Failures[0].ErrorCode + "】，错误消息：" + aGetResult.Failures[0].ErrorMessage;
                }

                LogContext.GetLogParent().Print.Error(aErrorMessage);
                return new ServicesResult
                {
                    Status = ResultStatus.失败,
                    Failures = new List<Failure>()
                    {
                        new Failure{ErrorMessage = aErrorMessage}
                    }
                };
            }
            catch (Exception aException)
            {
                LogContext.GetLogParent().Print.Error(aException);
                return new ServicesResult
                {
                    Status = ResultStatus.失败,
                    Failures = new List<Failure>()
                    {
                        new Failure{ErrorMessage = aException.Message}
                    }
                };
            }
        }

        /// <summary>
        /// Runs UnbindAccounts on a thread-pool thread and passes its result to aCallback, which
        /// may be null.
        /// </summary>
        internal static void UnbindAccountsAsync(int aContractId, List<int> aAccountIDs, Action<ServicesResult> aCallback)
        {
            try
            {
                // The list reference, not a copy, is captured, and ToArray runs only when the work
                // item starts. Ids added or removed by the caller before then change what is sent.
                System.Threading.ThreadPool.QueueUserWorkItem((o) =>
                {
                    try
                    {
                        ServicesResult aResult = UnbindAccounts(aContractId, aAccountIDs);
                        // The callback is invoked on the pool thread, and any exception it throws
                        // is logged below rather than passed back.
                        if (aCallback != null) aCallback(aResult);
                    }
                    catch (Exception aException)
                    {
                        LogContext.GetLogParent().Print.Error(aException);
                    }
                });
            }
            catch (Exception aException)
            {
                // A failure to queue the work item is only logged, so aCallback is not called in
                // that case.
                LogContext.GetLogParent().Print.Error(aException);
            }
        }
        #endregion
    }
}
