/*
 * Defines error display: registering a dispatcher, showing errors for a command, where
 * ShowServerError takes the code first and ShowError takes it second, and looking up error data.
 */
using Assets.GameLogic.Data;
using System;

public interface IErrorDisplaySystem : IDisposable
{
	void RegisterErrorLister(_ErrorDispatcher.IErrorDispatcher errorDispatcher);

	void ShowServerError(ushort errCode, CProto.command cmd);

	void ShowError(CProto.command cmd, ErrorCodeDef.CONSTANT errCode);

	ErrorCodeData GetErrorData(ushort errorID);
}
