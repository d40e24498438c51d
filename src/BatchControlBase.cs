/*
 * Collects records in one of two local log files and sends them on a timer through a supplied send
 * delegate, so writes can go to the other file while one is out. Derived classes supply the
 * payload through getDataObject. saveToFile switches files if the current one is being sent,
 * writes the record, and marks that file as holding data. sendBatch records which file is out and
 * sends. onSendDataResponse clears that file's flag on success and can delete the file. Lines can
 * be passed through a renderer from SaveLoadManager on write and read.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public abstract class BatchControlBase
{
	/// <summary>
	/// -1 means no interval is registered; init sets this only when repeatTimeSec is above 0.
	/// </summary>
	protected int _currentIntervalRate = -1;

	protected delegateNetworkSendData 	_sendDataCall;

	protected string _batchName;
	public string batchName 
	{
		get{return _batchName;}
	}
	
	protected string _command;

	private bool _useLogA;
	private bool _deleteFileOnServerSuccess;

	protected string _saveDirPath;
	protected string _saveFileAFullPath;
	protected string _saveFileBFullPath;

	private string _saveFileA;
	private string _saveFileB;

	/// <summary>
	/// Whether each full path holds unsent data. batchHasData indexes it directly, so a path never
	/// passed to setBatchHasData throws KeyNotFoundException.
	/// </summary>
	private Dictionary<string, bool> _fileNeedsToSendToDB;
	/// <summary>
	/// The file whose data awaits a server reply; empty when none.
	/// </summary>
	protected string _saveFullPathNameBeingSent;
	
	protected bool _useCH;
	protected skCH_MaterialRenderer _skCH_renderer;
	protected delegateNetworkData _sendDataResponseCallback;

	protected bool _initted;

	//---------------------------
	//  Derived Classes Required Interfaces
	//--------------------------
	public abstract Hashtable getDataObject();	

	public virtual void init(	string 						batchName, 
							 	string						command, 
							 	delegateNetworkSendData 	sendDataCall, 
							 	int 						repeatTimeSec, 
							 	string 						saveDirPath, 
							 	string 						saveFileNameA, 
							 	string 						saveFileNameB, 
								bool 						deleteFileOnServerSuccess, 
								bool 						forceNoEncryption=false)
	{
		_initted = true;

		_batchName = batchName;
		_command = command;
		_sendDataCall = sendDataCall;
		_deleteFileOnServerSuccess = deleteFileOnServerSuccess;
		
		_fileNeedsToSendToDB = new Dictionary<string, bool>();
		
        _saveDirPath = saveDirPath;
		setupLogFiles( saveFileNameA, saveFileNameB );
		// These reset the flags set in setupLogFiles, so data left from an earlier run is not sent
		// until new data is saved or forceSendData runs.
		setBatchHasData( _saveFileAFullPath, false );
		setBatchHasData( _saveFileBFullPath, false );

		_saveFullPathNameBeingSent = string.Empty;

        // With forceNoEncryption true, _useCH keeps its existing value (false on a new object).
        if (!forceNoEncryption)
        {
            _useCH = !MonoSingletonNoCreate<DebugManager>.instance.dontProcessLocalData;
        }
		
		if(_useCH)
		{
            _skCH_renderer = MonoSingletonNoCreate<SaveLoadManager>.instance.getMaterialRenderer(null, null);
		}
		
		// Built once, so each send passes the same delegate instance.
		_sendDataResponseCallback = new delegateNetworkData(onSendDataResponse);

		//Repeat (if needed) this part of the batch process:
		if( repeatTimeSec > 0 )
		{
			_currentIntervalRate = repeatTimeSec;
			IntervalControl.registerTimeCallBack( sendBatch, repeatTimeSec, false );
		}
	}

	/// <summary>
	/// Ignores rates that are not positive or are unchanged. Example: 30 → 60 removes the timer and
	/// registers it again. Before init, only the stored rate changes.
	/// </summary>
	public void changeMyIntervalRate(int newRate = -1)
	{
		if ((newRate > 0) && (newRate != _currentIntervalRate))
		{
			_currentIntervalRate = newRate;
			if (_initted)
			{
				IntervalControl.removeTimeCallBack(sendBatch);
				IntervalControl.registerTimeCallBack( sendBatch, _currentIntervalRate, false );
			}
		}
	}
	
	/// <summary>
	/// Deletes both files but leaves their has-data flags as they were.
	/// </summary>
	public virtual void purgeDataObjs()
	{
		if( fileExists(_saveFileAFullPath) )
			MonoSingletonNoCreate<SaveLoadManager>.instance.deleteFile( _saveFileAFullPath );
		if( fileExists(_saveFileBFullPath) )
			MonoSingletonNoCreate<SaveLoadManager>.instance.deleteFile( _saveFileBFullPath );
	}
	
	protected virtual void saveToFile( string data, bool append )
	{
		// Must come before the write, so that a record never lands in the file currently being
		// sent.
		switchLogFileIfNeeded();
		writeToDisk( new string[] { data }, append );
		if( !batchHasData( currSaveFileFullPath) )
			setBatchHasData( currSaveFileFullPath, true );
	}
	
	protected void writeToDisk( string[] data, bool append )
	{
        // With this debug flag set, nothing is written and every line is skipped.
        if (MonoSingletonNoCreate<DebugManager>.instance.dontSaveOnInterval)
        {
            return;
        }
        data = processIfEnabled( data );
		MonoSingletonNoCreate<SaveLoadManager>.instance.saveFile( currSaveFileFullPath, data, append );
	}
	
	protected string currSaveFileFullPath
	{
		get{return _useLogA ? _saveFileAFullPath : _saveFileBFullPath;}
	}

	protected bool fileExists( string filePath )
    {
		return MonoSingletonNoCreate<SaveLoadManager>.instance.fileExists( filePath );
    }
	
	protected string[] processIfEnabled( string[] data )
    {
		string[] returnData = new string[data.Length];
		for( int i=0; i<data.Length; i++ )
			returnData[i] = processIfEnabled( data[i] );
		return returnData;
	}
	
	protected string processIfEnabled( string data )
    {
		return _useCH ? _skCH_renderer.Process( data ) : data;
	}
	
	/// <summary>
	/// This overload rewrites the given array in place and returns it, while the List overload
	/// builds a new array.
	/// </summary>
	protected string[] deProcessIfEnabled( string[] data )
    {
		if( !_useCH )
			return data;

		for( int i=0; i<data.Length; i++ )
			data[i] = _skCH_renderer.DeProcess( data[i] );
		return data;
	}
	
	protected string deProcessIfEnabled( string data )
    {
		return _useCH ? _skCH_renderer.DeProcess( data ) : data;
	}
	
	protected string[] deProcessIfEnabled( List<string> data )
	{
		string[] returnData = new string[data.Count];
		for( int i=0; i<data.Count; i++ )
			returnData[i] = deProcessIfEnabled( data[i] );
		return returnData;
	}
	
	/// <summary>
	/// Example: A is out and A is current → writes move to B. Once switched, the names no longer
	/// match, so later calls keep B.
	/// </summary>
	protected void switchLogFileIfNeeded()
	{
		if( _saveFullPathNameBeingSent == currSaveFileFullPath )
        {
            _useLogA = !_useLogA;
		}
	}
	
	protected bool batchHasData( string fullPathName )
	{
		return _fileNeedsToSendToDB[fullPathName];
	}
	
	protected void setBatchHasData( string fullPathName, bool hasData )
	{
		_fileNeedsToSendToDB[fullPathName] = hasData;
	}
	
	private void deleteLogFile( string nameOfFile )
	{
		MonoSingletonNoCreate<SaveLoadManager>.instance.deleteFile(nameOfFile);
	}

	/// <summary>
	/// Only the current file's flag is checked. Setting the being-sent path makes the next
	/// saveToFile move to the other file.
	/// </summary>
	protected virtual void sendBatch( float deltaTime=0)
	{
        if (batchHasData(currSaveFileFullPath))
        {
            _saveFullPathNameBeingSent = currSaveFileFullPath;
            sendData(_command, getDataObject(), _sendDataResponseCallback);
        }
	}

	/// <summary>
	/// Marks the current file as holding data even if it is empty, so sendBatch always sends it.
	/// </summary>
	public virtual void forceSendData()
	{
		setBatchHasData( currSaveFileFullPath, true );
		sendBatch();
	}

	protected virtual void sendData(string command, Hashtable dataObj, delegateNetworkData callBack=null)
	{
        if (MonoSingletonNoCreate<DebugManager>.instance.dontSaveOnInterval)
        {
            return;
        }

		// The fourth argument is always passed as null.
		if(_sendDataCall != null && InternetConnectionControl.canAttemptServerCall())
			_sendDataCall(command, dataObj, callBack, null);
	}
	
	private void onSendDataResponse( object dataObject, string binary="" )
	{
		if( dataObject == null)
        {
            Debug.Log("ERROR sending batch to server where dataObject=null!");
			return;
		}

		Dictionary<string, object> obj = (Dictionary<string, object>)dataObject;
		// A reply counts as success only if "s" is present and true. On any failure the flags and
		// the being-sent path stay, so writes keep going to the other file.
		if(!obj.ContainsKey("s") || !(bool)obj["s"])
        {
            Debug.Log("ERROR sending batch to server!");
			return;
		}
		
		_fileNeedsToSendToDB[_saveFullPathNameBeingSent] = false;
		if( _deleteFileOnServerSuccess == true )
        {
            deleteLogFile( _saveFullPathNameBeingSent );
		}
		_saveFullPathNameBeingSent = String.Empty;
	}
	
	/// <summary>
	/// Example: only A exists → A; only B → B; neither → A, which the first save creates; both → A.
	/// </summary>
	private void setupLogFiles( string fileNameA, string fileNameB )
	{
		_saveFileA = fileNameA;
		_saveFileB = fileNameB;

		_saveFileAFullPath = _saveDirPath + fileNameA;
		_saveFileBFullPath = _saveDirPath + fileNameB;
		bool fileAExists = fileExists( _saveFileAFullPath );
		bool fileBExists = fileExists( _saveFileBFullPath );
		if( fileAExists )
			setBatchHasData( _saveFileAFullPath, true );
		if( fileBExists )
			setBatchHasData( _saveFileBFullPath, true );

		//	Only log to A if it exists and BOTH files exist:	-OR-	If A doesn't exist, to handle fringe cases where B might still exist 
		//		and we need to log to it since A doesn't exist, or A does not exist but maybe B doesn't exist also it will be created..
		_useLogA = ( fileAExists || !fileBExists );
	}

	/// <summary>
	/// Replaces the renderer even when _useCH is false.
	/// </summary>
	public void reInitMaterialRenderer()
	{
		_skCH_renderer = MonoSingletonNoCreate<SaveLoadManager>.instance.getMaterialRenderer(null, null);
	}

	/// <summary>
	/// _saveDirPath is left unchanged. Flags are set for the new paths so batchHasData can read
	/// them, and the entries for the old paths stay in the dictionary.
	/// </summary>
	public void switchDir(string newDir)
	{
		_saveFileAFullPath = newDir + _saveFileA;
        _saveFileBFullPath = newDir + _saveFileB;
        setBatchHasData( _saveFileAFullPath, false );
        setBatchHasData( _saveFileBFullPath, false );
	}
}
