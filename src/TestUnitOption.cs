/*
 * Serializable settings for a test unit, defaulting to 10000 HP and 10 attack.
 */
using System;


[Serializable]
public class TestUnitOption
{
	public int Id;
	public bool IsBoss;
	public int Hp = 10000;
	public int Attack = 10;
}
