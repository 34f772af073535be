// Stand-in for the One Store IAP Java plugin (com.onestore.iap.unity.RequestAdapter) and the Unity player's currentActivity it is built with, reached through AndroidJavaObject: answers come back as UnitySendMessage does, to the named object on the next frame. Every payment ends as one the user cancelled; only test code may set Paid.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;

public static class OneStoreRequestAdapter
{
	// 테스트 코드만 설정한다: true 면 결제가 끝나고 영수증이 발급된다.
	public static bool Paid;

	static string s_Receiver;
	static HashSet<string> s_Receipts = new HashSet<string>();

	[ModuleInitializer]
	internal static void Register()
	{
		AndroidJavaObject.Handlers["com.unity3d.player.UnityPlayer"] = (o, member, args) => member == "currentActivity" ? new AndroidJavaObject("com.unity3d.player.UnityPlayerActivity") : null;
		AndroidJavaObject.Handlers["com.onestore.iap.unity.RequestAdapter"] = Answer;
	}

	static object Answer(AndroidJavaObject o, string member, object[] args)
	{
		switch (member)
		{
		case "<init>":		// (receiver object name, activity, debug)
			s_Receiver = (string)args[0];
			break;
		case "requestPayment":	// (appId, product id, product name, tid, bpInfo)
			if (!Paid)
			{
				Send("PaymentError", "{\"requestId\":\"" + args[3] + "\",\"errorCode\":\"USER_CANCELED\",\"errorMessage\":\"The user canceled the payment.\"}");
				break;
			}
			string receipt = Guid.NewGuid().ToString("N");
			s_Receipts.Add(receipt);
			Send("PaymentResponse", "{\"method\":\"request_payment\",\"result\":{\"code\":\"0000\",\"message\":\"\",\"txid\":\"" + args[3] + "\",\"receipt\":\"" + receipt + "\",\"product\":[]}}");
			break;
		case "verifyReceipt":	// (appId, txid, receipt): a receipt is good once
			if (s_Receipts.Remove((string)args[2]))
				Send("ReceiptVerificationResponse", "{\"status\":0,\"detail\":\"0000\",\"message\":\"\",\"count\":1,\"product\":[]}");
			else
				Send("ReceiptVerificationError", "{\"requestId\":\"" + args[1] + "\",\"errorCode\":\"INVALID_RECEIPT\",\"errorMessage\":\"Unknown receipt.\"}");
			break;
		}
		return null;
	}

	// UnitySendMessage: the method of that name on every component of the named object, on the next frame.
	static void Send(string method, string message)
	{
		string receiver = s_Receiver;
		Engine.s_NextFrame.Add(delegate
		{
			GameObject go = GameObject.Find(receiver);
			if (go == null) return;
			foreach (Component c in go.m_Components.ToArray())
			{
				System.Reflection.MethodInfo m = c.GetType().GetMethod(method, new Type[] { typeof(string) });
				if (m != null) m.Invoke(c, new object[] { message });
			}
		});
	}
}
