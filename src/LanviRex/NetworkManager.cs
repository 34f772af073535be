/*
 * A singleton MonoBehaviour that posts request packets as UTF-8 JSON and reports each outcome
 * through the packet's Receive. With no network reachability it fails the packet at once with code
 * -1. Otherwise a coroutine posts the packet's Request body to its GetURL and waits up to about 5
 * seconds. Receive gets 0 with the response text when there is no error, and -1 after an error or
 * a timeout.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text;

namespace LanviRex
{
	public class NetworkManager : MonoBehaviour 
	{
		private static NetworkManager _instance = null;
		/// <summary>
		/// Base address that packets combine with their own paths.
		/// </summary>
		public string DefaultURL = "https://studio.example/";
		
		public static NetworkManager instance
		{
			get
			{
				// The first existing NetworkManager in the scene is used. If there is none, one is
				// created on a new GameObject that persists across scene loads.
				if (_instance == null)
				{
					_instance =  FindObjectOfType(typeof(NetworkManager)) as NetworkManager;
					
					if(_instance == null)
					{
						GameObject container = new GameObject("NetworkManager");
						DontDestroyOnLoad(container);
						_instance = container.AddComponent(typeof(NetworkManager)) as NetworkManager;
					}
				}
				
				return _instance;
			}
		}	
		
		/// <summary>
		/// applicationFlag selects the application/json content type instead of text/json.
		/// </summary>
		public void Web_Request(NetworkBase requestPacket, bool applicationFlag = false)
		{
			// Only this early path sets m_bIsFinished and m_bIsSuccess. The coroutine path leaves
			// any status to the packet's Receive.
			if(Application.internetReachability == NetworkReachability.NotReachable)
			{
				requestPacket.m_bIsFinished = true;
				requestPacket.m_bIsSuccess = false;
				if(requestPacket != null)
				{
					requestPacket.Receive(-1, string.Empty, string.Empty);
				}
			}
			else
			{
				StartCoroutine(SendPacket(requestPacket.GetURL(), requestPacket, applicationFlag));
			}
		}
		
		private IEnumerator SendPacket(string URL, NetworkBase baseData, bool applicationFlag = false)
		{
			string data = baseData.Request();
			
			System.Text.UTF8Encoding encoding = new System.Text.UTF8Encoding();
			
			Dictionary<string, string > header = new Dictionary<string, string>();

			if(applicationFlag)
			{
				header.Add("Content-Type", "application/json");	
			}
			else
			{
				header.Add("Content-Type", "text/json");
			}

			// Content-Length uses the UTF-8 byte count, which can exceed the character count: é is
			// one character but two bytes.
			header.Add("Content-Length", encoding.GetByteCount(data).ToString());
			
			WWW sendWWW = new WWW(URL, encoding.GetBytes(data), header);
			
			float timer = 0f;
			bool failed = false;
			// The timer adds Time.deltaTime, so it follows Unity's time scale. After more than 5
			// seconds the request is disposed and Receive gets -1 with empty strings.
			while(!sendWWW.isDone)
			{
				if(timer > 5)
				{
					failed = true;
					break;
				}
				timer += Time.deltaTime;
				yield return 0;
			}
			
			if(failed)
			{
				if(sendWWW != null)
				{
					sendWWW.Dispose();
				}
				
				if(baseData != null)
				{
					baseData.Receive(-1, string.Empty, string.Empty);
				}
				
				yield break;
			}
			
			if(string.IsNullOrEmpty(sendWWW.error))
			{
				if(baseData != null)
				{
					baseData.Receive(0, sendWWW.text, sendWWW.error);
				}
			}
			else
			{
				if(baseData != null)
				{
					baseData.Receive(-1, sendWWW.text, sendWWW.error);
				}
			}
			sendWWW.Dispose();
		}

		/// <summary>
		/// Sends a GET with no body and no callback. A timeout only logs and disposes the request.
		/// </summary>
		public void Web_DirectRequest(string URL)
		{
			StartCoroutine(SendDirectPacket(URL));
		}
		
		private IEnumerator SendDirectPacket(string URL)
		{
			WWW sendWWW = new WWW(URL);
			
			float timer = 0f;
			bool failed = false;
			while(!sendWWW.isDone)
			{
				if(timer > 5)
				{
					failed = true;
					break;
				}
				timer += Time.deltaTime;
				yield return 0;
			}

			if(failed)
			{
				Debug.Log("ExampleStudio Error");
				sendWWW.Dispose();
			}
		}
	}
}
