/*
 * 언어별 문자열 테이블. DataManager.ReadTextData 가 Reset, 행마다 7개 언어의 AddText, 마지막에 LoadText 를
 * 부른다. GetText 는 지금 언어(DataManager.m_eCountryCode)의 문자열을, SetFont/SetForceFont 는 라벨에 폰트를 준다.
 */
using UnityEngine;
using System.Collections.Generic;
using DefineEnum;

namespace HDTextLanguage
{
	public class TextManager
	{
		static TextManager pInstance = null;
		public static TextManager instance
		{
			get
			{
				if (pInstance == null)
				{
					pInstance = new TextManager();
				}
				return pInstance;
			}
		}

		Dictionary<HDCountryCode, Dictionary<string, string>> m_vTextTable = new Dictionary<HDCountryCode, Dictionary<string, string>>();
		Dictionary<string, Font> m_vFont = new Dictionary<string, Font>();

		public void Reset()
		{
			m_vTextTable.Clear();
		}

		public void AddText(HDCountryCode code, string key, string text)
		{
			if (!m_vTextTable.ContainsKey(code))
			{
				m_vTextTable.Add(code, new Dictionary<string, string>());
			}
			m_vTextTable[code][key] = text;
		}

		// 테이블을 다 읽은 뒤 언어를 정한다: 언어 선택(LanguageCellObject)이 저장한 값, 없으면 기기 언어.
		public void LoadText()
		{
			int nDefault = (int)HDCountryCode.US;
			switch (Application.systemLanguage)
			{
			case SystemLanguage.Korean:				nDefault = (int)HDCountryCode.KR; break;
			case SystemLanguage.Spanish:			nDefault = (int)HDCountryCode.ES; break;
			case SystemLanguage.Japanese:			nDefault = (int)HDCountryCode.JP; break;
			case SystemLanguage.French:				nDefault = (int)HDCountryCode.FR; break;
			case SystemLanguage.ChineseSimplified:	nDefault = (int)HDCountryCode.CN; break;
			case SystemLanguage.ChineseTraditional:	nDefault = (int)HDCountryCode.TW; break;
			}
			DataManager.instance.m_eCountryCode = (HDCountryCode)PlayerPrefs.GetInt("LanguageSave", nDefault);
		}

		// 없는 키는 키 자체를 돌려준다.
		public string GetText(string key)
		{
			Dictionary<string, string> table;
			string text;
			if (m_vTextTable.TryGetValue(DataManager.instance.m_eCountryCode, out table) && table.TryGetValue(key, out text))
			{
				return text;
			}
			return key;
		}

		// 지금 언어의 폰트 (Resources/Font/<국가코드>).
		public void SetFont(UILabel label)
		{
			label.trueTypeFont = LoadFont(DataManager.instance.m_eCountryCode.ToString());
		}

		// 언어와 상관없이 모든 언어의 글자를 가진 폰트 (언어 이름 목록 등).
		public void SetForceFont(UILabel label)
		{
			label.trueTypeFont = LoadFont("ALL");
		}

		Font LoadFont(string name)
		{
			if (!m_vFont.ContainsKey(name))
			{
				m_vFont.Add(name, Resources.Load<Font>("Font/" + name));
			}
			return m_vFont[name];
		}
	}
}
