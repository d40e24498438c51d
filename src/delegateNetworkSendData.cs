/*
 * Signature for sending a command with a Hashtable and success and failure callbacks.
 */
using System.Collections;

public delegate void delegateNetworkSendData(string command, Hashtable dataObj, delegateNetworkData callBack, delegateNetworkData failCallBack);
