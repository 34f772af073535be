/*
 * Builds one JSON object in memory and posts it. The constructor opens the object and writes the
 * app, os, version and uuid fields. addValue appends further fields, and MakeRequest closes the
 * object and sends it.
 */
using System;
using System.Collections.Generic;
using System.Text;

using LitJson;
using UnityEngine;

namespace EvriRen
{
    public class PostParameter
    {
        protected StringBuilder m_sb;
        private JsonWriter m_json;

        public PostParameter()
        {
            m_sb      = new StringBuilder();
            m_json    = new JsonWriter(m_sb);

            m_json.WriteObjectStart();

            addValue("app", "zombieshooter");
			addValue("os", "and");
			addValue("AppVersion", Application.version);

            addValue("uuid", DataManager.instance.UniqueID);
        }

        /// <summary>
        /// Keys are not checked, so adding the same key twice writes it twice into the object.
        /// </summary>
        public void addValue(string key, string value)
        {
			m_json.WritePropertyName(key);
			m_json.Write(value);
        }

		public void addValue(string key, int value)
		{
			m_json.WritePropertyName(key);
			m_json.Write(value);
		}

		private string finish()
        {
            m_json.WriteObjectEnd();
            return m_sb.ToString();
        }

        /// <summary>
        /// Call this once, after every addValue call, because it closes the JSON object. Passing
        /// post data makes the WWW send a POST request.
        /// </summary>
        public WWW MakeRequest(string URL)
        {
            string json = finish();

            Dictionary<string, string> sendHeader = new Dictionary<string, string>();
            sendHeader.Add("Content-Type", "application/json");
            sendHeader.Add("Content-Length", json.Length.ToString());

            var encoding = new System.Text.UTF8Encoding();

            return new WWW(URL, encoding.GetBytes(json), sendHeader);
        }
    }
}
