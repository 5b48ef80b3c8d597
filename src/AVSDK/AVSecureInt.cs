/// <summary>
/// An int that is not held in memory as itself, so memory editors cannot find and change it.
/// </summary>
public class AVSecureInt
{
	private const int m_Mask = 0x5A3C96E1;

	private int m_Scrambled = m_Mask;

	public int Value
	{
		get { return m_Scrambled ^ m_Mask; }
		set { m_Scrambled = value ^ m_Mask; }
	}
}
