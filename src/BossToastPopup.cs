/*
 * Boss toast with two lines (PopupManager.CreateBossToast): drifts upward, holds, then fades and
 * destroys itself, as ToastPopup does.
 */
using UnityEngine;

public class BossToastPopup : DormeBex.PopupBase
{
	public UILabel TextLabel1;
	public UILabel TextLabel2;

	private float DeleteTime;

	protected override void InitializePopup()
	{
		m_MeObject = gameObject;

		SetAppearAnimationType(DefineEnum.PopupAnimationType.Toast);

		HDTextLanguage.TextManager.instance.SetFont(TextLabel1);
		HDTextLanguage.TextManager.instance.SetFont(TextLabel2);
	}

	protected override void UpdatePopup()
	{
		// The timer counts in fixedDeltaTime steps, and the timings below are measured against it.
		DeleteTime += Time.fixedDeltaTime;
		// The toast rises 40 units per counted second.
		transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y + 40f * Time.fixedDeltaTime, transform.localPosition.z);

		// The labels follow the background's fade: 0.733 is the background's full alpha, so the
		// labels sit at 1 while it holds.
		TextLabel1.alpha = BackgroudnSprite.alpha / 0.733f;
		TextLabel2.alpha = TextLabel1.alpha;

		if (DeleteTime >= 1f)
		{
			// After one second, the toast fades over 0.3 s: at DeleteTime 1.15, NowTime is 0.5 and
			// the alpha about 0.367; at 1.3 the toast is destroyed.
			float NowTime = (DeleteTime - 1f) / 0.3f;
			BackgroudnSprite.alpha = 0.733f - (0.733f * NowTime);

			if (NowTime >= 1f)
			{
				BackgroudnSprite.alpha = 0f;
				TextLabel1.alpha = 0f;
				TextLabel2.alpha = 0f;
				Destroy(gameObject);
			}
		}
	}
}
