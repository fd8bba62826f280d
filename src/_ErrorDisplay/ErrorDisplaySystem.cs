/*
 * Looks up error codes in the table loaded from Data/ErrorCodeData and shows them: codes whose
 * ErrorType is 1 or 2 go to every registered IErrorDispatcher, other known codes to the generic
 * command error UI.
 */
using System;
using System.Collections.Generic;
using Assets.Core.DataManager;
using Assets.GameLogic.Data;
using _ErrorDispatcher;

namespace _ErrorDisplay
{
    public class ErrorDisplaySystem : IDisposable, IErrorDisplaySystem
    {
        DataManager<ErrorCodeData> _errorCodeData = new DataManager<ErrorCodeData>();
        private List<IErrorDispatcher> _errorDispatcherList = new List<IErrorDispatcher>();

        public ErrorDisplaySystem()
        {
            _errorCodeData.Load("Data/ErrorCodeData");
        }

        /// <summary>
        /// Listeners are kept in registration order without deduplication, so registering twice
        /// dispatches twice.
        /// </summary>
        public void RegisterErrorLister(IErrorDispatcher errorDispatcher)
        {
            _errorDispatcherList.Add(errorDispatcher);
        }

        public void Dispose()
        {
            
        }

        public ErrorCodeData GetErrorData(ushort errorID)
        {
            return _errorCodeData.GetData(errorID) as ErrorCodeData;
        }

        public void ShowServerError(ushort errCode, CProto.command cmd)
        {
            // Zero means no error, so only positive codes are shown.
            if (errCode > 0)
            {
                ShowError(cmd, (ErrorCodeDef.CONSTANT)errCode);
            }
        }

        public void ShowError(CProto.command cmd, ErrorCodeDef.CONSTANT errCode)
        {
            var errData = GetErrorData((ushort)errCode);
            // Codes missing from the table show nothing at all.
            if (errData == null) return;
            if(errData.ErrorType == 1 || errData.ErrorType == 2)
            {
                foreach (var errorDispatcher in _errorDispatcherList)
                {
                    errorDispatcher.ErrorDispatcher(cmd, errCode);
                }
            }
            else
            {
                UIManager.ShowCmdError(cmd, errCode, null);
                // After the already-bound-account error is shown, the FB session (when logged in)
                // and the GoogleAccountManager session are both logged out.
                if (errCode == ErrorCodeDef.CONSTANT.ERROR_ACCOUNT_ALREADY_BIND)
                {
                    if (true == FB.IsLoggedIn)
                    {
                        FB.Logout();
                    }
                    GoogleAccountManager.GoogleLogout();
                }
            }
        }
    }
}
