/*
 * Builds one pipe-separated record for a URI: player identifier, session id, UTC seconds at
 * creation, duration, URI, parameter and type. init cleans the string and splits it on '#'.
 * calculateDuration later measures the time since init, and getURIFormatted joins the fields.
 */
using UnityEngine;
using System;

public class URIObj
{
    private static readonly char[] _delimiter = new char[] {'#'};

    // STATIC:
    public static string	playerBVIdentifier;

    // Props:
    private string		_URI;
    private string		_param;
    private string 		_timestampUTCSec;
    private string 		_sessionId;
    private string 		_duration;
    private long		_creationMS;
    private byte		_type;
    private string		_fullURI;

    public string fullURI
	{
		get{return _fullURI;}
	}
    
    public void init(string fullURI, byte type, bool isCard=false)
    {
		_sessionId 			= SceneControl.sessionId.ToString();
		_timestampUTCSec 	= ((long)(EpochUtils.getNowUTCSeconds())).ToString();
		_creationMS			= (long)(Time.time * 1000);
		_duration			= "0";
		// Quotes and spaces are removed, while commas, semicolons, backslashes and double quotes
		// become 'x'. For example, "shop page#item,2" → "shoppage#itemx2".
		_fullURI			= fullURI = fullURI.Replace("\'", string.Empty);
		_fullURI			= fullURI = fullURI.Replace(" ", string.Empty);
		_fullURI			= fullURI = fullURI.Replace(",", "x");
		_fullURI			= fullURI = fullURI.Replace(";", "x");
		_fullURI			= fullURI = fullURI.Replace("\\", "x");
		_fullURI			= fullURI = fullURI.Replace("\"", "x");
		_fullURI			= fullURI = fullURI.Replace("\'", "x");

		// The URI is the text before the first '#', and the parameter is the text up to any second
		// '#'. "shoppage#itemx2" → "shoppage" and "itemx2".
		string[] parts 		= fullURI.Split(_delimiter);
		_URI 			    = parts[0];
		_param 				= parts.Length > 1 ? parts[1] : string.Empty;
		_type 				= type;
    }

    public void calculateDuration()
    {
        // Gives tenths of a second since init. Example: created at 2.0 s and called at 3.25 s →
        // (3250 − 2000) / 100 = 12.5 → 12, because Math.Round rounds halves to even. Before this
        // call the duration is "0".
        _duration = Math.Round(((Time.time * 1000) - _creationMS) / 100).ToString();
    }

	public string getURIFormatted()
    {
		// playerBVIdentifier is static and shared by every record, and _type is written as its
		// number.
		return playerBVIdentifier + "|" + _sessionId + "|" +  _timestampUTCSec + "|" + _duration + "|" + _URI + "|" + _param + "|" + _type;
    }
}
