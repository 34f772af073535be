/*
 * Sends a formatted message to one of two chat webhooks. Callers add key/value lines with
 * addParam, then Push appends game details (stage, play time, version, os, UUID, cloud id). Push
 * wraps the text in a single attachment and posts it as UTF-8 JSON to the URL picked by the
 * channel. Each Push rebuilds the text from the current parameters, so one instance can be pushed
 * more than once.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;

namespace Model
{
    public class Slack
    {
		public enum Channel
		{
			VOC,
			Log,
		}

		/// <summary>
		/// Lines for the message body, keyed by label; they are written in the dictionary's
		/// enumeration order.
		/// </summary>
		private Dictionary<string, string> m_param;

		private readonly string VOCUrl = "https://hooks.slack.com/services/YOUR_VOC_WEBHOOK_PATH";
		private readonly string LOGUrl = "https://hooks.slack.com/services/YOUR_LOG_WEBHOOK_PATH";

		public Slack()
		{
			m_param = new Dictionary<string, string> ();
		}

		/// <summary>
		/// Uses Add, so adding an existing key throws.
		/// </summary>
		public void addParam(string key, string value)
		{
			m_param.Add (key, value);
		}

        public WWW Push(Channel channel, string Message)
        {
			StringBuilder sb = new StringBuilder();
			foreach(var param in m_param)
			{
				sb.AppendFormat("`[{0}]` : {1}\n", param.Key, param.Value);
			}
			sb.AppendFormat("`[{0}]` : {1}\n", "Stage", DataManager.instance.m_nLastPlayWave);

			int nPlayTime = (int)DataManager.instance.TotalPlayTime;
			// Total seconds are split into minutes and seconds without padding; for example, 125
			// gives "2:5".
			sb.AppendFormat("`[{0}]` : {1}:{2}\n", "PlayTime", nPlayTime/60, nPlayTime%60);
			sb.AppendFormat("`[{0}]` : {1}\n", "AppVersion", Application.version);
			sb.AppendFormat("`[{0}]` : {1}\n", "os", "and");
			sb.AppendFormat("`[UUID]` : {0}\n", DataManager.instance.UniqueID);
			sb.AppendFormat("`[CloudId]` : {0}\n", EvriRen.CloudSaveManager.GetAccessId());

			string ResultString = sb.ToString ();

            // The attachment and payload JSON are assembled by string formatting, with the body
            // placed in "text" and marked for markdown through mrkdwn_in; the body and the title
            // are written as escaped JSON strings.
            StringBuilder sbAttachments = new StringBuilder();
            sbAttachments.Append("[{");
            sbAttachments.AppendFormat("\"{0}\":\"{1} {2}\",", "fallback", "zombieshooter", channel.ToString());
            sbAttachments.AppendFormat("\"{0}\":{1},", "text", new LitJson.JsonData(ResultString).ToJson());
            sbAttachments.AppendFormat("\"{0}\":{1},", "title", new LitJson.JsonData(Message).ToJson());
            sbAttachments.AppendFormat("\"{0}\":{1}", "mrkdwn_in", "[\"text\"]");
            sbAttachments.Append("}]");

            StringBuilder sbTotal = new StringBuilder();
            sbTotal.Append("{");
            sbTotal.AppendFormat("\"{0}\":\"{1} {2}\",", "username", "zombieshooter", channel.ToString());
            sbTotal.AppendFormat("\"{0}\":{1}", "attachments", sbAttachments.ToString());
            sbTotal.Append("}");

            string jsonString = sbTotal.ToString();

			Dictionary<string, string> sendHeader = new Dictionary<string, string> ();
			var encoding = new System.Text.UTF8Encoding ();

			var sendBytes = encoding.GetBytes (jsonString);
			sendHeader.Add("Content-Type", "application/json; charset=utf-8");
			// The length is taken from the encoded bytes, which can be more than the character
			// count for non-ASCII text.
			sendHeader.Add("Content-Length", sendBytes.Length.ToString ());

			string url = (channel == Channel.VOC ? VOCUrl : LOGUrl);
			return new WWW (url, sendBytes, sendHeader);
        }
    }
}
