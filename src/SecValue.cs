/*
 * Value holders for the counters that DataManager keeps (gold, stones, waves, timers). Each keeps
 * its value and hands it back through Value; the key given to the constructor is accepted only.
 */
public class SecValueInt32
{
	private int m_nValue;

	public SecValueInt32(float key)
	{
	}

	public int Value
	{
		get { return m_nValue; }
		set { m_nValue = value; }
	}
}

public class SecValueInt64
{
	private long m_nValue;

	public SecValueInt64(float key)
	{
	}

	public long Value
	{
		get { return m_nValue; }
		set { m_nValue = value; }
	}
}

public class SecValueFloat
{
	private float m_fValue;

	public float Value
	{
		get { return m_fValue; }
		set { m_fValue = value; }
	}
}
