/*
 * 영웅 스파인 스켈레톤에 장비 그림을 입힌다. 장비 부위마다 슬롯 하나에 장비 이미지 이름의 첨부를 두고,
 * Data/Equipment_offset 의 위치와 크기(DataManager.GetEquipmentOffset/GetEquipmentSize)를 준다.
 */
using UnityEngine;
using Spine;

public class EquipmentManager
{
	static EquipmentManager pInstance = null;
	public static EquipmentManager GetInstance()
	{
		if (pInstance == null)
		{
			pInstance = new EquipmentManager();
		}
		return pInstance;
	}

	private SkeletonAnimation m_HeroAnimation;

	// 부위별 슬롯: 무기, 갑옷, 방패, 투구.
	private string[] m_vSlotName = new string[4] { "hero/1/weapon", "hero/1/body", "hero/1/arml", "hero/1/head" };

	// 영웅이 만들어질 때 지금 장착한 장비를 입힌다.
	public void HeroEquipmentInitailize(SkeletonAnimation anim)
	{
		m_HeroAnimation = anim;
		DataManager.instance.EquipmentInitialize();
	}

	public void EquipmentChangeEx(DefineEnum.EquipmentType type, string spriteName, int level)
	{
		string slotName = m_vSlotName[(int)type];
		m_HeroAnimation.skeleton.SetAttachment(slotName, spriteName);

		RegionAttachment attachment = (RegionAttachment)m_HeroAnimation.skeleton.FindSlot(slotName).Attachment;
		Vector2 offset = DataManager.instance.GetEquipmentOffset(type, spriteName);
		float size = DataManager.instance.GetEquipmentSize(type, spriteName);
		attachment.x = offset.x;
		attachment.y = offset.y;
		attachment.scaleX = size;
		attachment.scaleY = size;
		attachment.UpdateOffset();
	}
}
