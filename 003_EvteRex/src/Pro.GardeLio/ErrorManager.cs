/*
 * Turns text or numeric error codes into messages from the Error resource table and wraps them in
 * ValidResult objects. Each lookup uses an underscore followed by the code as its key. Lookup
 * exceptions are logged and not thrown; they yield false or a fallback message that contains the
 * code. Success is reported by one shared ValidResult whose IsError is false.
 */
using System;
using System.Text;


namespace Pro.GardeLio
{
    public class ErrorManager
    {
        /// <summary>
        /// Every no-error result handed out is this single instance. Its initializer overrides the
        /// constructor's default of IsError true.
        /// </summary>
        static ValidResult NoError = new ValidResult() { IsError = false };

        /// <summary>
        /// Returns true only when the table has a non-empty entry for the code, so code "42" is
        /// checked as key "_42". A lookup exception is logged and counts as absent.
        /// </summary>
        public static bool ExistErrorCode(string code)
        {
            try
            {
                if (string.IsNullOrEmpty(Error.ResourceManager.GetString("_" + code)))
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
            catch (Exception ex)
            {
                Custom.Log.MyLog.Log.Print.Error(ex);
                return false;
            }
        }

        /// <summary>
        /// Numeric overload: 42 concatenates to the same key "_42" as the string overload.
        /// </summary>
        public static bool ExistErrorCode(long code)
        {
            try
            {
                if (string.IsNullOrEmpty(Error.ResourceManager.GetString("_" + code)))
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
            catch (Exception ex)
            {
                Custom.Log.MyLog.Log.Print.Error(ex);
                return false;
            }
        }

        #region GetErrorMessage

        /// <summary>
        /// A missing entry, an empty entry and a lookup exception all give the same fallback text
        /// with the code in it, so callers always receive a string.
        /// </summary>
        public static string GetErrorMessage(string code)
        {
            try
            {
                string str = string.Empty;

                str = Error.ResourceManager.GetString("_" + code);

                if (string.IsNullOrEmpty(str))
                {
                    return string.Format("未知系统错误({0})", code);
                }
                else
                {
                    return str;
                }
            }
            catch (Exception ex)
            {
                Custom.Log.MyLog.Log.Print.Error(ex);
                return string.Format("未知系统错误({0})", code);
            }
        }

        public static string GetErrorMessage(long code)
        {
            try
            {
                string str = string.Empty;

                str = Error.ResourceManager.GetString("_" + code);
                
                if (string.IsNullOrEmpty(str))
                {
                    return string.Format("未知系统错误({0})", code);
                }
                else
                {
                    return str;
                }
            }
            catch (Exception ex)
            {
                Custom.Log.MyLog.Log.Print.Error(ex);
                return string.Format("未知系统错误({0})", code);
            } 
        }

        #endregion

        #region GetValidationResult

        /// <summary>
        /// The message comes from the string overload of GetErrorMessage. If building the result
        /// throws, the error is logged and the shared success result is returned instead.
        /// </summary>
        public static ValidResult GetValidationResult(long aCode)
        {
            try
            {
                return new ValidResult() { IsError = true, ErrorCode = aCode, Message = GetErrorMessage(aCode.ToString()) };
            }
            catch (Exception ex)
            {
                Custom.Log.MyLog.Log.Print.Error(ex);
                return NoError;
            }
        }

        public static ValidResult GetValidationResult()
        {
            return NoError;
        }

        #endregion
    }

    public class ValidResult
    {
        /// <summary>
        /// New results default to being errors, so a caller building one by hand must set IsError
        /// to false to report success.
        /// </summary>
        public ValidResult()
        {
            IsError = true;
        }

        public long UUID { get; set; }

        public string ColumnName { get; set; }

        /// <summary>
        /// 是否是错误的
        /// </summary>
        public bool IsError { get; set; }

        /// <summary>
        /// 错误代码
        /// </summary>
        public long ErrorCode { get; set; }

        /// <summary>
        /// 提示消息
        /// </summary>
        public string Message { get; set; }

        /// <summary>
        /// 链接地址
        /// </summary>
        public string Link { get; set; }

        /// <summary>
        /// 扩展数据
        /// </summary>
        public Object Tag { get; set; }
    }
}
