/*
 * Hooks the first instance into Unity's log callback. Depending on its public flags, it appends
 * each message to a file under persistentDataPath and posts error, exception and assert messages
 * to a fixed web endpoint. The file sits in a folder per login when LoginManager.LoginID is set,
 * and the writer is reopened when that id changes. The static properties read and set the active
 * instance's flags; with no instance they return false and ignore writes.
 */
using UnityEngine;
using System.Collections;
using System.IO;

public class LogRedirector : MonoBehaviour
{
    const string _url = "http://203.0.113.201/b5/errlog/errlog.php";
    string _loginId;
    string _path;
	
    /// <summary>
    /// The first instance to wake becomes the active one; later instances neither register nor
    /// replace it.
    /// </summary>
    static LogRedirector _instance = null;
    public bool _redirectToFile = false;
    public bool _deleteLogFileAuto = false;
    public bool _redirectErrorToNet = false;
    public bool _redirectErrorToNetInEditor = false;    
    bool _registerCallback;
	
    public static bool redirectToFile
    {
        set
        {
            if (_instance)
            {
                _instance._redirectToFile = value;
            }
        }
        get
        {
            // Uses Unity's object truth test, so a destroyed instance also reads as false.
            return _instance && _instance._redirectToFile;
        }
    }
	
    public static bool redirectErrorToNet
    {
        set
        {
            if (_instance)
            {
                _instance._redirectErrorToNet = value;
            }
        }
        get
        {
            return _instance && _instance._redirectErrorToNet;
        }
    }
	
    void Awake()
    {
        if (!_instance)
        {
            _instance = this;
            _path = Application.persistentDataPath + "/redirectLog.txt";
            Application.RegisterLogCallback(LogCallbackHandler);
        }
    }
	
    void OnDestroy()
    {
        if (_instance == this)
        {
            _instance = null;
            // Only the active instance removes the callback when it is destroyed.
            Application.RegisterLogCallback(null);
        }
    }
	
    StreamWriter _streamWriter = null;
    StreamWriter GetStreamWriter()
    {
        string fileName = _path;
        // The path is worked out again only when the login id differs from the cached one;
        // otherwise _path is reused.
        if (_loginId != LoginManager.LoginID)
        {
            _loginId = LoginManager.LoginID;
            if (string.IsNullOrEmpty(_loginId))
            {
                fileName = Application.persistentDataPath + "/redirectLog.txt";
            }
            else
            {
                // If the per-login folder can't be checked or created, logging falls back to the
                // shared file at the root.
                try
                {
                    if (!Directory.Exists(Application.persistentDataPath + "/" + _loginId))
                    {
                        Directory.CreateDirectory(Application.persistentDataPath + "/" + _loginId);
                    }
                    fileName = Application.persistentDataPath + "/" + _loginId + "/redirectLog.txt";
                }
                catch
                {
                    fileName = Application.persistentDataPath + "/redirectLog.txt";
                }
            }
        }
		
        // A new writer is opened on first use or when the path changed.
        if (_streamWriter == null || _path != fileName)
        {
            _path = fileName;
            if (_deleteLogFileAuto)
            {
                // This constructor truncates, so each reopen starts an empty file; the other
                // branch appends. AutoFlush pushes every line to disk at once.
                _streamWriter = new StreamWriter(fileName);
                _streamWriter.AutoFlush = true;
            }
            else
            {
                _streamWriter = new StreamWriter(fileName, true);
                _streamWriter.AutoFlush = true;
            }
        }
        return _streamWriter;
    }
	
    void LogCallbackHandler(string logString, string stackTrace, LogType logType)
    {
        // Any failure while writing or uploading is swallowed inside the callback.
        try
        {
            // Each entry is the time, login id, log type and message, then the stack trace on the
            // following lines.
            string log = System.DateTime.Now + ":" + LoginManager.LoginID + "$" + logType + ": " + logString + "\n" + stackTrace;
			
            if (_redirectToFile)
            {
                StreamWriter streamWriter = GetStreamWriter();
                streamWriter.WriteLine(log);
            }
			
            if (_redirectErrorToNet)
            {
                if (logType == LogType.Error || logType == LogType.Exception || logType == LogType.Assert)
                {
                    UploadLog(log);
                }
            }
        }
        catch
        {
        }
    }
	
    void UploadLog(string log)
    {
        // In the editor, uploads happen only when _redirectErrorToNetInEditor is set.
        if (!Application.isEditor || _redirectErrorToNetInEditor)
        {
            StartCoroutine(UploadCoroutine(log));
        }
    }
	
    IEnumerator UploadCoroutine(string log)
    {    
        WWWForm form = new WWWForm();
        form.AddField("loginid", LoginManager.LoginID);
        form.AddField("platform", Application.platform.ToString());
        form.AddField("log", log);

        // Posts the login id, platform name and full log entry as form fields.
        WWW download = new WWW(_url, form);
        yield return download;

        if (download.error != null)
        {
        }
    }

    void OnLevelWasLoaded()
    {
        // Registers the handler again after each level load.
        Application.RegisterLogCallback(LogCallbackHandler);
    }
}
