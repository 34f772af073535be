/*
 * 고객의 소리 (PreferencesPopup2.VOCClick). 확인은 적은 글을 VOC 채널로 보낸다 (Model.Slack).
 */
public class VOCPopup : MessagePopup {

	public UIInput VOCInput;

	public override void OkClick()
	{
		if (!string.IsNullOrEmpty(VOCInput.value))
		{
			new Model.Slack().Push(Model.Slack.Channel.VOC, VOCInput.value);
		}
		base.OkClick();
	}
}
