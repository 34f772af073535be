/*
 * PostParameter 와 같은 요청에, 보낸 JSON 을 로그로 남길 수 있게 PostData 를 더한 것.
 */
namespace EvriRen
{
	public class HDPostParameter : PostParameter
	{
		public string PostData
		{
			get { return m_sb.ToString(); }
		}
	}
}
