/*
 * 이펙트를 띄운다. 이펙트는 그림 하나(UISprite, 스프라이트 이름 = 이펙트 이름)를 가진 오브젝트로, 정한 곳에
 * 나타났다가 잠시 뒤 사라진다. 필드 이펙트는 GameMain.CharacterParent(유니티 좌표) 아래, 머리 위 글자(HUD)는
 * GaugePanel(NGUI) 아래, UI 이펙트는 넘겨받은 UI 오브젝트 아래에 둔다. 미사일 이펙트는 단계별 그림으로 바뀐다.
 */
using UnityEngine;
using DefineEnum;

/// <summary>
/// A plain class rather than a MonoBehaviour, so it calls Object.Instantiate and Object.Destroy
/// statically and owns no coroutines.
/// </summary>
public class EffectManager
{
	static EffectManager pInstance = null;
	public static EffectManager instance
	{
		get
		{
			// Created on first access, but EffectInitialize must run before any effect is played,
			// because the prefabs and parents stay null until then.
			if (pInstance == null)
			{
				pInstance = new EffectManager();
			}
			return pInstance;
		}
	}

	/// <summary>
	/// Every effect and HUD object is destroyed this many seconds after it is created.
	/// </summary>
	const float EffectLifeTime = 1.0f;

	private GameObject m_EffectPrefab;
	private GameObject m_HudPrefab;
	private Transform m_WorldParent;
	private Transform m_HudParent;

	// 미사일 이펙트 그림 단계 (1 ~ 10).
	private int m_nHeroMissileEffectIndex = 1;
	private int m_nDroneMissileEffectIndex = 1;
	/// <summary>
	/// Twenty entries, one per MiniDroneType value; they are 0 until EffectInitialize sets each to
	/// 1.
	/// </summary>
	private int[] m_vMiniDroneEffectIndex = new int[20];

	// 아이템 0~3(무기, 갑옷, 방패, 투구)과 룬(RuneType 순서)의 그림 번호.
	private int[] m_vItemSpriteIndex = new int[4] { 7, 8, 10, 9 };
	/// <summary>
	/// Sprite numbers are picked by index: item 2 (shield) builds "ui_itemupgrade_10", so the index
	/// must be 0..3 and the rune type 0..4.
	/// </summary>
	private int[] m_vRuneSpriteIndex = new int[5] { 1, 5, 2, 3, 4 };

	public void EffectInitialize()
	{
		m_EffectPrefab = Resources.Load("Prefab/Effect/Effect") as GameObject;
		m_HudPrefab = Resources.Load("Prefab/Effect/HudEffect") as GameObject;
		m_WorldParent = DataManager.instance.GM.CharacterParent.transform;
		m_HudParent = DataManager.instance.GM.GaugePanel.transform;
		for (int i = 0; i < m_vMiniDroneEffectIndex.Length; ++i)
		{
			m_vMiniDroneEffectIndex[i] = 1;
		}
	}

	public void PlayEffect(EffectType type, Vector3 pos)
	{
		CreateEffect(EffectName(type), m_WorldParent, pos);
	}

	// 대상을 따라다니는 이펙트.
	public void PlayEffect(EffectType type, Transform from, Transform to)
	{
		// The effect is parented to `to` at its local origin, so it moves with the target.
		CreateEffect(EffectName(type), to, Vector3.zero);
	}

	// 대상 머리 위 글자: flag 면 value 를 숫자로 함께 보인다.
	public void HudEffect(EffectType type, Transform target, int value = 0, bool flag = true)
	{
		// The text is empty when flag is false or value is 0; value 0 with flag true still shows
		// no number.
		CreateHud(type.ToString(), target, flag && value != 0 ? value.ToString() : string.Empty);
	}

	public void UIEffect(EffectType type, Transform parent, Vector3 pos)
	{
		CreateEffect(type.ToString(), parent, pos);
	}

	public void ItemGetHudEffect(Transform target, int itemIndex, int count)
	{
		CreateHud("ui_itemupgrade_" + m_vItemSpriteIndex[itemIndex], target, "+" + count);
	}

	public void RuneGetHudEffect(Transform target, RuneType type, int count)
	{
		CreateHud("ui_runic_" + m_vRuneSpriteIndex[(int)type], target, "+" + count);
	}

	public void PlayMiniDroneEffect(int index, Vector3 pos)
	{
		// index must be 0..19; a drone whose stage was never changed uses "MiniDroneEffect1".
		CreateEffect("MiniDroneEffect" + m_vMiniDroneEffectIndex[index], m_WorldParent, pos);
	}

	public void DroneMissileEffectChange(int index)
	{
		m_nDroneMissileEffectIndex = index;
	}

	public void HeroMissileEffectChange(int index)
	{
		m_nHeroMissileEffectIndex = index;
	}

	public void MiniDroneMissileEffectChange(int drone, int index)
	{
		m_vMiniDroneEffectIndex[drone] = index;
	}

	// 섬광탄, 수류탄: 영웅이 던지는 모습.
	public void FlashBangCreate()
	{
		CreateEffect("FlashBang", m_WorldParent, DataManager.instance.HeroManager[0].transform.localPosition);
	}

	public void HandGrenadeCreate()
	{
		CreateEffect("HandGrenade", m_WorldParent, DataManager.instance.HeroManager[0].transform.localPosition);
	}

	string EffectName(EffectType type)
	{
		switch (type)
		{
		// With hero stage 3 this returns "GunMissileEffect3"; other types return their enum name.
		case EffectType.GunMissileEffect:	return "GunMissileEffect" + m_nHeroMissileEffectIndex;
		case EffectType.DroneMissileEffect:	return "DroneMissileEffect" + m_nDroneMissileEffectIndex;
		}
		return type.ToString();
	}

	void CreateEffect(string name, Transform parent, Vector3 pos)
	{
		GameObject effect = Object.Instantiate(m_EffectPrefab) as GameObject;
		effect.name = name;
		effect.transform.parent = parent;
		effect.transform.localPosition = pos;
		// The same name serves as object name and sprite name, so the effect sprite atlas must
		// contain a sprite with that name.
		effect.GetComponent<UISprite>().spriteName = name;
		Object.Destroy(effect, EffectLifeTime);
	}

	void CreateHud(string spriteName, Transform target, string text)
	{
		GameObject hud = Object.Instantiate(m_HudPrefab) as GameObject;
		hud.name = spriteName;
		hud.transform.parent = m_HudParent;
		// The position is converted from the target's world position once; the HUD does not follow
		// the target afterwards.
		hud.transform.localPosition = Util.instance.UbpToUsp(target.position);
		hud.GetComponent<UISprite>().spriteName = spriteName;
		// The HUD prefab must have a child named "Value" carrying a UILabel.
		hud.transform.FindChild("Value").GetComponent<UILabel>().text = text;
		Object.Destroy(hud, EffectLifeTime);
	}
}
