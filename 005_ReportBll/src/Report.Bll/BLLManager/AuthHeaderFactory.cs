/*
 * Turns an account id, given as a number or as text, into an API auth header carrying that
 * account's access token and OutId. The account is looked up through the static lookup delegate on
 * AccountManager, and any failure is logged and yields null.
 */
using Pro.ServicesAPI.Model.Data;
using Pro.QH360API.Common;
using System;
using Pro.Common;
using Report.Bll.Log;

namespace Report.Bll.BLLManager
{
    public class AuthHeaderFactory
    {
        public static APIAuthHeader GetAuthHeaderByID(long aID)
        {
            // Zero returns null at once, without calling the lookup delegate.
            if (aID == 0)
                return null;

            try
            {
                // D_GetAccountByOID is a static delegate assigned elsewhere; if it is still null
                // the call throws, and the catch below turns that into a logged null.
                AccountViewModel avm = AccountManager.D_GetAccountByOID(aID);

                if (avm != null)
                {
                    APIAuthHeader header = new APIAuthHeader() { accessToken = avm.AccessToken, accountID = avm.OutId };
                    return header;

                }
                return null;
            }
            catch (Exception ex)
            {
                BllLog.Bll.Print.Error(ex);
                return null;
            }
        }
        public static APIAuthHeader GetAuthHeaderByID(string aID)
        {
            if (string.IsNullOrEmpty(aID))
                return null;

            try
            {
                // No zero check follows the conversion; whatever MyConvert.ToLong produces goes
                // straight to the lookup.
                long id = MyConvert.ToLong(aID);

                AccountViewModel avm = AccountManager.D_GetAccountByOID(id);
                if (avm != null)
                {
                    APIAuthHeader header = new APIAuthHeader() { accessToken = avm.AccessToken, accountID = avm.OutId };
                    return header;

                }
                return null;
            }
            catch (Exception ex)
            {
                BllLog.Bll.Print.Error(ex);
                return null;
            }
        }

    }
}
