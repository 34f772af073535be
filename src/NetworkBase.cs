/*
 * The packet contract for NetworkManager: a URL and a JSON body go out, and Receive gets back code
 * 0 or -1 with the response text.
 */
using UnityEngine;

public abstract class NetworkBase
{
	public bool m_bIsFinished;
	public bool m_bIsSuccess;
	
	public NetworkBase()
	{
		m_bIsFinished = false;
		m_bIsSuccess = false;
	}
	
	public abstract string GetURL();
	
	public abstract string Request();
	
	public abstract void Receive(int nResultCode, string strResult, string strError);
}
