/*
 * 클라우드 저장 계정 ID. 구글 플레이 게임에 로그인 되어 있을 때만 있고, 아니면 빈 문자열이다.
 */
namespace EvriRen
{
	public static class CloudSaveManager
	{
		public static string GetAccessId()
		{
			if (HDSocial.SocialManager.instance.m_bLoginFlag)
			{
				return GooglePlayManager.Instance.player.playerId;
			}
			return string.Empty;
		}
	}
}
